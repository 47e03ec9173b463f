/*
 * Drives one spawned spell object from launch to destruction. The Spell component instantiates it
 * and, before its Start runs, hands it a SpellInvoke and the caster in select_perso. Start then
 * aims it, moves or pushes it by skill id, and passes its cooldown to the Player's Spell
 * component. Update grows the skill 0 collider, lifts the caster's stun and finally destroys the
 * object after All_Spells.life_time. The trigger handlers apply damage, split type 0 spells of
 * skills 7 and 8 into type 1 copies, and halve the speed of agents inside a skill 11 area, with
 * matching doublings that undo each halving.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Life_Spell : MonoBehaviour
{
    public All_Spell All_Spells;
    /// <summary>
    /// Agents currently slowed by a skill 11 area; each had its NavMeshAgent speed halved on entry,
    /// and it is doubled back on exit, on expiry, or when the caster is gone.
    /// </summary>
    public List<Transform> ennemy;
    public GameObject Other_Spell;
    public GameObject select_perso;
    /// <summary>
    /// Spawn time, the base for both the stun duration and the life_time expiry.
    /// </summary>
    private float time;
    /// <summary>
    /// Last time the skill 0 collider grew; limits growth to one step per 0.03 s.
    /// </summary>
    private float timebis;
    private SpellInvoke spellInvoke;
    public AudioSource spellSound;
    private GameObject player;
    /// <summary>
    /// Stays true until the caster's stun has been lifted, so Update releases the NavMeshAgent only
    /// once.
    /// </summary>
    private bool stun = true;
    public void soundInvoke()
    {
        spellSound.Play();
    }
    void Start()
    {
        ennemy = new List<Transform>();
        time = Time.time;
        timebis = Time.time;

        // Aiming is skipped for skills 0, 1 and 11 and for type 1 copies, which keep the rotation
        // given when they were spawned.
        if (spellInvoke.IdSkill != 0 && spellInvoke.IdSkill != 1 && spellInvoke.IdSkill != 11 && spellInvoke.Type != 1)
        {
            if (select_perso != null && select_perso.tag == "Player")
            {
                // A player-cast spell faces the mouse cursor.
                transform.rotation = GetAngle(select_perso);
            }
            else if (select_perso != null && select_perso.CompareTag("Ennemy"))
            {
                // An enemy aims at the player, unless it is not the Boss and its first child's
                // ennemyAttack holds a Leurre, in which case it aims at that object instead.
                if(select_perso.name == "Boss" || select_perso.transform.GetChild(0).GetComponent<ennemyAttack>().Leurre == null)
                {
                    transform.LookAt(GameObject.FindGameObjectWithTag("Player").transform);

                }
                else
                {
                    transform.LookAt(select_perso.transform.GetChild(0).GetComponent<ennemyAttack>().Leurre.transform);
                }
                // Random yaw spread: half the time 0, otherwise 5 to 14 degrees (integer Range
                // excludes 15) with a random sign, e.g. -9; pitch and roll are then cleared.
                float rand = 0f;
                if (Random.Range(0, 2) == 1)
                {
                    rand = Random.Range(5, 15);
                }
                if (Random.Range(0, 2) == 1)
                {
                    rand *= -1;
                }
                transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + rand, 0);
            }
        }
        // Player bonus damage comes from playerHelm and is stored on All_Spells for
        // OnTriggerEnter; skills 11 and 13 keep the existing value.
        if(select_perso != null && select_perso.CompareTag("Player") && spellInvoke.IdSkill != 11 && spellInvoke.IdSkill != 13)
        All_Spells.bonus_Dommage = select_perso.GetComponent<playerHelm>().UpPowerBonus(All_Spells.dommage, All_Spells.type_Elem);

        //Using spell
        if (spellInvoke.IdSkill == 13)
        {
            transform.position += transform.forward * 2;
            GetComponent<Rigidbody>().AddForce(transform.forward * 500);
        }
        else if (spellInvoke.IdSkill == 2)
        {
            // Skill 2 flies an elliptical loop through Throw and ends back where it started.
            StartCoroutine(Throw(15f, 10f, transform.forward, 3f));
        }
        else if (spellInvoke.IdSkill == 10 || spellInvoke.IdSkill == 12)
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * 600);
            transform.position += new Vector3(0f, 2f, 0f);
        }
        else if (spellInvoke.IdSkill == 4)
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * 600);
            transform.position += transform.forward * 3;
        }
        else if (spellInvoke.IdSkill == 5 || (spellInvoke.IdSkill == 7 && spellInvoke.Type == 0))
        {
            transform.position += transform.forward * 7;
            GetComponent<Rigidbody>().AddForce(transform.forward * 1000);
        }
        else if (spellInvoke.IdSkill == 8 && spellInvoke.Type == 0)
        {
            transform.position += transform.forward * 5;
            GetComponent<Rigidbody>().AddForce(transform.forward * 1000);
            // Yaw is turned 90 degrees and roll set to 90; LaunchOtherSpell subtracts this same
            // (0, 90, 90) before spreading copies.
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + 90, 90);
        }
        else if (spellInvoke.IdSkill == 8 && spellInvoke.Type == 1)
        {
            transform.position += transform.forward * 3;
            GetComponent<Rigidbody>().AddForce(transform.forward * 1000);
            transform.eulerAngles = new Vector3(0, transform.eulerAngles.y + 90, 90);
        }
        else if (spellInvoke.IdSkill == 1 && select_perso != null)
        {
            // Skill 1 turns round and rides along as a child of the caster, doubling its agent
            // speed until Update halves it back at expiry.
            transform.eulerAngles -= new Vector3(0f, 180f, 0f);
            transform.SetParent(select_perso.transform);
            select_perso.GetComponent<NavMeshAgent>().speed *= 2;
        }
        else if (spellInvoke.IdSkill == 3)
        {
            GetComponent<Rigidbody>().AddForce(transform.forward * 600);
        }
        else if (spellInvoke.IdSkill == 0 || spellInvoke.IdSkill == 11)
        {
            // Skills 0 and 11 stay where spawned and only tilt back 90 degrees around x.
            transform.eulerAngles -= new Vector3(90f, 0, 0);
        }
        // A nonzero stun halts the caster's own agent; Update restarts it after All_Spells.stun
        // seconds.
        if (All_Spells.stun != 0 && select_perso != null)
        {
            select_perso.GetComponent<NavMeshAgent>().isStopped = true;
        }
        player = GameObject.FindGameObjectWithTag("Player");
        // Cooldown bookkeeping goes to the Player-tagged object's Spell even for enemy casts; the
        // caster's tag decides whether playerHelm adjusts the cooldown and an icon is reset.
        player.GetComponent<Spell>().DeleteRefSkill(spellInvoke, All_Spells.couldown, All_Spells.life_time, All_Spells.type_Elem, select_perso.tag);
    }


    /// <summary>
    /// Must be called before Start runs, because Start and Update read spellInvoke without a null
    /// check.
    /// </summary>
    public void SetSpellInvoke(SpellInvoke _spellInvoke)
    {
        spellInvoke = _spellInvoke;
    }
    Quaternion GetAngle(GameObject perso)
    {
        Vector3 mouse = Input.mousePosition;
        Vector3 playerPos = Camera.main.WorldToScreenPoint(perso.transform.position);
        // Cursor offset from the character in screen space. Atan2 gives its angle from screen
        // right, and subtracting 90 then negating maps screen up to yaw 0 and screen right to yaw
        // 90. For example, an offset of (50, 0) gives atan2 0, angle -90 and yaw 90.
        mouse = new Vector3(mouse.x - playerPos.x, mouse.y - playerPos.y, mouse.z - playerPos.z);
        float angle = Mathf.Atan2(mouse.y, mouse.x) * Mathf.Rad2Deg;
        angle -= 90;
        Quaternion lookRot = Quaternion.Euler(0f, -angle, 0f);
        return lookRot;
    }
    void Update()
    {
        // Caster gone: restore the speed of every agent still slowed and remove the spell.
        if (select_perso == null)
        {
            for (int i = 0; i < ennemy.Count; i++)
            {
                if (ennemy[i])
                {
                    ennemy[i].GetComponent<NavMeshAgent>().speed *= 2f;
                }
            }
            Destroy(gameObject);
        }
        if (spellInvoke.IdSkill == 0 && Time.time > timebis + .03f)
        {
            // Skill 0 widens its collider by 0.18 per step, at most once per 0.03 s, so up to
            // about 6 units a second.
            this.transform.GetComponent<CapsuleCollider>().radius += .18f;
            timebis = Time.time;
        }
        if (All_Spells.stun != 0 && Time.time > time + All_Spells.stun && stun == true && select_perso != null)
        {
            // The path is cleared before the agent is allowed to move again.
            select_perso.GetComponent<NavMeshAgent>().ResetPath();
            select_perso.GetComponent<NavMeshAgent>().isStopped = false;
            stun = false;
        }
        if (Time.time > time + All_Spells.life_time)// temps avant destruction
        {
            for (int i = 0; i < ennemy.Count; i++)
            {
                if (ennemy[i])
                {
                    ennemy[i].GetComponent<NavMeshAgent>().speed *= 2f;
                }
            }
            // Undo the speed doubling that Start applied to the caster for skill 1.
            if(spellInvoke.IdSkill == 1 && select_perso != null)
            {
                select_perso.GetComponent<NavMeshAgent>().speed /= 2f;
            }
            Destroy(gameObject);
        }
    }
    IEnumerator Throw(float dist, float width, Vector3 direction, float time)
    {

        Vector3 pos = transform.position;
        // Rotation that turns the local ellipse, which is built along +z, onto the launch
        // direction.
        Quaternion q = Quaternion.FromToRotation(Vector3.forward, direction);

        float timer = 0f;
        transform.GetComponent<Rigidbody>().AddTorque(0, 400, 0);
        while (timer < time)
        {
            // Over the throw, t runs from -π/2 to 3π/2. v starts at (0, 0, 0), reaches (width, 0,
            // dist) at a quarter, (0, 0, 2*dist) at half, and then comes back. With 15 and 10, the
            // spell reaches 30 units ahead and 10 to the side.
            float t = 2f * Mathf.PI * timer / time - Mathf.PI / 2;
            float x = width * Mathf.Cos(t);
            float z = dist * Mathf.Sin(t);
            Vector3 v = new Vector3(x, 0f, z + dist);
            transform.GetComponent<Rigidbody>().MovePosition(pos + q * v);
            timer += Time.deltaTime;

            yield return null;
        }
        // The body is stilled, unrotated and put back exactly at the start, since the timer can
        // stop short of a full turn on the last frame.
        transform.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        transform.GetComponent<Rigidbody>().velocity = Vector3.zero;
        transform.GetComponent<Rigidbody>().rotation = Quaternion.identity;
        transform.GetComponent<Rigidbody>().MovePosition(pos);

    }
    void LaunchOtherSpell()
    {
        // Skill 8 splits into five copies at yaw offsets -20, -10, 0, 10 and 20 degrees. Their
        // type 1 makes their own hits pass through this method without effect.
        if (spellInvoke.IdSkill == 8 && spellInvoke.Type == 0)
        {
            for (int i = -2; i < 3; ++i)
            {
                GameObject spell = Instantiate(Other_Spell, transform.position, Quaternion.identity);
                // Each copy gets a fresh SpellInvoke with InputKey -1, so its cooldown never
                // touches an icon, and it is registered on the player's Spell.
                SpellInvoke newSpell = new SpellInvoke(spellInvoke.Invoke, spellInvoke.IdSkill, 1, spellInvoke.Level, -1);
                player.GetComponent<Spell>().AddInvoke(newSpell);
                // Subtracting (0, 90, 90) undoes the turn Start gave the parent, so the spread is
                // centred on its travel direction.
                spell.transform.eulerAngles = transform.eulerAngles - new Vector3(0f, 90f, 90f);
                spell.transform.eulerAngles += new Vector3(0f, i * 10, 0);
                spell.GetComponent<Life_Spell>().select_perso = select_perso;
                spell.GetComponent<Life_Spell>().SetSpellInvoke(newSpell);
            }
            Destroy(gameObject);
        }
        else if (spellInvoke.IdSkill == 7 && spellInvoke.Type == 0)
        {
            GameObject spell = Instantiate(Other_Spell, transform.position, Quaternion.identity);
            SpellInvoke newSpell = new SpellInvoke(spellInvoke.Invoke, spellInvoke.IdSkill, 1, spellInvoke.Level, -1);
            player.GetComponent<Spell>().AddInvoke(newSpell);
            spell.GetComponent<Life_Spell>().select_perso = select_perso;
            spell.GetComponent<Life_Spell>().SetSpellInvoke(newSpell);
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter(Collider other)// pour les spells apply directement un dommage
    {
        if (other.tag == "Ennemy" && select_perso != null && select_perso.tag == "Player")
        {
            // Damage is base plus two per level plus elemental and bonus damage, e.g. 10 + 3*2 + 4
            // + 2 = 22.
            int hitPoint = All_Spells.dommage + spellInvoke.Level * 2 + All_Spells.degat_Elem + All_Spells.bonus_Dommage;
            if (other.name != "Boss")
                other.GetComponent<ennemyEntity>().setRangeDommage(hitPoint, select_perso);
            else
                other.GetComponent<bossEntity>().setRangeDommage(hitPoint, select_perso);
            // A hit also triggers the split for type 0 spells of skills 7 and 8, which destroys
            // this one.
            LaunchOtherSpell();
        }
        else if (other.tag == "Player" && select_perso != null && select_perso.tag == "Ennemy")
        {
            int hitPoint = All_Spells.dommage + spellInvoke.Level * 2 + All_Spells.degat_Elem + All_Spells.bonus_Dommage;
            other.GetComponent<playerEntity>().SetDommage(hitPoint, select_perso, All_Spells.type_Elem);
            LaunchOtherSpell();
        }
        // Skill 11 halves the speed of each opposing agent that enters and keeps it in ennemy so
        // the speed can be restored.
        if (select_perso != null && select_perso.tag == "Player" && other.tag == "Ennemy" && spellInvoke.IdSkill == 11)
        {
            ennemy.Add(other.transform);
            other.GetComponent<NavMeshAgent>().speed /= 2;
        }
        else if (select_perso != null && select_perso.tag == "Ennemy" && other.tag == "Player" && spellInvoke.IdSkill == 11)
        {
            ennemy.Add(other.transform);
            other.GetComponent<NavMeshAgent>().speed /= 2;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (select_perso != null && select_perso.tag == "Player" && other.tag == "Ennemy" && spellInvoke.IdSkill == 11)
        {
            // The entry is matched by instance id and removed, and its speed is doubled back,
            // undoing the halving on entry.
            ennemy.RemoveAt(ennemy.FindIndex(i => i.GetInstanceID() == other.transform.GetInstanceID()));
            other.GetComponent<NavMeshAgent>().speed *= 2;
        }
        else if (select_perso != null && select_perso.tag == "Ennemy" && other.tag == "Player" && spellInvoke.IdSkill == 11)
        {
            ennemy.RemoveAt(ennemy.FindIndex(i => i.GetInstanceID() == other.transform.GetInstanceID()));
            other.GetComponent<NavMeshAgent>().speed *= 2;
        }
    }
}
