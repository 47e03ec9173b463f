/*
 * A menu object that stays across scene loads, toggles its panel with Escape, and can restart the
 * game. resetGame deletes all PlayerPrefs and empties the player's builds and resource UI. It then
 * replaces each spell and equipment slot array on the player with three empty entries, and starts
 * the player's load and return coroutines on this object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class menu : MonoBehaviour {

	public GameObject uiMenu;
	public GameObject player;
	// Use this for initialization
	void Start () {
		player = GameObject.Find ("Player");
		// Keeping this object alive across scene loads also keeps the coroutines that resetGame
		// starts on it running.
		DontDestroyOnLoad (gameObject);
	}
	public void resetGame () {
		PlayerPrefs.DeleteAll ();
		player.GetComponent<playerInventory> ().CleanBuild ();
		player.GetComponent<playerInventory> ().DelUiRessource ();
		player.GetComponent<playerEntity> ().Fear = -player.GetComponent<playerEntity>().Fear;
		player.GetComponent<playerEntity> ().allSpell = new ArraySpell[3];
		player.GetComponent<playerEntity> ().allSpell [0] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerEntity> ().allSpell [1] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerEntity> ().allSpell [2] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerArmor> ().armor = new ArraySpell[3];
		player.GetComponent<playerArmor> ().armor [0] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerArmor> ().armor [1] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerArmor> ().armor [2] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerHelm> ().helm = new ArraySpell[3];
		player.GetComponent<playerHelm> ().helm [0] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerHelm> ().helm [1] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerHelm> ().helm [2] = new ArraySpell (null, null, null, null);
		// The boots component is read from the player's third child (index 2), so the child order
		// of the player matters here.
		player.transform.GetChild (2).GetComponent<playerBoots> ().boots = new ArraySpell[3];
		player.transform.GetChild (2).GetComponent<playerBoots> ().boots [0] = new ArraySpell (null, null, null, null);
		player.transform.GetChild (2).GetComponent<playerBoots> ().boots [1] = new ArraySpell (null, null, null, null);
		player.transform.GetChild (2).GetComponent<playerBoots> ().boots [2] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerHotel> ().allStatus = new ArraySpell[3];
		player.GetComponent<playerHotel> ().allStatus [0] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerHotel> ().allStatus [1] = new ArraySpell (null, null, null, null);
		player.GetComponent<playerHotel> ().allStatus [2] = new ArraySpell (null, null, null, null);
		// These run only after every slot array has been replaced. The two coroutines are owned by
		// this menu, so they stop if the menu is destroyed.
		player.GetComponent<playerEntity> ().ResetSkillHotel ();
		StartCoroutine (player.GetComponent<playerEntity> ().LoadGame ());
		StartCoroutine (player.GetComponent<playerEntity> ().BackVillage ());	
		uiMenu.SetActive (false);
	}
	public void quitGame () {
		Application.Quit();
	}

	// Update is called once per frame
	void Update () {
		if (Input.GetKeyDown (KeyCode.Escape)) {
			if (uiMenu.activeSelf ) {
				uiMenu.SetActive (false);
			} else {
				uiMenu.SetActive (true);
			}
		}
	}
}
