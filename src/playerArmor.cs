/*
 * Armor spells change incoming damage for the chosen class. CalculateDommage runs four slots: it
 * subtracts two type-matched reductions, reflects a share to the attacker and banks a share that,
 * once large enough, spawns a copy of spell_armor. That copy is told apart by its SpellArmor tag:
 * it skips slot setup, destroys itself after about one second and hits each enemy it touches with
 * the banked amount for player. SaveArmor and LoadGameArmor turn the three classes of four slots
 * into text and back.
 */
using UnityEngine;

public class playerArmor : MonoBehaviour {

	//Spell_Armor : 4 sorts par classe
	//1. Réduit les dégâts du type choisi (physique)
	//2. Renvoie une partie des dégâts subits
	//3. Réduit les dégâts du type choisi (élément)
	//4. Stocke une partie des dégâts, puis libère une zone qui renvoie la somme des dégâts stockés

	public GameObject spell_armor;
	/// <summary>
	/// One ArraySpell per class, indexed by classChoose, so valid classes are 0 to 2.
	/// </summary>
	public ArraySpell[] armor;
	public int stockBackDommage;
	public GameObject player;

	private int dommage_stock;
	private float time;
	private int classChoose;
	//Use this for initialization
	void Start () {
		if (!this.CompareTag ("SpellArmor")) {
			this.dommage_stock = 0;
			
			armor = new ArraySpell[3];
			armor[0] = new ArraySpell (null, null, null, null);
			armor[1] = new ArraySpell (null, null, null, null);
			armor[2] = new ArraySpell (null, null, null, null);
		}
		else
			this.time = Time.time;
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
	void Update ()
    {
		// Only objects tagged SpellArmor expire, about one second after their Start.
		if (this.CompareTag ("SpellArmor") && Time.time > this.time + 1) {
			Destroy (this.gameObject);
		}
	}

	//Reduct Dommage (id = 0/2, attack_type = Type)
	int ResistanceGetDommage(int dommage, int id, string type_attack, int start_pourcentage, int up_pourcentage)
    {
		// Returns the amount to remove, not the damage left; an empty or type-mismatched slot
		// removes nothing. E.g. 100 damage, level 2, start 15, step 5: (15 + 10) * 100 / 100 = 25.
		if (armor [classChoose].ListSpell [id] != null && armor [classChoose].ListSpell [id].Type == type_attack) {
			dommage = (start_pourcentage + (armor [classChoose].ListSpell [id].Level * up_pourcentage)) * dommage / 100;
			if (id == 0) {
				if (dommage <= 0)
					dommage = 0;
				return dommage;
			}
			return dommage;
		}
		return 0;
	}

	//BackDommage (id = 1)
	void BackDommage(int dommage, int id, GameObject entity)
    {
        if (armor[classChoose].ListSpell[id] != null)
        {
            // Reflection ignores the attack type: level 2 on 100 damage sends (10 + 10) * 100 /
            // 100 = 20 back.
            int total = (10 + (armor[classChoose].ListSpell[id].Level * 5)) * dommage / 100;
            // The boss carries bossEntity in place of ennemyEntity, told apart by name as in OnTriggerEnter.
            if (entity.name != "Boss")
                entity.GetComponent<ennemyEntity>().setRangeDommage(total, this.gameObject);
            else
                entity.GetComponent<bossEntity>().setRangeDommage(total, this.gameObject);
        }
	}
	//void StockDommage  (id = 3)
	void StockDommage(int dommage, int id, string type_attack)
    {
		if (armor [classChoose].ListSpell [id] != null && armor [classChoose].ListSpell [id].Type == type_attack) {
			//50% des dommages seront stockés
			dommage_stock += ((50 + (armor [classChoose].ListSpell [id].Level * 5)) * dommage / 100);
			// The threshold is half of the current life, so it shrinks as the player is hurt; at
			// 80 life, 40 banked points trigger the zone.
			int player_life = this.GetComponent<playerEntity> ().Currentlife;
			if (dommage_stock >= ((50*player_life)/100)) {
				GameObject zone = Instantiate (spell_armor, this.transform.position, Quaternion.identity);
				// The zone needs the amount and its owner set before its first trigger, since
				// OnTriggerEnter credits the hit to player.
				zone.GetComponent<playerArmor> ().stockBackDommage = dommage_stock;
				zone.GetComponent<playerArmor> ().player = this.gameObject;
				dommage_stock = 0;
			}
		}
	}

	public int CalculateDommage(int dommage, GameObject entity, string type_attack){

		int dommageResistance = 0;

		// Slot 0 reduces physical damage by 15% plus 5% per level, 1 reflects, 2 reduces elemental
		// damage by 15% plus 10% per level, and 3 stores. E.g. 100 damage with both reductions at
		// level 2 removes 25 + 35 and returns 40; reflection and storage work on the full 100.
		for (int i = 0; i < 4; ++i) {
			switch(i){
				case 0:
					dommageResistance += ResistanceGetDommage(dommage, i, type_attack, 15, 5);
					break;
				case 1:
					BackDommage (dommage, i, entity);  
					break;
				case 2:
					dommageResistance += ResistanceGetDommage(dommage, i, type_attack, 15, 10);
					break;
				case 3:
					StockDommage (dommage, i, type_attack);
					break;
				default :
					break;
				
	    	} 
       } 
		dommage -= dommageResistance;
		return dommage;
	}
	void OnTriggerEnter(Collider other){
		if(this.CompareTag("SpellArmor") && other.CompareTag("Ennemy")){
            if (other.name != "Boss")
                other.GetComponent<ennemyEntity>().setRangeDommage(this.stockBackDommage, player);
            else
                other.GetComponent<bossEntity>().setRangeDommage(this.stockBackDommage, player);
        }
	}
    //id:0*level:0*type:0*timer:0;id:0*level:0*type:0*timer:0;id:0*level:0*type:0*timer:0;id:0*level:0*type:0*timer:0-id:0*level:0*type:0*timer:0;id:0*level:0*type:0*timer:0;id:0*level:0*type:0*timer:0;id:0*level:0*type:0*timer:0;-id:0*level:0*type:0*timer:0;id:0*level:0*type:0*timer:0;id:0*level:0*type:0*timer:0;id:0*level:0*type:0*timer:0
    public string SaveArmor()
    {
        // Three class groups joined by '-', each of four slots joined by ';', each slot as id,
        // level, type and timer fields joined by '*'; an empty slot writes nul in every field.
        string save = string.Empty;

        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 4; j++)
            {
                if (armor[i].ListSpell[j] != null)
                {
                    save += "id:" + armor[i].ListSpell[j].Id;
                    save += "*level:" + armor[i].ListSpell[j].Level;
                    save += "*type:" + armor[i].ListSpell[j].Type;
                    save += "*timer:" + armor[i].ListSpell[j].Timer;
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
    public void LoadGameArmor(string data)
    {
        string[] splitSpell = data.Split('-');
        string recupValue = string.Empty;

        for (int i = 0; i < 3; i++)
        {
            string[] splitItem = splitSpell[i].Split(';');
            for (int j = 0; j < 4; j++)
            {
                // A nul field turns the slot into null, matching how SaveArmor marks empty slots;
                // the text must hold 3 groups of 4 slots of 4 fields, or indexing throws.
                SpellInfo spell = new SpellInfo (0 , 0, "0", 0);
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
                armor[i].UpdateListSpell(j, spell);
            }
        }
    }
}
