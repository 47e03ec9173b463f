/*
 * Auto-attacks enemies inside this trigger. The trigger callbacks and UnFocus maintain
 * ennemyFocus; at most every 1.5 seconds, Update hits each listed target within 5 units for the
 * player's AutoAttack and starts attack animation 2 when Prio allows.
 */
using System.Collections.Generic;
using UnityEngine;

public class playerAttack : MonoBehaviour {

    const float fireRate=1.5f;
	private float nextFire;
	const float rangeAttack=3;
	public List<Transform> ennemyFocus;
	private playerEntity player;
	public AudioSource aAutoAttack;
	private animationPlayer script;

	// Use this for initialization
	void Start () {
		ennemyFocus = new List<Transform>();	
		player = gameObject.GetComponentInParent<playerEntity> ();	
		script = gameObject.GetComponentInParent<animationPlayer> ();
	}
	
	// Update is called once per frame
	void Update () {

		// Once the cooldown has passed, a non-empty list restarts it after the loop, even if no
		// target was in range.
		if (ennemyFocus != null && ennemyFocus.Count != 0 && Time.time > nextFire) {

			// Walking backwards lets RemoveAt drop a target this hit will kill without skipping
			// the next one; the target leaves the list before the damage is dealt.
			for (int i = ennemyFocus.Count - 1; i >= 0; i--) {
				
				if (Vector3.Distance (ennemyFocus [i].transform.position, gameObject.transform.position) < (rangeAttack + 2)) {

					// An object named Boss carries bossEntity instead of ennemyEntity.
					if (ennemyFocus [i].name != "Boss") {

					ennemyEntity ennemy = ennemyFocus [i].GetComponent<ennemyEntity> ();

					if (ennemy.Life - this.player.AutoAttack <= 0) {
							ennemyFocus.RemoveAt (i);
					}

						aAutoAttack.Play ();
						ennemy.setDommage (this.player.AutoAttack);

					} else
					{

						bossEntity boss = ennemyFocus [i].GetComponent<bossEntity> ();

										if (boss.Life - this.player.AutoAttack <= 0) {
										ennemyFocus.RemoveAt (i);
							}

								aAutoAttack.Play ();
								boss.setDommage (this.player.AutoAttack);

					}

					//On lance l'animation , on assure l'animation du player
					if (gameObject.GetComponentInParent<animationPlayer>().Prio <= 2) {
						script.setAnimation (2, player.ChooseRole, true);
					}

				} 
		
			} 
			//charge
			nextFire = Time.time + fireRate;
		}
	}

	public void CleanList(){
		this.ennemyFocus.Clear ();
	}

	void OnTriggerEnter(Collider other){
		if (other.CompareTag ("Ennemy")) {
			//On add la cible
			ennemyFocus.Add(other.transform);
		}
	}
	//Unfocus ennemy
	public void UnFocus(Transform entity){

		// Matches by instance id and removes only the first match, so a target added twice stays
		// in the list once.
		if (ennemyFocus.FindIndex (i=>i.GetInstanceID() == entity.GetInstanceID()) != -1) {
			//retire l'ennemy par son element
			ennemyFocus.RemoveAt (ennemyFocus.FindIndex (i=>i.GetInstanceID() == entity.GetInstanceID()));
		}
	}

	void OnTriggerExit(Collider other){
		if (other.CompareTag ("Ennemy")) {
			//Retire l'ennemy par son ID
			int index = ennemyFocus.FindIndex(i=>i.GetInstanceID() == other.transform.GetInstanceID());
			if (index != -1)
				ennemyFocus.RemoveAt(index);
		}
	}

}
