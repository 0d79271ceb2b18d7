using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


/// <summary>
/// Drives a run: input, speed curve, obstacle spawning by phases, score, record and the single
/// revive.
/// </summary>
public class GameController : MonoBehaviour {
	#region Gameplay verticality

	public GameObject ghostLeftBall;
	public GameObject ghostRightBall;
	public GameObject BALL;
	public GameObject balls1;
	public GameObject balls2;
	public GameObject padreCamera;
	public GameObject verticalLine;
	public AnimationClip sourceAnimLeft; // NON TOCCARE, SERVE SOLO PER PRENDERE IL NOME DELL'ANIMAZIONE ED USARLO PER CAPIRE QUANDO SI STA STILL SALTANDO OPPURE NO.
	public AnimationClip sourceAnimRight; // NON TOCCARE, SERVE SOLO PER PRENDERE IL NOME DELL'ANIMAZIONE ED USARLO PER CAPIRE QUANDO SI STA STILL SALTANDO OPPURE NO.

	[Tooltip("Se spuntata, una volta finiti i prefab ne pregenera una certa quantitá in un colpo solo finché non si perde, altrimenti ne genera uno alla volta.")]
	public bool pregenPrefabForEver;
	[Tooltip("Velocitá iniziale.")]
	public float startSpeed;
	[Tooltip("Velocitá finale.")]
	public float endSpeed;
	[Tooltip("Tempo per passare dalla velocitá iniziale a quella finale.")]
	public float timeToReachEndSpeed;
	[Tooltip("Tempo per recuperare la velocitá in cui si é morti avendo usato il revive.")]
	public float timeToReachDeathSpeed;

	[Tooltip("Velocita' boost quando usi il revive")]
	public float boostSpeed = 60;
	[Tooltip("Tempo per recuperare la velocita' di morte dal boost del revive.")]
	public float timeToRestoreSpeedFromBoost = 1;

	[Tooltip("Incremento della velocitá per ogni frame per rispettare i tempi dettati.")]
	private float deltaSpeed;
	[Tooltip("Incremento della velocitá per raggiungere quella in cui si é morti, da aggiungere per ogni frame per rispettare i tempi dettati.")]
	private float deathSpeed;
	[Tooltip("Velocitá attuale.")]
	public float speed;
	[Tooltip("Velocitá attuale dell'animazione del salto (inizia ad 1).")]
	public float jumpAnimationSpeed;
	private bool leftBallIsJumping;
	private bool rightBallIsJumping;
	[Tooltip("Determina se prima di pregenerare le fasi deve reimpostare lo spawn all'inizio (spuntare solo se finiti i cubi pregenerati, i successivi sono generati a runtime).")]
	public bool refreshSpawnPosition;

	public Vector3 ballsStartPosition;
	// Bool per capire se aggiungere in queue un nuovo jump per la pallina sinistra o destra
	public bool canAddLeftToQueue;
	public bool canAddRightToQueue;
	public bool leftAnimationQueue;
	public bool rightAnimationQueue;

	public StrutturaFase[] fasi;
	private int faseAttuale;
	public GameObject spawn;
	public GameObject obstacles;
	private float lastSpawn;

	[Header("ANIMAZIONE DA SCRIPT")]
	private Vector3 leftBallStartPosition;
	private Vector3 rightBallStartPosition;
	private Vector3 deltaJumpDistance;
	private float startTime;
	public float jumpLength;

	#endregion

	[Header("Animators")]
	public Animator leftBallAnimator;
	public Animator particleLeftBallAnimator;

	public Animator rightBallAnimator;
	public Animator particleRightBallAnimator;
	public Animator canvasesAnimator;

	public Text recordInGame;
	public GameObject coroncinaRecordInGame;

	public Text scoreInGame;
	public GameObject coroncinaScoreInGame;
	private int score;

	[Tooltip("Distanza minima tra i prefab per generarli in modo che siano saltabili.")]
	public float deltaDistance;

