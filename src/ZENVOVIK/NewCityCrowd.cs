/*
 * A pedestrian that wanders around basePosition with a NavMeshAgent, switching between idle, walk,
 * run and scared running and cross-fading the matching animator clip. It dies into a ragdoll when
 * it touches an enabled PedestrianKiller trigger or a car moving faster than 6. Awake records
 * world snapshots of every transform in its hierarchy, which both the death sequence in Update and
 * Resurrect use to put the bones back into that stored pose. Dying takes more than one frame: Die
 * only records the hit and sets flags, and Update builds and pushes the ragdoll on the next dead
 * frame.
 */
using System.Collections.Generic;
using UnityEngine;



namespace ZENVOVIK
{
	public class NewCityCrowd : GenericCharacter
	{
		/// <summary>
		/// Move_Walk225
		/// 
		/// Move_Sprint450
		/// 
		/// Idle_Combat_Base
		/// 
		/// 
		/// </summary>
		/// 

		protected enum State { idle, walk, run, runScared };
        /// <summary>
        /// Awake resets this to people, so the animal counter in Die is reached only if something
        /// changes it after Awake.
        /// </summary>
        protected enum CrowdType { animal, people };
        protected CrowdType crowdType = CrowdType.people;
        private GameObject Shadow;

        public List<AudioClip> screamList = new List<AudioClip>();
	

	
	

		//	Some references
        private Collider baseCollider;
        
        private NavMeshAgent meshAgent;
		protected State state = State.idle;
		protected float agentSpeed = 0f;

		protected Animator actualAnimator;
		protected string actualAnimationName = string.Empty;

		protected float counterBetweenStateChanges = 0f;
		protected float scaredCounter = 0f;
		protected float timeBetweenUpdates = 0f;
		/// <summary>
		/// Counts down in Update and clamps at 0, and it is never reset. ThereIsACarNear ignores
		/// cars until it reaches 0, which gives each pedestrian about two seconds after spawning
		/// before cars can scare it.
		/// </summary>
		protected float timeBeforeBeScared = 2f; //Safe time :)
		
		public bool disableForever = false;


		//Desired target
		public Vector3 basePosition = Vector3.zero;
		private Vector3 actualTarget = Vector3.zero;

		//Lethal information
		private bool weAreDied = false;
		private Vector3 lastHitPosition = Vector3.zero;
		private float lastHitStrength = 0f;

		//Power to resurrection
		private int haveToDie = 4;

		//Disable ragdoll after x times
		private float counterBeforeDisablingRagdoll = 1f;


		/// <summary>
		/// Holds world-space snapshots of this object and all of its descendants, root first, in
		/// depth-first order.
		/// </summary>
		private List<StoreTransform> boneTransforms = new List<StoreTransform>();

		private void Awake()
		{
			//Defaults
			crowdType = CrowdType.people;
			
			// Captures the pose the hierarchy has when the object loads. That pose is the one
			// restored on death and on resurrection.
			GetAllBoneTransforms(transform);



		}
        /// <summary>
        /// Adds src first, then recurses into each child, so the list holds the root followed by a
        /// pre-order walk of the tree. Calling this again appends duplicates instead of replacing
        /// the list.
        /// </summary>
        public void GetAllBoneTransforms(Transform src)
        {
            boneTransforms.Add(src.SaveWorld());

            foreach (Transform child in src)
            {
                GetAllBoneTransforms(child);
            }

        }
		private void Start()
		{
            CrowdGenerator.AICharacterList.Add(this);


            // Requires a child named BlobShadowProjector, otherwise this line fails. Update and
            // Resurrect then show or hide that child to match whether the pedestrian is alive.
            Shadow = BasicFunctions.GetTransformInChildsByName(transform, "BlobShadowProjector").gameObject;

            
            baseCollider = this.gameObject.GetComponent<Collider>();

			actualAnimator = GetComponent<Animator>();
			meshAgent = GetComponent<NavMeshAgent>();

            
            //Normal X Position
            Vector3 s = transform.localScale;
            // The integer roll ranges from 0 to 99, so half the pedestrians get a negative x scale
            // and appear mirrored.
            if (Random.Range(0, 100) < 50) s.x = -s.x;
            transform.localScale = s;


            //Ragdoll (prompt)
            BasicFunctions.DesactivateChildsRigidBody(this.transform);
            // Child rigidbodies are switched off so the animated body isn't simulated, and only
            // the root collider takes the trigger contacts.
            baseCollider.enabled = true;


            GenerateRandomTarget(50f);


            //Initial values
            counterBetweenStateChanges = 0f;
		}
		

