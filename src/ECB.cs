using UnityEngine;

public class ECB : MonoBehaviour {

    public MeshFilter[] Parts;
    public static bool Eblast;
	// Use this for initialization
	void Start () {
        Parts = gameObject.GetComponentsInChildren<MeshFilter>();
        Eblast = false;
	}
	
	// Update is called once per frame
	void Update () {
        if (Eblast)
        {
            for (int i = 0; i < Parts.Length; i++)
            {
                // Unparenting first lets each part survive the Destroy of the car below.
                Parts[i].gameObject.transform.parent = null;
                Parts[i].gameObject.AddComponent<Rigidbody>().mass=30;
                Parts[i].gameObject.AddComponent<BoxCollider>();
                // Parts reappear three units above the car, turned by the car's angles plus a random
                // 90 to 359 degrees about x.
                Parts[i].gameObject.GetComponent<Transform>().position = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
                Parts[i].gameObject.GetComponent<Transform>().Rotate(new Vector3(transform.rotation.eulerAngles.x + Random.Range(90, 360), transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z));
            }
            Eblast = false;
            Destroy(gameObject);
        }
	}
}
