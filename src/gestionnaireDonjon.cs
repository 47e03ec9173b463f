/*
 * When the dungeon loads, clears the player's targets and moves the player to this object.
 */
using UnityEngine;

public class gestionnaireDonjon : MonoBehaviour {

    private GameObject player;
    private GameObject playerUi;
   
    public GameObject playerCamera;

    void Awake () {
        player = GameObject.Find("Player");
        player.transform.GetChild(0).GetComponent<playerAttack>().ennemyFocus.Clear();
        player.transform.position = transform.position;
        // Turning the agent off and on makes it attach to the navmesh at the new position.
        player.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = false;
        player.GetComponent<UnityEngine.AI.NavMeshAgent>().enabled = true;
    }
    void Start ()
    {
    }
	
	void Update () {
	
	}
}