		private void GenerateRandomTarget(float radius)
        {

            // A single random value scales the vector (1,0,1), so the target always lies on the x
            // = z diagonal through basePosition. For example, a roll of 20 with radius 50 gives
            // basePosition + (20,0,20).
            actualTarget = basePosition + (Random.Range(-radius, radius) * new Vector3(1, 0, 1));
        }

		/// <summary>
		/// Trigger contacts are ignored while already dead, and the two door detectors are skipped
		/// by name.
		/// </summary>
		private void OnTriggerEnter(Collider col)
		{
			//Discard spawn conditions
			if (!this.weAreDied)
			{
				//Discard crowd detectors
				if (col.name != "DoorDetector_1" && col.name != "DoorDetector_2")
				{

					//Check pedestrian killer!
					PedestrianKiller killer = col.GetComponent<PedestrianKiller>();
					if (killer && killer.killerEnabled)
                    {
						// A killer that needs the character state only kills while the main
						// character is body-attacking. If there is no main character, the kill
						// goes ahead.
						if (killer.needsToLookCharacterState && MainCharacter.MAIN_CHARACTER && !MainCharacter.MAIN_CHARACTER.WeAreOnBodyAttack()) return;


						if (killer.GetComponent<AudioSource>())
                        {
							killer.GetComponent<AudioSource>().Play();

                        }

                        // A killer hit counts as strength 90 and always shows the HUD message and
                        // awards the score.
                        Die(killer.transform.position, 90f, true, "OnTriggerEnter A");
					}

					//Check Cars!
					else
					{
						
                        // The car is found from the collider's parents. Only speeds above 6 kill.
                        MISANOR.OneClickCarCreator.CarController carController = MISANOR.OneClickCarCreator.BasicFunctions.GetParentCarController(col.transform);
						if (carController && carController.CurrentSpeed > 6f)
						{
							// Messages and score are awarded only when the car is the one the
							// player is currently driving.
							bool showMessage = carController.index == CharacterManager.CHARACTER_MANAGER.GetActualDrivedCarIndex();
							
							Die(carController.transform.position, 40f, showMessage, "OnTriggerEnter B");
						}
					}



				}
			}
		}

		/// <summary>
		/// Runs its effects once, because later calls find weAreDied set and do nothing. The
		/// effects are a scream, blood, and, when showMessages is set, a HUD line, one cash point,
		/// 10 seconds on the race timer, a kill counter and NewKill. The ragdoll itself is left to
		/// Update through haveToDie.
		/// </summary>
		public void Die(Vector3 lastHit, float hitStrength, bool showMessages, string zone)
        {
			if (!this.weAreDied)
            {

				// Needs an AudioSource on this object whenever screamList has clips. The integer
				// Random.Range excludes its upper bound, so every clip can be picked.
				if (screamList.Count > 0) this.GetComponent<AudioSource>().PlayOneShot(screamList[Random.Range(0, screamList.Count)]);

				if (CrowdGenerator.CROWD_GENERATOR)
                {

                    // Blood is shown only when CrowdGenerator.CROWD_GENERATOR exists, half a unit
                    // below the root position.
                    CrowdGenerator.CROWD_GENERATOR.ShowNewBlood(transform.position - 0.5f * Vector3.up, true);


                    if (showMessages)
                    {
						// The integer roll ranges from 0 to 3, so one of the four lines is always
						// shown.
						int r_msg = Random.Range(0, 4);
						switch (r_msg)
						{
							case 0:
								InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("That was amazing...", 2f);
								break;
							case 1:
								InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("Get away from me or Die... Haha", 2f);
								break;
							case 2:
								InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("Haha.. I am having fun", 2f);
								break;
							case 3:
								InGameHudManagerExtended.INGAME_HUD_MANAGER_EXTENDED.ShowNewRaceInformation("Awesomeness...", 2f);
								break;
							default:
								break;
						}



                        //Show score effect :)
                        // Each scored kill adds one point to the cash.
                        ConfigSaver.CONFIG_SAVER.parameters.actualTotalCash += 1;
					
						// Each scored kill adds 10 seconds to the race timer.
						CarManagerExtended.CAR_MANAGER_EXTENDED.raceTimer += 10f;
						switch (this.crowdType)
						{
							case CrowdType.people:
							CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledPeople += 1;
								break;
							case CrowdType.animal:
                            CarManagerExtended.CAR_MANAGER_EXTENDED.actualKilledAnimals += 1;
								break;
							default:
								break;
						}


                        CharacterManager.CHARACTER_MANAGER.NewKill();
                    }


				}
			



			
				

				// These values are read by the dead branch of Update on the next frame.
				this.weAreDied = true;
				this.haveToDie = 1;
				this.lastHitPosition = lastHit;
				this.lastHitStrength = hitStrength;
				this.counterBeforeDisablingRagdoll = 1f;
			}
		}
		
