using UnityEngine;

public class Level_Complete : MonoBehaviour {


    Level_Manager Manager;
    bool armed;
	// Use this for initialization
	void Start () {
        Manager = FindObjectOfType<Level_Manager>();
        armed = true;
	}
	
	// Update is called once per frame
	void Update () {

	}
    /// <summary>
    /// One-shot; Complete itself does nothing if the race has already failed.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (armed)
        {
            if (other.tag == "Player")
            {
                StartCoroutine(Manager.Complete());
                armed = false;
            }
        }
    }
}
