/*
 * Reads skill records from the text asset Json/SkillJson when the component wakes and keeps them
 * as SkillJson objects in one list. The text is split into records on '/', each record into fields
 * on ';', and each field into a key and value on ':'. CleanValue then keeps only what lies between
 * the first and last double quote of each part. Known keys set the matching property, unknown keys
 * are ignored and missing ones leave the default, and the filter properties and GetList build a
 * fresh list on each call by matching the Stuff text exactly.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One parsed record. Numeric fields stay 0 and text fields null until a matching key is read;
/// Price is kept as text, while Id, IdSkill, KeyMap and Level are parsed as integers.
/// </summary>
public class SkillJson
{
	private int id;
	private string classP;
	private string stuff;
	private string elem;
	private int keyMap;
	private int idSkill;
	private string picture;
	private string description;
	private string price;
	private int level;
	public int Id {
		set {
			this.id = value;
		}
		get {
			return this.id;
		}
	}

	public string ClassP {
		set {
			this.classP = value;
		}
		get {
			return this.classP;
		}
	}

	public string Stuff {
		set {
			this.stuff = value;
		}
		get {
			return this.stuff;
		}
	}

	public string Elem {
		set {
			this.elem = value;
		}
		get {
			return this.elem;
		}
	}

	public int KeyMap {
		set {
			this.keyMap = value;
		}
		get {
			return this.keyMap;
		}
	}

	public int IdSkill {
		set {
			this.idSkill = value;
		}
		get {
			return this.idSkill;
		}
	}

	public string Picture {
		set {
			this.picture = value;
		}
		get {
			return this.picture;
		}
	}

	public string Description {
		set {
			this.description = value;
		}
		get {
			return this.description;
		}
	}

	public string Price {
		set {
			this.price = value;
		}
		get {
			return this.price;
		}
	}

	public int Level {
		set {
			this.level = value;
		}
		get {
			return this.level;
		}
	}
}

public class DataJson : MonoBehaviour
{
	private List<SkillJson> listSkill;

	void Awake ()
	{
		// Loading in Awake fills the list before any Start of other components can ask for it.
		TextAsset resourceFile = Resources.Load ("Json/SkillJson") as TextAsset;
		ExtractSkill (resourceFile.text);

	}

	void Update ()
	{
		
	}

	/// <summary>
	/// Keeps the text between the first and last double quote of both the key and the value, and
	/// ignores any parts after the second. For example, the field "level" : "3" splits into "level"
	/// and "3", which become level and 3. Each of the two parts must contain a pair of quotes.
	/// </summary>
	string[] CleanValue (string[] keyValue)
	{
		keyValue [0] = keyValue [0].Substring (keyValue [0].IndexOf ("\"") + 1, keyValue [0].LastIndexOf ("\"") - keyValue [0].IndexOf ("\"") - 1);
		keyValue [1] = keyValue [1].Substring (keyValue [1].IndexOf ("\"") + 1, keyValue [1].LastIndexOf ("\"") - keyValue [1].IndexOf ("\"") - 1);
		return keyValue;

	}

	void ExtractSkill (string jsonString)
	{
		listSkill = new List<SkillJson> ();
		// Indexing a one-character string yields a char, so each Split here gets a single
		// separator. Every segment between slashes is treated as a record and must hold at least
		// one key:value field.
		string[] arr = jsonString.Split ("/" [0]);
		for (int i = 0; i < arr.Length; i++) {
			SkillJson skillJson = new SkillJson ();
			string[] items = arr [i].Split (";" [0]);
			for (int j = 0; j < items.Length; j++) {
				string[] keyValue = CleanValue (items [j].Split (":" [0]));
				if (keyValue [0] == "id") {
					// int.Parse throws on text that is not a whole number, and the exception
					// leaves out this record and every later one.
					skillJson.Id = int.Parse (keyValue [1]);							
				} else if (keyValue [0] == "classP") {
					skillJson.ClassP = keyValue [1];							
				} else if (keyValue [0] == "stuff") {
					skillJson.Stuff = keyValue [1];							
				} else if (keyValue [0] == "elem") {
					skillJson.Elem = keyValue [1];							
				} else if (keyValue [0] == "idSkill") {
					skillJson.IdSkill = int.Parse (keyValue [1]);							
				} else if (keyValue [0] == "keyMap") {
					skillJson.KeyMap = int.Parse (keyValue [1]);							
				} else if (keyValue [0] == "picture") {
					skillJson.Picture = keyValue [1];							
				} else if (keyValue [0] == "description") {
					skillJson.Description = keyValue [1];							
				} else if (keyValue [0] == "price") {
					skillJson.Price = keyValue [1];							
				} else if (keyValue [0] == "level") {
					skillJson.Level = int.Parse (keyValue [1]);							
				}
			}
			ListSkill.Add (skillJson);
		}
	}

	public List<SkillJson> ListSkill {
		get {
			return listSkill;
		}
	}
	/// <summary>
	/// Builds a new list on every read, so callers get their own selection; the SkillJson objects
	/// inside are shared with ListSkill.
	/// </summary>
	public List<SkillJson> GetWeaponSkill {
		get {
			List<SkillJson> weaponListSkill = new List<SkillJson> ();
			for (int i = 0; i < ListSkill.Count; i++) {
				if (ListSkill [i].Stuff == "Weapon") {
					weaponListSkill.Add (ListSkill [i]);
				}
			}
			return weaponListSkill;
		}
	}
	public List<SkillJson> GetHaumeSkill {
		get {
			List<SkillJson> haumeListSkill = new List<SkillJson> ();
			for (int i = 0; i < ListSkill.Count; i++) {
				if (ListSkill [i].Stuff == "Helm") {
					haumeListSkill.Add (ListSkill [i]);
				}
			}
			return haumeListSkill;
		}
	}
	public List<SkillJson> GetArmorSkill {
		get {
			List<SkillJson> armorListSkill = new List<SkillJson> ();
			for (int i = 0; i < ListSkill.Count; i++) {
				if (ListSkill [i].Stuff == "Armor") {
					armorListSkill.Add (ListSkill [i]);
				}
			}
			return armorListSkill;
		}
	}
	public List<SkillJson> GetBootsSkill {
		get {
			List<SkillJson> bootsListSkill = new List<SkillJson> ();
			for (int i = 0; i < ListSkill.Count; i++) {
				if (ListSkill [i].Stuff == "Boots") {
					bootsListSkill.Add (ListSkill [i]);
				}
			}
			return bootsListSkill;
		}
	}
	public List<SkillJson> GetHotelSkill {
		get {
			List<SkillJson> hotelListSkill = new List<SkillJson> ();
			for (int i = 0; i < ListSkill.Count; i++) {
				if (ListSkill [i].Stuff == "Hotel") {
					hotelListSkill.Add (ListSkill [i]);
				}
			}
			return hotelListSkill;
		}
	}

	/// <summary>
	/// Maps a Stuff name to its filter; any other text, including null, gives a new empty list.
	/// </summary>
	public List<SkillJson> GetList (string stuff)
	{
		if (stuff == "Weapon") {
			return GetWeaponSkill;
		} else if (stuff == "Armor") {
			return GetArmorSkill;
		} else if (stuff == "Helm") {
			return GetHaumeSkill;
		} else if (stuff == "Boots") {
			return GetBootsSkill;
		} else if (stuff == "Hotel") {
			return GetHotelSkill;
		}
		return new List<SkillJson> ();
	}
}