		/// <summary>
		/// Keeps the body where it currently lies. It restores the stored bone pose, switches the
		/// ragdoll off, and sends the pedestrian back to idle with a fresh target. The agent is
		/// disabled first so that moving the transforms doesn't conflict with navigation.
		/// </summary>
		public override void Resurrect(bool forcePosition, Vector3 forcedPosition)
		{
			//Disable mesh agent
			meshAgent.enabled = false;
			



			//Normal
			Vector3 p = transform.position;
			
			//Ragdoll (prompt)
			actualAnimator.StopPlayback();

			BasicFunctions.DesactivateChildsRigidBody(this.transform);
			this.gameObject.GetComponent<Collider>().enabled = true;
            
            Shadow.SetActive(true);

            //Ok
            this.weAreDied = false;
			

			// The first snapshot is the root, so this loop also moves the root back to its stored
			// position. That is why the position is saved in p beforehand and written back
			// afterwards.
			for (int i = 0; i < boneTransforms.Count; i++)
			{
				boneTransforms[i].transform.LoadWorld (boneTransforms[i]);

				

			}


			//Set last position
			transform.position = p;
			
			state = State.idle;

			//Release position
			GenerateRandomTarget(50f);
			
			
			//Release preparation
			meshAgent.enabled = true;
			actualAnimator.enabled = true;
		}
		

		/// <summary>
		/// From the moment the safe time runs out, each alive call turns the pedestrian to scared
		/// running away from the car. If the car lies due east, the target becomes 50 units west of
		/// basePosition. The run lasts 9 to 21 whole seconds.
		/// </summary>
		public void ThereIsACarNear(MISANOR.OneClickCarCreator.CarController carController)
		{
			if (!this.weAreDied)
			{
				if (timeBeforeBeScared <= 0f)
				{
					this.state = State.runScared;
					Vector3 distVec = (carController.transform.position - transform.position).normalized;

					actualTarget = basePosition - (50f * distVec);
					scaredCounter = Random.Range(9, 22);
				}
			}
		}