	[Tooltip("Numero di fasi da pregenerare all'avvio della partita.")]
	public int fasiDaPregenerare;

	private bool preGen;
	private Vector3 spawnStartPosition;
	private GameObject objSpawned;

	public Transform ScreenDelimiter;
	public GlobalController global;

	private float d;
	private int i;
	private int j;
	public bool newRecordMade;

	[Header("Scripts")]
	public UiManager uiManagerScript;
	public AudioController audioControllerScript;


	[Header("Revive")]
	public GameObject revivePrefab;
	public GameObject destroyerRevive;
	private bool speedSaved;
	public float speedWhenYouAreDead;
	public float slowSpeedWhenYouDead = 10;
	private float distance_firstObstacleNotInScreen_TO_destroyerRevive;
	public float deltaReviveDistance = 20;

	[Header("DEBUG")]
	public GameObject leftTouchNotifier; //light indicator when player tap on left part of the screen
	public GameObject rightTouchNotifier; //light indicator when player tap on right part of the screen
	private float timeLeftTouch_TEMP;  //velocizzation time for turning off left touch notifier
	private float timeRightTouch_TEMP;  //velocizzation time for turning off right touch notifier
	public Transform whereYouAreDead;

	private bool CanSpawn = true;
	private Transform firstObstacleNotInScreen;


	//Dalla pallina precedente
	private System.Collections.Generic.Queue<GameObject> sciaRightQueue = new System.Collections.Generic.Queue<GameObject>();
	private System.Collections.Generic.Queue<GameObject> sciaLeftQueue = new System.Collections.Generic.Queue<GameObject>();
	public int sciaQueueLength = 20;

	public void Start () {
		leftBallAnimator = balls1.GetComponent<Animator>();
		rightBallAnimator = balls2.GetComponent<Animator>();
		spawnStartPosition = spawn.transform.position;
		Reset(true);

		deltaJumpDistance = new Vector3(jumpLength, 0, 0);
		leftBallStartPosition = balls1.GetComponent<Transform>().position;
		rightBallStartPosition  = balls2.GetComponent<Transform>().position;

		//Dalla pallina precedente (questa é tutta roba per la scia)
		for (int i = 0; i < sciaQueueLength; i++)
		{
			// Ghost balls for the trail are built once here and then recycled, so the queue length
			// stays sciaQueueLength for the whole game.
			sciaLeftQueue.Enqueue(Instantiate(ghostLeftBall, transform.position, transform.rotation, GameObject.FindGameObjectWithTag("SciaLeftFrame").transform));
			sciaRightQueue.Enqueue(Instantiate(ghostRightBall, transform.position, transform.rotation, GameObject.FindGameObjectWithTag("SciaRightFrame").transform));
		}
	}

