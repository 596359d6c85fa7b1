using UnityEngine;

public class Level_Complete : MonoBehaviour {


    Level_Manager Manager;
    bool temp;
	// Use this for initialization
	void Start () {
        Manager = FindObjectOfType<Level_Manager>();
        temp = true;
	}
	
	// Update is called once per frame
	void Update () {

	}
    /// <summary>
    /// One-shot; Complete itself does nothing if the race has already failed.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (temp)
        {
            if (other.tag == "Player")
            {
                StartCoroutine(Manager.Complete());
                temp = false;
            }
        }
    }
}
