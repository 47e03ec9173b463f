/*
 * Runs an in-world upgrade booth for one kind of gear, chosen by stuff. When the player enters its
 * trigger and that build is unlocked, it opens a HUD listing the skills loaded from DataJson,
 * showing each one's next level and item price, and lets the player buy it into the gear's spell
 * arrays. Start wires the class and type tab buttons once. UpdateUi redraws every slot and rebinds
 * the reset and buy buttons on each opening and after each purchase or reset. playerZone must hold
 * the player before UpdateUi or LoadSpells run, and "Hotel" uses its own one-page layout and the
 * playerHotel status list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class buildSkill : MonoBehaviour
{
    /// <summary>
    /// Null until the player first enters, then holds whether this booth's build is unlocked; both
    /// trigger handlers act only when it is true.
    /// </summary>
    private bool? isRepair;
    /// <summary>
    /// The player in the zone; every spell read and write goes through its components, and
    /// OnTriggerExit clears it.
    /// </summary>
    GameObject playerZone;
    public GameObject instanceHud;
    /// <summary>
    /// Picks both the skill list fetched from DataJson and the player component the booth edits:
    /// "Weapon", "Armor", "Boots", "Helm" or "Hotel".
    /// </summary>
    public string stuff;
    public AudioSource buySound;
    public AudioSource changeSound;
    public AudioSource openCloseSound;

    //il partage 4 types différents
    private string[] classDico = { "Warrior", "Hunter", "Mage" };
    /// <summary>
    /// Indexed by type column 0 to 3 and compared as strings with SpellInfo.Type and
    /// SkillJson.Elem, while classDico above is indexed by class panel 0 to 2 and matched with
    /// SkillJson.ClassP for weapons.
    /// </summary>
    private string[] typeDico = { "Neutre", "Fire", "Ice", "Thunder" };

    DataJson instanceJson;

    private List<SkillJson> listSkill;

    /// <summary>
    /// Hotel price dictionaries, appended one per slot on each redraw; the Hotel buy handler reads
    /// entry pos, counted from the start of the list.
    /// </summary>
    private List<Dictionary<string, int>> priceItemG;


    //on a le skill , ensuite chaque skill a 3 class , chaque chaque class a une liste de 4 atk
    private List<List<List<Dictionary<string, int>>>> listPriceItem;

    /// <summary>
    /// The DataJson is found by object name, so a "GestionnaireInstance" object carrying it must
    /// exist in the scene; the tab listeners are added here, once per booth.
    /// </summary>
    void Start()
    {
        priceItemG = new List<Dictionary<string, int>>();
        listPriceItem = new List<List<List<Dictionary<string, int>>>>();
        instanceHud.SetActive(false);
        instanceJson = GameObject.Find("GestionnaireInstance").GetComponent<DataJson>();
        listSkill = instanceJson.GetList(stuff);
        AutoGenerateUi();
    }

    void Update()
    {

    }

    /// <summary>
    /// playerZone is filled first because UpdateUi reads the player's spell arrays through it;
    /// isRepair is also set to true, so later trigger entries keep opening the booth.
    /// </summary>
    public void DisplayHud(GameObject player)
    {
        if (playerZone == null)
        {
            playerZone = player.gameObject;
        }
        UpdateUi();
        player.GetComponent<playerControl>().checkUI = true;
        isRepair = true;
        instanceHud.SetActive(true);
        player.GetComponent<playerInventory>().GetUiRessource();
    }

    public void CloseHud()
    {
        instanceHud.SetActive(false);
    }

    private void OnTriggerEnter(Collider player)
    {
        // Checked once: a booth found locked on the first entry stays locked for this instance.
        // Only the player opens or closes the booth, as for the repair HUD.
        if (isRepair == null && player.CompareTag("Player"))
        {
            // The unlock is looked up under "Build" plus stuff, for example "BuildArmor".
            isRepair = player.gameObject.GetComponent<playerInventory>().GetUnlockBuild("Build" + stuff);
        }
        if (isRepair == true && player.CompareTag("Player"))
        {
            openCloseSound.Play();
            playerZone = player.gameObject;
            player.gameObject.GetComponent<playerControl>().checkUI = true;
            DisplayHud(player.gameObject);
        }
    }

    /// <summary>
    /// Undoes the opening: clears playerZone, returns control by clearing checkUI and stopMove,
    /// removes the resource UI and hides the HUD; a locked booth ignores the exit just as it
    /// ignored the entry.
    /// </summary>
    private void OnTriggerExit(Collider player)
    {
        if (isRepair == true && player.CompareTag("Player"))
        {
            openCloseSound.Play();
            playerZone = null;
            player.gameObject.GetComponent<playerControl>().checkUI = false;
            player.gameObject.GetComponent<playerControl>().stopMove = false;
            player.GetComponent<playerInventory>().DelUiRessource();
            CloseHud();
        }
    }


    //verifie si le boutton doit etre grisée ou non , en premier parametre on a l'tableau de spell deja existant , tout les 4 sort du meme type
    // le type en int correspond au type de sort que l'on va donner ,  et ne doit pas etre en grisée

    private bool LockButton(SpellInfo[] spells, int type)
    {
        // Empty slots are skipped, so an all-null array keeps every type tab open. Example: slots
        // {Fire, null, null, null} give true for type 2 (Ice), greying that tab, and false for
        // type 1 (Fire).
        for (int i = 0; i < spells.Length; i++)
        {
            if (spells[i] != null)
            {//si tout les sorts n'ont pas le meme type = enleve le boutton dans toute la colone

                if (spells[i].Type != typeDico[type])
                {
                    return true;
                }
            }
        }
        return false;
    }

    //Cette Fonction permet de liée les boutton du menu hud a nos scripts , chaque boutons par exemple du perso
    // vont etre liée à nous afficher les class 1 ou 2 ou 3 
    private void AutoGenerateUi()
    {
        // The Hotel layout has no class or type tabs. Otherwise HUD child 0 holds the three class
        // buttons and child 1 the three class panels, each with its four type buttons under child
        // 1, then child 0.
        if (stuff != "Hotel")
        {
            //abonné chaque boutons à une action
            for (int i = 0; i < 3; i++)
            {
                // A C# for variable is shared by every closure made in the loop, so without this
                // copy each listener would see the final value 3.
                int classi = i;
                //listener du type du sorts 
                instanceHud.transform.GetChild(0).GetChild(i).GetComponent<Button>().onClick.AddListener(delegate
                {
                    changeSound.Play();
                    ShowClass(classi);
                });
                //les autres listener des panel des types
                for (int j = 0; j < 4; j++)
                {
                    // Same per-iteration copy for the type index.
                    int typei = j;
                    instanceHud.transform.GetChild(1).GetChild(i).GetChild(1).GetChild(0).GetChild(j).GetComponent<Button>().onClick.AddListener(delegate
                {
                    changeSound.Play();
                    ShowType(classi, typei);
                });
                }
            }
        }
    }

    /// <summary>
    /// Replaces the class's spell set with a new ArraySpell of four empty slots. The Hotel reset
    /// passes -1: spells are then read from entry 0, allStatus[0] is cleared and ResetSkillHotel
    /// runs.
    /// </summary>
    private void ResetSkill(int i)
    {

        SpellInfo[] spells;
        if (i == -1)
        {
            spells = LoadSpells(0);
        }
        else
        {
            spells = LoadSpells(i);
        }
        for (int j = 0; j < spells.Length; j++)
        {
            if (stuff == "Weapon")
            {
                playerZone.GetComponent<playerEntity>().allSpell[i] = new ArraySpell(null, null, null, null);
            }
            else if (stuff == "Armor")
            {
                playerZone.GetComponent<playerArmor>().armor[i] = new ArraySpell(null, null, null, null);
            }
            else if (stuff == "Boots")
            {
                playerZone.transform.GetChild(2).GetComponent<playerBoots>().boots[i] = new ArraySpell(null, null, null, null);
            }
            else if (stuff == "Helm")
            {
                playerZone.GetComponent<playerHelm>().helm[i] = new ArraySpell(null, null, null, null);
            }
            else if (stuff == "Hotel")
            {
                playerZone.GetComponent<playerHotel>().allStatus[0] = new ArraySpell(null, null, null, null);
                playerZone.GetComponent<playerEntity>().ResetSkillHotel();
            }
        }
    }

    /// <summary>
    /// Rebuilds every booth view from the player's current spells and items. Listeners are removed
    /// before each AddListener because this runs on every opening, purchase and reset, and handlers
    /// would otherwise stack.
    /// </summary>
    private void UpdateUi()
    {
        if (stuff != "Hotel")
        {
            //abonné chaque boutons à une action
            for (int classi = 0; classi < 3; classi++)
            {
                int i = classi;
                List<List<Dictionary<string, int>>> listClass = new List<List<Dictionary<string, int>>>();
                //update de l'action reset
                instanceHud.transform.GetChild(1).GetChild(i).GetChild(0).GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
                instanceHud.transform.GetChild(1).GetChild(i).GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(delegate
                {
                    // Redrawing after the reset refreshes levels, prices and tab locks for the
                    // emptied slots.
                    ResetSkill(i);
                    UpdateUi();
                });
                //les autres listener des panel des types
                for (int j = 0; j < 4; j++)
                {

                    // UpdateSkill adds one price dictionary per matching skill, or an empty one
                    // when none fits, so with one skill per slot this list has four entries
                    // indexed by position.
                    List<Dictionary<string, int>> listType = new List<Dictionary<string, int>>();

                    int typeb = j;
                    //boucle des 4 skills par type
                    for (int pos = 0; pos < 4; pos++)
                    {
                        int posx = pos;

                        // Class panel i, child 1, then child 1 holds the four type pages, each
                        // with four slot views.
                        GameObject refView = instanceHud.transform.GetChild(1).GetChild(i).GetChild(1).GetChild(1).GetChild(j).GetChild(pos).gameObject;
                        UpdateSkill(refView, i, typeb, posx, listType);
                    }
                    listClass.Add(listType);
                    //interactabilité des 4 boutons des sorts
                    SpellInfo[] spells = LoadSpells(i);
                    // A type tab stays clickable only while every owned spell of this class
                    // already has that type, so one class cannot mix elements.
                    if (LockButton(spells, j))
                    {
                        instanceHud.transform.GetChild(1).GetChild(i).GetChild(1).GetChild(0).GetChild(j).GetComponent<Button>().interactable = false;
                    }
                    else
                    {
                        instanceHud.transform.GetChild(1).GetChild(i).GetChild(1).GetChild(0).GetChild(j).GetComponent<Button>().interactable = true;
                    }
                }
                listPriceItem.Add(listClass);
            }
        }
        else
        {
            //update de l'action reset pour hotel
            instanceHud.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
            // -1 marks the Hotel reset for ResetSkill.
            instanceHud.transform.GetChild(0).GetChild(0).GetChild(0).GetChild(0).GetComponent<Button>().onClick.AddListener(delegate
            {
                ResetSkill(-1);
                UpdateUi();
            });
            for (int pos = 0; pos < 4; pos++)
            {
                int posx = pos;

                // The Hotel page keeps its four slot views under HUD child 0, then 0, 1, 0, 0.
                GameObject refView = instanceHud.transform.GetChild(0).GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetChild(pos).gameObject;
                UpdateSkillHotel(refView, posx);
            }
        }

    }

    /// <summary>
    /// Shows one class panel and hides the other two; any id other than 0 or 1 selects the third.
    /// </summary>
    private void ShowClass(int id)
    {
        bool class1 = false;
        bool class2 = false;
        bool class3 = false;
        if (id == 0)
        {
            class1 = true;
        }
        else if (id == 1)
        {
            class2 = true;
        }
        else
        {
            class3 = true;
        }
        instanceHud.transform.GetChild(1).GetChild(0).transform.gameObject.SetActive(class1);
        instanceHud.transform.GetChild(1).GetChild(1).transform.gameObject.SetActive(class2);
        instanceHud.transform.GetChild(1).GetChild(2).transform.gameObject.SetActive(class3);
    }

    /// <summary>
    /// Shows one type page inside class panel i; j uses the typeDico indexes, and any j above 2
    /// selects Thunder.
    /// </summary>
    private void ShowType(int i, int j)
    {
        bool neutre = false;
        bool fire = false;
        bool ice = false;
        bool thunder = false;
        if (j == 0)
        {
            neutre = true;
        }
        else if (j == 1)
        {
            fire = true;
        }
        else if (j == 2)
        {
            ice = true;
        }
        else
        {
            thunder = true;
        }

        instanceHud.transform.GetChild(1).GetChild(i).GetChild(1).GetChild(1).GetChild(0).transform.gameObject.SetActive(neutre);
        instanceHud.transform.GetChild(1).GetChild(i).GetChild(1).GetChild(1).GetChild(1).transform.gameObject.SetActive(fire);
        instanceHud.transform.GetChild(1).GetChild(i).GetChild(1).GetChild(1).GetChild(2).transform.gameObject.SetActive(ice);
        instanceHud.transform.GetChild(1).GetChild(i).GetChild(1).GetChild(1).GetChild(3).transform.gameObject.SetActive(thunder);

    }

    //Parser le prix des sorts , on a un tableau de description , cest à dire les objets nécessaires

    private string ParsePrice(string price, Dictionary<string, int> priceItem)
    {
        // Expects "count,name" parts joined by '-'. Example: "3,Wood-2,Iron" fills priceItem with
        // Wood=3 and Iron=2 and returns "C:  3 Wood\n 2 Iron\n". A repeated name throws from
        // Dictionary.Add, a part without a comma throws on v[1], and a non-numeric count throws
        // from int.Parse.
        string priceC = "C: ";
        string[] priceCut = price.Split('-');
        for (int j = 0; j < priceCut.Length; j++)
        {
            string[] v = priceCut[j].Split(',');
            priceItem.Add(v[1], int.Parse(v[0]));
            priceC += " " + v[0] + " " + v[1] + '\n';
        }
        return priceC;
    }

    //fonction qui permet de load permet de load 4 spells en fonction du paramètre

    private SpellInfo[] LoadSpells(int classP)
    {
        SpellInfo[] spells;

        // Each gear kind keeps its spells on a different player component, with Boots on the
        // player's child 2; Hotel ignores classP and uses entry 0, and an unknown stuff returns
        // null.
        if (stuff == "Weapon")
        {
            spells = playerZone.GetComponent<playerEntity>().allSpell[classP].ListSpell;
        }
        else if (stuff == "Armor")
        {
            spells = playerZone.GetComponent<playerArmor>().armor[classP].ListSpell;
        }
        else if (stuff == "Boots")
        {
            spells = playerZone.transform.GetChild(2).GetComponent<playerBoots>().boots[classP].ListSpell;
        }
        else if (stuff == "Helm")
        {
            spells = playerZone.GetComponent<playerHelm>().helm[classP].ListSpell;
        }
        else if (stuff == "Hotel")
        {
            spells = playerZone.GetComponent<playerHotel>().allStatus[0].ListSpell;
        }
        else
        {
            spells = null;
        }

        return spells;
    }

    //refView est l'objet , pos la position , a cette position si il existe un spell null ou non
    private void UpdateSkillHotel(GameObject refView, int pos)
    {
        // Set when some skill has this slot's KeyMap. Otherwise the slot shows an unavailable text
        // and still gets an empty price entry, so priceItemG keeps one entry per slot.
        bool exist = false;

        for (int i = 0; i < listSkill.Count; i++)
        {
            Dictionary<string, int> priceItem = new Dictionary<string, int>();

            bool add = false;
            // Hotel skills are matched by slot position only.
            if (listSkill[i].KeyMap == pos)
            {
                add = true;
            }
            if (add)
            {
                exist = true;
                int idSpell = i;
                SpellInfo[] spells = LoadSpells(0);
                //sa description
                if (spells[pos] != null)
                {
                    // Shows the level the next purchase gives: owned level plus one, or 1 for an
                    // empty slot.
                    refView.transform.GetChild(0).GetComponent<Text>().text = listSkill[idSpell].Description + " , upgrade de niveau < " + (spells[pos].Level + 1) + " >";
                }
                else
                {
                    refView.transform.GetChild(0).GetComponent<Text>().text = listSkill[idSpell].Description + " , upgrade de niveau < 1 >";
                }

                //et son prix
                string price = ParsePrice(listSkill[i].Price, priceItem);
                //vérification
                bool interactable = true;
                // The button is enabled only if the inventory holds at least each required
                // quantity; an empty price leaves it enabled.
                foreach (KeyValuePair<string, int> item in priceItem)
                {
                    if (playerZone.GetComponent<playerInventory>().GetNumberItem(item.Key) < item.Value)
                    {
                        interactable = false;
                        break;
                    }
                }
                // Each redraw sets the button from the current items, so a slot that became
                // affordable is enabled again.
                refView.transform.GetChild(1).GetChild(0).GetComponent<Button>().interactable = interactable;

                priceItemG.Add(priceItem);

                refView.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = price;
                refView.transform.GetChild(1).GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
                refView.transform.GetChild(1).GetChild(0).GetComponent<Button>().onClick.AddListener(delegate
                {
                    //il ma donné les prix
                    Dictionary<string, int> item = priceItemG[pos];
                    buySound.Play();
                    SpellInfo sp;

                    // A bought Hotel spell gets the owned level plus one, or 1, and is always
                    // typed Neutre.
                    int lvl = 1;
                    if (spells[pos] != null)
                    {
                        lvl = spells[pos].Level + 1;
                    }
                    sp = new SpellInfo(listSkill[idSpell].IdSkill, lvl, typeDico[0], 0);

                    // The spell is written and upgraded before items are taken. UpdateUi then
                    // redraws with the reduced inventory, so buttons that are no longer affordable
                    // turn off.
                    playerZone.GetComponent<playerHotel>().allStatus[0].UpdateListSpell(pos, sp);
                    playerZone.GetComponent<playerHotel>().Upgrade(pos);
                    playerZone.GetComponent<playerInventory>().MakeTransaction(item);
                    UpdateUi();
                });
            }
        }
        //si le spell existe pas on joue ceci : 
        if (!exist)
        {
            refView.transform.GetChild(0).GetComponent<Text>().text = "Sort non disponible pour le moment";
            priceItemG.Add(new Dictionary<string, int>());
        }
    }

    //refView est l'objet , pos deja position , a cette position si il existe un spell null ou non  , classP , la position , typeE pour le types
    private void UpdateSkill(GameObject refView, int classP, int typeE, int pos, List<Dictionary<string, int>> newType)
    {
        bool exist = false;

        for (int i = 0; i < listSkill.Count; i++)
        {
            Dictionary<string, int> priceItem = new Dictionary<string, int>();

            bool add = false;
            // Weapon skills must match class name, element and slot; other gear matches on slot
            // alone, so one skill appears under every class and type page. If several skills match
            // a slot, the last one keeps the text and button, but each adds a price entry.
            if (stuff == "Weapon" && listSkill[i].ClassP == classDico[classP] && listSkill[i].Elem == typeDico[typeE] && listSkill[i].KeyMap == pos)
            {
                add = true;
            }

            else if (stuff != "Weapon" && listSkill[i].KeyMap == pos)
            {
                add = true;
            }
            if (add)
            {
                exist = true;
                int idSpell = i;
                SpellInfo[] spells = LoadSpells(classP);
                //sa description
                if (spells[pos] != null)
                {
                    // An owned spell switches its class to the type page of that spell's own
                    // element, so the HUD opens on the element already in use.
                    if (spells[pos].Type == "Neutre")
                    {
                        ShowType(classP, 0);
                    }
                    else if (spells[pos].Type == "Fire")
                    {
                        ShowType(classP, 1);
                    }
                    else if (spells[pos].Type == "Ice")
                    {
                        ShowType(classP, 2);
                    }
                    else if (spells[pos].Type == "Thunder")
                    {
                        ShowType(classP, 3);
                    }
                }
                //si type est le meme que le spell de la caseef sinon tappemrs en dessous
                if (spells[pos] != null && spells[pos].Type == typeDico[typeE])
                {
                    // The owned level carries into the text only when the owned spell has this
                    // page's type; otherwise the text shows level 1.
                    refView.transform.GetChild(0).GetComponent<Text>().text = listSkill[idSpell].Description + " , upgrade de niveau < " + (spells[pos].Level + 1) + " >";
                }
                else
                {
                    refView.transform.GetChild(0).GetComponent<Text>().text = listSkill[idSpell].Description + " , upgrade de niveau < 1 >";
                }
                //et son prix
                string price = ParsePrice(listSkill[i].Price, priceItem);
                //vérification
                bool interactable = true;
                foreach (KeyValuePair<string, int> item in priceItem)
                {
                    if (playerZone.GetComponent<playerInventory>().GetNumberItem(item.Key) < item.Value)
                    {
                        interactable = false;
                        break;
                    }
                }
                refView.transform.GetChild(1).GetChild(0).GetComponent<Button>().interactable = interactable;

                newType.Add(priceItem);

                refView.transform.GetChild(1).GetChild(0).GetChild(0).GetComponent<Text>().text = price;
                refView.transform.GetChild(1).GetChild(0).GetComponent<Button>().onClick.RemoveAllListeners();
                refView.transform.GetChild(1).GetChild(0).GetComponent<Button>().onClick.AddListener(delegate
                {
                    //il ma donné les prix
                    Dictionary<string, int> item = listPriceItem[classP][typeE][pos];
                    buySound.Play();
                    SpellInfo sp;

                    int lvl = 1;
                    if (spells[pos] != null)
                    {
                        lvl = spells[pos].Level + 1;
                    }
                    // Weapon spells take their element from the skill entry, and the other gear
                    // kinds take it from the type page being bought on.
                    if (stuff == "Weapon")
                    {
                        sp = new SpellInfo(listSkill[idSpell].IdSkill, lvl, listSkill[idSpell].Elem, 0);

                        playerZone.GetComponent<playerEntity>().allSpell[classP].UpdateListSpell(pos, sp);
                    }
                    else if (stuff == "Armor")
                    {
                        sp = new SpellInfo(listSkill[idSpell].IdSkill, lvl, typeDico[typeE], 0);

                        playerZone.GetComponent<playerArmor>().armor[classP].UpdateListSpell(pos, sp);
                    }
                    else if (stuff == "Boots")
                    {
                        sp = new SpellInfo(listSkill[idSpell].IdSkill, lvl, typeDico[typeE], 1);

                        playerZone.transform.GetChild(2).GetComponent<playerBoots>().boots[classP].UpdateListSpell(pos, sp);
                    }
                    else if (stuff == "Helm")
                    {
                        sp = new SpellInfo(listSkill[idSpell].IdSkill, lvl, typeDico[typeE], 0);
                        playerZone.GetComponent<playerHelm>().helm[classP].UpdateListSpell(pos, sp);
                    }
                    // The price comes from listPriceItem, so UpdateUi must have run for every
                    // class before a button is clicked.
                    playerZone.GetComponent<playerInventory>().MakeTransaction(item);
                    UpdateUi();
                });
            }
        }
        //si le spell existe pas on joue ceci : 
        if (!exist)
        {
            refView.transform.GetChild(0).GetComponent<Text>().text = "Sort non disponible pour le moment";
            newType.Add(new Dictionary<string, int>());
        }
    }


}