	/// <summary>
	/// Clears isBoosting and sets restoreSpeedFromBoost, so FixedUpdate starts decelerating from
	/// the boost toward the saved death speed.
	/// </summary>
	public void PlayAndRestoreReviveSpeed() {
		canvasesAnimator.Play("GameScreenAppears");
		global.SetGameButtonForDeath(true);
		global.isBoosting = false;
		global.restoreSpeedFromBoost = true;
	}
	/// <summary>
	/// Needs DestroyObstaclesIsScreen to have run first, since it relies on
	/// firstObstacleNotInScreen and the distance stored there.
	/// </summary>
	public void PlayBoostRevive() {
		//Rimetto gli ostacoli in pausa per non farmeli passare
		foreach (Transform ostacolo in obstacles.transform) {
			//If it's equals to ball first not in screen OR superior
			if (ostacolo.Equals(firstObstacleNotInScreen) || ostacolo.position.y > firstObstacleNotInScreen.position.y) {

				//Attivo tutti gli ostacoli per i quali era already false (già presi, già in pausa)
				foreach (Transform obstacle in ostacolo.transform) {
					// Re-enables blocks from the death prefab upward, including ones already
					// eaten, and replays their eat animation backwards.
					if (obstacle.tag.Contains("Ostacolo")) {
						obstacle.gameObject.SetActive(true);
						obstacle.gameObject.GetComponent<PolygonCollider2D>().enabled = true;
						obstacle.gameObject.GetComponent<Animator>().Play("BlockEatReverse");
					}
				}
			}
		}

		//Set the boost speed and start playing again
		speed = boostSpeed;
		global.isDeath = false;
		global.isBoosting = true;
		global.Play(true);
	
		// Remaining canvas-animation time times boost speed is how far the world travels at boost
		// before the screen is back. For example, length 2 s at normalizedTime 0.5 and boostSpeed
		// 60 gives 60 units.
		AnimatorStateInfo stateInfo = canvasesAnimator.GetCurrentAnimatorStateInfo(0);
		//Distance before come back in time
		float d0 = (stateInfo.length - (stateInfo.length * stateInfo.normalizedTime)) * boostSpeed;
		float d0_fromDestroyerReviveToFirstObsInScreen = d0 - distance_firstObstacleNotInScreen_TO_destroyerRevive;
		float newBallDestroyerReviveDistance = destroyerRevive.transform.position.y - BALL.transform.position.y;

		//when speed is same as before is dead
		float d2_speed = (speedWhenYouAreDead / startSpeed) * newBallDestroyerReviveDistance;
		// Extra distance from being at death speed instead of start speed over the same span. For
		// example, death speed 20, start 10 and a 30-unit gap give 60 - 30 = 30.
		float d2_distance = d2_speed - newBallDestroyerReviveDistance;

		//this variables are for correct the spawn position in order to make all perfect
		float d_tot = d0_fromDestroyerReviveToFirstObsInScreen + d2_distance;

		//MOVE OBSTACLES
		foreach (Transform ostacoloPrefab in obstacles.transform) {
			//Distanza di D0 + D2 per retrocedere gli ostacoli
			ostacoloPrefab.transform.position += new Vector3(0, d_tot, 0);
			// Obstacles and spawner move by the same d_tot, so the spacing between existing and
			// future prefabs is kept.
			ostacoloPrefab.gameObject.SetActive(true);
		}
		//MOVE SPAWNER
		//Retrocede di d0 + d2 il prossimo ostacolo che deve generarsi
		spawn.transform.position += new Vector3(0, d_tot, 0);

		//GENERATE OBSTACLES
		//First Obstacle
		Instantiate(revivePrefab, destroyerRevive.transform.position + new Vector3(0, Height(revivePrefab.transform) * 1.5f, 0), revivePrefab.transform.rotation);
	}

	/// <summary>
	/// Restarts the oldest ghost and puts it back at the tail, so each physics step moves one ghost
	/// to the current frame.
	/// </summary>
	public void refreshLeftFrameSciaQueue()
	{
		GameObject g = sciaLeftQueue.Dequeue();
		g.GetComponent<SciaPallinaSinistra>().Start();
		sciaLeftQueue.Enqueue(g);
	}

	public void refreshRightFrameSciaQueue()
	{
		GameObject g = sciaRightQueue.Dequeue();
		g.GetComponent<SciaPallinaDestra>().Start();
		sciaRightQueue.Enqueue(g);
	}

