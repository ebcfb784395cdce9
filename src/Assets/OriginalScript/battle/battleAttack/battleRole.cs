using UnityEngine;
using UnityEngine.AI;

public class battleRole : MonoBehaviour
{
    NavMeshAgent navMeshAgent;
    public Vector3 destination = new Vector3 (0, 0, 0);

    // Use this for initialization
    void Start ()
    {
        navMeshAgent = GetComponent<NavMeshAgent> ();
    }
	
    // Update is called once per frame
    void Update ()
    {
        // Sets the destination every frame, so edits to the public field take effect immediately.
        navMeshAgent.SetDestination (destination);
    }
}
