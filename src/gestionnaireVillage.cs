/*
 * Prepares the village scene. Looks up the player, its UI, camera and menu by object name, and
 * creates from Resources any that is missing. Then places the player and UI at this spawner and
 * resets the agent and attack list.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class gestionnaireVillage : MonoBehaviour
{
    public GameObject player;
    public GameObject playerUi;
    public GameObject playerCamera;
    public GameObject menuUi;
    public AudioSource soundTrack;

    void Awake()
    {
        player = GameObject.Find("Player");
        playerUi = GameObject.Find("UiPlayer");
        playerCamera = GameObject.Find("PlayerCamera");
        menuUi = GameObject.Find("Menu");

        // The UI is created first and kept across scene loads because a newly created player takes
        // its life slider, both life texts and its spell panel from it.
        if (playerUi == null)
        {
            playerUi = Instantiate(Resources.Load("Prefabs/Player/UiPlayer", typeof(GameObject))) as GameObject;
            // The fixed names let later GameObject.Find calls locate these objects instead of
            // creating them again.
            playerUi.name = "UiPlayer";
            DontDestroyOnLoad(playerUi);
        }
        if (player == null)
        {
            player = Instantiate(Resources.Load("Prefabs/Player/Player", typeof(GameObject))) as GameObject;
            player.transform.position = transform.position;
            player.name = "Player";
            player.GetComponent<playerEntity>().playerUiLife = playerUi.transform.GetChild(0).GetComponent<Slider>();
            player.GetComponent<playerEntity>().playerTextCurrentLife = playerUi.transform.GetChild(0).GetChild(3).GetComponent<Text>();
            player.GetComponent<playerEntity>().playerTextMaxLife = playerUi.transform.GetChild(0).GetChild(4).GetComponent<Text>();
            player.GetComponent<playerEntity>().playerSpell = playerUi.transform.GetChild(2).gameObject;
        }
        if (playerCamera == null)
        {
            // The camera is built after the player because it is handed the player object.
            playerCamera = Instantiate(Resources.Load("Prefabs/Player/PlayerCamera", typeof(GameObject))) as GameObject;
            playerCamera.transform.position = transform.position;
            playerCamera.name = "PlayerCamera";
            playerCamera.GetComponent<playerCamera>().player = player;
        }
        if (menuUi == null)
        {
            menuUi = Instantiate(Resources.Load("Prefabs/Player/Menu", typeof(GameObject))) as GameObject;
            menuUi.name = "Menu";
        }
        playerUi.transform.position = transform.position;
        player.transform.position = transform.position;
        //reload du navmesh
        player.GetComponent<NavMeshAgent>().enabled = false;
        player.GetComponent<NavMeshAgent>().enabled = true;
        // reload instance attack
        player.transform.GetChild(0).GetComponent<playerAttack>().CleanList();
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
