/*
 * Holds a regular enemy's life, level, element type and reward, shows its health bar on screen and
 * plays out its death. The spawner sets Level and Type right after instantiating, before Start
 * reads lifeMax and life into the bar. Damage methods only flag death. LateUpdate then starts Die,
 * which rewards the player, clears the attack target and destroys the enemy after 1.5 seconds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class ennemyEntity : MonoBehaviour {

    public AudioSource[] deadSound;

    private string type;
    //Recompense
    public string drop;

    private GameObject ennemyUi;
    private Slider ennemyLife;
    private RectTransform ennemyRectLife;
    private Camera cameraMain;

    [SerializeField]
    private int level = 1;
    private float life;
    [SerializeField]
    private float lifeMax = 45;

    private bool destroyMe;

    public int Level
    {
        get {
            return level;
        }
        set {
            level = value;
            if (level > 1)
            {
                // Grows lifeMax by 20% times the level over its current value and refills life;
                // for example, level 2 turns 45 into 45 + 18 = 63.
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

    public string Type {
        get {
            return type;
        }
        set {
             type = value;
        }
    }

    private void Start()
    {
        ennemyUi = Instantiate(Resources.Load("Prefabs/Ennemies/EnnemyHealSlider", typeof(GameObject))) as GameObject;
        ennemyUi.transform.SetParent(GameObject.Find("UiEnnemy").transform);
        ennemyLife = ennemyUi.GetComponent<Slider>();
        ennemyLife.maxValue = lifeMax;
        ennemyLife.value = life;
        cameraMain = Camera.main;
        ennemyRectLife = ennemyLife.GetComponent<RectTransform>();

        int ran = Random.Range(0,4);
        if (ran == 0)
            drop = "EssenceWarrior";
        else if (ran == 1)
            drop = "EssenceHunter";
        else if (ran == 2)
            drop = "EssenceMage";
        else
            drop = "EssenceLife";
        
    }

   IEnumerator Die()
    {

        // Die runs up to its first yield inside StartCoroutine, so clearing the flag here stops
        // LateUpdate from starting it again.
        destroyMe = false;
        GameObject player = GameObject.Find("Player");
        transform.GetComponent<BoxCollider>().enabled = false;
        if (transform.GetChild(0).GetComponent<ennemyAttack>().SavePlayer != null)
        {
            player.GetComponent<playerEntity>().Fear = -5;
        }
        transform.GetChild(0).GetComponent<CapsuleCollider>().enabled = false;
        // Clearing the target after the fear is removed keeps OnDestroy from removing it a second
        // time.
        transform.GetChild(0).GetComponent<ennemyAttack>().SavePlayer = null;
        GetComponent<UnityEngine.AI.NavMeshAgent>().isStopped = true;
        // Death is state 4, the highest priority used, so idle, walk and attack states cannot
        // replace it.
        gameObject.GetComponent<ennemyAnimation>().setAnimation(4, true);

        // The reward amount equals the enemy's level.
        player.GetComponent<playerHelm>().UpRessourceGet(drop, level, type);
        player.GetComponent<playerInventory>().StartAddUiRessource(drop, level);

        player.transform.GetChild(2).GetComponent<playerBoots>().set_boost_vitesse(type);


        playerAttack playerA = player.transform.GetChild(0).GetComponent<playerAttack>();

        if (playerA.ennemyFocus != null)
        {
            int i = playerA.ennemyFocus.FindIndex(element => element.GetInstanceID() == transform.GetInstanceID());
            if (i != -1)
            {
                playerA.ennemyFocus.RemoveAt(playerA.ennemyFocus.FindIndex(element => element.GetInstanceID() == transform.GetInstanceID()));
            }
        }

        // The index runs from 0 to 2, so deadSound needs three sources.
        deadSound[Random.Range(0, 3)].Play();
        yield return new WaitForSeconds(1.5f);

        Destroy(ennemyUi);
        Destroy(gameObject);

    }


    // The bar goes with the enemy, however it is destroyed, and so does the fear it gave if it
    // still targets the player, as in Die.
    private void OnDestroy()
    {
        Destroy(ennemyUi);
        playerEntity target = transform.GetChild(0).GetComponent<ennemyAttack>().SavePlayer;
        if (target != null)
        {
            target.Fear = -5;
        }
    }

    private void LateUpdate()
    {
        // Keeps the bar 20 pixels above the enemy's screen position.
        ennemyRectLife.position = new Vector3(cameraMain.WorldToScreenPoint(transform.position).x, cameraMain.WorldToScreenPoint(transform.position).y + 20, 0);


        if (destroyMe)
        {
            StartCoroutine("Die");
        }
    }

    public void setDommage(int dommage)
    {
        GameObject player = GameObject.Find("Player");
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
            // The ranged path also makes the player's attack script drop this enemy as a target.
            player.transform.GetChild(0).GetComponent<playerAttack>().UnFocus(transform);
            destroyMe = true;
        }
    }

    
}