	void FixedUpdate () {

		// Runs every physics step, even while paused, so the trail keeps refreshing.
		refreshLeftFrameSciaQueue();
		refreshRightFrameSciaQueue();

		if (global.IsPlaying()) {
			leftBallIsJumping = IsJumping(balls1, leftBallAnimator, sourceAnimLeft.name);
			rightBallIsJumping = IsJumping(balls2, rightBallAnimator, sourceAnimRight.name);
	
			//FOR TEMPORARY FIX FOR SOME ISSUES
			if (Time.time - timeLeftTouch_TEMP > .25f)
				leftTouchNotifier.GetComponent<Image>().color = new Color32(84, 84, 84, 255);
			if (Time.time - timeRightTouch_TEMP > .25f)
				rightTouchNotifier.GetComponent<Image>().color = new Color32(84, 84, 84, 255);
			if (!global.isDeath &&  !global.isReviving) {
				foreach (Touch touch in Input.touches) {
					// Only a new touch jumps; a finger held down does not jump again.
					if (touch.phase != TouchPhase.Began)
						continue;
					// Touches in the area above and right of ScreenDelimiter are skipped; this is
					// scaled from a 1080x1920 layout to the real screen.
					if (touch.position.x >= getProportionalResolution(1080.0f, Screen.width, ScreenDelimiter.localPosition.x) &&
						touch.position.y >= getProportionalResolution(1920.0f, Screen.height, ScreenDelimiter.localPosition.y))
						continue;
					//Touch sinistro
					if (touch.position.x< Screen.width / 2) {
						timeLeftTouch_TEMP = Time.time;
						leftTouchNotifier.GetComponent<Image>().color = Color.yellow;
						LeftJump();
					} else if (touch.position.x > Screen.width / 2) {
						timeRightTouch_TEMP = Time.time;
						rightTouchNotifier.GetComponent<Image>().color = Color.yellow;
						RightJump();
					}
				}
			}
			//If player is dead the speed will decrese slewly
			if (!global.isDeath) {
				// After a revive the speed goes down from boost at a fixed rate until it reaches
				// the death speed, then stays there; the normal acceleration does not come back in
				// this run.
				if (global.restoreSpeedFromBoost) { //if restore speed is true
					if (speed > speedWhenYouAreDead) {
						deltaSpeed = ((boostSpeed - speedWhenYouAreDead) / timeToRestoreSpeedFromBoost) * Time.fixedDeltaTime;
						speed -= deltaSpeed;
					} else {
						speed = speedWhenYouAreDead;
					}
				} else if(!global.isBoosting && speed < endSpeed){ //Velocizza fino alla velocitá massima
					// Linear ramp: (endSpeed - startSpeed) / timeToReachEndSpeed per second,
					// scaled to one physics step; it may overshoot endSpeed by up to one step.
					deltaSpeed = ((endSpeed - startSpeed) / timeToReachEndSpeed) * Time.fixedDeltaTime;
					speed += deltaSpeed;
					// Jump animation speed follows the speed ratio, so jumps keep pace with the
					// scroll; at start speed it is 1.
					jumpAnimationSpeed = speed/startSpeed;
					SetJumpAnimationSpeed(jumpAnimationSpeed);
				}
			} else {
				if (global.typeOfDeath == "WrongBlock") { //IF YOU PLAY WRONG BLOCK, SLOW THE WORLD
					// The speed is saved only once per death; the flag is cleared only in Reset.
					if (!speedSaved) {
						speedWhenYouAreDead = speed;
						speedSaved = true;
					}
					speed = slowSpeedWhenYouDead;
				} else { //STOP THE WORLD
					if (!speedSaved) {
						speedWhenYouAreDead = speed;
						speedSaved = true;
					}
					speed = 0;
				}
			}
			

			if (CanSpawn) {
				// Movement uses Time.deltaTime inside FixedUpdate, where Unity returns the fixed
				// step.
				BALL.transform.Translate(Vector2.up*speed*Time.deltaTime);
				padreCamera.transform.Translate(Vector2.up * speed * Time.deltaTime);
				verticalLine.transform.Translate(Vector2.up * speed * Time.deltaTime);
			}

			// Pregeneration waits for CanSpawn, which Reset clears and EndOfPrefabReached sets.
			if (preGen) {
				if(CanSpawn) {
					preGen = false;
					if (refreshSpawnPosition)
						spawn.transform.position = spawnStartPosition;
					//Mi assicuro di partire dalla prima fase
					if (faseAttuale == 0 && fasi[faseAttuale].NoPrefabSpawned())
						IniziaFase();

					// Each pass fills the current phase, then moves to the next; FaseSuccessiva
					// stops at the last phase, so later passes repeat it.
					for (i = 0; i < fasiDaPregenerare; i++) {
						for (j = 0; j < fasi[faseAttuale].quantitaPrefabSpawnati; j++) {

								objSpawned = Instantiate(fasi[faseAttuale].GetPrefabToSpawn(), obstacles.transform);

								objSpawned.transform.position = spawn.transform.position;
								/*controlla la fase futura sceglie il prefab da generare
								  mi fa salire sulla base della distanza da percorrere*/
								d = fasi[faseAttuale].DistanceToSpawn() + Height (objSpawned.transform) + deltaDistance;
								spawn.transform.position = spawn.transform.position + new Vector3(0, d , 0);
						}
						FaseSuccessiva();
						fasi[faseAttuale].ResetFase(false);
						fasi[faseAttuale].GeneraFase();

					}
				}
				/*se non ha pregenerato e non ci sono + di 6 figli nella cartella contenente le istanze di prefab..*/
			} else if (obstacles.transform.childCount< 6 && CanSpawn) {
				refreshSpawnPosition = false;
				if (pregenPrefabForEver)//..e se é abilitato il pregen infinito
					preGen = true;
				else {
					GameObject _objSpawned = Instantiate(fasi[faseAttuale].GetPrefabToSpawn(), obstacles.transform);

					_objSpawned.transform.position = spawn.transform.position;
					d = fasi[faseAttuale].DistanceToSpawn()+Height(_objSpawned.transform)+deltaDistance;
					spawn.transform.position = spawn.transform.position + new Vector3(0, d, 0);

					if (fasi[faseAttuale].AllPrefabSpawned()) {
						FaseSuccessiva();
						fasi[faseAttuale].ResetFase(false);
						fasi[faseAttuale].GeneraFase();
					}
				}
					

			}
		}
	}

