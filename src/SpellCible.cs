/*
 * Drives one spell object, acting as a launcher (Type 0) or a projectile (Type 1). A launcher
 * halts its caster's NavMeshAgent for 0.2 seconds and records opposing targets that enter its
 * trigger in the first 0.03 seconds. It then spawns Type 1 copies aimed at them by distance, or,
 * for skill 14, fires at one random recorded target every 0.4 seconds. Projectiles are pushed by
 * their Rigidbody and deal damage on contact; skills 6 and 14 end on the first hit, while skill 9
 * bounces between targets. Spawned projectiles are registered with the player's Spell component
 * and share the launcher's target list.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpellCible : MonoBehaviour
{
	public All_Spell All_Spells;
	public List<Transform> ennemy;
	public GameObject[] Spell_Cible;
	public GameObject select_perso;
	private GameObject Player;
	private float time;
	private float timebis;
	private bool stun = true;
	/// <summary>
	/// On a launcher, picks the prefab in Spell_Cible, and 0 means ten projectiles instead of one.
	/// On a skill 9 projectile, counts hits whose target was estimated to survive.
	/// </summary>
	private int index_spell;
	private int count_spell;
	/// <summary>
	/// Set once the launch has happened. Skill 14 sets it at start, so it skips the one-time launch
	/// and fires repeatedly instead.
	/// </summary>
	private bool sort_ok;
	private SpellInvoke spellInvoke;
	public AudioSource spellSound;
	public void soundInvoke() {
		spellSound.Play ();
	}
	void Start ()
	{
		time = Time.time;
		timebis = Time.time;
		if (select_perso != null && select_perso.CompareTag ("Player")) {
			if (spellInvoke.Type == 1) {
				All_Spells.bonus_Dommage = select_perso.GetComponent<playerHelm> ().UpPowerBonus (All_Spells.dommage, All_Spells.type_Elem);	
			}
		}

		if (spellInvoke.IdSkill == 6 || spellInvoke.IdSkill == 9) {
			if (spellInvoke.Type == 1) {
				if (spellInvoke.IdSkill == 9) {
				GetComponent<Rigidbody> ().AddForce (transform.forward * 1000);
				} else {
				transform.position += transform.forward * 7;
				GetComponent<Rigidbody> ().AddForce (transform.forward * 600);					
				}
				index_spell = 0;
				count_spell = 0;
			} 
		}
		if (spellInvoke.IdSkill == 14 && spellInvoke.Type == 1) {
			GetComponent<Rigidbody> ().AddForce (transform.forward * 1500);
			transform.eulerAngles += new Vector3 (90, 0, 0);
		}
		if (spellInvoke.Type == 0 && select_perso != null) {
			ennemy = new List<Transform> ();
			select_perso.GetComponent<UnityEngine.AI.NavMeshAgent> ().isStopped = true;
			if (spellInvoke.IdSkill == 6) {	
				index_spell = 0;
			} else if (spellInvoke.IdSkill == 14) {
				transform.position += new Vector3 (0, 10, 0);
				index_spell = 2;
				sort_ok = true;
			} else {
				index_spell = 1;
			}
		}
		Player = GameObject.FindGameObjectWithTag ("Player");
		// A caster already gone gives no tag, and its cast record is still removed after the cooldown.
		Player.GetComponent<Spell> ().DeleteRefSkill (spellInvoke,All_Spells.couldown, All_Spells.life_time, All_Spells.type_Elem,select_perso != null ? select_perso.tag : null);
	}
	void Update ()
	{
		// Destroy takes effect at the end of the frame, so the checks below still run this frame.
		if (select_perso == null) {
			Destroy (gameObject);
		}
		if (Time.time > time + All_Spells.life_time) {
			Destroy (gameObject);
		}
		if (spellInvoke.Type == 0 && Time.time > time + 0.2f && stun && select_perso != null) {
			select_perso.GetComponent<UnityEngine.AI.NavMeshAgent> ().ResetPath ();
			select_perso.GetComponent<UnityEngine.AI.NavMeshAgent> ().isStopped = false;
			stun = false;
		}
		if (spellInvoke.Type == 0 && Time.time-time > 0.03f && !sort_ok && select_perso != null) {
			MySort ();
			sort_ok = true;
			LaunchMySpell ();
		} else if (spellInvoke.Type == 0 && Time.time > timebis + 0.4f && spellInvoke.IdSkill == 14 && ennemy.Count > 0) {
			timebis = Time.time;
			int value_rand = Random.Range (0, ennemy.Count - 1);
			if (ennemy [value_rand] && select_perso != null) {
				GameObject Sort_Instance = Instantiate (Spell_Cible [index_spell], transform.position, Quaternion.identity);
				SpellInvoke spell = new SpellInvoke (spellInvoke.Invoke, spellInvoke.IdSkill, 1, spellInvoke.Level, -1);
				Player.GetComponent<Spell> ().AddInvoke (spell);
				Sort_Instance.transform.LookAt (ennemy [value_rand]);
				Sort_Instance.GetComponent<SpellCible> ().select_perso = select_perso;
				// Passes the same list object, so removals made by any projectile or by this
				// launcher are seen by all of them.
				Sort_Instance.GetComponent<SpellCible> ().ennemy = ennemy;
				Sort_Instance.GetComponent<SpellCible> ().SetSpellInvoke (spell);
				ennemy.RemoveAt (value_rand);
			}
			DelEnnemyDead ();
		}
	}
	/// <summary>
	/// Spawners call this right after Instantiate. Start reads spellInvoke and runs later, before
	/// the first Update, so it finds the value already set.
	/// </summary>
	public void SetSpellInvoke(SpellInvoke _spellInvoke){
		spellInvoke = _spellInvoke;
	}
	void Swap (int i, int j)
	{
		Transform tmp = ennemy [i];
		ennemy [i] = ennemy [j];
		ennemy [j] = tmp;
	}

	/// <summary>
	/// Spawns as many projectiles as the smaller of the target count and the spawn limit, aiming
	/// the n-th at the n-th nearest. For example, with 4 targets, skill 6 spawns 4, and any other
	/// skill spawns 1 at the nearest.
	/// </summary>
	void LaunchMySpell ()
	{
		int count = -1;
		int to_spawn = 0;
		if (index_spell == 0) {
			to_spawn = 10;
		} else {
			to_spawn = 1;
		}
		while (++count < ennemy.Count && count < to_spawn) {
			GameObject Sort_Instance = Instantiate (Spell_Cible [index_spell], transform.position, Quaternion.identity);
			SpellInvoke spell = new SpellInvoke (spellInvoke.Invoke, spellInvoke.IdSkill, 1, spellInvoke.Level, -1);
			Player.GetComponent<Spell> ().AddInvoke (spell);
			if (ennemy [count]) {
				Sort_Instance.transform.LookAt (ennemy [count]);
			}
			Sort_Instance.GetComponent<SpellCible> ().select_perso = select_perso;
			Sort_Instance.GetComponent<SpellCible> ().ennemy = ennemy;
			Sort_Instance.GetComponent<SpellCible> ().SetSpellInvoke (spell);
		}
	}

	/// <summary>
	/// Removes destroyed targets, which compare as false in Unity; after each removal the scan
	/// restarts at index 0.
	/// </summary>
	void DelEnnemyDead ()
	{
		int i = -1;
		while (++i < ennemy.Count) {
			if (!ennemy [i]) {
				ennemy.RemoveAt (i);
				i = -1;
			}
		}
	}

	/// <summary>
	/// Bubble-sorts the targets by distance to this object, nearest first, repeating passes until
	/// one makes no swap. Destroyed targets are removed first, so their positions are never read.
	/// </summary>
	void MySort ()
	{
		int x = 0;
		DelEnnemyDead ();
		if (ennemy.Count > 1) {
			while (x == 0) {
				int i = 0;
				x = 1;
				while (i + 1 < ennemy.Count) {
					if (Vector3.Distance (transform.position, ennemy [i].position) >
					    Vector3.Distance (transform.position, ennemy [i + 1].position)) {
						Swap (i, i+1);
						x = 0;
					}
					i++;
				}
			}
		}
	}

	void OnTriggerEnter (Collider other)
	{
		// Spells cast by the player hit objects tagged Ennemy, and spells cast by an enemy hit the
		// Player; both branches follow the same steps.
		if (other.tag == "Ennemy" && select_perso != null && select_perso.tag == "Player") {
			if (spellInvoke.Type==0 && Time.time - time < 0.03f) {
				ennemy.Add (other.transform);
			} else if (spellInvoke.IdSkill == 6 || spellInvoke.IdSkill == 14) {
				if (spellInvoke.Type == 1) {
					// Damage adds base, twice the level, element and helm bonus: base 10, level 3,
					// element 2 and bonus 1 give 19. The boss is told apart by its name, not its
					// tag.
					int dommage = All_Spells.dommage + spellInvoke.Level*2 + All_Spells.degat_Elem + All_Spells.bonus_Dommage;
					if (other.name != "Boss") {
						other.GetComponent<ennemyEntity> ().setRangeDommage (dommage, select_perso);					
					} else {
						other.GetComponent<bossEntity> ().setRangeDommage (dommage, select_perso);											
					}
					Destroy (gameObject);
				}
			}else {
				if (spellInvoke.IdSkill == 9 && spellInvoke.Type == 1) {	
					if (ennemy.FindIndex (i => i.GetInstanceID () == other.transform.GetInstanceID ()) != -1) {
						ennemy.RemoveAt (ennemy.FindIndex (i => i.GetInstanceID () == other.transform.GetInstanceID ()));							
					}
					int dommage = All_Spells.dommage + spellInvoke.Level*2  + All_Spells.degat_Elem + All_Spells.bonus_Dommage;
					float life;
					if (other.name != "Boss") {
						other.GetComponent<ennemyEntity> ().setRangeDommage (dommage, select_perso);	
						// The survival estimate subtracts only base and element damage, not the
						// level or bonus part.
						life = other.GetComponent<ennemyEntity> ().Life - All_Spells.dommage - All_Spells.degat_Elem;
					} else {
						other.GetComponent<bossEntity> ().setRangeDommage (dommage, select_perso);	
						life = other.GetComponent<bossEntity> ().Life - All_Spells.dommage - All_Spells.degat_Elem;
					}
					if (life > 0) {							
						index_spell++;
					}
					count_spell++;
					if (count_spell > 9 || index_spell >= ennemy.Count) {
						Destroy (gameObject);
					} else {
						MySort ();
						// The backward force matches the 1000 launch push. With the forward push
						// after LookAt, the projectile is turned toward the nearest remaining
						// target.
						GetComponent<Rigidbody> ().AddForce (transform.forward * -1000);
						if (ennemy.Count > 0) {
							transform.LookAt (ennemy [0]);
						}
						GetComponent<Rigidbody> ().AddForce (transform.forward * 1000);
					}
				} 
			}
		} else if (other.tag == "Player" && select_perso != null && select_perso.tag == "Ennemy") {
			if (spellInvoke.Type == 0 && Time.time - time < 0.03f) {
				ennemy.Add (other.transform);
			} else if(spellInvoke.IdSkill == 6 || spellInvoke.IdSkill == 14) {
				if (spellInvoke.Type == 1) {
					int dommage = All_Spells.dommage + spellInvoke.Level*2 + All_Spells.degat_Elem + All_Spells.bonus_Dommage;
					other.GetComponent<playerEntity> ().SetDommage (dommage, select_perso, All_Spells.type_Elem);
					Destroy (gameObject);
				}
			} else {
				if (spellInvoke.IdSkill == 9 && spellInvoke.Type == 1) {
					float life = other.GetComponent<playerEntity> ().Currentlife - All_Spells.dommage - All_Spells.degat_Elem;
					if (life > 0) {							
						index_spell++;
					}
					if (ennemy.FindIndex (i => i.GetInstanceID () == other.transform.GetInstanceID ()) != -1) {
						ennemy.RemoveAt (ennemy.FindIndex (i => i.GetInstanceID () == other.transform.GetInstanceID ()));							
					}
					int dommage = All_Spells.dommage + spellInvoke.Level*2  + All_Spells.degat_Elem + All_Spells.bonus_Dommage;
					other.GetComponent<playerEntity> ().SetDommage (dommage, select_perso, All_Spells.type_Elem);
					count_spell++;
					if (count_spell > 9 || index_spell >= ennemy.Count) {
						Destroy (gameObject);
					} else {
						MySort ();
						GetComponent<Rigidbody> ().AddForce (transform.forward * -1000);
						if (ennemy.Count > 0) {
							transform.LookAt (ennemy [0]);
						}
						GetComponent<Rigidbody> ().AddForce (transform.forward * 1000);
					}
				} 
			}
		}
	}
}
