/*
 * Drives an enemy's sprite Animator through an integer state "Etat", a priority and a facing
 * trigger. The facing comes from the mouse position relative to the enemy on screen. A new state
 * is sent only when the state or the facing changes. Prio holds the last state set, and callers
 * compare against it before setting a new one. delaiAnimation resets it to zero after the clip, or
 * after at least 1.5 seconds, so idle and walk can resume.
 */
using UnityEngine;
using System.Collections;

public class ennemyAnimation : MonoBehaviour {
    private Animator animationSprite;
    private string orientation;

    private string lastOrientation;
    private int prio;

    private bool animationRun;

    public string Orientation
    {
        get {
            return orientation;
        }
        set {
             orientation = value;
        }
    }

    // Use this for initialization
    void Start () {
        animationSprite = GetComponent<Animator>();
    }
	
	// Update is called once per frame
	void Update () {

    }

    public int Prio
    {
        get {
            return prio;
        }
        set {
             prio = value;
        }
    }

    IEnumerator delaiAnimation()
    {
        float length = animationSprite.GetCurrentAnimatorStateInfo(0).length;
        animationRun = true;
        // Short clips still hold the priority for 1.5 seconds.
        if (length < 1.5f)
        {
            length = 1.5f;
        }
        yield return new WaitForSeconds(length);
        prio = 0;
        animationRun = false;
    }

    public void stopAnimation()
    {
        animationSprite.StopPlayback();
    }


    public void setAnimation(int value, bool activeCoroutine)
    {
        orientation = GetCardinalMouse();
        if (animationSprite.GetInteger("Etat") != value || lastOrientation != orientation)
        {
            setIntegers(value);
            lastOrientation = orientation;
            prio = value;
            animationSprite.SetTrigger(orientation);
            if (activeCoroutine)
            {
                if (animationRun)
                {
                    // Started and stopped by name, since StopCoroutine with a string only stops
                    // coroutines that were started with that string.
                    StopCoroutine("delaiAnimation");
                }
                StartCoroutine("delaiAnimation");
            }
        }
    }

    public void setIntegers(int value)
    {
        animationSprite.SetInteger("Etat", value);
    }


    public void setTrigger()
    {
        orientation = GetCardinalMouse();
        if (orientation != lastOrientation)
        {
            animationSprite.SetTrigger(orientation);
            lastOrientation = orientation;
        }
    }

    public string GetCardinalMouse()
    {
        Vector3 screenPos = Input.mousePosition;
        Vector3 targetPos = Camera.main.WorldToScreenPoint(transform.position);
        screenPos = new Vector3(screenPos.x - targetPos.x, screenPos.y - targetPos.y, screenPos.z - targetPos.z);
        // Atan2 gives -180 to 180 degrees, and adding 180 moves this into 0 to 360. A mouse
        // straight right of the enemy gives 0, then 180, and returns "Right"; straight below gives
        // -90, then 90, and returns "Down".
        float angle = Mathf.Atan2(screenPos.y, screenPos.x) * Mathf.Rad2Deg;
        angle += 180;

        //Regarde si la souris est en haut en bas droite ou gauche
        if (angle >= 45 && angle < 135)
        {
            return "Down";
        }
        else if (angle >= 135 && angle < 225)
        {
            return "Right";
        }
        else if (angle >= 225 && angle < 315)
        {
            return "Up";
        }
        return "Left";

    }

    string GetCardinal()
    {
        // Facing from the y rotation of the third child: 135 to 225 is Down, 45 to 135 is Right,
        // 225 to 315 is Left, and anything else is Up.
        if (transform.GetChild(2).transform.eulerAngles.y >= 135 && transform.GetChild(2).transform.eulerAngles.y < 225)
        {
            return "Down";
        }
        if (transform.GetChild(2).transform.eulerAngles.y >= 45 && transform.GetChild(2).transform.eulerAngles.y < 135)
        {
            return "Right";
        }
        if (transform.GetChild(2).transform.eulerAngles.y >= 225 && transform.GetChild(2).transform.eulerAngles.y < 315)
        {
            return "Left";
        }
        return "Up";
    }
}
