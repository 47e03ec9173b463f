/*
 * Spawns copies of a resource prefab at random points over this object's scaled footprint while a
 * Respawn-tagged collider is inside its trigger. Update calls SpawnResrc whenever fewer than
 * nombreMax copies have been spawned and the repop delay has passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class ressourceSpawn : MonoBehaviour
{
    public GameObject resrc;
    private List<GameObject> resrcCurrentSpawn;
    public int nombreMax; //sets max # resrc
    public int speedRepop; //How often you want it to spawn within X amount of seconds
    private float nextSpawn;
    private bool scriptActive;

    void Start()
    {
        resrcCurrentSpawn = new List<GameObject>();

    }


    void Update()
    {
        if (scriptActive == true)
        {
            // Parsed as null || (under the limit && time reached). Spawned objects are never
            // removed from the list, so this component spawns at most nombreMax times.
            if (resrcCurrentSpawn == null || resrcCurrentSpawn.Count < nombreMax && Time.time > nextSpawn)
            {
                SpawnResrc();
            }
        }
    }

    void SpawnResrc()
    {
        // The spawn point is the centre plus half the scale minus a random 0..scale, covering the
        // full scale around the position, e.g. x 50 with scale 10 gives 45 to 55.
        float hauteur = 0f;
        // Wood spawns 4.55 units above the zone; Stone and any other ressource value spawn at its
        // height.
        if (resrc.GetComponent<ressourceEntity>().ressource == "Wood")
            hauteur = 4.55f;
        if (resrc.GetComponent<ressourceEntity>().ressource == "Stone")
            hauteur = 0f;
        //Spawn new resource
        GameObject newResrc = Instantiate(resrc,
            new Vector3(transform.position.x + (transform.localScale.x / 2) - Random.Range(0, transform.localScale.x),
            transform.position.y + hauteur,
            transform.position.z + (transform.localScale.z / 2) - Random.Range(0, transform.localScale.z)),
            resrc.transform.rotation);

        resrcCurrentSpawn.Add(newResrc);

        // The delay is speedRepop tenths of a second, e.g. 20 gives 2 s.
        nextSpawn = Time.time + (speedRepop * 0.1f); //Setting new time next spawn
    }

    //checks for collisions

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Respawn"))
        {

            // Spawning runs only while a Respawn-tagged collider stays inside.
            scriptActive = true;
        }
    }
    void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Respawn"))
        {

            scriptActive = false;
        }
    }
}
