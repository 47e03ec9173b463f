using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Boot spells: slot 0 damage aura, slot 1 aura boost chance, slot 2 speed boost on a typed kill,
/// slot 3 dodge of other types.
/// </summary>
public class playerBoots : MonoBehaviour {

	//boots : 4 sorts par classe
	//1. Aura infligeant des dégâts aux ennemis proches (dans le collider des bottes)
	//2. Chance de quadrupler les dégâts de l'aura pendant 3 sec
	//3. Boost de vitesse durant 3 sec quand on tue un ennemi du type choisi
	//4. Chance d'esquiver les dgts d'un autre type, augmente selon niveau

	public ArraySpell[] boots;
	private int boostDommageAura;
	/// <summary>
	/// -1 means no class chosen; every spell path is skipped until it is set.
	/// </summary>
	private int classChoose = -1;
	//ennemy from collidder (stock actuel)
	public List<Transform> ennemy;
	//Jauge de boost de vitesse
	private float boostP=0;

	public float BoostP{
		get { return boostP; }
	}

	IEnumerator aura;
	IEnumerator auraCritique;
	IEnumerator boost;

	// Use this for initialization
	void Start () {
		
		this.ennemy = new List<Transform> ();
		boots = new ArraySpell [3];
		boots [0] = new ArraySpell (null, null, null, null);
		boots [1] = new ArraySpell (null, null, null, null);
		boots [2] = new ArraySpell (null, null, null, null);
		boostDommageAura = 2;
	}

	public int ClassChoose {
		get {
			return classChoose;
		}
		set {
			classChoose = value;
		}
	}
	
	// Update is called once per frame
	void Update () {

		if (ClassChoose!= -1) {

			if (boots [classChoose].ListSpell [0] != null && aura == null) {
				StartCoroutine (aura = AuraElem ());
			} else if (boots [classChoose].ListSpell [0] == null && aura != null) {
				StopCoroutine (aura);
				aura = null;
			}
			if (boots [classChoose].ListSpell [1] != null && auraCritique == null) {
				StartCoroutine (auraCritique = AuraCritique ());
			} else if (classChoose >= 0 && boots [classChoose].ListSpell [1] == null && auraCritique != null) {
				StopCoroutine (auraCritique);
				auraCritique = null;
			}
		}
	}

	//Aura de boost dgt
	IEnumerator BoostAura(){
		// Overlapping boosts stack: two at once give 2*4*4 = 32, and each one divides back by 4
		// when it ends.
		boostDommageAura *=4;
		yield return new WaitForSeconds (3);
		boostDommageAura /=4;
	}

	//Pourcentage de lancer une surcharge des dgts de l'aura
	IEnumerator AuraCritique(){
		while(true){
			// Range(0, 100) gives 0 to 99, and "<=" makes the chance (level*5 + 1)%. Level 2 gives
			// 11%.
			int nb = Random.Range (0, 100);
			int value = boots [classChoose].ListSpell [1].Level * 5;

			if (nb <= value) {

				StartCoroutine (BoostAura ());
			}
			
			yield return new WaitForSeconds (3);
		}
	}

	//Surcharge de dgts par ennemy proche
	IEnumerator AuraElem(){
		while (true) {

			// Destroyed enemies, and dying ones whose collider is off (they send no
			// OnTriggerExit), are removed in place; decrementing i keeps the next entry from
			// being skipped.
			for (int i = 0; i < ennemy.Count; i++) {
				//Si l'ennemy existe encore
				if (ennemy [i] && ennemy [i].GetComponent<Collider> ().enabled) {
					if (ennemy [i].name != "Boss")
						ennemy [i].GetComponent<ennemyEntity> ().setRangeDommage (boots [classChoose].ListSpell [0].Level*boostDommageAura, gameObject.GetComponentInParent<playerEntity> ().gameObject);
					else
						ennemy [i].GetComponent<bossEntity> ().setRangeDommage (boots [classChoose].ListSpell [0].Level*boostDommageAura, gameObject.GetComponentInParent<playerEntity> ().gameObject);
				} else {
					ennemy.RemoveAt (i);
					--i;
				}
			}
			// A spell Timer of zero waits only one frame, so the aura hits every frame.
			yield return new WaitForSeconds (boots [classChoose].ListSpell [0].Timer);
		}
	}

