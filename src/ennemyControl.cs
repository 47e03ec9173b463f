/*
 * Plays idle state 0 whenever the agent stands still and only idle or walk holds priority; agent
 * rotation is turned off.
 */
using UnityEngine;
using UnityEngine.AI;

public class ennemyControl : MonoBehaviour {

    private NavMeshAgent ennemyAgent;

    // Use this for initialization
    void Start () {
        ennemyAgent = GetComponent<NavMeshAgent>();
        ennemyAgent.updateRotation = false;
    }

    // Update is called once per frame
    void Update () {
        if (ennemyAgent.velocity.magnitude == 0)
        {
            if (gameObject.GetComponent<ennemyAnimation>().Prio <= 1)
            {
                gameObject.GetComponent<ennemyAnimation>().setAnimation(0, false);
            }
        }
    }
}
