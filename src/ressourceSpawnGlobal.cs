/*
 * At load, gives every resource spawner under the first child (wood) and the second child (stone)
 * a random nombreMax drawn from that zone's min and max settings.
 */
using UnityEngine;

public class ressourceSpawnGlobal : MonoBehaviour
{
    public int minRandSpawnWoodZone;
    public int maxRandSpawnWoodZone;
    public int minRandSpawnStoneZone;
    public int maxRandSpawnStoneZone;

    private Transform _woodZone;
    private Transform _stoneZone;

    void Awake()
    {
        _woodZone = this.transform.GetChild(0);
        _stoneZone = this.transform.GetChild(1);

        ApplyRandMaxSpawn(_woodZone, minRandSpawnWoodZone, maxRandSpawnWoodZone);
        ApplyRandMaxSpawn(_stoneZone, minRandSpawnStoneZone, maxRandSpawnStoneZone);
    }

    private void ApplyRandMaxSpawn(Transform zones, int min, int max)
    {
        foreach (ressourceSpawn spawn in zones.GetComponentsInChildren<ressourceSpawn>())
        {
            // Integer Random.Range excludes max, e.g. 2 and 5 give 2, 3 or 4.
            spawn.nombreMax = Random.Range(min, max);
        }
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