	//Gère le boost de vitesse
	IEnumerator BoostVitesse(float time){
		// The boost keeps the slot it started from, even if the role changes meanwhile.
		SpellInfo slot = boots [classChoose].ListSpell [2];
        // The boost is 10% plus 5% per level of the agent's speed at start. Speed 5 and level 2
        // gives 1.
        boostP = (10+(slot.Level*5))*(GetComponentInParent<UnityEngine.AI.NavMeshAgent> ().speed) / 100;
		

		// Timer is the spell's own field, so it also goes into the save string.
		while (slot.Timer < time) {

			slot.Timer += 0.1f;
			yield return new WaitForSeconds (0.1f);
		}
		boostP = 0;
		boost = null;

	}

	public void set_boost_vitesse(string type_ennemy){

		if(classChoose != -1 && boots[classChoose].ListSpell[2] != null && boots [classChoose].ListSpell [2].Type == type_ennemy){
			//On stop le temps (revient a 0)
			boots [classChoose].ListSpell [2].Timer = 0;
			//On active le boost
			if (boost == null)
				StartCoroutine (boost = BoostVitesse (3));
		}
	}

	//Esquive Dommages
	public bool EsquiveDommage(string typeAttack){
		if (classChoose != -1 && boots [classChoose].ListSpell [3] != null) {

			// Dodge works only against attack types other than the spell's own type.
			if (boots [classChoose].ListSpell [3].Type != typeAttack) {
				int nb = Random.Range (0, 100);
				int value = 10 + (boots [classChoose].ListSpell [3].Level * 5);

				// Like the aura boost, the chance is one point above the formula: level 2 gives
				// 21%.
				if (nb <= value)
					return true;
			
			}
		}
		return false;

	}

	void OnTriggerEnter(Collider other){
		if(other.CompareTag("Ennemy")){
			this.ennemy.Add (other.transform);
        }
	}

	void OnTriggerExit(Collider other){
        if (other.CompareTag("Ennemy")){
			this.ennemy.Remove (other.transform);
		}
	}

   
    public string SaveBoots()
    {
        string save = string.Empty;

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (boots[i].ListSpell[j] != null)
                {
                    save += "id:" + boots[i].ListSpell[j].Id;
                    save += "*level:" + boots[i].ListSpell[j].Level;
                    save += "*type:" + boots[i].ListSpell[j].Type;
                    save += "*timer:" + boots[i].ListSpell[j].Timer;
                }
                else
                {
                    save += "id:nul*level:nul*type:nul*timer:nul";
                }

                if (j < 3)
                    save += ";";
            }
            if (i < 2)
                save += "-";
        }
        return save;
    }
    /// <summary>
    /// Same layout and failure rules as LoadGameArmor.
    /// </summary>
    public void LoadGameBoots(string data)
    {
        string[] splitSpell = data.Split('-');
        string recupValue = string.Empty;

        for (int i = 0; i < 3; i++)
        {
            string[] splitItem = splitSpell[i].Split(';');
            for (int j = 0; j < 4; j++)
            {
                SpellInfo spell = new SpellInfo(0, 0, "0", 0);
                string[] spell_attr = splitItem[j].Split('*');
                for (int k = 0; k < 4; k++)
                {
                    string[] values_spell = spell_attr[k].Split(':');
                    if (values_spell[1] != "nul")
                    {
                        recupValue = values_spell[1];
                        switch (k)
                        {
                            case 0:
                                spell.Id = int.Parse(recupValue);
                                break;
                            case 1:
                                spell.Level = int.Parse(recupValue);
                                break;
                            case 2:
                                spell.Type = recupValue;
                                break;
                            case 3:
                                spell.Timer = float.Parse(recupValue);
                                break;
                        }
                    }
                    else
                    {
                        spell = null;
                    }
                }
                boots[i].UpdateListSpell(j, spell);
            }
        }


    }

}
