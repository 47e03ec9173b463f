/*
 * Two serializable structs for Unity: spell stats with an element name, and an array of spell
 * GameObjects.
 */
using UnityEngine;

[System.Serializable]
public struct All_Spell
{
    public int dommage;
    public int range;
    public int bonus_Dommage;
    public int degat_Elem;
    public int life_time;
    public float couldown;
    public float stun;
    public string type_Elem;
}

[System.Serializable]
public struct MySpell
{

    public GameObject[] _spell;

}
