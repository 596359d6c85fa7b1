using UnityEngine;

public class Music : MonoBehaviour {

    void Awake()
    {
        // Keeps a single copy across scene loads; later copies destroy themselves.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }
    // Use this for initialization
    void Start ()
    {
        DontDestroyOnLoad(gameObject);
	   
	}
	
	// Update is called once per frame
	void Update () {
	
        // Pauses all audio globally, not just this object's.
        if(PlayerPrefs.GetInt("Sound")==1)
        {
            AudioListener.pause = true;
        }
        else
        {
            AudioListener.pause = false;
        }
	}
}
