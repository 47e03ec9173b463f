using UnityEngine;

//Script pour le controle de l'utilisateur sur le perso
public class playerControl : MonoBehaviour {

	private UnityEngine.AI.NavMeshAgent agent;
	public bool stopMove;
	public bool checkUI;
    private bool actifInput = true;

    public bool ActifInput
    {
        get { return actifInput; }

        set { actifInput = value; }
    }

    private GameObject entityFocus;

	//Pour eviter les problemes de click sur tout les colliders
	public LayerMask mask;

    public AudioSource moveSound;

	// Use this for initialization
	void Start () {
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		// Rotation is left to animationPlayer, which faces the mouse, not the path.
		agent.updateRotation = false;
	}
	
	// Update is called once per frame
	void Update () {

		// Idle plays only when no higher-priority animation such as an attack (prio 2) is active.
		if (agent.velocity.magnitude == 0) {
				if(gameObject.GetComponent<animationPlayer>().Prio <= 1)
				gameObject.GetComponent<animationPlayer>().setAnimation(0, gameObject.GetComponent<playerEntity>().ChooseRole, false);
			//Stop Son déplacement
			if (moveSound.isPlaying)
				moveSound.Pause();
		}
        else
        {
            if(!moveSound.isPlaying)
                moveSound.Play();
        }

		// This check runs after agent was already used above, so a missing agent has thrown by
		// then.
		if (agent == null) {
			agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		}

		//Ajustement si la cible bouge
		if (entityFocus) {
			// Follows the focus each frame so a moving enemy is chased.
			agent.SetDestination (this.entityFocus.transform.position);
			//Si ressource et a porté on lance l'harvest
			if(entityFocus.CompareTag("Ressource") && (Vector3.Distance( new Vector3(entityFocus.transform.position.x, this.transform.position.y, entityFocus.transform.position.z), this.transform.position) < 3.5)){
				entityFocus.GetComponent<ressourceEntity>().Harvested(this.transform.gameObject);
				entityFocus = null;
			}
		}



			//On actualise checkUI depuis l'event
			if(checkUI)
				stopMove = UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject ();

			//Déplacement
			if(Input.GetButton("Fire1") && actifInput){
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

				RaycastHit hit;

            // mask limits which colliders the click ray can hit.
            if (!stopMove && Physics.Raycast(ray, out hit, Mathf.Infinity, mask))
            {
                if (gameObject.GetComponent<animationPlayer>().Prio <= 1)
                    gameObject.GetComponent<animationPlayer>().setAnimation(1, gameObject.GetComponent<playerEntity>().ChooseRole, false);
                    if (hit.collider.CompareTag("Ennemy"))
                    {
                        entityFocus = hit.collider.gameObject;
                        agent.SetDestination(entityFocus.transform.position);
                        // Stopping distance 2 halts before the enemy. Resource uses 1, ground 0.
                        agent.stoppingDistance = 2;
                    }
                    else if (hit.collider.CompareTag("Ressource"))
                    {
                        //On va au centre de la ressource
                        agent.SetDestination(hit.collider.gameObject.transform.position);
                        agent.stoppingDistance = 1;
                        //On store la ressource a récolté
                        entityFocus = hit.collider.gameObject;
                    }
                    else
                    {

                        agent.SetDestination(hit.point);
                        entityFocus = null;
                        agent.stoppingDistance = 0;
                    }
            }
        }
        
    }
}
