/*
 * Holds per-role helm upgrades as three ArraySpells of four slots and turns the active role's
 * slots into bonuses. Slot 0 adds damage, slot 1 enlarges resource gains, slot 2 gives critical
 * hits and slot 3 shortens spell cooldowns. playerEntity sets ClassChoose when the role changes,
 * and each bonus method reads only that role's row, giving no bonus for an empty slot. State is
 * saved and loaded as a string in the same layout as the player's spell table.
 */
using UnityEngine;



public class playerHelm : MonoBehaviour

{

    public ArraySpell[] helm;

    private int classChoose;

    // Use this for initialization

    void Start()

    {

        helm = new ArraySpell[3];



        helm[0] = new ArraySpell(null, null, null, null);

        helm[1] = new ArraySpell(null, null, null, null);

        helm[2] = new ArraySpell(null, null, null, null);

    }



    // Update is called once per frame

    void Update()

    {



    }



    public int ClassChoose
    {
        get

        {

            return classChoose;

        }

        set

        {

            classChoose = value;

        }

    }



    /// <summary>
    /// Returns only the extra damage: (10 + 5 × level) percent of dommage with integer division,
    /// plus 10 when the slot's type equals type_elem. Example: level 2 and 80 damage give 20 × 80 /
    /// 100 = 16, or 26 on a matching type.
    /// </summary>
    public int UpPowerBonus(int dommage, string type_elem)

    {

        if (helm[classChoose].ListSpell[0] != null)

        {

            if (helm[classChoose].ListSpell[0].Type == type_elem)

            {

                return (10 + helm[classChoose].ListSpell[0].Level * 5) * dommage / 100 + 10;

            }

            else

            {

                return (10 + helm[classChoose].ListSpell[0].Level * 5) * dommage / 100;

            }

        }

        else

        {

            return 0;

        }

    }



    /// <summary>
    /// With a matching type the gain is multiplied by level + 1, so level 2 turns 5 into 15; the
    /// result is added to the inventory either way.
    /// </summary>
    public void UpRessourceGet(string ressource, int value, string type)

    {

        if (helm[classChoose].ListSpell[1] != null)

        {

            if (helm[classChoose].ListSpell[1].Type == type)

            {

                value += helm[classChoose].ListSpell[1].Level * value;

            }

        }

        gameObject.GetComponent<playerInventory>().AddItem(ressource, value);

    }



    /// <summary>
    /// Applies only when the slot's type differs from type. Integer Random.Range returns 0 to 99
    /// and the test is &lt;=, so level 3 gives chance 15 and doubles damage on 16 of 100 rolls.
    /// </summary>
    public int UpCritiqueDommage(int dommage, string type)

    {

        if (helm[classChoose].ListSpell[2] != null)

        {

            if (helm[classChoose].ListSpell[2].Type != type)

            {

                int hazardChance = Random.Range(0, 100);

                int chance = helm[classChoose].ListSpell[2].Level * 5;

                if (hazardChance <= chance)

                {

                    dommage *= 2;

                }

            }

        }

        return dommage;

    }



    /// <summary>
    /// Cuts the cooldown by 5 percent per level, plus 0.5 on a matching type, then floors it at
    /// lifeTime. Example: 4 s at level 2 becomes 3.6, or 3.1 on a match; with lifeTime 5 the result
    /// is 5.
    /// </summary>
    public float UpVitesseSpell(float couldown, int lifeTime, string type)

    {

        if (helm[classChoose].ListSpell[3] != null)

        {

            if (helm[classChoose].ListSpell[3].Type == type)

            {

                couldown -= (helm[classChoose].ListSpell[3].Level * 5 * couldown) / 100 + 0.5f;

            }

            else

            {

                couldown -= (helm[classChoose].ListSpell[3].Level * 5 * couldown) / 100;

            }

        }

        couldown = couldown > lifeTime ? couldown : lifeTime;

        return couldown;

    }

    /// <summary>
    /// Three role groups joined by '-', four slots by ';', fields id, level, type, timer by '*';
    /// empty slots write nul.
    /// </summary>
    public string SaveHelm()

    {



        string permanentStat = string.Empty;

        for (int i = 0; i < 3; ++i)

        {

            for (int j = 0; j < 4; ++j)

            {

                if (helm[i].ListSpell[j] != null)
                {

                    permanentStat += "id:" + helm[i].ListSpell[j].Id;

                    permanentStat += "*level:" + helm[i].ListSpell[j].Level;

                    permanentStat += "*type:" + helm[i].ListSpell[j].Type;

                    permanentStat += "*timer:" + helm[i].ListSpell[j].Timer;

                }
                else
                {
                    permanentStat += "id:nul*level:nul*type:nul*timer:nul";
                }

                if (j < 3)

                    permanentStat += ";";

            }

            if (i < 2)

                permanentStat += "-";

        }

        return permanentStat;

    }



    /// <summary>
    /// Reads that string by position and stores each slot with UpdateListSpell; a slot saved as nul
    /// becomes null.
    /// </summary>
    public void LoadGameHelm(string data)

    {

        string[] setClass = data.Split('-');

        string info = string.Empty;

        for (int i = 0; i < 3; ++i)

        {

            string[] setSkill = setClass[i].Split(';');



            for (int j = 0; j < 4; ++j)

            {

                SpellInfo newInfo = new SpellInfo(0, 0, "0", 0.0f);

                string[] setParam = setSkill[j].Split('*');

                

                for (int k = 0; k < 4; ++k)

                {

                    string[] setValue = setParam[k].Split(':');

                    if (setValue[1] != "nul")
                    {
                        info = setValue[1];


                        if (k == 0)

                        {

                            newInfo.Id = int.Parse(info);

                        }

                        else if (k == 1)

                        {

                            newInfo.Level = int.Parse(info);

                        }

                        else if (k == 2)

                        {

                            newInfo.Type = info;

                        }

                        else

                        {

                            newInfo.Timer = float.Parse(info);

                        }
                    }
                    else
                    {
                        newInfo = null;
                    }
                    
                }

                helm[i].UpdateListSpell(j, newInfo);

            }

        }

    }

}
