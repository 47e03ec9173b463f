/*
 * Drives a boss's chase, melee hits and spell casting against the player once the player enters
 * its trigger. The trigger callbacks set savePlayer, and Update uses it every frame. Update
 * decides whether to chase or walk back to the start point, starts or stops the spell coroutine by
 * distance, and deals melee hits on a cooldown. Life thresholds read from the parent bossEntity
 * switch this behaviour. A one-time berserk step raises melee damage and spell levels once life
 * drops below a third.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.AI;

public class bossAttack : MonoBehaviour {
    private GameObject Player;

    public NavMeshAgent ennemyAgent;
    public AudioSource[] attackSound;

    /// <summary>
    /// Position at Start; the boss walks back here while its life is in the middle third.
    /// </summary>
    private Vector3 saveStart;
    private float rangeAttack = 5f;
    private int dommageAttack = 10;
    private float nextFire;
    private float fireRate = 1.5f; //attack speed
    private playerEntity savePlayer;

    private bool berserk;

    public playerEntity SavePlayer
    {
        get {
            return  savePlayer;
        }
        set {
             savePlayer = value;
        }
    }

    private bossEntity scriptBoss;

    /// <summary>
    /// Three spells with ids 3, 4 and 5, built in Start at the boss's level and type; ELaunchSpell
    /// picks one at random by index 0 to 2.
    /// </summary>
    private List<SpellInfo> spell;
    private IEnumerator elaunchSpell;
    private float updateRemaing;

    // Use this for initialization
    void Start () {
        ennemyAgent = GetComponentInParent<NavMeshAgent>();
        ennemyAgent.autoBraking = true;
        ennemyAgent.updateRotation = false;
        saveStart = transform.position;
        Player = GameObject.FindGameObjectWithTag("Player");
        scriptBoss = transform.GetComponentInParent<bossEntity>();

        // Spells 
        spell = new List<SpellInfo>();
        //Attack 1
        spell.Add(new SpellInfo(3, scriptBoss.Level, scriptBoss.Type, 0));
        //Attack 2
        spell.Add(new SpellInfo(4, scriptBoss.Level, scriptBoss.Type, 0));
        //Attack 3 
        spell.Add(new SpellInfo(5, scriptBoss.Level, scriptBoss.Type, 0));
    }

    IEnumerator ELaunchSpell()
    {
        while (true)
        {
            // Integer Range gives 5 to 19, so after dividing by ten the pause between rolls is 0.5
            // to 1.9 seconds; each roll casts with a 50% chance.
            float time = Random.Range(5, 20);
            time = time / 10;
            if (Random.Range(0, 100) < 50)
            {
                if (GetComponentInParent<bossEntity>().Life > 0)
                {
                    int attack = Random.Range(0, 3);
                    Player.GetComponent<Spell>().CheckSkill(spell[attack], transform.GetInstanceID(), transform.parent.gameObject, 0);
                }
            }
            yield return new WaitForSeconds(time);
        }
    }

    void EnnemyLaunchSpell()
    {
        if (elaunchSpell == null)
        {
            // Casting starts when the player is nearer than 36 units and stops beyond 35; between
            // the two values it keeps its current state.
            if (Vector3.Distance(transform.position, Player.transform.position) < 36)
            {
                StartCoroutine(elaunchSpell = ELaunchSpell());
            }
        }
        if (Vector3.Distance(transform.position, Player.transform.position) > 35)
        {
            if (elaunchSpell != null)
            {
                if (transform.GetComponentInParent<bossEntity>().Life > 0)
                {
                    StopCoroutine(elaunchSpell);
                    elaunchSpell = null;
                }
            }
        }
    }

    // Update is called once per frame
    void Update () {
        // LifeMax minus two thirds of LifeMax is one third, so with LifeMax 45 the boss turns
        // berserk below 15 life. The flag applies the boost once: damage 10 becomes 10 + 5 = 15
        // and each spell level triples.
        if (scriptBoss.Life < scriptBoss.LifeMax - ((scriptBoss.LifeMax / 3) * 2) )
        {
            if (!berserk)
            {
                dommageAttack = dommageAttack + (dommageAttack / 2);
                spell[0].Level = spell[0].Level * 3;
                spell[1].Level = spell[1].Level * 3;
                spell[2].Level = spell[2].Level * 3;
                berserk = true;
            }


        }
        
        if (savePlayer)
        {
            if (Time.time > updateRemaing)
            {
                // Chases while life is above two thirds or below one third, and walks home in
                // between. With LifeMax 45 that means chasing above 30 or below 15, and returning
                // to saveStart from 15 to 30; both this and spell range are rechecked every 0.2
                // seconds.
                if (scriptBoss.Life > scriptBoss.LifeMax - (scriptBoss.LifeMax / 3) ||
                    scriptBoss.Life < scriptBoss.LifeMax - ((scriptBoss.LifeMax / 3)*2 ))
                {
                    ennemyAgent.SetDestination(savePlayer.transform.position);
                }
                else {
                    ennemyAgent.SetDestination(saveStart);
                }

                updateRemaing = Time.time + 0.2f;
                EnnemyLaunchSpell();
            }
        }

        if (savePlayer)
        {
            if (Vector3.Distance(transform.position, Player.transform.position) < rangeAttack && Time.time > nextFire)
            {
                if (Random.Range(0, 100) < 20)
                {
                    // The index runs from 0 to 2, so attackSound needs at least three sources.
                    attackSound[Random.Range(0, 3)].Play();
                }
                savePlayer.SetDommage(dommageAttack, GetComponentInParent<bossEntity>().gameObject, transform.GetComponentInParent<bossEntity>().Type);
                nextFire = Time.time + fireRate;
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag ("Player"))
        {
            // Stopping at 3.5 units keeps the agent inside the 5-unit melee range.
            ennemyAgent.stoppingDistance = rangeAttack - 1.5f;
            savePlayer = other.gameObject.GetComponent<playerEntity>();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag ("Player"))
        {
            ennemyAgent.stoppingDistance = 0.0f;
            savePlayer = null;
        }
    }
    
}
