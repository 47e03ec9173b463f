/*
 * Holds the player's resources in a name-to-count dictionary and the unlocked state of each
 * building, and draws them in the UiPlayer canvas. Start seeds fixed starting amounts and unlocks
 * only the hotel, and CleanBuild restores that start. Resource pop-ups, a full resource list and a
 * smoothed frame-time readout sit under fixed child indices of the canvas. SaveRessource and
 * SaveGameBuild write key:value; strings that the matching Load methods read back.
 */
using System.Collections;

using System.Collections.Generic;



using UnityEngine;



public class playerInventory : MonoBehaviour

{

    /// <summary>
    /// Resource name to count; the UI list rows follow this dictionary's enumeration order.
    /// </summary>
    private Dictionary<string, int> bag;

    public GameObject playerUi;

    public GameObject newInstance;

    /// <summary>
    /// Building name to unlocked flag; the five keys are seeded in Start.
    /// </summary>
    private Dictionary<string, bool> statusBuild;

    /// <summary>
    /// Running pop-up coroutine, kept so a new pop-up can stop it.
    /// </summary>
    private IEnumerator uiRessource;

    private GameObject addInstance;

    /// <summary>
    /// Smoothed frame time in seconds, used by the readout in Update.
    /// </summary>
    private float deltaTime;

    // Start is called before the first frame update

    void Start()

    {

        statusBuild = new Dictionary<string, bool>();

        statusBuild.Add("BuildArmor", false);

        statusBuild.Add("BuildWeapon", false);

        statusBuild.Add("BuildHelm", false);

        statusBuild.Add("BuildBoots", false);

        statusBuild.Add("BuildHotel", true);

        // Replaces any inspector value with the object named UiPlayer.
        playerUi = GameObject.Find("UiPlayer");

        bag = new Dictionary<string, int>();

        InitRessource();

    }

    private void InitRessource()

    {

        AddItem("Wood", 5000);

        AddItem("Stone", 5000);

        AddItem("EssenceLife", 10000);

        AddItem("EssenceWarrior", 5000);

        AddItem("EssenceHunter", 2000);

        AddItem("EssenceMage", 2000);

    }

    /// <summary>
    /// Shows a pop-up 350 units up in the canvas with the item's current total, not the count
    /// passed, and removes it after one second.
    /// </summary>
    private IEnumerator AddUiRessource(string newItem, int count)

    {

        addInstance = Instantiate(newInstance, transform.position, Quaternion.identity);

        addInstance.transform.SetParent(playerUi.transform);

        addInstance.transform.localPosition = new Vector3(0, 350, 0);



        addInstance.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = newItem + ": " + GetNumberItem(newItem).ToString();

        yield return new WaitForSeconds(1);

        Destroy(addInstance);

    }



    /// <summary>
    /// Keeps one pop-up at a time: a running one is stopped and its instance destroyed before the
    /// new one starts. Nothing is added to the bag here.
    /// </summary>
    public void StartAddUiRessource(string newItem, int count)

    {

        if (uiRessource == null)

        {

            StartCoroutine(uiRessource = AddUiRessource(newItem, count));

        }

        else

        {

            StopCoroutine(uiRessource);

            Destroy(addInstance);

            StartCoroutine(uiRessource = AddUiRessource(newItem, count));



        }

    }

    /// <summary>
    /// Rebuilds the list under canvas child 1, one row per resource 80 units apart: y 30, -50, -130
    /// and so on.
    /// </summary>
    public void GetUiRessource()

