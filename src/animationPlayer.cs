/*
 * Drives the player's Animator. setAnimation writes the Etat and Classe integers plus a direction
 * trigger taken from the mouse, but only when one of the three changed. Prio keeps the Etat value
 * last set; callers compare it before asking for a new animation, and delaiAnimation puts it back
 * to 0 once a must-finish animation has had time to play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class animationPlayer : MonoBehaviour
{

	private Animator animationSprite;
	
	//Directions
	private string orientation;
	private string lastOrientation;

	//ajout prio
	private int prio;

	//prio
	private bool animationRun;


	//Bas -> Up
	//Haut -> Down
	//Gauche -> Left
	//Droite -> Right

	public string Orientation
	{
		get { return orientation; }
		set { orientation = value; }
	}
	// Use this for initialization
	void Start ()
	{
		//On récupère l'animation
		animationSprite = GetComponent<Animator> ();

	}

	// Update is called once per frame
	void Update ()
	{
	}

	public int Prio{
		
		set{ prio = value; } 
		get{ return prio; }

	}

	//pour les animations qu'on veut éxécutées jusqu'au bout
	IEnumerator delaiAnimation(){
		// The length is read from layer 0 when the coroutine starts, and the wait never drops
		// below 1.5 seconds.
		float length = animationSprite.GetCurrentAnimatorStateInfo(0).length;
		animationRun = true;
		if(length<1.5f)
			length=1.5f;
		yield return new WaitForSeconds(length);
		prio = 0;
		animationRun = false;
	}

	public void stopAnimation(){
		animationSprite.StopPlayback ();
	}

	public void setAnimation(int value, int classP, bool activeCoroutine){

		//On récupère l'orientation du joueur pour prendre la bonne animation
		orientation = GetCardinalMouse ();

		if (animationSprite.GetInteger ("Etat") != value || animationSprite.GetInteger ("Classe") != classP || lastOrientation != orientation) {

			setIntegers (value, classP);
			lastOrientation = orientation;
			prio = value;
			animationSprite.SetTrigger (orientation);
		
			if (activeCoroutine) {
				// Stopping by name works because the coroutine was started with the same name
				// string; restarting it keeps an older run from clearing Prio too early.
				if (animationRun)
					this.StopCoroutine ("delaiAnimation");
				StartCoroutine ("delaiAnimation");
			}

		}
	}
	public void setIntegers(int value, int classP){
		animationSprite.SetInteger("Etat", value);
		animationSprite.SetInteger ("Classe", classP);

	}
	public void setTrigger(){
		orientation = GetCardinalMouse ();

		if (orientation != lastOrientation) {
			animationSprite.SetTrigger (orientation);
			lastOrientation = orientation;
		}
	}
	public string GetCardinalMouse(){
		Vector3 toMouse = Input.mousePosition;

		
		Vector3 objectPositionOnScreen = Camera.main.WorldToScreenPoint (transform.position);
		
		toMouse = new Vector3(toMouse.x - objectPositionOnScreen.x, toMouse.y - objectPositionOnScreen.y, toMouse.z - objectPositionOnScreen.z);
		
		// Atan2 gives -180 to 180 degrees, and adding 180 shifts that to 0 to 360. E.g. mouse
		// straight right of the object: 0 becomes 180, giving Right; straight above: 90 becomes
		// 270, giving Up; straight below gives Down.
		float angel = Mathf.Atan2(toMouse.y, toMouse.x) * Mathf.Rad2Deg;

		angel += 180;

		if (angel >= 45 && angel < 135) {
			return "Down";
		} else if (angel >= 135 && angel < 225) {
			return "Right";
		} else if (angel >= 225 && angel < 315) {
			return "Up";
		} else {
			return "Left";
		}
		
		
	}
	//Détection droite gauche haut bas du player
	string GetCardinal(){

		// Same four quadrants, read from the yaw of the third child instead of the mouse; anything
		// from 315 round to 45 falls through to Up.
		if (transform.GetChild (2).transform.eulerAngles.y >= 135 && transform.GetChild (2).transform.eulerAngles.y < 225) {
			return "Down";
		} else if (transform.GetChild (2).transform.eulerAngles.y >= 45 && transform.GetChild (2).transform.eulerAngles.y < 135) {
			return "Right";

		} else if (transform.GetChild (2).transform.eulerAngles.y >= 225 && transform.GetChild (2).transform.eulerAngles.y < 315) {
			return "Left";

		}
		return "Up";
		
	}
}
