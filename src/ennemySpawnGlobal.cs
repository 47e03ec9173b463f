/*
 * Pushes stage-wide settings down to every ennemySpawn under three zone children: first a random
 * cap for each spawner, then the attack-type and attack-distance percentages. Children 0, 1 and 2
 * are taken as the large, little and miniboss zones, so their order in the hierarchy matters.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ennemySpawnGlobal : MonoBehaviour {

	//Infos
	public float meleePct;
	public float distPct;
	public float minibossMeleePct;
	public float minibossDistPct;

	public float physicalPct;
	public float firePct;
	public float lightningPct;
	public float icePct;

    //Rand max
    public int minRandSpawnlargeZone;
    public int maxRandSpawnlargeZone;
    public int minRandSpawnlittleZone;
    public int maxRandSpawnlittleZone;
    public int minRandSpawnMinibossZone;
    public int maxRandSpawnMinibossZone;

	private Transform _largeZone;
	private Transform _littleZone;
	private Transform _MinibossZone;

	void Awake(){

		//On apply les instructs générales a chaque spawn du stages
		_largeZone = this.transform.GetChild(0);
		_littleZone = this.transform.GetChild(1);
		_MinibossZone = this.transform.GetChild(2);

        //On règle le randomMax
        ApplyRandMaxSpawn(_largeZone, minRandSpawnlargeZone, maxRandSpawnlargeZone);
        ApplyRandMaxSpawn(_littleZone, minRandSpawnlittleZone, maxRandSpawnlittleZone);
        ApplyRandMaxSpawn(_MinibossZone, minRandSpawnMinibossZone, maxRandSpawnMinibossZone);

		ApplyTypeEnnemy (_largeZone);
		ApplyTypeEnnemy (_littleZone);
		ApplyTypeEnnemy (_MinibossZone);
		
	}

	/// <summary>
	/// Indices 0 to 3 of typePercentage are physical, fire, lightning and ice; those of
	/// distPercentage are melee, ranged, miniboss melee and miniboss ranged. Both arrays must
	/// already hold at least four entries.
	/// </summary>
	void ApplyTypeEnnemy(Transform zones){

		foreach(ennemySpawn spawn in zones.GetComponentsInChildren<ennemySpawn>()){

			//Settings types d'attaques
			spawn.typePercentage [0] = physicalPct;
			spawn.typePercentage [1] = firePct;
			spawn.typePercentage [2] = lightningPct;
			spawn.typePercentage [3] = icePct;

			//Settings distances d'attaques
			spawn.distPercentage [0] = meleePct;
			spawn.distPercentage [1] = distPct;
			spawn.distPercentage [2] = minibossMeleePct;
			spawn.distPercentage [3] = minibossDistPct;
		}

	}
    void ApplyRandMaxSpawn(Transform zones, int min, int max)
    {

        // Integer Random.Range excludes the max, so min 2 and max 5 yield 2, 3 or 4, drawn
        // separately for each spawner.
        foreach (ennemySpawn spawn in zones.GetComponentsInChildren<ennemySpawn>())
        {
            //Random max IA
            spawn.nombreMax = UnityEngine.Random.Range(min, max);
        }
    }

    // Update is called once per frame
    void Update () {
	}
}
