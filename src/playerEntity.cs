/*
 * Keeps the player's state across scene loads: life and its UI, fear and the resistance that
 * offsets it when slowing the NavMeshAgent, hotel-upgraded stats, and a table of three roles with
 * four spell slots each. Each frame, Update recomputes speed from fear. While input is on, it also
 * reads the role-switch and cast keys and keeps the active role's slot icons matched to its filled
 * slots. Role changes are pushed to the armor, helm and boots components so their per-role data
 * follows. On quit every component's state goes to PlayerPrefs, and LoadGame reads it back shortly
 * after Start.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class playerEntity : MonoBehaviour

{

    /// <summary>
    /// Fear points ignored before slowing starts; raised only through the additive FearResist
    /// setter and zeroed by ResetSkillHotel.
    /// </summary>
    private int fearResist;

    /// <summary>
    /// Accumulated fear; cleared on zone change and on the return to the village.
    /// </summary>
    private int fear;

    public UnityEngine.UI.Slider playerUiLife;

    public UnityEngine.UI.Text playerTextCurrentLife;

    public UnityEngine.UI.Text playerTextMaxLife;

    /// <summary>
    /// Panel whose first three children are the per-role spell bars; each bar's first four children
    /// are the slot icons UiSpell toggles.
    /// </summary>
    public GameObject playerSpell;

    public AudioSource classSound;

    /// <summary>
    /// Active role index, 0 to 2, used to index allSpell and the spell panel.
    /// </summary>
    private int chooseRole;

    /// <summary>
    /// One ArraySpell per role, read as four slots through ListSpell[0..3]; a null slot means
    /// empty.
    /// </summary>
    public ArraySpell[] allSpell;

    /// <summary>
    /// Percentage used by harvesting to add yield and shorten gather time.
    /// </summary>
    private float collectUpgrade;

    private int maxlife = 200;

    private int currentlife = 200;

    private int autoAttack = 10;

    /// <summary>
    /// When false, Update still applies fear but ignores the role and cast keys.
    /// </summary>
    private bool actifInput = true;



    private void Awake()

    {

        // Keeps this object, with its stats and spells, alive when LoadScene swaps scenes.
        DontDestroyOnLoad(this.transform.gameObject);

    }



    // Use this for initialization

    void Start()

    {

        // Every role starts with four empty slots; LoadGame may fill them once the saved data is
        // read.
        allSpell = new ArraySpell[3];



        allSpell[0] = new ArraySpell(null, null, null, null);

        allSpell[1] = new ArraySpell(null, null, null, null);

        allSpell[2] = new ArraySpell(null, null, null, null);

        playerUiLife.maxValue = maxlife;

        playerUiLife.value = currentlife;



        playerTextCurrentLife.text = currentlife.ToString() + " ";

        playerTextMaxLife.text = " " + maxlife.ToString();

        // Role 0 is the default, so only its spell bar is shown.
        playerSpell.transform.GetChild(0).gameObject.SetActive(true);

        playerSpell.transform.GetChild(1).gameObject.SetActive(false);

        playerSpell.transform.GetChild(2).gameObject.SetActive(false);

        StartCoroutine("LoadGame");

        

    }

    public int ChooseRole
    {
        get { return chooseRole; }
    }

    public bool ActifInput
    {
        get { return actifInput; }
        set { actifInput = value; }
    }

    /// <summary>
    /// Shows a slot icon exactly when the active role has a spell in that slot, and calls SetActive
    /// only on icons whose state differs.
    /// </summary>
    private void UiSpell()
    {

        int i = -1;

        if (allSpell != null && allSpell[chooseRole] != null)

        {

            // Pre-increment from -1 visits slots 0 to 3.
            while (++i < 4)

            {

                if (allSpell[chooseRole].ListSpell[i] == null && playerSpell.transform.GetChild(chooseRole).GetChild(i).gameObject.activeSelf)

                {

                    playerSpell.transform.GetChild(chooseRole).GetChild(i).gameObject.SetActive(false);

                }

                else if (allSpell[chooseRole].ListSpell[i] != null && !playerSpell.transform.GetChild(chooseRole).GetChild(i).gameObject.activeSelf)

                {

                    playerSpell.transform.GetChild(chooseRole).GetChild(i).gameObject.SetActive(true);

                }



            }

        }



    }



    /// <summary>
    /// Derives movement speed from fear above resistance; the child count picks the speed profile,
    /// and child 2 must carry playerBoots, whose BoostP is added. Example with three children: fear
    /// 150 and resist 50 give 100 points, 0.035 × 100 = 3.5, so speed is 6.5 plus BoostP. With four
    /// children the same fear gives 20 − 7 = 13 plus BoostP. Any other child count leaves the speed
    /// as it was.
    /// </summary>
    private void AppliFear()

    {



        UnityEngine.AI.NavMeshAgent agent = GetComponent<UnityEngine.AI.NavMeshAgent>();

        if (transform.childCount == 3)

        {

            // Resistance above fear clamps to 0 instead of going negative, so it can never raise
            // speed over the base.
            int fearMeasure = fear - fearResist < 1 ? 0 : fear - fearResist;

            float calcMeasure = 0.035f * fearMeasure;

            // The cap is reached at 200 points over resistance, so this profile never drops below
            // 3 plus BoostP.
            calcMeasure = calcMeasure > 7 ? 7 : calcMeasure;

            agent.speed = 10 - calcMeasure + transform.GetChild(2).GetComponent<playerBoots>().BoostP;

        }

        else if (transform.childCount == 4)

        {

            int fearMeasure = fear - fearResist < 1 ? 0 : fear - fearResist;

            float calcMeasure = 0.07f * fearMeasure;

            // Cap of 14, again reached at 200 points, keeps this profile's floor at 6 plus BoostP.
            calcMeasure = calcMeasure > 14 ? 14 : calcMeasure;

            agent.speed = 20 - calcMeasure + transform.GetChild(2).GetComponent<playerBoots>().BoostP;

        }

    }



    // Update is called once per frame

    void Update()

    {

        // Runs before the input check so fear still slows the player while input is frozen during
        // a harvest.
        AppliFear();

        if (actifInput)

        {

            // Alpha1 or the ampersand key; the 2 and 3 handlers likewise accept double quote and
            // quote, the characters those number keys type on an AZERTY keyboard.
            if (Input.GetKeyDown(KeyCode.Alpha1) || Input.GetKeyDown(KeyCode.Ampersand))

            {

                chooseRole = 0;

                playerSpell.transform.GetChild(0).gameObject.SetActive(true);

                playerSpell.transform.GetChild(1).gameObject.SetActive(false);

                playerSpell.transform.GetChild(2).gameObject.SetActive(false);



                classSound.Play();

                // Armor, helm and boots keep per-role tables, so each must be told the new role.
                GetComponent<playerArmor>().ClassChoose = 0;

                GetComponent<playerHelm>().ClassChoose = 0;

                transform.GetChild(2).GetComponent<playerBoots>().ClassChoose = 0;



            }



            if (Input.GetKeyDown(KeyCode.Alpha2) || Input.GetKeyDown(KeyCode.DoubleQuote))

            {

                chooseRole = 1;

                playerSpell.transform.GetChild(0).gameObject.SetActive(false);

                playerSpell.transform.GetChild(1).gameObject.SetActive(true);

                playerSpell.transform.GetChild(2).gameObject.SetActive(false);



                classSound.Play();

                GetComponent<playerArmor>().ClassChoose = 1;

                GetComponent<playerHelm>().ClassChoose = 1;

                transform.GetChild(2).GetComponent<playerBoots>().ClassChoose = 1;

            }



            if (Input.GetKeyDown(KeyCode.Alpha3) || Input.GetKeyDown(KeyCode.Quote))

            {

                chooseRole = 2;

                playerSpell.transform.GetChild(0).gameObject.SetActive(false);

                playerSpell.transform.GetChild(1).gameObject.SetActive(false);

                playerSpell.transform.GetChild(2).gameObject.SetActive(true);



                classSound.Play();

                GetComponent<playerArmor>().ClassChoose = 2;

                GetComponent<playerHelm>().ClassChoose = 2;

                transform.GetChild(2).GetComponent<playerBoots>().ClassChoose = 2;

            }



            // Called after the role keys so a switch made this frame already shows the new role's
            // slots.
            UiSpell();



            // GetKey fires on every frame the key is held; the A/Q and Z/W pairs are the same
            // physical keys on QWERTY and AZERTY. The slot passed may be null when empty, along
            // with the slot index.
            if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.Q))

            {

                gameObject.GetComponent<Spell>().CheckSkill(allSpell[chooseRole].ListSpell[0],

                    transform.GetInstanceID(), gameObject, 0);

            }



            if (Input.GetKey(KeyCode.Z) || Input.GetKey(KeyCode.W))

            {



                gameObject.GetComponent<Spell>().CheckSkill(allSpell[chooseRole].ListSpell[1],

                    transform.GetInstanceID(), gameObject, 1);

            }



            if (Input.GetKey(KeyCode.E))

            {
                gameObject.GetComponent<Spell>().CheckSkill(allSpell[chooseRole].ListSpell[2],

                    transform.GetInstanceID(), gameObject, 2);

            }



            if (Input.GetKey(KeyCode.R))

            {

                gameObject.GetComponent<Spell>().CheckSkill(allSpell[chooseRole].ListSpell[3],

                    transform.GetInstanceID(), gameObject, 3);

            }

        }

    }

    //Lance la coroutine de changement de zone

    private IEnumerator ChangeZone()

    {

        // Short delay before refilling life and clearing fear, the same wait BackVillage uses.
        yield return new WaitForSeconds(0.2f);

        ResetLife();

        fear = 0;

    }

    /// <summary>
    /// Public entry so other objects can start the zone-change reset.
    /// </summary>
    public void LaunchChangeZone()

    {

        StartCoroutine(ChangeZone());

    }

    //Lance la coroutine pour getback au BackVillage

    public IEnumerator BackVillage()

    {

        // LoadScene finishes on a later frame; the 0.2 s wait lets the new scene start before life,
        // fear and input (off if a harvest was cut short) are reset.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Village");

        yield return new WaitForSeconds(0.2f);

        ResetLife();

        fear = 0;

        actifInput = true;

        GetComponent<playerControl>().ActifInput = true;

    }

    

    /// <summary>
    /// Public wrapper that starts the village return on this component rather than on the caller.
    /// </summary>
    public void BackVillageBoss()

    {

        StartCoroutine(BackVillage());

    }

    //Appliquer des dommages au player

    public void SetDommage(int dommage, GameObject entity, string type_attack)

    {



        // Boots slot 3 may dodge the hit entirely.
        if (transform.GetChild(2).GetComponent<playerBoots>().EsquiveDommage(type_attack))
            return;
        // Armor returns the reduced amount for this attacker and attack type.
        dommage = GetComponent<playerArmor>().CalculateDommage(dommage, entity, type_attack);



        currentlife -= dommage;

        // Clamps life to 0..maxlife, so a negative amount heals but never past max. Example: 30
        // life and 50 damage give -20, clamped to 0, which starts the village return.
        currentlife = currentlife < maxlife ? currentlife : maxlife;

        currentlife = currentlife < 0 ? 0 : currentlife;

        playerUiLife.value = currentlife;

        playerTextCurrentLife.text = currentlife.ToString() + " ";

        if (currentlife <= 0)

        {

            StartCoroutine(BackVillage());

        }

    }

    /// <summary>
    /// Refills to the current max and syncs slider and text; maxlife itself is not changed.
    /// </summary>
    public void ResetLife()

    {

        currentlife = maxlife;

        playerUiLife.value = currentlife;

        playerTextCurrentLife.text = currentlife.ToString() + " ";

    }

    /// <summary>
    /// Undoes every hotel bonus: base maxlife 200 and autoAttack 10, no fear resistance, no harvest
    /// bonus, and full life. Fear is left as it is.
    /// </summary>
    public void ResetSkillHotel()

    {

        fearResist = 0;

        collectUpgrade = 0;

        autoAttack = 10;

        maxlife = 200;

        currentlife = maxlife;

        playerUiLife.maxValue = maxlife;

        playerUiLife.value = currentlife;

        playerTextCurrentLife.text = currentlife.ToString() + " ";

        playerTextMaxLife.text = " " + maxlife.ToString();

    }



    /// <summary>
    /// The setter adds rather than assigns: Maxlife = 10 raises 200 to 210, refills life, and
    /// updates the slider range and both texts.
    /// </summary>
    public int Maxlife

    {

        get

        {

            return maxlife;

        }

        set

        {

            maxlife += value;

            currentlife = maxlife;

            playerUiLife.maxValue = maxlife;

            playerUiLife.value = currentlife;

            playerTextCurrentLife.text = currentlife.ToString() + " ";

            playerTextMaxLife.text = " " + maxlife.ToString();

        }

    }



    public int Currentlife

    {

        get

        {

            return currentlife;

        }

    }

    /// <summary>
    /// The setter adds its value to the current attack, as do the Fear, FearResist and
    /// CollectUpgrade setters below; assign a negative value to lower them.
    /// </summary>
    public int AutoAttack

    {

        get

        {

            return autoAttack;

        }

        set

        {

            autoAttack += value;

        }

    }



    /// <summary>
    /// Fear = 5 adds five points, which the next AppliFear turns into a slowdown.
    /// </summary>
    public int Fear

    {

        get

        {

            return fear;

        }

        set

        {

            fear += value;

        }

    }

    public int FearResist

    {

        get

        {

            return fearResist;

        }

        set

        {

            fearResist += value;

        }

    }

    public float CollectUpgrade

    {

        get

        {

            return collectUpgrade;

        }

        set

        {

            collectUpgrade += value;

        }

    }



    /// <summary>
    /// Serializes the 3 × 4 table: roles joined by '-', slots by ';', fields by '*', each field as
    /// key:value. A filled slot reads like id:3*level:2*type:T*timer:1.5, and an empty one writes
    /// nul for all four values, so the string always holds 3 roles and 12 slots.
    /// </summary>
    private string SaveSkill()

    {

        string permanentStat = string.Empty;



        for (int i = 0; i < 3; ++i)

        {

            for(int j = 0; j < 4; ++j)

            {

                if (allSpell[i].ListSpell[j] != null)
                {

                    permanentStat += "id:" + allSpell[i].ListSpell[j].Id;

                    permanentStat += "*level:" + allSpell[i].ListSpell[j].Level;

                    permanentStat += "*type:" + allSpell[i].ListSpell[j].Type;

                    permanentStat += "*timer:" + allSpell[i].ListSpell[j].Timer;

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
    /// Parses the SaveSkill format back, assuming 3 role groups of 4 slots with fields in id,
    /// level, type, timer order. Only the part after ':' is read, so field names are not checked. A
    /// slot whose values are nul is stored as null; otherwise a rebuilt SpellInfo goes in through
    /// UpdateListSpell.
    /// </summary>
    public void LoadGameSkill(string data)

    {

        string[] setClass = data.Split('-');

        string info = string.Empty;

        for (int i = 0; i < 3; ++i)

        {

            string[] setSkill = setClass[i].Split(';');



            for (int j = 0; j < 4; ++j)

            {

                // Placeholder values, replaced field by field from the saved text.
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
                

                allSpell[i].UpdateListSpell(j, newInfo);

            }

        }





    }



    /// <summary>
    /// Each component serializes its own state, and the strings are stored under the fixed keys
    /// LoadGame reads back.
    /// </summary>
    private void OnApplicationQuit()

    {

        string playerBuild = gameObject.GetComponent<playerInventory>().SaveGameBuild();

        string playerRessource = GetComponent<playerInventory>().SaveRessource();

        string playerSkill = SaveSkill();

        string playerArmor = gameObject.GetComponent<playerArmor>().SaveArmor();

        string playerHelm = gameObject.GetComponent<playerHelm>().SaveHelm();

        string playerBoots = gameObject.transform.GetChild(2).GetComponent<playerBoots>().SaveBoots();

        string playerHotel = gameObject.GetComponent<playerHotel>().SaveHotel();

        PlayerPrefs.SetString("StateBuild", playerBuild);

        PlayerPrefs.SetString("StateRessource", playerRessource);

        PlayerPrefs.SetString("StateSkill", playerSkill);

        PlayerPrefs.SetString("StateArmor", playerArmor);

        PlayerPrefs.SetString("StateHelm", playerHelm);

        PlayerPrefs.SetString("StateBoots", playerBoots);

        PlayerPrefs.SetString("StateHotel", playerHotel);

    }



    public IEnumerator LoadGame()

    {

        // The wait lets the other components' Start methods create the tables and dictionaries
        // these loaders write into.
        yield return new WaitForSeconds(0.2f);
        // Re-syncs the gear with the role held at load time, which Start leaves at 0.
        GetComponent<playerArmor>().ClassChoose = chooseRole;

        GetComponent<playerHelm>().ClassChoose = chooseRole;

        transform.GetChild(2).GetComponent<playerBoots>().ClassChoose = chooseRole;

        // The default "null" marks a missing key, so a first run keeps the starting values.
        string stateBuild = PlayerPrefs.GetString("StateBuild", "null");

        if (stateBuild != "null")

        {

            gameObject.GetComponent<playerInventory>().LoadGameBuild(stateBuild);

        }



        string stateRessource = PlayerPrefs.GetString("StateRessource", "null");

        if (stateRessource != "null")

        {

            gameObject.GetComponent<playerInventory>().LoadRessource(stateRessource);

        }



        string stateSkill = PlayerPrefs.GetString("StateSkill", "null");

        if (stateSkill != "null")

        {

            LoadGameSkill(stateSkill);

        }



        string stateArmor = PlayerPrefs.GetString("StateArmor", "null");

        if (stateArmor != "null")

        {

            gameObject.GetComponent<playerArmor>().LoadGameArmor(stateArmor);

        }

        string stateHelm = PlayerPrefs.GetString("StateHelm", "null");

        if (stateHelm != "null")

        {

            gameObject.GetComponent<playerHelm>().LoadGameHelm(stateHelm);

        }

        string stateBoots = PlayerPrefs.GetString("StateBoots", "null");

        if (stateBoots != "null")

        {

            gameObject.transform.GetChild(2).GetComponent<playerBoots>().LoadGameBoots(stateBoots);

        }
        // Hotel goes last; its loader raises stats through the additive setters, so it must run
        // only once per game start or the bonuses would stack.
        string stateHotel = PlayerPrefs.GetString("StateHotel", "null");

        if (stateHotel != "null")

        {

            gameObject.GetComponent<playerHotel>().LoadGameHotel(stateHotel);

        }



    }

}
