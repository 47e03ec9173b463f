/*
 * Controls a regular enemy's reaction to the player and to a decoy: chasing, melee hits, ranged
 * casting and returning home. Trigger entry sets savePlayer or Leurre, and Update steers the
 * NavMeshAgent toward the decoy first, then the player. An object named "DistantRange" gets a
 * spell in Start and casts from a distance; the others hit for 10 on a 1.5-second cooldown.
 * Leaving the trigger drops the target, stops casting and starts the delay before the walk back to
 * saveStart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class ennemyAttack : MonoBehaviour {
    
    private GameObject Player;
    public NavMeshAgent ennemyAgent;

    public AudioSource[] attackSound;

    //Leurre 
    public GameObject Leurre;


    private Vector3 saveStart;
    private float rangeAttack = 2.2f;
    private float nextFire;
    private float fireRate = 1.5f; //attack speed
    /// <summary>
    /// Seconds the enemy lingers after losing the player before returning to saveStart.
    /// </summary>
    private float timeAggro = 2.5f;
    private playerEntity savePlayer;
    //ranged 
    public int idSpell;
    private SpellInfo spell;
    private IEnumerator elaunchSpell;
    private float dist;
    private float endAggro;
    //Optimisation 
    private float nextLook;
    private float updateRemaing;
    private float optiLook = 0.5f;

    public playerEntity SavePlayer
    {
        get {
            return  savePlayer;
        }
        set {
             savePlayer = value;
        }
    }
        
    // Use this for initialization
    void Start () {
        ennemyAgent = GetComponentInParent<NavMeshAgent>();
        ennemyAgent.autoBraking = true;
        saveStart = transform.position;
        Player = GameObject.FindGameObjectWithTag("Player");
        // Only this name makes the enemy ranged; spell stays null for the others, and the melee
        // check tests exactly that.
        if (name == "DistantRange")
        {
            ennemyEntity entity = transform.GetComponentInParent<ennemyEntity>();
            spell = new SpellInfo(idSpell, entity.Level, entity.Type, 0);
            // Integer Range gives a casting range of 10 to 19 units.
            dist = Random.Range(10,20);
        }
    }

    IEnumerator ELaunchSpell()
    {
        while (true)
        {
            // Pause of 0 to 1.9 seconds between rolls. Each roll casts with a percent chance equal
            // to the level, so a level 3 enemy casts on 3% of rolls.
            float time = Random.Range(0, 20);
            time = time / 10;
                if (Random.Range(0, 100) < transform.GetComponentInParent<ennemyEntity>().Level)
            {

                Player.GetComponent<Spell>().CheckSkill(spell, transform.GetInstanceID(), transform.parent.gameObject, 0);
            }
            yield return new WaitForSeconds(time);
        }
    }

    void EnnemyLaunchSpell(GameObject cible)
    {
        if (spell != null)
        {
            if (Vector3.Distance(transform.position, cible.transform.position) < dist)
            {
                if (transform.GetComponentInParent<ennemyEntity>().Life > 0)
                {
                    // A ranged enemy stands still while in casting range: Update set a destination
                    // just before this, and this call clears it.
                    ennemyAgent.ResetPath();
                    if (elaunchSpell == null)
                    {
                        StartCoroutine(elaunchSpell = ELaunchSpell());
                    }
                }
            }
            // At exactly dist neither branch runs, and the coroutine keeps its state.
            if (Vector3.Distance(transform.position, cible.transform.position) > dist)
            {
                if (elaunchSpell != null)
                {
                    StopCoroutine(elaunchSpell);
                    elaunchSpell = null;
                }
            }
        }
    }
    
    void Update () {

        if (spell != null)
        {
            if (elaunchSpell != null)
            {
                // Casting has to end on death even while the target is still in range.
                if (transform.GetComponentInParent<ennemyEntity>().Life <= 0)
                {
                    StopCoroutine(elaunchSpell);
                    elaunchSpell = null;
                }
            }
        }

        if (Leurre)
        {
            // The decoy is chased every frame, without the 0.2-second throttle used for the
            // player.
            ennemyAgent.SetDestination(Leurre.transform.position);
            EnnemyLaunchSpell(Leurre);
        } else if (savePlayer)
        {
            if (Time.time > updateRemaing)
            {
                ennemyAgent.SetDestination(savePlayer.transform.position);
                updateRemaing = Time.time + 0.2f;
                EnnemyLaunchSpell(Player);
            }
        }

        if (savePlayer)
        {
            if (Time.time > nextLook)
            {
                if (ennemyAgent.remainingDistance != 0)
                {
                    if (ennemyAgent.remainingDistance <= rangeAttack)
                    {
                        nextLook = Time.time + optiLook;
                    }
                }
            }
        }

        if (savePlayer)
        {
            // Only enemies without a spell attack in melee, and only within 2.2 units of the
            // remaining path, or of the player while the path leads to a decoy.
            if ((Leurre ? Vector3.Distance(ennemyAgent.transform.position, savePlayer.transform.position) : ennemyAgent.remainingDistance) <= rangeAttack && spell == null)
            {
                if (Time.time > nextFire)
                {
                    if (Random.Range(0, 100) < 20)
                    {
                        // The index runs from 0 to 3, so attackSound needs four sources.
                        attackSound[Random.Range(0, 4)].Play();
                    }

                    savePlayer.SetDommage(10, GetComponentInParent<ennemyEntity>().gameObject, transform.GetComponentInParent<ennemyEntity>().Type);
                    nextFire = Time.time + fireRate;
                    // Attack state 2 is set only when nothing of higher priority, such as death
                    // state 4, is playing; delaiAnimation then holds that priority.
                    if (gameObject.GetComponentInParent<ennemyAnimation>().Prio <= 2)
                    {
                        gameObject.GetComponentInParent<ennemyAnimation>().setAnimation(2, true);
                    }
                }
            }
        }
        else if (!Leurre) {
            // After losing the player, the enemy waits 2.5 seconds (timeAggro) at the spot where
            // it stopped, then goes home; a decoy it chases keeps it away.
            if (ennemyAgent.remainingDistance < 0.5f)
            {
                 if (Time.time > endAggro)
                 {
                    ennemyAgent.SetDestination(saveStart);
                 }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag ("Player"))
        {
            ennemyAgent.SetDestination(other.transform.position);
            if (gameObject.GetComponentInParent<ennemyAnimation>().Prio <= 1)
            {
                gameObject.GetComponentInParent<ennemyAnimation>().setAnimation(1, false);
            }
            // Stopping at 2.0 units keeps the agent within the 2.2-unit melee range.
            ennemyAgent.stoppingDistance = rangeAttack - 0.2f;
            savePlayer = other.gameObject.GetComponent<playerEntity>();
            // Fear +5 on aggro is balanced by -5 on exit, death or destruction, so they must stay
            // paired.
            savePlayer.Fear = 5;
        }
        else if (other.CompareTag ("Playerbis"))
        {
            if (gameObject.GetComponentInParent<ennemyAnimation>().Prio <= 1)
            {
                gameObject.GetComponentInParent<ennemyAnimation>().setAnimation(1, false);
            }
            ennemyAgent.SetDestination(other.transform.position);
            // An object tagged Playerbis becomes the decoy, and Update chases it in preference to
            // the player.
            Leurre = other.gameObject;
        }

    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag ("Player"))
        {
            // Targeting its own position halts the agent on the spot where it will wait.
            ennemyAgent.SetDestination(transform.position);
            ennemyAgent.stoppingDistance = 0.0f;
            endAggro = Time.time + timeAggro;
            savePlayer.Fear = -5;
            savePlayer = null;
            // A ranged enemy that lost the player stops casting, as EnnemyLaunchSpell does.
            if (elaunchSpell != null)
            {
                StopCoroutine(elaunchSpell);
                elaunchSpell = null;
            }
        }
    }
    
}
