/*
 * Sends a NavMeshAgent round the points array in a loop, taking the next point once within 0.5
 * units, and spins each wheel by the agent's speed every frame.
 */
using UnityEngine;

public class agentpetroling : MonoBehaviour
{
    public Transform[] points;
    public int destPoint = 0;
    private NavMeshAgent agent;
    public GameObject[] Wheels;
    void Start()
    {
        agent = GetComponent<NavMeshAgent>();

        agent.autoBraking = false;

        GotoNextPoint();
    }
    void GotoNextPoint()
    {
        if (points.Length == 0)
            return;
        agent.destination = points[destPoint].position;

        // Wraps the index, so with three points the order is 0, 1, 2, 0.
        destPoint = (destPoint + 1) % points.Length;
    }


    void Update()
    {
       foreach(GameObject wheel in Wheels)
        {
            wheel.GetComponent<Transform>().Rotate(Vector3.right * agent.speed);
        }
        if (!agent.pathPending && agent.remainingDistance < 0.5f)
            GotoNextPoint();

    }
}
