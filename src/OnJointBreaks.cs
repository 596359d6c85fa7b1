/*
 * Turns the first joint break into a lost race by setting PCB.blast, ECB.Eblast and
 * Level_Manager.Fail. The static armed flag is shared by every instance and re-armed by each
 * Start. Every collision spawns a Sparks copy.
 */
using UnityEngine;

public class OnJointBreaks : MonoBehaviour
{

    private static bool armed;
    public GameObject Sparks;
    // Use this for initialization
    void Start()
    {
        armed = true;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnJointBreak(float breakForce)
    {

        if(armed)
        {
            PCB.blast = true;
            ECB.Eblast = true;
            Level_Manager.Fail = true;
            armed = false;
        }
    }
    void OnCollisionEnter(Collision col)
    {
        Instantiate(Sparks, transform.position, transform.rotation);

    }

}
