/*
 * Tracks spells that are launched or cooling down, and spawns their prefabs. CheckSkill plays the
 * cast animation, rejects a skill already held for the same caster id, records a new SpellInvoke
 * and starts LaunchSpell. After half a second, LaunchSpell instantiates the prefab from MySpells,
 * marks the player's icon red and configures the Life_Spell or SpellCible on it. The spawned spell
 * later calls DeleteRefSkill, whose coroutine waits out the cooldown, turns the icon white again
 * and drops the record, which frees the skill for another cast.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Record of one cast: caster id, skill id, type (0 for a direct cast, 1 for a split copy), level,
/// and the input slot, which is -1 when no icon belongs to it.
/// </summary>
public class SpellInvoke
{
    private int invoke;
    private int idSkill;
    private int type;
    private int level;
    private int inputKey;

    public SpellInvoke(int _invoke, int _idSkill, int _type, int _level, int _inputKey)
    {
        this.invoke = _invoke;
        this.idSkill = _idSkill;
        this.type = _type;
        this.level = _level;
        this.inputKey = _inputKey;
    }
    public int Invoke
    {
        get { return invoke; }
    }
    public int IdSkill
    {
        get { return idSkill; }
    }
    public int Level
    {
        get { return level; }
        set { level = value; }
    }
    public int Type
    {
        get { return type; }
        set { type = value; }
    }

    public int InputKey
    {
        get { return inputKey; }
        set { inputKey = value; }
    }


}
public class Spell : MonoBehaviour
{
    private GameObject instanceSpell;
    public MySpell MySpells;
    /// <summary>
    /// Active records; an entry here blocks another cast of the same skill by the same entity id.
    /// </summary>
    private List<SpellInvoke> speelInvoke;

    void Start()
    {
        speelInvoke = new List<SpellInvoke>();
    }

    void Update()
    {
        
    }
    public List<SpellInvoke> SpeelInvoke
    {
        get { return speelInvoke; }
    }

    IEnumerator CouldownDeleteRefSkill(float couldown, SpellInvoke _spellInvoke, string perso)
    {

        yield return new WaitForSeconds(couldown);
        if(perso == "Player" && _spellInvoke.InputKey != -1)
        {
            // Icons are grouped five skills per book, e.g. IdSkill 7 is book 1, and InputKey picks
            // the slot inside it.
            int indexBook = _spellInvoke.IdSkill / 5;
            playerEntity playerEntity = GetComponent<playerEntity>();
            playerEntity.playerSpell.transform.GetChild(indexBook).GetChild(_spellInvoke.InputKey).GetComponent<Image>().color = Color.white;
        }
        speelInvoke.Remove(_spellInvoke);

    }
    /// <summary>
    /// For player casts, playerHelm first adjusts the cooldown from the spell's life time and
    /// element.
    /// </summary>
    public void DeleteRefSkill(SpellInvoke _spellInvoke, float couldown, int lifeTime, string type, string perso)
    {
        if(perso == "Player")
            couldown = GetComponent<playerHelm>().UpVitesseSpell(couldown, lifeTime, type);
        StartCoroutine(CouldownDeleteRefSkill(couldown, _spellInvoke, perso));
    }
    public void CheckSkill(SpellInfo spell, int entityId, GameObject perso, int inputKey)
    {
        if (spell != null)
        {
            if (perso.tag == "Player")
            {
                // Cast animation 3 only replaces an animation of priority 3 or lower.
                if (gameObject.GetComponentInParent<animationPlayer>().Prio <= 3)
                    gameObject.GetComponentInParent<animationPlayer>().setAnimation(3, gameObject.GetComponentInParent<playerEntity>().ChooseRole, true);
            }
            else
            {
                if (perso.GetComponent<ennemyAnimation>().Prio <= 3)
                perso.GetComponent<ennemyAnimation>().setAnimation(3, true);
            }
            // The same skill id from the same entity id is ignored while its earlier record
            // exists.
            for (int i = 0; i < speelInvoke.Count; i++)
            {
                if (speelInvoke[i].IdSkill == spell.Id && speelInvoke[i].Invoke == entityId)
                    return;
            }
            SpellInvoke newSpell = new SpellInvoke(entityId, spell.Id, 0, spell.Level, inputKey);
            speelInvoke.Add(newSpell);
            StartCoroutine(LaunchSpell(perso, new Vector3(0, 0, 0), transform.rotation, spell, newSpell));
        }
    }
    public void AddInvoke(SpellInvoke _newSpell)
    {
        speelInvoke.Add(_newSpell);
    }

    IEnumerator LaunchSpell(GameObject perso, Vector3 coord, Quaternion orientation, SpellInfo info, SpellInvoke newSpell)
    {
        if (MySpells._spell[info.Id])
        {

            // Half-second cast delay; if the caster is destroyed in the meantime, nothing is
            // spawned.
            yield return new WaitForSeconds(0.5f);
            if (perso != null)
            {
                if (perso.name != "Boss" && perso.name != "MiniBossDistant(Clone)")
                {
                    instanceSpell = Instantiate(MySpells._spell[info.Id], perso.transform.position, orientation);
                }
                else
                {
                    // Boss and MiniBossDistant(Clone) spawn the spell 3 units below their pivot.
                    Vector3 position = new Vector3(perso.transform.position.x, perso.transform.position.y - 3, perso.transform.position.z);
                    instanceSpell = Instantiate(MySpells._spell[info.Id], position, orientation);
                }
                if (perso.CompareTag("Player"))
                {
                    int indexBook = newSpell.IdSkill / 5;
                    perso.GetComponent<playerEntity>().playerSpell.transform.GetChild(indexBook).GetChild(newSpell.InputKey).GetComponent<Image>().color = Color.red;
                }
                if (instanceSpell.GetComponent<Life_Spell>())
                {
                    // Setup happens right after Instantiate and before the new object's Start,
                    // which reads these values.
                    instanceSpell.GetComponent<Life_Spell>().SetSpellInvoke(newSpell);
                    instanceSpell.GetComponent<Life_Spell>().select_perso = perso;
                    instanceSpell.GetComponent<Life_Spell>().soundInvoke();

                }
                else
                {
                    instanceSpell.GetComponent<SpellCible>().SetSpellInvoke(newSpell);
                    instanceSpell.GetComponent<SpellCible>().select_perso = perso;
                    instanceSpell.GetComponent<SpellCible>().soundInvoke();

                }
            }
        }
       
    }

}