	private float getProportionalResolution(float defaultResolution, float customResolution, float pointVal) {
		// Maps a point given relative to the centre of the reference layout to pixels. For
		// example, x=0 on a 1080 layout with a 720-wide screen gives 360.
		float customPointAfterDeltaCalcul = pointVal + defaultResolution / 2;
		float coefficiente = customPointAfterDeltaCalcul / defaultResolution;
		return customResolution * coefficiente;
	}

	/// <summary>
	/// Gets the revive ready: hides obstacles on screen, records the death prefab and the first
	/// prefab above the screen, and marks the revive as used.
	/// </summary>
	public void DestroyObstaclesIsScreen() {
		/* Reset Spawn and Global Utilities but not some important */
		global.reviveUsed = true;

		//STOP NEW RECORD PARTICLES (BUG GRAFICO)
		uiManagerScript.StopNewRecordGameScreenParticle();
		uiManagerScript.StopNewRecordDeathScreenParticle();
		uiManagerScript.newRecordDeathScreenParticle.Pause();
		uiManagerScript.newRecordGameScreenParticle.Pause();
		
		
		balls1.GetComponent<BallController>().Reset();
		balls2.GetComponent<BallController>().Reset();

		foreach (Transform ostacolo in obstacles.transform) {
			//If obstacle is in screen
			if (ostacolo.gameObject.GetComponent<IsInScreen>().GetIsInScreen()) {
				//If it's the death block gameobject, set the where you are dead
				if (ostacolo.Equals(global.GetDeathPrefab().transform.parent)) {
					firstObstacleNotInScreen = ostacolo;
					whereYouAreDead.GetComponent<SetWhereYouAreDead>().Set(BALL.transform.position, ostacolo, false);

					//difference between first obstacle not in screen and the revive destroyer
					distance_firstObstacleNotInScreen_TO_destroyerRevive = ostacolo.position.y - destroyerRevive.transform.position.y;
				}
				//Disabilita tutti gli ostacoli dentro se uno di questi é in screen ma differente dal death gameobject
				foreach (Transform obstacle in ostacolo.transform) {
					if (obstacle.gameObject.tag.Contains("Ostacolo")) {
						obstacle.gameObject.SetActive(false);
					}
				}
			} else {
				//Else, build the first obstacle not in screen
				if (firstObstacleNotInScreen == null) {
					firstObstacleNotInScreen = ostacolo;
					distance_firstObstacleNotInScreen_TO_destroyerRevive = ostacolo.position.y - destroyerRevive.transform.position.y;
				}
				ostacolo.gameObject.SetActive(false);
			}
		}
	}
	public void PauseAllAnimation() {
		SetJumpAnimationSpeed(0);
	}
	public void SetJumpAnimationSpeed(float v) {
		balls1.GetComponent<Animator>().SetFloat(Animator.StringToHash("Speed"), v);
		balls1.GetComponent<Animator>().SetFloat(Animator.StringToHash("GeneralSpeed"), v);
		particleLeftBallAnimator.SetFloat(Animator.StringToHash("GeneralSpeed"), v);
		balls2.GetComponent<Animator>().SetFloat(Animator.StringToHash("Speed"), v);
		balls2.GetComponent<Animator>().SetFloat(Animator.StringToHash("GeneralSpeed"), v);
		particleRightBallAnimator.SetFloat(Animator.StringToHash("GeneralSpeed"), v);

		//Imposta la velocitá di animazione dei blocchi in screen
		foreach (Transform ostacolo in obstacles.transform) {
			if (ostacolo.gameObject.GetComponent<IsInScreen>().GetIsInScreen()) {
				foreach (Transform obstacle in ostacolo.transform) {
					if (obstacle.gameObject.tag.Contains("Ostacolo")) {
						obstacle.GetComponent<Animator>().SetFloat(Animator.StringToHash("GeneralSpeed"), v);
					}
				}
			}
		}

	}

