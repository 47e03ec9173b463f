using UnityEngine;

public class playerCamera : MonoBehaviour {

	public GameObject player;

	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(transform.gameObject);
	}

	// Update is called once per frame
	void LateUpdate () {
		// Fixed offset above and behind the player. LateUpdate places it after the player moved
		// this frame.
		transform.position = new Vector3 (player.transform.position.x, player.transform.position.y + 18, player.transform.position.z - 14);
	}
}
