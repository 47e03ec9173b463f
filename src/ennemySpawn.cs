/*
 * Fills a box-shaped zone with enemies while an object tagged "Respawn" is inside its trigger.
 * Each spawn picks a prefab and an element type by cumulative percentage rolls, sets the enemy to
 * the zone level and sets the delay before the next spawn. Destroyed enemies leave the tracked
 * list, so the zone refills up to nombreMax.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ennemySpawn : MonoBehaviour {
    
    public GameObject[] ennemy;
    private List<GameObject> ennemyCurrentSpawn;

    [SerializeField]
    private int zoneLevel = 1;
    public int nombreMax;
    public int speedRepop;
    public float[] typePercentage;
    public float[] distPercentage;
    private float nextSpawn;
    private bool scriptActive;
    private Text uiPlayer;

    // Use this for initialization
    void Start () {
        ennemyCurrentSpawn = new List<GameObject>();
    }

    // Update is called once per frame
    void Update () {
        if (scriptActive)
        {
            // Killed enemies are destroyed, so they leave the count and the zone fills again.
            ennemyCurrentSpawn.RemoveAll(enemy => enemy == null);
            // && binds before ||, so a spawn needs fewer than nombreMax live enemies and the delay
            // to have passed.
            if (ennemyCurrentSpawn == null || ennemyCurrentSpawn.Count < nombreMax && Time.time > nextSpawn)
            {
                RandomVariantEnemy();
            }
        }
    }

    void RandomVariantEnemy()
    {
        float ran = Random.value * 100;

        // The bands add up: with distPercentage 50, 30, 20, 0, a roll of 65 is not below 50 but is
        // below 80, so ennemy[1] spawns. If the four values sum to under 100, high rolls spawn
        // nothing, nextSpawn stays as it was, and the next frame tries again.
        if (ran < distPercentage[0])
        {
            TypeEnnemy(ennemy[0]);
        }
        else if (ran < distPercentage[1] + distPercentage[0])
        {
            TypeEnnemy(ennemy[1]);
        }
        else if (ran < distPercentage[2] + distPercentage[1] + distPercentage[0])
        {
            TypeEnnemy(ennemy[2]);
        }
        else if (ran < distPercentage[3] + distPercentage[2] + distPercentage[1] + distPercentage[0])
        {
            TypeEnnemy(ennemy[3]);
        }
    }

    void TypeEnnemy(GameObject enemy)
    {
        // Random point across the zone's x and z scale around its center, raised by its y scale.
        GameObject instanceEnemyType = Instantiate(enemy, new Vector3(transform.position.x + (transform.localScale.x / 2) - Random.Range(0, transform.localScale.x), transform.position.y + transform.localScale.y, transform.position.z + (transform.localScale.z / 2) - Random.Range(0,transform.localScale.z)), Quaternion.identity);
        instanceEnemyType.GetComponent<ennemyEntity>().Level = zoneLevel;
        SetColorEnnemy(instanceEnemyType.GetComponent<SpriteRenderer>());
        ennemyCurrentSpawn.Add(instanceEnemyType);
        // speedRepop counts tenths of a second, so 30 gives a three-second gap.
        nextSpawn = Time.time + (speedRepop * 0.1f);
    }
    
    void SetColorEnnemy(SpriteRenderer sprite)
    {
        float ran = Random.value * 100;

        // Same cumulative bands as the prefab choice; a roll past all four leaves the default
        // color and Type unset.
        if (ran < typePercentage[0])
        { 
            sprite.color = Color.white;
            sprite.GetComponent<ennemyEntity>().Type = "Neutre";
        }
        else if (ran < typePercentage[1] + typePercentage[0])
        {
            sprite.color = Color.red;
            sprite.GetComponent<ennemyEntity>().Type = "Fire";
        }
        else if (ran < typePercentage[2] + typePercentage[1] + typePercentage[0])
        {
            sprite.color = Color.yellow;
            sprite.GetComponent<ennemyEntity>().Type = "Thunder";
        }
        else if (ran < typePercentage[3] + typePercentage[2] + typePercentage[1] + typePercentage[0])
        {
            sprite.color = Color.blue;
            sprite.GetComponent<ennemyEntity>().Type = "Ice";
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag ("Respawn"))
        {
            scriptActive = true;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag ("Respawn"))
        {
            scriptActive = false;
        }
    }
    
}
