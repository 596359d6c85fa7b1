/*
 * Turns this object toward target's rotation by at most 10 degrees per second.
 */
using UnityEngine;

public class example : MonoBehaviour
{
    public Transform target;

    void Start()
    {
    }

    void Update()
    {
        transform.rotation = Quaternion.RotateTowards(transform.rotation, target.rotation, Time.deltaTime * 10);
    }
}
