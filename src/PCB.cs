/*
 * Runs a one-shot blast when the static blast flag is set. Awake and Start cache two tagged
 * rigidbodies, the player and enemy car roots, every CharacterJoint in the scene and this object's
 * child meshes. Update then lifts and spins both cars, turns each mesh into a loose physics piece,
 * hides the chain ends, breaks the joints and destroys this object.
 */
using UnityEngine;

public class PCB : MonoBehaviour {
   public MeshFilter[] Parts;
    /// <summary>
    /// Static, so every instance shares it; Start resets it to false, and the first Update that
    /// sees it true runs the blast and clears it.
    /// </summary>
    public static bool blast;
    Level_Manager manager;
    public GameObject startchain, EndChain;
    public CharacterJoint[] chain;
    public Transform Playercar,EnemyCar;
    public Rigidbody D1, D2;
    private void Awake()
    {
        D1 = GameObject.FindGameObjectWithTag("PD1").GetComponent<Rigidbody>();
        D2 = GameObject.FindGameObjectWithTag("PD2").GetComponent<Rigidbody>();
    }
    void Start () {
        // Each car root is the object holding RCC_CarControllerV3 above the first PCB or ECB found
        // in the scene.
        Playercar = FindObjectOfType<PCB>().GetComponentInParent<RCC_CarControllerV3>().gameObject.GetComponent<Transform>();
        EnemyCar= FindObjectOfType<ECB>().GetComponentInParent<RCC_CarControllerV3>().gameObject.GetComponent<Transform>();
         chain = FindObjectsOfType<CharacterJoint>();
        manager = FindObjectOfType<Level_Manager>();
        Parts = gameObject.GetComponentsInChildren<MeshFilter>();
        startchain = GameObject.FindGameObjectWithTag("Start");
        EndChain = GameObject.FindGameObjectWithTag("End");
        blast = false;
    }
	
	// Update is called once per frame
	void Update () {
        if (blast)
        {
            Playercar.position = new Vector3(Playercar.position.x, Playercar.position.y + 0.4f, Playercar.position.z);
            Playercar.Rotate(new Vector3(Playercar.rotation.eulerAngles.x, -450, Playercar.rotation.eulerAngles.z+ 70));
            if (D1 != null && D2 != null)
            {
                D1.isKinematic = false;
                D2.isKinematic = false;
            }

            EnemyCar.position = new Vector3(EnemyCar.position.x, EnemyCar.position.y + 0.4f, EnemyCar.position.z);
            EnemyCar.Rotate(new Vector3(EnemyCar.rotation.eulerAngles.x, 450, EnemyCar.rotation.eulerAngles.z - 70));
            for (int i = 0; i < Parts.Length; i++)
            {
                // Unparenting first keeps each piece alive when this object is destroyed below.
                Parts[i].gameObject.transform.parent = null;
                Parts[i].gameObject.AddComponent<Rigidbody>().mass = 30;
                Parts[i].gameObject.AddComponent<BoxCollider>();
                // Each piece is placed 3 units above this object and turned by a random 90 to 359
                // degrees on y.
                Parts[i].gameObject.GetComponent<Transform>().position = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
                Parts[i].gameObject.GetComponent<Transform>().Rotate(new Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y + Random.Range(90, 360), transform.rotation.eulerAngles.z));
            }
           
            blast = false;
            startchain.GetComponent<MeshRenderer>().enabled = false;
            EndChain.GetComponent<MeshRenderer>().enabled = false;
            for (int i = 0; i < chain.Length; i++)
            {
                // A break force of zero lets each joint snap under the next force on it.
                chain[i].breakForce = 0f;
            }

            Destroy(gameObject);
        }
    }
}
