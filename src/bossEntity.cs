/*
 * Holds a boss's life, level, element type and reward, draws its health bar on screen and handles
 * its death. Damage arrives through setDommage or setRangeDommage, which only flag death.
 * LateUpdate then stops the mob spawner and runs Die. Once life falls below two thirds, a
 * coroutine keeps replacing a single summoned mob at a random spawn point.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class bossEntity : MonoBehaviour {
    public GameObject spawner;

    private float life;
    [SerializeField]
    private float lifeMax = 45; //vie
    [SerializeField]
    private int level = 1;
    private string type;
    private string drop;
    private bool destroyMe;


    private GameObject spawnerMob;
    private IEnumerator launchSpawner;

    private GameObject ennemyUi;
    private Slider ennemyLife;
    private RectTransform ennemyRectLife;
    private Camera cameraMain;

    public int Level
    {
        get {
            return level;
        }
        set {
            level = value;
            if (level > 1)
            {
                // Each set grows lifeMax by 20% times the level on top of its current value, so
                // repeated sets compound; level 3 turns 45 into 45 + 45 × 0.6 = 72. Level 1 leaves
                // lifeMax as it is, and life is refilled in every case.
                lifeMax = lifeMax + (lifeMax * 0.2f * level);
            }
            life = lifeMax;
        }
    }

    public float Life
    {
        get {
            return life;
        }
        set {
            life = value;
        }
    }

    public float LifeMax
    {
        get {
            return lifeMax;
        }
        set {
            lifeMax = value;
        }
    }

    public string Type
    {
        get {
            return type;
        }
        set {
             type = value;
        }
    }


    private void Start()
    {
        spawnerMob = GameObject.Find("SpawnerMob");
        ennemyUi = Instantiate(Resources.Load("Prefabs/Ennemies/EnnemyHealSlider", typeof(GameObject))) as GameObject;
        ennemyUi.transform.SetParent(GameObject.Find("UiEnnemy").transform);
        ennemyLife = ennemyUi.GetComponent<Slider>();
        // The slider max is read before Level = 1, and since level 1 leaves lifeMax unchanged the
        // two still match.
        ennemyLife.maxValue = lifeMax;
        Level = 1;
        ennemyLife.value = life;
        cameraMain = Camera.main;
        ennemyRectLife = ennemyLife.GetComponent<RectTransform>();

        type = "Neutre";
        // Integer Range gives 0 to 3, so each of the four essences has an even chance.
        int ran = Random.Range(0, 4);
        if (ran == 0)
        {
            drop = "EssenceWarrior";
        }
        else if (ran == 1)
        {
            drop = "EssenceHunter";
        }
        else if (ran == 2)
        {
            drop = "EssenceMage";
        }
        else {
            drop = "EssenceLife";
        }
    }

    IEnumerator Die()
    {
        // Cleared first so LateUpdate does not start Die again on later frames while this
        // coroutine waits.
        destroyMe = false;
        GameObject player = GameObject.Find("Player");
        transform.GetComponent<BoxCollider>().enabled = false;
        transform.GetChild(0).GetComponent<CapsuleCollider>().enabled = false;
        // The attack script loses its target, so the boss stops chasing and hitting during the
        // three-second wait.
        transform.GetChild(0).GetComponent<bossAttack>().SavePlayer = null;

        player.GetComponent<playerHelm>().UpRessourceGet(drop, 1, type);

        player.transform.GetChild(2).GetComponent<playerBoots>().set_boost_vitesse(type);

        playerAttack playerA = player.transform.GetChild(0).GetComponent<playerAttack>();

        if (playerA.ennemyFocus != null)
        {
            int i = playerA.ennemyFocus.FindIndex(element => element.GetInstanceID() == transform.GetInstanceID());
            if (i != -1)
            {
                // Removes this boss from the player's focus list by instance ID, matched again
                // after the index check.
                playerA.ennemyFocus.RemoveAt(playerA.ennemyFocus.FindIndex(element => element.GetInstanceID() == transform.GetInstanceID()));
            }
        }

        yield return new WaitForSeconds(3.0f);
        player.GetComponent<playerEntity>().BackVillageBoss();
        Destroy(ennemyUi);
        Destroy(gameObject);
    }

    IEnumerator LaunchSpawner()
    {
        GameObject instance = null;
        while (true)
        {
            // The previous summon is destroyed before a new one appears, so at most one from this
            // coroutine exists at a time; a summon already killed compares as null.
            if (instance != null)
                Destroy(instance);
            // One of the first four children of the SpawnerMob object, chosen with integer Range 0
            // to 3.
            Vector3 pos = spawnerMob.transform.GetChild((Random.Range(0, 4))).transform.position;
            instance = Instantiate(spawner, pos, Quaternion.identity);
            instance.GetComponent<ennemyEntity>().Level = Level;
            yield return new WaitForSeconds(2.0f);
        }
    }


    private void LateUpdate()
    {
        //Spawn mob rajout
        if (life > 0 && life < lifeMax - (lifeMax / 3))
        {
            if (launchSpawner == null)
            {
                StartCoroutine(launchSpawner = LaunchSpawner());
            }
        }

        // Keeps the bar 20 pixels above the boss's screen position.
        ennemyRectLife.position = new Vector3(cameraMain.WorldToScreenPoint(transform.position).x, cameraMain.WorldToScreenPoint(transform.position).y + 20, 0);
        if (destroyMe)
        {
            if (launchSpawner != null)
            {
                StopCoroutine(launchSpawner);
            }
            StartCoroutine(Die());
        }
    }


    public void setDommage(int dommage)
    {
        GameObject player = GameObject.Find("Player");
        // The player's helm can raise the damage according to this boss's type before it is
        // applied.
        dommage = player.GetComponent<playerHelm>().UpCritiqueDommage(dommage, type);
        life -= dommage;
        ennemyLife.value = life;
        if (life <= 0)
        {
            destroyMe = true;
        }
    }

    public void setRangeDommage(int dommage, GameObject player)
    {   
        dommage = player.GetComponent<playerHelm>().UpCritiqueDommage(dommage, type);
        life -= dommage;
        ennemyLife.value = life;
        if (life <= 0)
        {
            // The ranged path also tells the player's attack script to drop this boss as a target.
            player.transform.GetChild(0).GetComponent<playerAttack>().UnFocus(transform);
            destroyMe = true;
        }
    }
}
