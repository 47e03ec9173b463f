using UnityEngine;
using UnityEngine.SceneManagement;

public class tpScript : MonoBehaviour
{
    public string lvlName;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // LoadScene takes effect at the end of the frame, so LaunchChangeZone still runs on
            // the player in the current scene.
            SceneManager.LoadScene(lvlName);
            other.GetComponent<playerEntity>().LaunchChangeZone();
        }
    }
}
