using UnityEngine;

public class carcontroller : MonoBehaviour
{
    public float speed;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Axis input is -1..1; deltaTime makes speed units per second.
        float translation = Input.GetAxis("Horizontal") * speed * Time.deltaTime;
        transform.Translate(translation, 0, 0);

        float translation2 = Input.GetAxis("Vertical") * speed * Time.deltaTime;
        transform.Translate(0, 0, translation2);

        if (Input.GetKey(KeyCode.RightArrow))
        {
            // 180 degrees per second, a half turn each second held.
            transform.Rotate(0, Time.deltaTime * 180, 0);
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.Rotate(0, Time.deltaTime * -180, 0);
        }


    }
}
