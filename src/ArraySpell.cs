/*
 * Holds exactly four spell slots, where null marks an empty slot; ListSpell hands out the backing
 * array itself, so writes through it change the holder.
 */
using UnityEngine;

public class ArraySpell {

	private SpellInfo[] listSpell = new SpellInfo[4];


	public ArraySpell(SpellInfo a, SpellInfo b, SpellInfo c, SpellInfo d){
		listSpell [0] = a;
		listSpell [1] = b;
		listSpell [2] = c;
		listSpell [3] = d;
	}

	public SpellInfo[] ListSpell{
		get{ return listSpell; }
	}

    public void UpdateListSpell(int index, SpellInfo newItem)
    {
        listSpell[index] = newItem;
    }
}
