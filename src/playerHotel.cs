/*
 * Tracks hotel stat upgrades and applies them to playerEntity through its additive setters: each
 * step adds 10 to max life, auto attack, fear resistance or harvest percentage. The allStatus
 * table keeps three rows of four slots in the same saved string layout as the gear, and loading it
 * reapplies the saved levels. Upgrade changes only the player's stats and does not write to
 * allStatus.
 */
using UnityEngine;



public class playerHotel : MonoBehaviour

{

    public ArraySpell[] allStatus;

    // Use this for initialization

    void Start()

    {

        allStatus = new ArraySpell[3];



        allStatus[0] = new ArraySpell(null, null, null, null);

        allStatus[1] = new ArraySpell(null, null, null, null);

        allStatus[2] = new ArraySpell(null, null, null, null);

    }



    // Update is called once per frame

    void Update()

    {



    }

    /// <summary>
    /// Maxlife's setter adds, so this raises max life by 10 and refills life.
    /// </summary>
    private void UpMaxLife()

    {

        gameObject.GetComponent<playerEntity>().Maxlife = 10;

    }



    private void UpAutoAttack()

    {

        gameObject.GetComponent<playerEntity>().AutoAttack = 10;

    }



    private void UpResistanceFear()

    {

        //résistance contre la peur



        gameObject.GetComponent<playerEntity>().FearResist = 10;

    }



    private void UpRecolte()

    {

        //vitesse de récolte



        gameObject.GetComponent<playerEntity>().CollectUpgrade = 10;

    }



    /// <summary>
    /// Index 0 to 3 picks max life, auto attack, fear resistance or harvest bonus; any other value
    /// does nothing.
    /// </summary>
    public void Upgrade(int i)

    {

        if (i == 0)

        {

            UpMaxLife();

        }

        else if (i == 1)

        {

            UpAutoAttack();

        }

        else if (i == 2)

        {

            UpResistanceFear();

        }

        else if (i == 3)

        {

            UpRecolte();

        }

    }



    /// <summary>
    /// Same '-', ';', '*' and ':' layout as the helm save, with nul for empty slots.
    /// </summary>
    public string SaveHotel()

    {



        string permanentStat = string.Empty;

        for (int i = 0; i < 3; ++i)

        {

            for (int j = 0; j < 4; ++j)

            {

                if (allStatus[i].ListSpell[j] != null)
                {

                    permanentStat += "id:" + allStatus[i].ListSpell[j].Id;

                    permanentStat += "*level:" + allStatus[i].ListSpell[j].Level;

                    permanentStat += "*type:" + allStatus[i].ListSpell[j].Type;

                    permanentStat += "*timer:" + allStatus[i].ListSpell[j].Timer;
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
    /// Besides rebuilding allStatus, each saved level re-adds its bonus as Level × 10 to the stat
    /// chosen by slot index j, for every row. Example: slot 0 at level 3 adds 30 to max life,
    /// taking 200 to 230. The setters add, so this must run once, on base stats.
    /// </summary>
    public void LoadGameHotel(string data)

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

                            // Slot order matches Upgrade's indices 0 to 3.
                            if (j == 0)

                            {

                                gameObject.GetComponent<playerEntity>().Maxlife = newInfo.Level * 10;

                            }
                            else if (j == 1)

                            {

                                gameObject.GetComponent<playerEntity>().AutoAttack = newInfo.Level * 10;

                            }
                            else if (j == 2)

                            {

                                gameObject.GetComponent<playerEntity>().FearResist = newInfo.Level * 10;

                            }
                            else if (j == 3)

                            {

                                gameObject.GetComponent<playerEntity>().CollectUpgrade = newInfo.Level * 10;

                            }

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

                allStatus[i].UpdateListSpell(j, newInfo);

            }

        }

    }

}
