/*
 * Plays a one-time slow-motion cutaway when an object tagged "Player" enters this trigger. It
 * turns on the child camera that Start switched off, halves Time.timeScale and aims the camera at
 * the player every frame. It then restores normal speed and destroys the object. The 1.5-second
 * wait runs in scaled time, so at 0.5 it lasts about 3 real seconds.
 */
using UnityEngine;
using System.Collections;

public class Camerangles : MonoBehaviour {
    private Camera cam;
    public bool temp;
    private Transform player;
    bool armed;
    // Use this for initialization
    void Start () {
        cam=GetComponentInChildren<Camera>();
        cam.enabled = false;
        armed = true;
       
	}
	
	// Update is called once per frame
	void Update () {
	   if(temp)
        {
            cam.GetComponent<Transform>().LookAt(player);
        }
	}
    void OnTriggerEnter (Collider other)
    {
        if (armed)
        {
            if (other.tag == "Player")
            {
                player = other.GetComponent<Transform>();
                Time.timeScale = 0.5f;
                temp = true;
                cam.enabled = true;
                StartCoroutine(Action());
                armed = false;
            }
        }
    }
    public IEnumerator Action()
    {
        yield return new WaitForSeconds(1.5f);
        Time.timeScale = 1f;
        Destroy(gameObject);
    }
}