	public void incrementScore() {

		score++;
		global.SetCoroncinaPosition(scoreInGame, score.ToString());

		if (global.updateRecord(score, false)) {
			coroncinaScoreInGame.SetActive(true);
			recordInGame.gameObject.SetActive(false);
			if (!newRecordMade) {
				uiManagerScript.PlayNewRecordGameScreenParticle();
				audioControllerScript.PlayAudioNewRecordInGame();
			newRecordMade = true;
			}
		}

		scoreInGame.text = score.ToString();
	}

	public int getScore() {
		return score;
	}
	public int getDistance() {
		return (int)transform.position.y;
	}

	private float Height(Transform obj) {
		float minValue = 0;
		float maxValue = 0; 
		foreach (Transform child in obj) {
			if (child.CompareTag("OstacoloRosso") || child.CompareTag("OstacoloBlu")) {
				// A 0 is taken as "not set yet", so a block at y exactly 0 can skew the minimum;
				// blocks at negative y leave maxValue at 0.
				minValue = Mathf.Min(minValue == 0 ? child.transform.position.y : minValue, child.transform.position.y);
				maxValue = Mathf.Max(maxValue, child.transform.position.y);
			}
		}
		// Vertical span between the lowest and highest block centres, so block size is not
		// counted.
		return maxValue - minValue;
	}

	public void EndOfPrefabReached() {
		CanSpawn = true;
	}
	public void IniziaFase() {
		fasi[faseAttuale].GeneraFase();
	}
	public void FaseSuccessiva() {
		// Holds at the last phase and does not wrap around.
		if (faseAttuale < fasi.Length - 1) {
			faseAttuale++;
		}
	}

	public void SetCanSpawn( bool CanSpawn) {
		this.CanSpawn = CanSpawn;
	}
	public bool GetCanSpawn() {
		return CanSpawn;
	}