		/// <summary>
		/// Every frame, the animator, collider, agent and shadow are turned on or off to match the
		/// alive flag. Because of this, Resurrect only has to clear weAreDied for them to come
		/// back.
		/// </summary>
		private void Update()
		{
			//Active states!
			actualAnimator.enabled = !weAreDied;
			this.gameObject.GetComponent<Collider>().enabled = !weAreDied;
			meshAgent.enabled = !weAreDied;

            Shadow.SetActive(!weAreDied);

			//If we are died!
			if (weAreDied)
			{
				// Pressing R resurrects every dead pedestrian that is running this Update.
				if (Input.GetKeyDown(KeyCode.R))
				{
					Resurrect(false, Vector3.zero);

				}
				
				// Runs once per death, on the first dead frame. The collider is switched off, the
				// stored bone pose is restored while the root keeps its place, and the child
				// rigidbodies are enabled.
				haveToDie--;
				if (haveToDie == 0)
				{
					//Disable collider
					this.gameObject.GetComponent<Collider>().enabled = false;

					Vector3 p = transform.position;
					
					for (int i = 0; i < boneTransforms.Count; i++)
					{
						boneTransforms[i].transform.LoadWorld (boneTransforms[i]);
						
						
						
					}
					transform.position = p;

					//Disable and active ragdoll

					BasicFunctions.ActivateChildsRigidBody(this.transform);

				}





                if (haveToDie == 0)
                {
                    //Add force
                    Vector3 dist = (transform.position - lastHitPosition).normalized;
                    // Every child rigidbody gets mass 10 and a push of 90 × strength along the
                    // direction from the hit point to the body. That is a magnitude of 3600 for a
                    // car hit and 8100 for a killer hit.
                    Rigidbody[] rBodies = this.transform.GetComponentsInChildren<Rigidbody>();
                    foreach (Rigidbody r in rBodies)
                    {
                        r.mass = 10f;
                        r.AddForce(90f * lastHitStrength * dist);
                    }
                    counterBeforeDisablingRagdoll = 100f;
                }






                //Disable ragdoll after x times!
                if (counterBeforeDisablingRagdoll <= 0f)
                {
                    //Disable and active ragdoll

                    BasicFunctions.DesactivateChildsRigidBody(this.transform);
                }

				// Returning here skips all the wandering logic and the timers below while dead.
				counterBeforeDisablingRagdoll -= Time.deltaTime;
				return;
			}



			// The AI decision and animation logic runs only every 0.2 seconds, not every frame.
			if (actualAnimator && meshAgent.isActiveAndEnabled)
			{
				if (timeBetweenUpdates <= 0f)
				{
					timeBetweenUpdates = 0.2f;
					var animatorState = actualAnimator.GetCurrentAnimatorStateInfo(0);
					
					CatchAnimationsAndPlayerSpeed();
					
					// A missing path counts as having reached the target, so an agent without a
					// path picks a new state right away.
					bool haveReachedTheTarget = !meshAgent.hasPath || (meshAgent.remainingDistance <= meshAgent.stoppingDistance);
					if (counterBetweenStateChanges <= 0f || haveReachedTheTarget)
					{
						// The next timed change comes after 4 to 9 whole seconds.
						counterBetweenStateChanges = Random.Range(4, 10);

						// Here runScared is only cut short by reaching its target.
						if (this.state == State.idle || this.state == State.walk || this.state == State.run || haveReachedTheTarget)
						{
							// Integer rolls from 0 to 39 choose idle, and rolls from 40 to 99
							// choose walk. Each choice also gets a new random target.
							float r = Random.Range(0, 100);
							if (r < 40f) this.state = State.idle;
							else if (r < 100f) this.state = State.walk;
							else this.state = State.run;

							GenerateRandomTarget(50f);
						}

					}




					//Preparing agent & target
					if (meshAgent.isOnNavMesh && meshAgent.isActiveAndEnabled)
					{
						// Speed is reapplied on each tick from agentSpeed, which the call above
						// has just set for the current state.
						meshAgent.updateRotation = true;
						meshAgent.updatePosition = true;
						meshAgent.speed = agentSpeed;
						meshAgent.SetDestination(actualTarget);
					}


					//Animation blend!
					if (actualAnimationName.Length > 0 && !actualAnimator.IsInTransition(0))
                    {
                        if (!animatorState.IsName(actualAnimationName))
                        {
						
							actualAnimator.CrossFade(actualAnimationName, 0.2f);
						}
                    }
				}


			}



			counterBetweenStateChanges -= Time.deltaTime;
			timeBetweenUpdates -= Time.deltaTime;
			scaredCounter -= Time.deltaTime;

			timeBeforeBeScared -= Time.deltaTime;
			if (timeBeforeBeScared <= 0f) timeBeforeBeScared = 0f;
		}
		
		/// <summary>
		/// Maps the state to an agent speed and a clip name. A scared run turns into a normal run
		/// once scaredCounter has expired, and that change takes effect in the same tick.
		/// </summary>
		protected void CatchAnimationsAndPlayerSpeed()
		{
			
			
			switch (state)
			{
				case State.idle:
					agentSpeed = 0f;
					actualAnimationName = "Idle_Combat_Base";
					break;
				case State.walk:
					agentSpeed = 1f;
					actualAnimationName = "Move_Walk225";
					break;
				case State.run:
					agentSpeed = 6f;
					actualAnimationName = "Move_Sprint450";
					break;
				case State.runScared:
					agentSpeed = 6f;
					actualAnimationName = "Move_Sprint450";
					if (scaredCounter <= 0f)
					{
						this.state = State.run;
						scaredCounter = 0f;
					}
					break;
				default:
					break;
			}
		}
		
	
	



	}
}
