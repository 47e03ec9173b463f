/*
 * A repairable building that spawns a hidden repair HUD at its position and shows its first
 * child's mesh once the player's inventory reports it unlocked. When the player enters its trigger
 * while the building is not repaired, the HUD opens with the cost of the first resource and a
 * button wired to RepairBuild. RepairBuild spends that cost, records the build on the player and
 * opens the linked skill HUD. Leaving the trigger closes the HUD and releases the player's UI and
 * movement flags.
 */
using UnityEngine;
using UnityEngine.UI;
public class buildEntity : MonoBehaviour {

	public GameObject linkUibuild;
	public string nameBuild;
	public GameObject repairHud;
	public AudioSource reBuild;
	public Vector3[] placementFix;
	public int[] numberRessource;
	public string[] typeRessource;
	/// <summary>
	/// Null until the player first enters and the unlock state is read. It becomes true after a
	/// repair, which stops the HUD from opening again.
	/// </summary>
	private bool? isRepair;
	private GameObject instanceHud;
	private GameObject playerZone;
	// Use this for initialization
	void Start () {
		instanceHud = Instantiate(repairHud, this.transform.position, Quaternion.identity);
		instanceHud.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		playerInventory all_inventory = GameObject.Find ("Player").GetComponent<playerInventory>();
		if (all_inventory.GetUnlockBuild (nameBuild)) {
			gameObject.transform.GetChild (0).GetComponent<MeshRenderer>().enabled = true;
		}
	}
	public void DisplayHud () {
		instanceHud.SetActive (true);
		playerZone.GetComponent<playerInventory>().GetUiRessource();
	}
	public void CloseHud () {
		instanceHud.SetActive (false);
	}
	public void RepairBuild(GameObject player) {
		playerInventory all_inventory = player.GetComponent<playerInventory>();
		// Holding exactly the required amount is enough, as for the booths' Buy.
		if (all_inventory.GetNumberItem (typeRessource[0]) >= numberRessource [0]) {
			gameObject.transform.GetChild (0).GetComponent<MeshRenderer> ().enabled = true;
			reBuild.Play ();
			// Only the first entry of the cost arrays is used. A negative amount takes the cost
			// out: 7 held and a cost of 5 leave 2.
			all_inventory.AddItem (typeRessource [0], -numberRessource [0]);
			isRepair = true;
			CloseHud ();
			player.GetComponent<playerInventory> ().SetBuild (nameBuild);
			linkUibuild.GetComponent<buildSkill> ().DisplayHud (player);
			}
	}
	void OnTriggerEnter(Collider player)
	{
		// Only the player opens the repair HUD, as OnTriggerExit only lets the player close it.
		if (isRepair==null && player.CompareTag ("Player")) {
			isRepair = player.gameObject.GetComponent<playerInventory> ().GetUnlockBuild (nameBuild);
		}
		if (isRepair != null && (bool)!isRepair && !instanceHud.activeSelf && player.CompareTag ("Player")) {
			gameObject.GetComponent<buildSkill> ().openCloseSound.Play ();
			// Must be set before DisplayHud, which reads it to show the resource UI.
			playerZone = player.gameObject;
			player.gameObject.GetComponent<playerControl> ().checkUI = true;
			DisplayHud ();
			// Shows the cost as amount then type; for example, 5 and Stone give "5 Stone".
			instanceHud.transform.GetChild (0).GetChild (1).GetComponent<Text> ().text = numberRessource [0] + " " + typeRessource [0];
			// The listener of an earlier entry is dropped first, so one click repairs once.
			instanceHud.transform.GetChild (1).GetComponent<Button> ().onClick.RemoveAllListeners ();
			instanceHud.transform.GetChild (1).GetComponent<Button> ().onClick.AddListener (delegate {
				RepairBuild (player.gameObject);
			});
		}

	}
	void OnTriggerExit(Collider player)
	{
		if (isRepair != null && (bool)!isRepair) {
			CloseHud ();
			if (player.CompareTag ("Player")) {
				player.GetComponent<playerInventory> ().DelUiRessource ();
				this.playerZone = null;
				player.gameObject.GetComponent<playerControl> ().checkUI = false;
				player.gameObject.GetComponent<playerControl> ().stopMove = false;
			}
		}
	}
}