    {

        int i = 0;

        DelUiRessource();

        foreach (KeyValuePair<string, int> item in bag)

        {

            GameObject newInstance = Instantiate(this.newInstance, transform.position, Quaternion.identity);

            newInstance.transform.SetParent(playerUi.transform.GetChild(1));

            newInstance.transform.localPosition = new Vector3(0, 30 + (i * -80), 0);

            newInstance.transform.GetChild(0).GetComponent<UnityEngine.UI.Text>().text = item.Key + ": " + item.Value.ToString();



            ++i;

        }

    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the child count and indices don't shift
    /// during this loop.
    /// </summary>
    public void DelUiRessource()

    {

        for (int i = 0; i < playerUi.transform.GetChild(1).childCount; ++i)

        {

            Destroy(playerUi.transform.GetChild(1).GetChild(i).gameObject);

        }

    }

    /// <summary>
    /// Also empties the bag and re-seeds the starting amounts.
    /// </summary>
    public void CleanBuild()

    {
        //set up default

        statusBuild["BuildArmor"] = false;

        statusBuild["BuildWeapon"] = false;

        statusBuild["BuildHelm"] = false;

        statusBuild["BuildBoots"] = false;

        statusBuild["BuildHotel"] = true;

        bag.Clear();

        InitRessource();

    }



    public void SetBuild(string nameBuild)

    {

        // The indexer adds the key if it is new.
        statusBuild[nameBuild] = true;

    }

    public bool GetUnlockBuild(string nameBuild)
    {

        // Throws KeyNotFoundException for a name not seeded in Start or added by SetBuild.
        return statusBuild[nameBuild];

    }



    /// <summary>
    /// Example: Wood:5000;Stone:5000; with a trailing ';'.
    /// </summary>
    public string SaveRessource()

    {

        string ressourceInventory = string.Empty;

        foreach (KeyValuePair<string, int> item in bag)

        {

            ressourceInventory += item.Key;

            ressourceInventory += ":";

            ressourceInventory += item.Value;

            ressourceInventory += ";";

        }

        return ressourceInventory;

    }



    public string SaveGameBuild()

    {

        string playerStat = string.Empty;

        foreach (KeyValuePair<string, bool> item in statusBuild)

        {

            playerStat += item.Key;

            if (item.Value)

            {
                playerStat += ":true";
            }

            else

            {

                playerStat += ":false";

            }

            playerStat += ";";

        }

        return playerStat;

    }



    /// <summary>
    /// Overwrites counts with the saved values instead of adding; the empty piece after the
    /// trailing ';' fails the length check and is skipped.
    /// </summary>
    public void LoadRessource(string data)

    {

        string[] setRessource = data.Split(';');



        foreach (string item in setRessource)

        {

            string[] valueRessource = item.Split(':');

            if (valueRessource.Length == 2)

            {

                if (bag.ContainsKey(valueRessource[0]))

                {

                    bag[valueRessource[0]] = int.Parse(valueRessource[1]);

                }



                else

                {

                    bag.Add(valueRessource[0], int.Parse(valueRessource[1]));

                }

            }

        }

    }



    /// <summary>
    /// Entries like BuildHelm:true are parsed with bool.Parse; unknown names are added.
    /// </summary>
    public void LoadGameBuild(string data)

    {

        string[] setRessource = data.Split(';');



        foreach (string item in setRessource)

        {

            string[] valueRessource = item.Split(':');

            if (valueRessource.Length == 2)

            {

                statusBuild[valueRessource[0]] = bool.Parse(valueRessource[1]);

            }



        }



    }



    // Update is called once per frame

    void Update()

    {

        int i = 0;

        if (bag != null)

        {

            foreach (KeyValuePair<string, int> entry in bag)

            {

                // Rows are matched to bag entries by position, so they rely on the list having
                // been built from the same bag order.
                if (playerUi.transform.GetChild(1).childCount > 0)

                {

                    playerUi.transform.GetChild(1).GetChild(i).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = entry.Key + ": " + entry.Value.ToString();

                    

                }

                i++;

            }

        }





        // Measure time since last update.

        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;

        // Convert to milliseconds.

        float msec = deltaTime * 1000.0f;

        // Calculate frames per second.

        float fps = 1.0f / deltaTime;

        // Moving average: each frame moves 10 percent of the way toward the latest frame time.
        // Example: a steady 0.02 s reads 20.0 ms (50 fps).
        playerUi.transform.GetChild(3).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

    }



    public void InstanciateHud(GameObject hud)

    {

        Instantiate(hud, transform.position, Quaternion.identity);

    }

    public void DeInstanciateHud(GameObject hud)

    {

        // Destroys at once instead of at the end of the frame.
        DestroyImmediate(hud);

    }

    /// <summary>
    /// Same behaviour as AddItem.
    /// </summary>
    public void LoadItem(string newItem, int count)
    {
        if (bag.ContainsKey(newItem))
        {
            bag[newItem] += count;
        }
        else
        {
            bag.Add(newItem, count);
        }

    }

    public void AddItem(string newItem, int count)

    {

        if (bag.ContainsKey(newItem))

        {

            bag[newItem] += count;

        }

        else

        {

            bag.Add(newItem, count);

        }

    }

    public int GetNumberItem(string typeRessource)

    {

        if (bag.ContainsKey(typeRessource))

        {

            return bag[typeRessource];

        }

        return 0;

    }



    /// <summary>
    /// Subtracts each listed cost; a resource not held is added with a negative count, and amounts
    /// are not checked against the bag.
    /// </summary>
    public void MakeTransaction(Dictionary<string, int> items)

    {

        foreach (KeyValuePair<string, int> item in items)

        {

            AddItem(item.Key, -item.Value);

        }

    }

}