	public void LeftJump( bool animationQueue = false ) {
		// Layer 1 holds the jump state; a tap during a jump is stored only when setAnimationQueue
		// has opened the window, and at most one is kept.
		if (!leftBallAnimator.GetCurrentAnimatorStateInfo(1).IsName(sourceAnimLeft.name) || animationQueue) {
			leftBallAnimator.Play("LeftBallJump");
			leftBallIsJumping = true;
		}else if(canAddLeftToQueue) {
			canAddLeftToQueue = false;
			leftAnimationQueue = true;
		}
	}
	public void RightJump(bool animationQueue = false) {
		if (!rightBallAnimator.GetCurrentAnimatorStateInfo(1).IsName(sourceAnimRight.name) || animationQueue) {
			rightBallAnimator.Play("RightBallJump");
			rightBallIsJumping = true;
		} else if (canAddRightToQueue) {
			canAddRightToQueue = false;
			rightAnimationQueue = true;
		}
	}
	private bool IsJumping(GameObject ball, Animator animator, string anim) {
		// Controlla se sta giá saltando la relativa pallina
		if (!animator.GetCurrentAnimatorStateInfo(1).IsName(anim)) {
			// The ball is told apart by its name, so balls1 and balls2 must be named differently.
			if (ball.name == balls1.name) {
				canAddLeftToQueue = false;
				if (leftAnimationQueue) {
					leftAnimationQueue = false;
					LeftJump(true);
					return true;
				}
			}if (ball.name == balls2.name) {
				canAddRightToQueue = false;
				if (rightAnimationQueue) {
					rightAnimationQueue = false;
					RightJump(true);
					return true;
				}
			}
			return false;
		}
		return true;
	}

	public void Reset(bool fromStart = false) {

		whereYouAreDead.GetComponent<SetWhereYouAreDead>().Reset();

		leftBallIsJumping = false;
		rightBallIsJumping = false;
		canAddLeftToQueue = false;
		canAddRightToQueue = false;
		leftAnimationQueue = false;
		rightAnimationQueue = false;

		newRecordMade = false;

		uiManagerScript.StopNewRecordGameScreenParticle();
		uiManagerScript.StopNewRecordDeathScreenParticle();

		padreCamera.transform.position = Vector3.zero;
		verticalLine.transform.position = new Vector3(0f, 0f, 44f);
		balls1.GetComponent<BallController>().Reset();
		balls2.GetComponent<BallController>().Reset();
		BALL.transform.position = ballsStartPosition;

		faseAttuale = 0;
		// On the first call from Start the phase and spawn are not reset, since spawnStartPosition
		// was just taken from the spawn.
		if (!fromStart) {
			fasi[faseAttuale].ResetFase(fromStart);
			spawn.transform.position = spawnStartPosition;
		}



		lastSpawn = Time.time;
		CanSpawn = false;
		score = 0;
		scoreInGame.text = score.ToString();
		recordInGame.text = global.getRecord().ToString(); 
		// Pregeneration is flagged but waits for CanSpawn, which is false from here on.
		preGen = true;
		global.isDeath = false;
		global.reviveUsed = false;
		speed = startSpeed;
		jumpAnimationSpeed = 1;
		SetJumpAnimationSpeed(jumpAnimationSpeed);

		coroncinaScoreInGame.SetActive(false);

		global.SetCoroncinaPosition(recordInGame, global.getRecord().ToString());
		recordInGame.gameObject.SetActive(true);

		

		global.SetGameButtonForDeath(true);

		global.SetDeathPrefab(null);
		global.typeOfDeath = string.Empty;
		global.isBoosting = false;
		global.restoreSpeedFromBoost = false;
		speedSaved = false;

		// Destroy is deferred to the end of the frame, so childCount stays the same until then.
		foreach (Transform child in obstacles.transform) {
			Destroy(child.gameObject);
		}
		timeLeftTouch_TEMP = timeRightTouch_TEMP = 0;
	}

	/// <summary>
	/// Any name other than balls1's opens the right ball's queue window.
	/// </summary>
	public void setAnimationQueue(string side) { // true -> left (1)
		if (side == balls1.name)
			canAddLeftToQueue = true;
		else
			canAddRightToQueue = true;
	}
}
