/*
 * Sets up a combat level on load. Moves the persistent Player to this spawner, re-seats its
 * NavMeshAgent and clears its attack list. Outside the "Donjon" level, it counts down and then
 * sends the player back to the village.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class gestionnaireLvl1 : MonoBehaviour
{
    GameObject timer;
    GameObject player;
    /// <summary>
    /// Counter for the Panel-time text: the loop shows 90 down to 2 and calls BackVillageBoss after
    /// 89 one-second waits.
    /// </summary>
    private int time = 90;
    public AudioSource soundTrack;
    public string nameLevel;
    void Awake()
    {
        StopAllCoroutines();

        player = GameObject.Find("Player");
        timer = GameObject.Find("Panel-time");

        player.transform.position = transform.position;
        player.GetComponent<NavMeshAgent>().enabled = false;
        // Turning the agent off and on makes it take up the new position instead of holding its
        // previous one.
        player.GetComponent<NavMeshAgent>().enabled = true;
        player.transform.GetChild(0).GetComponent<playerAttack>().CleanList();
    }

    IEnumerator ReturnVillage()
    {
        while (time > 1)
        {
            yield return new WaitForSeconds(1);
            timer.transform.GetChild(0).GetComponent<Text>().text = "Temps avant la fin: " + time;
            time--;
        }
        player.GetComponent<playerEntity>().BackVillageBoss();

    }
    // Start is called before the first frame update
    void Start()
    {
        if (nameLevel != "Donjon")
        {
            StartCoroutine("ReturnVillage");
        }

    }

    // Update is called once per frame
    void Update()
    {

    }
}
