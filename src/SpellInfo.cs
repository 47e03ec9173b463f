/*
 * Data record for one equipped spell: an id, a level, a type text and a timer, all readable and
 * writable through properties.
 */
using UnityEngine;

public class SpellInfo {

	private int level;
    private int id;
	private string type;
	private float timer;

	/// <summary>
	/// Arguments come as id, level, type, timer, which is not the order the fields are declared in.
	/// </summary>
	public SpellInfo(int _id, int _level, string _type, float _timer){
		level = _level;
        id = _id;
		type = _type;
		timer = _timer;
	}

	public int Level
	{
		get{ 
			return level;
		}
		set {
			level = value;
		}
	}

    public int Id
    {
        get
        {
            return id;
        }
        set
        {
            id = value;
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

	public float Timer {
		get {
			return timer;
		}
		set {
			timer = value;
		}
	}
}
