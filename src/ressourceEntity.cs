/*
 * A harvestable node: Harvested credits the resource at once, then RespawnCoroutine freezes the
 * player for the gather time, hides the node, and restores it after timeRespawn.
 */
using System.Collections;

using System.Collections.Generic;

using UnityEngine;



public class ressourceEntity : MonoBehaviour

{

    public string ressource;

    public float timeShutDown;

    public float timeRespawn;

    public int value;

    public AudioSource ressourceSound;



    // Start is called before the first frame update

    void Start()

    {



    }



    // Update is called once per frame

    void Update()

    {



    }



    /// <summary>
    /// CollectUpgrade is a percentage of both time and yield. Example: timeShutDown 5 and
    /// CollectUpgrade 20 wait 4 s; value 10 gives 10 + 2 = 12.
    /// </summary>
    private IEnumerator RespawnCoroutine(GameObject player)

    {

        // With the collider off, the node can't be harvested again until it respawns.
        gameObject.GetComponent<CapsuleCollider>().enabled = false;



        player.GetComponent<playerEntity>().ActifInput = false;

        player.GetComponent<playerControl>().ActifInput = false;

        ressourceSound.Play();

        float reduct = timeShutDown * player.GetComponent<playerEntity>().CollectUpgrade / 100;

        yield return new WaitForSeconds(timeShutDown - reduct);

        float upNumber = value * player.GetComponent<playerEntity>().CollectUpgrade / 100;

        // Only shows the pop-up; the amount was already added in Harvested.
        player.GetComponent<playerInventory>().StartAddUiRessource(ressource, value + (int)upNumber);

        ressourceSound.Stop();

        foreach (Transform item in transform)

        {

            item.gameObject.SetActive(false);

        }

        player.GetComponent<playerEntity>().ActifInput = true;

        player.GetComponent<playerControl>().ActifInput = true;



        yield return new WaitForSeconds(timeRespawn);

        foreach (Transform item in transform)

        {

            item.gameObject.SetActive(true);

        }

        gameObject.GetComponent<CapsuleCollider>().enabled = true;

    }



    public void Harvested(GameObject player)

    {

        float upNumber = value * player.GetComponent<playerEntity>().CollectUpgrade / 100;

        player.GetComponent<playerInventory>().AddItem(ressource, value + (int) upNumber);

        StartCoroutine("RespawnCoroutine", player);

    }



}
