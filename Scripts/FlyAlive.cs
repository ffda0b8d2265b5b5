using UnityEngine;
using System.Collections;

public class FlyAlive : MonoBehaviour {

	public int flyMood = 2;  //1 lazy, 2 drowsy, 3 hyper
	[System.NonSerialized]
	public bool flyToggleOn;  // "biohazard suit" toggle from Expert panel
	[System.NonSerialized]
	public bool flyActive;  //if this is the Fly that can be swatted --  the active one
	public bool jerkNegative = true;  //alternate between true / false for ping-pong on z rotation of 3D fly
	public FlyMood localFlyMood;  //does the moodchanges.  assigned in Unity
	public bool isJerking;
	private Vector3 fly3dOriginalRot;  //what the 3D fly rotates back to as it lands and goes idle
	private bool flipped = false;
	private Vector3 nonFlippedRotation;  //for animating the flies wings open and close
	private Vector3 flippedRotation;

	public Animation flyAnim;
	public GameObject flyButtonGO, levelObj, driftLocationR, driftLocationL, flyDriftNull, fly3DGO,
	fly3DChildGO, flyParentGO, flyShadowBody;  
	public Camera flyCamera;
	public Spider heroSpiderScript;

	[System.NonSerialized]
	public bool flyCurrentlyExiting;  // if true will only do the instructions of the 3D fly portion, and no other part of the code---starts when it failed, and continues till its off screen.  no wall hit sounds, nothing.
	private bool soundActive;  //false when deactivated.  Since this doesnt happen everytime, need separate boolean.
	private float[] flySizeAdjust;

	//AUDIO
	public AudioSource flyAudioSource;
	public AudioClip a_flyingloop, a_swoop01, a_swoop02, a_land01, a_takeoff01, a_trapped01, a_trapped02, a_chatter01, a_chatter02, a_chatter03, a_chatter04, a_chatter05, a_chatter06;
	Vector3 zeroRotationV3;

	//DRIFT VARIABLES
	public GameObject[] flyTargets;  //drag this into the script in unity
	public Vector3[] driftPath;
	private float flyZPos, flyZPosWorld;
	[System.NonSerialized]
	public string lastAction;
	[System.NonSerialized]
	public bool ignoreAnimEvents;
	private bool firstTimeInitialized = false;

	//MOVE VARIABLES
	private float 
	animWalkSpeedFast,
	animWalkSpeedMed,
	animWalkSpeedSlow,

	idleSpeedFast,
	idleSpeedMed,
	idleSpeedSlow,
	
	ezWalkSpeedFast,
	ezWalkSpeedMed,
	ezWalkSpeedSlow,

	rotateSpeedFast,
	rotateSpeedMed,
	rotateSpeedSlow,

	flyDriftSpeed;
	private float driftPole = 0f;  //left = 1, right = -1, currently aimed at one of them = 0
	private Vector3 spinAmount;


	//IDLE VARIABLES
	private int lastIdleAnimPlayed;
	private AnimatePosition ezAnimPos;
	private AnimateRotation ezAnimRotParent, ezAnimRot3DFly, ezAnimRot3DFlyChild;

	//FOR SCREEN LOGIC
	public GameObject flyScreenMidpoint;
	private Vector3 
	worldNEScreenEdgeForFlyZ,
	worldSWScreenEdgeForFlyZ,
	worldNWScreenEdgeForFlyZ,
	worldSEScreenEdgeForFlyZ,
	worldNMidScreenEdgeForFlyZ,
	worldSMidScreenEdgeForFlyZ,
	worldWMidScreenEdgeForFlyZ,
	worldEMidScreenEdgeForFlyZ,
	worldMidScreenForFlyZ;
	
	private LevelManager localLevelManager;
	private PanelSettings localPanelSettings;
	private Saver localSaver;
	private DeviceManager localDeviceManager;


	//for resizing based on device
	Vector3
	defaultSizeForDevice,
	iphone5Size,
	ipadSize,
	iphone4Size,
	ipadMiniSize;

	//COLLIDERS ARE DIFFERENT LOCATIONS FOR EACH DEVICE
	public GameObject flyColliderTop, flyColliderBottom, flyColliderRight, flyColliderLeft, flyColliderFront, flyColliderBack;
	Vector3 flyColliderTopV3, flyColliderBottomV3, flyColliderRightV3, flyColliderLeftV3, flyColliderFrontV3, flyColliderBackV3;


	//OFFSCANEENS
	[System.NonSerialized]
	public float EdgeCushionOffScreen = 5f;  //increase this for more "wind up" so the fly moves faster into screen and doesnt hit a wall
	[System.NonSerialized]
	public float EdgeCushionOnScreen = 2.5f;   //KEEP THIS HIGH -- the 2d fly itself bumps into walls too soon!  the collider is not thin enough





	void Start () {
		InitializeAliveFly();
	}

	public void InitializeAliveFly()
	{
		// Setup runs only once, even if InitializeAliveFly is called again later.
		if (!firstTimeInitialized) {
			localLevelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();		
			localPanelSettings = GameObject.Find("PANEL_SETTINGS").GetComponent<PanelSettings>();
			localSaver = GameObject.Find("Saver").GetComponent<Saver>();
			localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();

			localPanelSettings.localFlyAlive = this;

			if (localSaver.flyToggleOn) 
			{
				flyToggleOn = true;
				localPanelSettings.InitializeFlyToggle(true);
			}
			else
			{
				flyToggleOn = false;
				localPanelSettings.InitializeFlyToggle(false);
			}

			iphone5Size = new Vector3(1f, 1f, 1f);
			iphone4Size = new Vector3(1.13f, 1.13f, 1.13f);
			ipadSize = new Vector3(0.5f, 0.5f, 0.5f);
			ipadMiniSize = new Vector3(0.67f, 0.67f, 0.67f);

			SizeFlyForDevice();
			MoveFlyCollidersForDevice();

			//SPEED & ROTATE VALUES
			animWalkSpeedFast = 5.0f;
			animWalkSpeedMed  = 1.5f;
			animWalkSpeedSlow = 0.85f;
			
			idleSpeedFast = 8.0f;
			idleSpeedMed  = 4.0f;
			idleSpeedSlow = 1.0f;
			
			ezWalkSpeedFast = 15f;
			ezWalkSpeedMed  = 4.0f;
			ezWalkSpeedSlow  = 1f;
			
			rotateSpeedFast = 1610.0f;
			rotateSpeedMed  = 560f;
			rotateSpeedSlow = 350f;

			flyZPos  = 3.577674f;  //local Z
			flyZPosWorld  = 9.367674f;

			zeroRotationV3 = new Vector3(0f, 0f, 0f);
			nonFlippedRotation = new Vector3(90f, 180f, 0f);
			flippedRotation = new Vector3(90f, 180f, 180f);
			fly3dOriginalRot = new Vector3(0,0,180f);
			flyCurrentlyExiting = false;


			//CORNERS
			Vector3 northeastFlyScreenV3 = new Vector3(flyCamera.pixelWidth, flyCamera.pixelHeight, flyZPosWorld);
			// Screen corners and midpoints are projected at the fly's world depth. Every edge test
			// below compares against them.
			Vector3 northeastFlyWorldV3 = flyCamera.ScreenToWorldPoint(northeastFlyScreenV3);
			worldNEScreenEdgeForFlyZ = new Vector3(northeastFlyWorldV3.x, northeastFlyWorldV3.y, flyZPosWorld);
			
			Vector3 southwestFlyScreenV3 = new Vector3(0, 0, flyZPosWorld);
			Vector3 southwestFlyWorldV3 = flyCamera.ScreenToWorldPoint(southwestFlyScreenV3);
			worldSWScreenEdgeForFlyZ = new Vector3(southwestFlyWorldV3.x, southwestFlyWorldV3.y, flyZPosWorld);
			
			Vector3 northwestFlyScreenV3 = new Vector3(0, flyCamera.pixelHeight, flyZPosWorld);
			Vector3 northwestFlyWorldV3 = flyCamera.ScreenToWorldPoint(northwestFlyScreenV3);
			worldNWScreenEdgeForFlyZ = new Vector3(northwestFlyWorldV3.x, northwestFlyWorldV3.y, flyZPosWorld);
			
			Vector3 southeastFlyScreenV3 = new Vector3(flyCamera.pixelWidth, 0, flyZPosWorld);
			Vector3 southeastFlyWorldV3 = flyCamera.ScreenToWorldPoint(southeastFlyScreenV3);
			worldSEScreenEdgeForFlyZ = new Vector3(southeastFlyWorldV3.x, southeastFlyWorldV3.y, flyZPosWorld);
			
			//NORTH  / SOUTH
			Vector3 northMiddleFlyScreenV3 = new Vector3((flyCamera.pixelWidth * 0.5f), flyCamera.pixelHeight, flyZPosWorld);
			Vector3 northMiddleFlyWorldV3 = flyCamera.ScreenToWorldPoint(northMiddleFlyScreenV3);
			worldNMidScreenEdgeForFlyZ = new Vector3(northMiddleFlyWorldV3.x, northMiddleFlyWorldV3.y, flyZPosWorld);
			
			Vector3 southMiddleFlyScreenV3 = new Vector3((flyCamera.pixelWidth * 0.5f), 0, flyZPosWorld);
			Vector3 southMiddleFlyWorldV3 = flyCamera.ScreenToWorldPoint(southMiddleFlyScreenV3);
			worldSMidScreenEdgeForFlyZ = new Vector3(southMiddleFlyWorldV3.x, southMiddleFlyWorldV3.y, flyZPosWorld);
			
			//WEST / EAST
			Vector3 westMiddleFlyScreenV3 = new Vector3(0, (flyCamera.pixelHeight * 0.5f), flyZPosWorld);
			Vector3 westMiddleFlyWorldV3 = flyCamera.ScreenToWorldPoint(westMiddleFlyScreenV3);
			worldWMidScreenEdgeForFlyZ = new Vector3(westMiddleFlyWorldV3.x, westMiddleFlyWorldV3.y, flyZPosWorld);
			
			Vector3 eastMiddleFlyScreenV3 = new Vector3(flyCamera.pixelWidth, (flyCamera.pixelHeight * 0.5f), flyZPosWorld);
			Vector3 eastMiddleFlyWorldV3 = flyCamera.ScreenToWorldPoint(eastMiddleFlyScreenV3);
			worldEMidScreenEdgeForFlyZ = new Vector3(eastMiddleFlyWorldV3.x, eastMiddleFlyWorldV3.y, flyZPosWorld);
			
			//MIDDLE
			Vector3 midScreenV3 = new Vector3(flyCamera.pixelWidth * 0.5f, flyCamera.pixelHeight * 0.5f, flyZPosWorld);
			Vector3 midScreenWorldV3 = flyCamera.ScreenToWorldPoint(midScreenV3);
			worldMidScreenForFlyZ = new Vector3(midScreenWorldV3.x, midScreenWorldV3.y, flyZPosWorld);

			// The player's size index selects one of these seven multipliers. Index 3 is the
			// unscaled device size.
			flySizeAdjust = new float[7]{
				0.2f, 0.4f, 0.7f, 1.0f, 1.5f, 2.0f, 5.0f
			};

			firstTimeInitialized = true;
		}
	
	}
	private void ResizeFlyBasedOnExpertSettings()
	{
		int sizeIndex = localSaver.flySizeIndex;

		
		// The index must fall inside the seven-entry flySizeAdjust table, 0 to 6. Anything else
		// falls back to 3, which is a multiplier of 1.0.
		if (sizeIndex < 0 || sizeIndex > 6)
		{
			Debug.Log ("ERROR!  SIZE INDEX FOR FLY INVALID! set to default");
			sizeIndex = 3;
		}
		
		// The device size is scaled by the player's chosen multiplier on all three axes. For
		// example, an iPad at 0.5 times 2.0 gives 1.0. Body and shadow always get the same scale.
		Vector3 sizeFly = MathHelpers.ReturnMultipliedV3(defaultSizeForDevice, flySizeAdjust[sizeIndex], flySizeAdjust[sizeIndex], flySizeAdjust[sizeIndex]);
		fly3DGO.transform.localScale = sizeFly;
		flyShadowBody.transform.localScale = sizeFly;
	}


	//###############################################
	//FLY PRECEDURE
	//###############################################
	public void StartFly()
	{
		flyActive = true;
		collider.enabled = true;
		rigidbody.isKinematic = true; //how bugs get affected by gravity AND by code

		flyScreenMidpoint.transform.position = worldMidScreenForFlyZ;

		ResizeFlyBasedOnExpertSettings();

		//FROM MENU:
		if (!heroSpiderScript.hasFirstTimeEntered)
		{
			Vector3 randomStartPosV3 = Vector3.zero;
			// The start point lands between 25% and 75% along one screen diagonal. That keeps it
			// away from the corners.
			float percentAlongDiagonal = Random.Range(0.25f, 0.75f);
			if (MathHelpers.CoinFlip())  //either diagonal corner is fine
			{
				randomStartPosV3 = MathHelpers.ReturnV3PercentDistanceToTarget(worldNEScreenEdgeForFlyZ, worldSWScreenEdgeForFlyZ, percentAlongDiagonal);
			}
			else
			{
				randomStartPosV3 = MathHelpers.ReturnV3PercentDistanceToTarget(worldNWScreenEdgeForFlyZ, worldSEScreenEdgeForFlyZ, percentAlongDiagonal);
			}
			transform.position = randomStartPosV3;
			
			fly3DGO.SetActiveRecursively(true);
			flyShadowBody.SetActiveRecursively(true);
			
			gameObject.transform.parent = levelObj.transform;
			flyDriftNull.transform.parent = gameObject.transform;
			flyDriftNull.transform.localPosition = Vector3.zero;
			
			float currAnimSpeed = animWalkSpeedSlow;
			// The integer Random.Range upper bound is exclusive, so this yields 1 to 4, one per
			// still animation.
			int ranStillAnim = Random.Range(1, 5);
			if (ranStillAnim == 1)
			{
				FlyAnim3D("still01", currAnimSpeed, false);
			}
			else if (ranStillAnim == 2)
			{
				FlyAnim3D("still02", currAnimSpeed, false);
			}
			else if (ranStillAnim == 3)
			{
				FlyAnim3D("still03", currAnimSpeed, false);
			}
			else
			{
				FlyAnim3D("still04", currAnimSpeed, false);
			}
			
			localFlyMood.StartMood();
			soundActive = false;
			
			// The fly stays silent and idle for a second before its first behaviour. The coroutine
			// checks again that it was not ended or sent away meanwhile.
			if (!heroSpiderScript.hasFirstTimeEntered && !flyCurrentlyExiting)
			{
				StartCoroutine(WaitThenActivateFly());
			}

		}


	}

	IEnumerator WaitThenActivateFly()
	{
		Debug.Log ("WAIT THEN ACTIVATE FLY");
		yield return new WaitForSeconds(1.0f);
		// The state is checked again after the wait, because EndFly or FlyExit may have run during
		// it.
		if (flyActive && !flyCurrentlyExiting)
		{
			soundActive = true;
			FlyBrain();
		}
	}



	//TURN ITSELF OFF
	public void EndFly()
	{
		flyActive = false;
		// Coroutines are stopped first so that no pending AudioLoop can restart sound after the
		// Stop below.
		StopAllCoroutines();
		
		soundActive = false;
		flyAudioSource.Stop();
		
		StopEverything();
		
		localFlyMood.EndMood();
		rigidbody.isKinematic = true;
		
		fly3DGO.SetActiveRecursively(false);
		flyShadowBody.SetActiveRecursively(false);
		
		collider.enabled = true;

		flyCurrentlyExiting = false;
	}


	//ALTERNATE FROM WHERE WE WANT THE FLY TO BE IN THE ACTUAL GAME.
	//at this point, flies are out of the swatterhitbox area.
	//the flies need to take off and go out
	public void FlyExit()
	{
		// The fly only exits while the level is running and the toggle is on, and only once,
		// because flyCurrentlyExiting blocks repeat calls.
		if (localLevelManager.levelCurrActive && !flyCurrentlyExiting && flyToggleOn)
		{
			Debug.Log ("FLY EXITING");
			flyCurrentlyExiting = true;
			lastAction = "flyexit";
			StopAllCoroutines();
			// The mood's own coroutines are stopped too, so they cannot restart behaviours during
			// the exit.
			localFlyMood.StopAllCoroutines();

			StartCoroutine(FlyExit02());
		}
	}
	IEnumerator FlyExit02()
	{
		Debug.Log ("FlyEXIT02");
		flyActive = false;
		localFlyMood.isReactingToGravity = false;
		
		flyAudioSource.volume = 0.4f;
		flyAudioSource.clip = a_swoop02;
		flyAudioSource.Play();

		
		FlyAnim3D("fly", animWalkSpeedFast, false);
		// The collider is off for the exit, so walls and swats cannot interrupt the flight out.
		collider.enabled = false;
		rigidbody.isKinematic = true;
		
		gameObject.transform.parent = levelObj.transform;
		flyDriftNull.transform.parent = gameObject.transform;
		flyDriftNull.transform.localPosition = Vector3.zero;
		
		
		//MOVE OFF SCREEN
		Vector3 finalOffScreenV3 = ReturnOffScreenV3ForFlyExit();
		StartCoroutine(RotateTowards(finalOffScreenV3, rotateSpeedMed, 1.0f, false));
		yield return new WaitForSeconds (0.2f); //for rotate towards to finsih?
		
		float distanceToTarget = Vector3.Distance(transform.position, finalOffScreenV3);
		// The exit runs at a fixed speed of 33. Time is distance over speed, so farther exits take
		// longer.
		float speedFlyOffscreen = 33;
		float timeOfMove = MathHelpers.ReturnTime(distanceToTarget, speedFlyOffscreen);
		
		Debug.Log ("FLY EXITING-- MOVE TO: "+finalOffScreenV3);
		ezAnimPos = AnimatePosition.Do(flyParentGO, EZAnimation.ANIM_MODE.To, finalOffScreenV3, 
		                               EZAnimation.linear, timeOfMove);	
		// EndFly runs 3 s after the move should be done, which leaves slack for the tween.
		yield return new WaitForSeconds(timeOfMove + 3f); //added due to worried this would error.
		
		Debug.Log ("done with move.  We are at pos: "+transform.localPosition);
		EndFly();
	}



	//########################
	//############ BEHAVIORS
	//########################
	
	//this is the one that determines what behavior goes next.
	//for when they first need to decide what to do next.
	public void FlyBrain()
	{

		if (localLevelManager.levelCurrActive && flyActive && !localFlyMood.isReactingToGravity)
		{
			StopAllCoroutines();
			
			//reset parent!
			if (transform.parent != levelObj.transform)
			{
				gameObject.transform.parent = levelObj.transform;
				flyDriftNull.transform.parent = gameObject.transform;
				flyDriftNull.transform.localPosition = Vector3.zero;
			}
			
			soundActive = true;
			
			StartCoroutine(FlyBrain02());
		}

	}
	IEnumerator FlyBrain02()
	{
		float currLocalX = transform.localPosition.x;
		float currLocalY = transform.localPosition.y;
		float onScreenX = currLocalX, onScreenY = currLocalY;
		
		bool needsAdjustment = false;
		
		float cushionX = 1.5f, cushionY = 1.5f;
		float adjustPlacement = 0.5f;
		
		
		//moves fly away from wall as soon as possible.
		if (!flyCurrentlyExiting)
		{
			// A fly inside the 1.5 cushion is nudged back by half its overshoot. For example, with
			// the east edge at 5 and the fly at x 4.2, the overshoot is 4.2 - 3.5 = 0.7, so it
			// moves 0.35 inward. The world-space overshoot is applied to local coordinates.
			if (transform.position.x > (worldEMidScreenEdgeForFlyZ.x - cushionX))
			{
				needsAdjustment = true;
				float howFarBeyond = transform.position.x - (worldEMidScreenEdgeForFlyZ.x - cushionX);
				onScreenX = currLocalX - (howFarBeyond * adjustPlacement);
			}
			else if (transform.position.x < (worldSWScreenEdgeForFlyZ.x + cushionX))
			{
				needsAdjustment = true;
				float howFarBeyond = ( worldSWScreenEdgeForFlyZ.x + cushionX) - transform.position.x;
				onScreenX = currLocalX + (howFarBeyond * adjustPlacement);
			}
			
			if (transform.position.y > (worldNEScreenEdgeForFlyZ.y - cushionY))
			{
				needsAdjustment = true;
				float howFarBeyond = transform.position.y - ( worldNEScreenEdgeForFlyZ.y - cushionY);
				onScreenY = currLocalY - (howFarBeyond * adjustPlacement);
			}
			else if (transform.position.y < (worldSWScreenEdgeForFlyZ.y + cushionY))
			{
				needsAdjustment = true;
				float howFarBeyond = (worldSWScreenEdgeForFlyZ.y + cushionY) - transform.position.y;
				onScreenY = currLocalY + (howFarBeyond * adjustPlacement);
			}
			
			if (needsAdjustment)
			{
				Vector3 targetV3 = new Vector3(onScreenX, onScreenY, flyZPos);
				if (ezAnimPos != null)
				{
					ezAnimPos.Stop();
				}
				
				float moveTime = 0.15f;
				ezAnimPos = AnimatePosition.Do(	gameObject, EZAnimation.ANIM_MODE.To, targetV3, 
				                               EZAnimation.quadraticOut, moveTime);	
				// The next behaviour waits until the nudge has finished, so the two moves do not
				// overlap.
				yield return new WaitForSeconds(moveTime);
			}
		}
		

		//now based on mood, we pick which series of behaviors 
		//if its hit the wall and specifically the drift wall, more likely to go back in.  don't wanna get stuck offscreen
		if ((lastAction == "driftwallhit") && (MathHelpers.RanPercent() <= 75))  //so sometimes we wanna fly past it and end up somewhere else
		{
			FlyFly();
		}
		else if (flyMood == 1)  //lazy
		{
			// Lazy, roll 1 to 15: walk on 1 to 2, still on 3 to 4, jitter on 5 to 7, idle on 8 to
			// 9, and fly on the other 6.
			int dieRoll = Random.Range(1, 16);
			
			if (dieRoll < 3)
			{
				StartCoroutine(FlyWalk());
			}
			else if ((dieRoll >= 3) && (dieRoll <= 4))
			{
				StartCoroutine(FlyStill());
			}
			else if ((dieRoll > 4) && (dieRoll < 8))
			{
				FlyJitter();
			}
			else if ((dieRoll >= 8) && (dieRoll <= 9))
			{
				// FlyIdle starts no coroutine and never calls FlyBrain. After an idle, the next
				// behaviour depends on an outside call such as a wall hit or a mood change.
				FlyIdle();
			}
			else
			{
				FlyFly();
			}
		}
		else if (flyMood == 2)  //sleepy
		{
			// Drowsy, roll 1 to 23: walk on 1, still on 2 to 3, jitter on 4 to 7, idle on 8 to 9,
			// and fly on the remaining 14.
			int dieRoll = Random.Range(1, 24);

			if (dieRoll < 2)
			{
				StartCoroutine(FlyWalk());
			}
			else if ((dieRoll >= 2) && (dieRoll <= 3))
			{
				StartCoroutine(FlyStill());
			}
			else if ((dieRoll > 3) && (dieRoll < 8))
			{
				FlyJitter();
			}
			else if ((dieRoll >= 8) && (dieRoll <= 9))
			{
				FlyIdle();
			}
			else
			{
				FlyFly();
			}
		}
		else
		{
			// Hyper, roll 1 to 40: jitter on 1 to 3, and fly on the other 37.
			int dieRoll = Random.Range(1, 41);
			
			if (dieRoll < 4)
			{
				FlyJitter();
			}
			else
			{
				FlyFly();
			}
		}

		yield return null;
	}
	
	public IEnumerator FlyWalk()
	{
		Debug.Log ("FLY WALK");
		
		//SPICE!  FLY HOVERS DURING WALK & ROTATION BEGINNING AND ENDING
		int ranN = Random.Range(1,101);
		if (ranN <= 85)
		{
			StartJerking();
		}
		
		FlyAudio("noaudio");
		
		StartCoroutine(WalkToRanSpot());
		
		yield return null;
	}





	public void FlyJitter()
	{
		StartJerking();
		
		FlyAudio("noaudio");
		
		StartCoroutine(Jitter());
	}
	
	public void FlyFly()
	{
		isJerking  = false;
		
		int soundChatterBox = Random.Range(1,6);

		if (flyMood == 1)
		{
			flyDriftSpeed = Random.Range(4f, 9f);
			FlyAudio("flyslow");
		}
		else if (flyMood == 2)
		{
			flyDriftSpeed = Random.Range(10f, 15f);
			FlyAudio("flyslow");
		}
		else
		{
			flyDriftSpeed = Random.Range(19f, 24f);
			FlyAudio("flyfast");
		}


		// FLY WINGS
		if (ezAnimRot3DFlyChild != null)
		{
			ezAnimRot3DFlyChild.Stop();
		}
		int ranWingsZ = Random.Range(1, 101);
		if ((ranWingsZ <= 40) && (!flipped))
		{
			ezAnimRot3DFlyChild = AnimateRotation.Do(fly3DChildGO, EZAnimation.ANIM_MODE.To, flippedRotation, 
			                                          EZAnimation.sinusInOut, 0.5f);		
			flipped = true;
		}
		//always go back to 0
		else if (flipped)
		{
			ezAnimRot3DFlyChild = AnimateRotation.Do(fly3DChildGO, EZAnimation.ANIM_MODE.To, nonFlippedRotation, 
			                                          EZAnimation.sinusInOut, 0.5f);
			flipped = false;
		}


		// FlyFly clears isJerking first so the twitch chain stops before the circle begins.
		StartCoroutine(FlyDrift(false));
	}
	
	public void FlyIdle()
	{  
		FlyAudio("noaudio");
		
		int ranJerk = Random.Range(1,101);
		if (ranJerk <= 85)
		{
			StartJerking();
		}
		
		//IDLE SPEED BASED ON WHAT MOOD ITS IN
		float currAnimSpeed = 0f;
		if (flyMood == 1)
		{
			currAnimSpeed = idleSpeedSlow;
		}
		else if (flyMood == 2)
		{
			currAnimSpeed = idleSpeedMed; 
		}
		else
		{
			currAnimSpeed = idleSpeedFast;
		}
		
		int ranIdleAnim = Random.Range(1, 6);
		
		// A repeat of the last idle is bumped to the next one, with 5 wrapping to 1. The same idle
		// clip never plays twice in a row.
		if (ranIdleAnim == lastIdleAnimPlayed)
		{
			if (ranIdleAnim == 5)
			{
				ranIdleAnim = 1;
			}
			else
			{
				ranIdleAnim++;
			}
		}
		
		if (ranIdleAnim == 1)
		{
			FlyAnim3D("idle01", currAnimSpeed, false);
		}
		else if (ranIdleAnim == 2)
		{
			FlyAnim3D("idle02", currAnimSpeed, false);
		}
		else if (ranIdleAnim == 3)
		{
			FlyAnim3D("idle03", currAnimSpeed, false);
		}
		else if (ranIdleAnim == 4)
		{
			FlyAnim3D("idle04", currAnimSpeed, false);
		}
		else if (ranIdleAnim == 5)
		{
			FlyAnim3D("idle05", currAnimSpeed, false);
		}
		else
		{
			Debug.Log ("ERROR-- idle animation not found");
		}
		
		lastIdleAnimPlayed = ranIdleAnim;
	}
	

	
	public IEnumerator FlyStill()
	{
		FlyAudio("noaudio");
		
		int ranJerk = Random.Range(1,101);
		if (ranJerk <= 85)
		{
			StartJerking();
		}
		
		float timeOfAction = 0f;
		//STILL TIME BASED ON WHAT MOOD ITS IN
		if (flyMood == 1)
		{
			timeOfAction = Random.Range(1f, 5f);
		}
		else if (flyMood == 2)
		{
			timeOfAction = Random.Range(0.5f, 2.5f);
		}
		else
		{
			timeOfAction = Random.Range(0.15f, 0.75f);
		}
		
		float stillSpeed = animWalkSpeedSlow;
		int ranStillAnim = Random.Range(1, 5);
		if (ranStillAnim == 1)
		{
			FlyAnim3D("still01", stillSpeed, false);
		}
		else if (ranStillAnim == 2)
		{
			FlyAnim3D("still02", stillSpeed, false);
		}
		else if (ranStillAnim == 3)
		{
			FlyAnim3D("still03", stillSpeed, false);
		}
		else
		{
			FlyAnim3D("still04", stillSpeed, false);
		}
		
		yield return new WaitForSeconds(timeOfAction); //wait for animation then
		
		FlyBrain(); //continues after wait
	}



	IEnumerator Jitter()
	{
		lastAction = "jitter";
		
		float stillSpeed = animWalkSpeedSlow;
		
		int howManyJitters = 0;
		
		//JITTER FOR HOWEVER MANY TIMES DEPENDING ON MOOD
		if (flyMood == 1)
		{
			howManyJitters = Random.Range(10, 40);
		}
		else if (flyMood == 2)
		{
			howManyJitters = Random.Range(8, 25);
		}
		else
		{
			howManyJitters = Random.Range(2, 4);
		}
		
		for (int i = 0; i < howManyJitters; i++)
		{
			float sideToSideMovement = 0.2f;   //JITTER THE FLY 0.2f unit RIGHT/LEFT  FOUND THIS IS PERFECT
			float forwardMovement    = 0.27f;   //FORWARD MOVEMENT --  NOT IN "DRIFT" MODE (IN ROW UP / DOWN CASES)

			float jitterX = 0;
			float jitterY = 0;
			
			//first we gotta know what our rotateZ is, because we wanna move perpendicular to wherever it is facing
			float Zdegrees = transform.localEulerAngles.z;
			// The fly's facing is read from its z angle in bands. 320 to 40 is north, 40 to 140
			// west, 140 to 220 south and 220 to 320 east. Each jitter moves up to 0.27 forward and
			// up to 0.2 to either side.
			if (((Zdegrees >= 0)  && (Zdegrees <= 40)) || ((Zdegrees >= 320) && (Zdegrees <= 360)))  //moving north
			{
				//so wanna small move left right
				jitterX = Random.Range(0f + -sideToSideMovement, 0f + sideToSideMovement);
				//and a larger move forward
				jitterY = Random.Range(0f + 0f, 0f + forwardMovement);
			}
			else if ((Zdegrees > 220) && (Zdegrees < 320))  //moving east
			{
				jitterX = Random.Range(0f, 0f + forwardMovement);
				jitterY = Random.Range(0f + -sideToSideMovement, 0f + sideToSideMovement);
			}
			else if ((Zdegrees >= 140) && (Zdegrees <= 220)) //moving south
			{
				jitterX = Random.Range(0f + -sideToSideMovement, 0f + sideToSideMovement);
				jitterY = Random.Range(-forwardMovement, 0f);
			}
			else if ((Zdegrees > 40) && (Zdegrees < 140))  //moving west
			{
				jitterX = Random.Range(-forwardMovement, 0f);
				jitterY = Random.Range(0f + -sideToSideMovement, 0f + sideToSideMovement);
			}
			else
			{
				Debug.Log ("ERROR Zdegrees of "+Zdegrees+" not recognized!");
			}
			
			float newXPos = transform.position.x + jitterX;
			float newYPos = transform.position.y + jitterY;
			float newZPos = transform.position.z;
			Vector3 constrainMePosV3 = new Vector3(newXPos, newYPos, newZPos);
			
			//we wanna confirm its corrected before we use these values & animate them
			Vector3 newPosV3 = ConstrainFlyV3Onscreen(constrainMePosV3, 1.25f, 1.75f);
			
			int ranStillAnim = Random.Range(1, 5);
			if (ranStillAnim == 1)
			{
				FlyAnim3D("still01", stillSpeed, false);
			}
			else if (ranStillAnim == 2)
			{
				FlyAnim3D("still02", stillSpeed, false);
			}
			else if (ranStillAnim == 3)
			{
				FlyAnim3D("still03", stillSpeed, false);
			}
			else
			{
				FlyAnim3D("still04", stillSpeed, false);
			}
			
			//MOVE!
			transform.position = newPosV3;
			
			//sometimes make noise & accelerate!
			if (MathHelpers.RanPercent() > 90)
			{
				FlyAudio("chatter");
				FlyAnim3D("fly", animWalkSpeedFast, false);
			}
			
			float timeToWait = 0f;
			
			// Hyper flies always pause briefly. The others pause long (0.5 to 1.5 s) on about 15%
			// of steps, and otherwise barely pause.
			if (flyMood == 3)
			{
				timeToWait = Random.Range(0.25f, 0.5f);
			}
			else
			{
				if (MathHelpers.RanPercent() > 85)
				{
					timeToWait = Random.Range(0.5f, 1.5f);
				}
				else
				{
					timeToWait = Random.Range(0.01f, 0.2f);
				}
			}
			
			yield return new WaitForSeconds(timeToWait);
		}

		yield return null;

		FlyBrain(); //continues after all jerks are done!
		
		
	}
	

	IEnumerator FlyDrift(bool justHitWall)
	{
		//stop if we are already doing it
		if (ezAnimRotParent != null)
		{
			ezAnimRotParent.Stop();
		}
		if (ezAnimRot3DFly != null)
		{
			ezAnimRot3DFly.Stop();
		}
		if (ezAnimPos != null)
		{
			ezAnimPos.Stop();
		}
		
		//reset parent!
		if (transform.parent != levelObj.transform)
		{
			gameObject.transform.parent = levelObj.transform;
			flyDriftNull.transform.parent = gameObject.transform;
			flyDriftNull.transform.localPosition = Vector3.zero;
		}
		
		FlyAnim3D("fly", animWalkSpeedSlow, false);

		
		//PART ONE!
		//are we close to a wall?  are we ON a wall?
		//if yes, rotate away from it, then proceed
	
		float nearCushionX = 1.5f;
		// The y cushion is wider, so top and bottom edges are detected sooner than sides.
		float nearCushionY = 2f;	//has to be bigger than x cushion because they overlap less often

		bool nearWallW = false;
		bool nearWallE = false;
		bool nearWallN = false;
		bool nearWallS = false;

		float theRotateSpeed = 700f;
		float theRotateTime = 0.35f;
		
		bool didWeRotate = false;
		
		string rotateDir = "0";


		//x axis first
		if (transform.position.x >= (worldNEScreenEdgeForFlyZ.x - nearCushionX)) //EAST
		{
			nearWallE = true;
		}
		else if (transform.position.x <= (worldSWScreenEdgeForFlyZ.x + nearCushionX)) //WEST
		{
			nearWallW = true;
		}
		
		//now y axis
		if (transform.position.y >= (worldNEScreenEdgeForFlyZ.y - nearCushionY)) //NORTH
		{
			nearWallN = true;
		}
		else if (transform.position.y <= (worldSWScreenEdgeForFlyZ.y + nearCushionY)) //SOUTH
		{
			nearWallS = true;
		}


		//############
		//	CORNERS
		//NNW, NNE, SSW, SSE
		//north
		if (nearWallW && nearWallN)
		{
			StartCoroutine(RotateTowards(worldSEScreenEdgeForFlyZ, theRotateSpeed, theRotateTime, false));
			didWeRotate = true;
			rotateDir = "SE";
		}
		else if (nearWallW & nearWallS)  //South
		{
			StartCoroutine(RotateTowards(worldNEScreenEdgeForFlyZ, theRotateSpeed, theRotateTime, false));
			didWeRotate = true;
			rotateDir = "NE";
		}
		else if (nearWallE && nearWallN) //East
		{
			StartCoroutine(RotateTowards(worldSWScreenEdgeForFlyZ, theRotateSpeed, theRotateTime, false));
			didWeRotate = true;
			rotateDir = "SW";
		}
		else if (nearWallE && nearWallS)
		{
			StartCoroutine(RotateTowards(worldNWScreenEdgeForFlyZ, theRotateSpeed, theRotateTime, false));
			didWeRotate = true;
			rotateDir = "NW";
		}

		//############
		//	SIDES

		//WEST
		else if (nearWallW)
		{
			StartCoroutine(RotateTowards(worldEMidScreenEdgeForFlyZ, theRotateSpeed, theRotateTime, false));
			didWeRotate = true;
			rotateDir = "E";
		}
		else if (nearWallE)
		{
			StartCoroutine(RotateTowards(worldWMidScreenEdgeForFlyZ, theRotateSpeed, theRotateTime, false));
			didWeRotate = true;
			rotateDir = "W";
		}
		else if (nearWallN)
		{
			StartCoroutine(RotateTowards(worldSMidScreenEdgeForFlyZ, theRotateSpeed, theRotateTime, false));
			didWeRotate = true;
			rotateDir = "S";
		}
		else if (nearWallS)
		{
			StartCoroutine(RotateTowards(worldNMidScreenEdgeForFlyZ, theRotateSpeed, theRotateTime, false));
			didWeRotate = true;
			rotateDir = "N";
		}

		if (didWeRotate)
		{
			// The circle starts only after the turn away from the wall has had its time.
			yield return new WaitForSeconds(theRotateTime);
		}

		//PART 2!
		//moving in a straight line is allowed since were doing it like a clock, not a mouse pointer
		
		float ranRadiusPlus = 0f;
		if (flyMood == 1)
		{
			ranRadiusPlus = Random.Range(-0.25f, 1.25f);  //how much extra or fewer than the standard 1f radius it uses--  can make a good effect.
		}
		else if (flyMood == 2)
		{
			ranRadiusPlus = Random.Range(-0.5f, 1.0f);
		}
		else
		{
			ranRadiusPlus = Random.Range(-0.4f, 0.5f);
		}
		
		float driftRadius = 0f, driftCircumference = 0f;
		bool startLeftNotRight = true; 

		if (justHitWall)    //just bounced off a wall
		{


			if (driftPole == 1f)  //we were workin to the right before
			{
				startLeftNotRight = false;
			}
			else if (driftPole == -1f)
			{
				startLeftNotRight = true;
			}
			else
			{
				Debug.Log ("ERROR!  we just hit a wall but our driftpole hasn't been previously set!  Just use the right side.");
				startLeftNotRight = false;
			}
		}
		else    //coin flip
		{
			if (MathHelpers.CoinFlip())
			{
				startLeftNotRight = false;
			}
			else
			{
				startLeftNotRight = true;
			}
		}

		
		
		if (startLeftNotRight)  //start left
		{
			// The left pole is pushed further left by ranRadiusPlus, and the right pole further
			// right. The radius then matches the distance from the fly to the pole it circles.
			Vector3 driftNullWithRanPlus = driftLocationL.transform.localPosition - new Vector3(ranRadiusPlus, 0, 0);
			driftRadius = 1f + ranRadiusPlus;
			// 6.28 stands for two pi. For example, a radius of 1 + 0.25 = 1.25 gives a
			// circumference of about 7.85. A quarter-turn drift then travels about 1.96.
			driftCircumference = 6.28f * driftRadius;
			flyDriftNull.transform.localPosition = driftNullWithRanPlus;  //reset it so it doesnt reflect the above
			// driftPole records which side this circle turned on. A wall hit reads it to keep
			// turning the same way, and 1 on the left flips to starting right.
			driftPole = 1f;
		}
		else  //start right
		{
			Vector3 driftNullWithRanPlus = driftLocationR.transform.localPosition + new Vector3(ranRadiusPlus, 0, 0);
			driftRadius = 1f + ranRadiusPlus;
			driftCircumference = 6.28f * driftRadius;
			flyDriftNull.transform.localPosition = driftNullWithRanPlus;  //reset it so it doesnt reflect the above
			driftPole = -1f;
		}
		
		
		//then we find out where it is in the scene? /level / levelobj so we can set the parent 
		flyDriftNull.transform.parent = levelObj.transform;
		//BUT we gotta then constrain it in onscreen
		
		flyDriftNull.transform.position = new Vector3(flyDriftNull.transform.position.x, flyDriftNull.transform.position.y, flyZPosWorld);
		
		//and yey there it is
		gameObject.transform.parent = flyDriftNull.transform;
		
		
		float spinDegrees = 0f;
		float driftDistance = 0f;

		// Roll 1 to 5. Rolls 4 and 5 both give a full circle, so a whole loop comes up two times
		// in five, and each partial turn one time in five.
		int dieRoll = Random.Range(1, 6);

		if (dieRoll == 1)
		{
			// The spin sign comes from driftPole, so left-pole drifts turn one way and right-pole
			// drifts the other. The drift distance is that same fraction of the circumference.
			spinDegrees = 90f * driftPole;
			driftDistance = driftCircumference * 0.25f;
		}
		else if (dieRoll == 2)
		{
			spinDegrees = 180f * driftPole;
			driftDistance = driftCircumference * 0.5f;
		}
		else if (dieRoll == 3)
		{
			spinDegrees = 270f * driftPole;
			driftDistance = driftCircumference * 0.75f;
		}
		else if (dieRoll == 4)
		{
			spinDegrees = 360f * driftPole;
			driftDistance = driftCircumference * 1f;
		}
		else if (dieRoll == 5)
		{
			spinDegrees = 360f * driftPole;
			driftDistance = driftCircumference * 1f;
		}


		spinAmount = new Vector3(0f, 0f, spinDegrees);

		// The spin length is the drift distance at flyDriftSpeed. The null's position move is
		// given 80% of it, so it arrives before the turn ends.
		float timeOfSpin = MathHelpers.ReturnTime(driftDistance, flyDriftSpeed);
		
		//so when it will move by spincycle
		//if this exceeds some amount
		//this object moves less far, that far

		float edgeCushionForDrift = 2f;
		// A positive tooFar value means the drift circle (centre plus or minus driftRadius) would
		// cross that level edge once the 2-unit cushion is taken off. For example, with the null
		// at y 5, radius 1.5, top at 7 and cushion 2: (5 + 1.5) - (7 - 2) = 1.5, so yPos becomes
		// 3.5.
		float tooFarN = (flyDriftNull.transform.position.y + driftRadius) - (localLevelManager.topMiddleV3.y - edgeCushionForDrift);
		float tooFarS = (localLevelManager.bottomMiddleV3.y + edgeCushionForDrift) - (flyDriftNull.transform.position.y - driftRadius);
		float tooFarW = (localLevelManager.leftMiddleV3.x + edgeCushionForDrift) - (flyDriftNull.transform.position.x - driftRadius);
		float tooFarE = (flyDriftNull.transform.position.x + driftRadius) - (localLevelManager.rightMiddleV3.x - edgeCushionForDrift);
		
		float xPos = flyDriftNull.transform.position.x;
		float yPos = flyDriftNull.transform.position.y;
		float zPos = 0f;
		float originalXPos = xPos;
		float originalYPos = yPos;
		
		//positive means too far on that side
		
		if (tooFarN > tooFarS)
		{
			//too far north
			if (tooFarN > 0)
			{
				yPos = originalYPos - tooFarN;	
			}
		}
		else
		{
			//too far south
			if (tooFarS > 0)
			{
				yPos = originalYPos + tooFarS;	
			}
		}
		
		
		if (tooFarW > tooFarE)
		{
			//too far west
			if (tooFarW > 0)
			{
				xPos = originalXPos + tooFarW;	
			}
		}
		else 
		{
			//too far east
			if (tooFarE > 0)
			{
				xPos = originalXPos - tooFarE;	
			}
		}
		
		
		Vector3 compensatedWorldDriftNullV3 = new Vector3(xPos, yPos, zPos);
		// The corrected world point is taken into the frame of the drift null's parent before its
		// x and y are used as the null's local target. z keeps the null's current local z.
		Vector3 compensatedLocalDriftNullV3 = flyDriftNull.transform.parent.InverseTransformPoint(compensatedWorldDriftNullV3);
		
		Vector3 finalTargetV3 = new Vector3(compensatedLocalDriftNullV3.x, compensatedLocalDriftNullV3.y, flyDriftNull.transform.localPosition.z);
		
		//and go!
		ezAnimPos = AnimatePosition.Do(flyDriftNull, EZAnimation.ANIM_MODE.To, finalTargetV3, 
		                               EZAnimation.linear, (timeOfSpin* 0.8f));

		lastAction = "drift";
		
		ezAnimRotParent = AnimateRotation.Do(flyDriftNull, EZAnimation.ANIM_MODE.By, spinAmount, 
		                                     EZAnimation.linear, timeOfSpin);
		
		//3d fly animate!
		float fly3dRot = 60f;
		// The 3D body banks 60 degrees toward the turn over the first half of the spin. The 0.15
		// taken off lets the bank finish just before the roll back starts.
		Vector3 fly3dRotation = new Vector3(0f, fly3dRot * driftPole, 0f);
		ezAnimRot3DFly = AnimateRotation.Do(fly3DGO, EZAnimation.ANIM_MODE.By, fly3dRotation, 
		                                    EZAnimation.sinusOut, (timeOfSpin * 0.5f) - 0.15f);
		
		yield return new WaitForSeconds(timeOfSpin * 0.5f);
		
		//bring fly3d back
		if (ezAnimRot3DFly != null)
		{
			ezAnimRot3DFly.Stop();
		}
		
		//roll it back easyish
		ezAnimRot3DFly = AnimateRotation.Do(fly3DGO, EZAnimation.ANIM_MODE.To, fly3dOriginalRot, 
		                                    EZAnimation.sinusOut, (timeOfSpin * 0.5f));
		
		yield return new WaitForSeconds(timeOfSpin * 0.5f);
		
		if (ezAnimPos != null)
		{
			ezAnimPos.Stop();
		}
		
		//now you wanna parent it back & reset the nulls back to where they were
		gameObject.transform.parent = levelObj.transform;
		flyDriftNull.transform.parent = gameObject.transform;
		flyDriftNull.transform.localPosition = Vector3.zero;
		
		
		int ranAgain = Random.Range(1, 101);
		
		// 30% of the time the fly chains straight into another drift without going back through
		// FlyBrain.
		if (ranAgain <= 30)
		{
			StartCoroutine(FlyDrift(false));
		}
		else
		{
			FlyBrain();
		}
	}
	
	public void DriftWallHit(Collider other)
	{
		if (flyActive && !flyCurrentlyExiting)
		{ //THA FLY HITBOX ~~
			lastAction = "driftwallhit";
			// All running behaviour coroutines are cut off. Without this, the drift that hit the
			// wall would keep going and later call FlyBrain alongside the backup.
			StopAllCoroutines(); 
			
			//STOP ANIMATION BECASUE IT WILL ADD ONTO IT IN NEXT LINES (SO IT WILL FLICKER)
			if (ezAnimRotParent != null)
			{
				ezAnimRotParent.Stop();
			}
			//STOP ANIMATION BECASUE IT WILL ADD ONTO IT IN NEXT LINES (SO IT WILL FLICKER)
			if (ezAnimRot3DFly != null)
			{
				ezAnimRot3DFly.Stop();
			}
			if (ezAnimPos != null)
			{
				ezAnimPos.Stop();
			}
			StartCoroutine(DriftWallHit02(other));
		}
	}
	
	IEnumerator DriftWallHit02(Collider other)
	{
		if (flyActive && !flyCurrentlyExiting)
			{ //THA FLY HITBOX ~~
				//LOGIC!  NOW WE WANNA MOVE IT THEN PAUSE FOR START WITH AN EASE IN SO IT LOOKS LIKE ITS
				//BACKING UP BEFORE TAKING OFF AGAIN
				//DURING THAT PAUSE WE WANNA GET ANOTHER EASE IN OR OUT TO PUT IT BACK IN THE RANGE
				//REDUCES DRASTIC CHANCE OF 180 HIT
				
				//RESET PARENTS LOGIC IF NEED BE AGAIN
				if (transform.parent != flyDriftNull.transform)
				{
					flyDriftNull.transform.parent = levelObj.transform;
					flyDriftNull.transform.position = new Vector3(flyDriftNull.transform.position.x, flyDriftNull.transform.position.y, flyZPosWorld);
					gameObject.transform.parent = flyDriftNull.transform;
				}
				
				float backUpDegrees = Random.Range(30f, 40f);
				float timeBackUp;
				
				if (backUpDegrees <= 35f)
				{
					timeBackUp = Random.Range(0.2f, 0.3f);
				}
				else if ((backUpDegrees > 35f) && (backUpDegrees <= 60f))
				{
					timeBackUp = Random.Range(0.3f, 0.65f);
				}
				else
				{
					timeBackUp = Random.Range(0.75f, 1.5f);
				}

				
				//SPEED MULTIPLIER BASED ON WHATEVER PERSONALITY YOURE IN.  IE HYPER FLIES
				float speedFactor = 0f;
				if (flyMood == 1)
				{
					speedFactor = 0.95f;
				}
				else if (flyMood == 2)
				{
					speedFactor = 0.55f;
				}
				else
				{
					speedFactor = 0.25f;
				}
				// The mood sets the speed of the backup rotation: hyper takes 25% of the time and
				// lazy 95%.
				float adjustedTimeBackup = timeBackUp * speedFactor;
				
				//DETERMINE DIRECTION
				//left
				if (driftPole == -1f)
				{
					// The backup turns against the drift direction, so the fly reverses along its
					// circle.
					Vector3 backupDirV3 = new Vector3(0,0,backUpDegrees * -driftPole);
					ezAnimRotParent = AnimateRotation.Do(flyDriftNull, EZAnimation.ANIM_MODE.By, backupDirV3, 
					                                     EZAnimation.sinusOut, adjustedTimeBackup);
				}
				//right
				else if (driftPole == 1f)
				{
					Vector3 backupDirV3 = new Vector3(0,0,backUpDegrees * -driftPole);
					ezAnimRotParent = AnimateRotation.Do(flyDriftNull, EZAnimation.ANIM_MODE.By, backupDirV3, 
					                                     EZAnimation.sinusOut, adjustedTimeBackup);
				}
				else
				{
					Debug.Log ("ERROR-- drift hit wall at very beginning or end of drift! going random");
					Vector3 backupDirV3 = new Vector3(0,0,backUpDegrees * -1f);
					ezAnimRotParent = AnimateRotation.Do(flyDriftNull, EZAnimation.ANIM_MODE.By, backupDirV3, 
					                                     EZAnimation.sinusOut, timeBackUp);
				}
				
				//#### ALSO INCHING SCREEN POSITION WHILE IT BacksUP IDEALLY WILL PREVENT 180s!
				
				float moveDist = Random.Range(0.5f, 0.75f);
				float timeOfMove = MathHelpers.ReturnTime(moveDist, ezWalkSpeedMed);
				
				float distanceToMid = Vector3.Distance(flyDriftNull.transform.position, worldMidScreenForFlyZ);
				float percentToMidThatIsMoveDist;
				// The inward step goes toward the screen midpoint and never past it. If the
				// midpoint is nearer than the step, the fraction is capped at 1.
				if (moveDist >= distanceToMid)
				{
					percentToMidThatIsMoveDist = 1f;
				}
				else
				{
					percentToMidThatIsMoveDist = moveDist / distanceToMid;
				}
				
				Vector3 targetMoveV3 = MathHelpers.ReturnV3PercentDistanceToTarget(flyDriftNull.transform.localPosition, 
				                                                         flyScreenMidpoint.transform.localPosition, 
				                                                         percentToMidThatIsMoveDist);
				
				ezAnimPos = AnimatePosition.Do(flyDriftNull, EZAnimation.ANIM_MODE.To, targetMoveV3, 
				                               EZAnimation.sinusInOut, timeBackUp);
				
				//FLY 3D
				float fly3dRot = 10f;
				Vector3 fly3dRotation = new Vector3(fly3dRot, 0f, 180f);
				ezAnimRot3DFly = AnimateRotation.Do(fly3DGO, EZAnimation.ANIM_MODE.To, fly3dRotation, 
				                                    EZAnimation.sinusOut, timeBackUp * 0.5f);
				yield return new WaitForSeconds(timeBackUp * 0.5f);
				
				//bring fly3d back
				if (ezAnimRot3DFly != null)
				{
					ezAnimRot3DFly.Stop();
				}
				
				//roll it back easyish
				ezAnimRot3DFly = AnimateRotation.Do(fly3DGO, EZAnimation.ANIM_MODE.To, fly3dOriginalRot, 
				                                    EZAnimation.sinusIn, timeBackUp * 0.5f);
				yield return new WaitForSeconds(timeBackUp * 0.5f);
				
				//now you wanna parent it back & reset the nulls back to where they were
				gameObject.transform.parent = levelObj.transform;
				flyDriftNull.transform.parent = gameObject.transform;
				flyDriftNull.transform.localPosition = Vector3.zero;
				
				//after we finished backing up, we go brain
				FlyBrain();
			}
	}
	


	void OnTriggerEnter(Collider other)
	{
		if ((other.tag == "wall") && localLevelManager.levelCurrActive && !localFlyMood.isReactingToGravity && flyActive && !flyCurrentlyExiting)
		{
			// Walls hit while drifting, or while backing up from a drift, use the rotating backup.
			// Walls hit during any other behaviour get the short straight nudge.
			if ((lastAction == "drift") || (lastAction == "driftwallhit"))
			{
				DriftWallHit(other);
			}
			else
			{
				MoveAwayFromWall();	
			}
		}
	}

	void MoveAwayFromWall()
	{
		if (flyActive && !flyCurrentlyExiting)
		{
			float currLocalX = transform.localPosition.x;
			float currLocalY = transform.localPosition.y;
			float onScreenX = currLocalX, onScreenY = currLocalY;
			
			bool needsAdjustment = false;
			
			float cushionX = 1.5f, cushionY = 1.5f;
			float adjustPlacement = 0.5f;
			
			
			//moves fly away from wall as soon as possible.
			if (transform.position.x > (worldEMidScreenEdgeForFlyZ.x - cushionX))
			{
				needsAdjustment = true;
				float howFarBeyond = transform.position.x - (worldEMidScreenEdgeForFlyZ.x - cushionX);
				onScreenX = currLocalX - (howFarBeyond * adjustPlacement);
			}
			else if (transform.position.x < (worldSWScreenEdgeForFlyZ.x + cushionX))
			{
				needsAdjustment = true;
				float howFarBeyond = ( worldSWScreenEdgeForFlyZ.x + cushionX) - transform.position.x;
				onScreenX = currLocalX + (howFarBeyond * adjustPlacement);
			}
			
			if (transform.position.y > (worldNEScreenEdgeForFlyZ.y - cushionY))
			{
				needsAdjustment = true;
				float howFarBeyond = transform.position.y - ( worldNEScreenEdgeForFlyZ.y - cushionY);
				onScreenY = currLocalY - (howFarBeyond * adjustPlacement);
			}
			else if (transform.position.y < (worldSWScreenEdgeForFlyZ.y + cushionY))
			{
				needsAdjustment = true;
				float howFarBeyond = (worldSWScreenEdgeForFlyZ.y + cushionY) - transform.position.y;
				onScreenY = currLocalY + (howFarBeyond * adjustPlacement);
			}
			
			if (needsAdjustment)
			{
				Vector3 targetV3 = new Vector3(onScreenX, onScreenY, flyZPos);

				if (ezAnimPos != null)
				{
					ezAnimPos.Stop();
				}
				
				float moveTime = 0.1f;
				ezAnimPos = AnimatePosition.Do(	gameObject, EZAnimation.ANIM_MODE.To, targetV3, 
				                               EZAnimation.quadraticOut, moveTime);
			}
		}

		
	}
	
	
	//###############################################
	//SUPPORT  / MISC
	//###############################################
	IEnumerator FlyBuzz()
	{
		yield return null;
	}

	public void StartJerking()
	{
		StopCoroutine ("StartJerking02");
		isJerking = true;
		StartCoroutine(StartJerking02());
		
	}
	
	IEnumerator StartJerking02()
	{
		//z axis for somereason--
		jerkNegative = !jerkNegative;
		float amountToJerkZ;
		if (jerkNegative)
		{
			amountToJerkZ = Random.Range(-20.0f, 0f);
		}
		else
		{
			amountToJerkZ = Random.Range(0f, 20.0f);
		}
		
		//these manipulate when the jerk happens and how frequent the jerks are
		float jerkInterval = Random.Range(0.01f, 0.2f);
		float extraWait = Random.Range(0f, 1f);
		
		//if it was already in the middle of spinning animation, stop that
		if (ezAnimRot3DFly != null)
		{
			ezAnimRot3DFly.Stop();
		}
		
		Vector3 jerkToV3 = new Vector3(fly3dOriginalRot.x, fly3dOriginalRot.y, (fly3dOriginalRot.z + amountToJerkZ));
		fly3DGO.transform.localEulerAngles = jerkToV3;
		
		yield return new WaitForSeconds(jerkInterval + extraWait);
		
		// Each jerk reschedules the next one. Clearing isJerking ends the chain after the current
		// wait.
		if (isJerking)  //we can manipulate this boolean elsewhere to manage life cycle of this coroutine)
		{
			StartCoroutine(StartJerking02());
		}
	}  




	IEnumerator WalkToRanSpot()
	{
		lastAction = "WalkToRanSpot";
	


		Vector3 finalTargetV3;
		if (MathHelpers.CoinFlip())
		{
			// Half the time the target is a level edge point, pulled in by EdgeCushionOnScreen.
			// Otherwise it is an inner point.
			finalTargetV3 = ReturnEdgeV3WithOnScreenCushion(localLevelManager.ReturnRanEdgePos(transform.position));
		}
		else
		{
			finalTargetV3 = localLevelManager.ReturnRanInnerPos(transform.position);
		}
		
		float percentCloser = Random.Range(0.1f, 0.5f);
		
		finalTargetV3.z = flyZPos;
		
		//STILL TIME BASED ON WHAT MOOD ITS IN
		string whichWalkAnim = null;
		float walkSpeedAnim = 0f;
		float walkSpeedEZ = 0f;
		float rotateSpeed = 0f;
		int whichWalkRan;
		
		if (flyMood == 3)
		{
			whichWalkRan = Random.Range(1,3);
			if (whichWalkRan == 1)
			{
				whichWalkAnim = "walk01";
			}
			else
			{
				whichWalkAnim = "walk02";
			}
			walkSpeedAnim = animWalkSpeedFast;
			walkSpeedEZ = ezWalkSpeedFast;
			rotateSpeed = rotateSpeedFast;
		}
		else if (flyMood == 2)
		{
			whichWalkRan = Random.Range(1,3);
			if (whichWalkRan == 1)
			{
				whichWalkAnim = "walk03";
			}
			else
			{
				whichWalkAnim = "walk04";
			}
			int slowWalkRoll = MathHelpers.RanPercent();
			
			//30% of the time walk a little slower
			if (slowWalkRoll < 30)
			{
				walkSpeedAnim = animWalkSpeedMed;
				walkSpeedEZ = ezWalkSpeedMed;
				rotateSpeed = rotateSpeedMed;
			}
			else
			{
				walkSpeedAnim = animWalkSpeedFast;
				walkSpeedEZ = ezWalkSpeedFast;
				rotateSpeed = rotateSpeedMed;
			}
		}
		else  // 1 or other
		{
			whichWalkRan = Random.Range(1, 3);
			if (whichWalkRan == 1)
			{
				whichWalkAnim = "walk03";
			}
			else
			{
				whichWalkAnim = "walk04";
			}
			int slowWalkRoll = MathHelpers.RanPercent();
			
			//30% of the time walk a little slower
			if (slowWalkRoll < 30)
			{
				walkSpeedAnim = animWalkSpeedSlow;
				walkSpeedEZ = ezWalkSpeedSlow;
				rotateSpeed = rotateSpeedSlow;
			}
			else
			{
				walkSpeedAnim = animWalkSpeedFast;
				walkSpeedEZ = ezWalkSpeedFast;
				rotateSpeed = rotateSpeedSlow;
			}
		}
		
		
		float distanceToFinalTarget = Vector3.Distance(transform.position, finalTargetV3);
		bool movingNSNotEW;
		if (MathHelpers.AbsoluteDelta(transform.position.x, finalTargetV3.x) > MathHelpers.AbsoluteDelta(transform.position.y, finalTargetV3.y))
		{
			movingNSNotEW = false;  //if X is bigger, were moing y, so thats E/W travel
		}
		else
		{
			movingNSNotEW = true;
		}
		
		//we know our final target, but lets make this move in a certain number of moves - making the distance smaller each time.
		//how many total moves?
		int totalNumMoves = 1;
		int ranBreakUpMove = Random.Range(1, 6);
		
		if (ranBreakUpMove == 1)
		{
			totalNumMoves = 1;
		}
		else if (ranBreakUpMove == 2)
		{
			totalNumMoves = 2;
		}
		else
		{
			float distanceUnit = 3f;  //break up the movement into smaller sequences per this distance
			int breakMoveFactor = Random.Range(1, 4);  //this applys to how many times 1 unit trip the fly walks	
			// For long walks, the number of steps is whole 3-unit spans times a factor of 1 to 3.
			// For example, 7.5 units at factor 2 gives 2 × 2 = 4 steps of 1.875. A walk shorter
			// than one span still takes one step.
			totalNumMoves = Mathf.Max(1, (int)(distanceToFinalTarget / distanceUnit) * breakMoveFactor);
		}
		
		float percentOfEachMove = (1f / totalNumMoves);
		float distPerLittleMove = (distanceToFinalTarget / totalNumMoves);
		float timeOfEachSmallMove = MathHelpers.ReturnTime(distPerLittleMove, walkSpeedEZ); 
		Vector3 startedMoveV3 = transform.position;
		startedMoveV3.z = flyZPos;
		
		
		//WALK MANY TIMES
		for (int i = 0; i < totalNumMoves; i++)
		{
			StopCoroutine("RotateTowards");
			StopCoroutine("SlerpRotation");


			// Each step first checks that no other behaviour has taken over lastAction and that
			// the level is still running. A swatted or redirected fly then stops walking.
			if (  (lastAction == "WalkToRanSpot") && localLevelManager.levelCurrActive ) //to prevent from bugging when swatted they quickly still do this walk to spot place
			{
				// Step i aims (i+1)/n of the way from the start to the final target. Every step
				// but the last gets up to 1 unit of sideways zigzag across the direction of
				// travel.
				Vector3 targetV3 = MathHelpers.ReturnV3PercentDistanceToTarget(startedMoveV3, finalTargetV3, percentOfEachMove * (i+1));
				
				//see if this is the last time.  if it is, we already have the last target.
				if ((i+1) < totalNumMoves)
				{
					float newX = targetV3.x;
					float newY = targetV3.y;
					float newZ = targetV3.z;
					
					float randomZigZagToAdd = Random.Range(-1.0f, 1.0f);
					
					//IDEAL! if the distance is more left to right, then we wanna alternat up/down  and vice versa
					if (movingNSNotEW) //if W to E, adjust X (add zigzag)
					{
						newX += randomZigZagToAdd;
					}
					else //if north or south / adjust Y (add zigzag)
					{
						newY += randomZigZagToAdd;
					}
					
					targetV3 = new Vector3(newX, newY, newZ);
				}

				

				Vector3 stepTargetV3 = ConstrainFlyV3Onscreen(targetV3,1.75f, 1.75f);
				
				//### ROTATE
				yield return StartCoroutine(RotateTowards(stepTargetV3, rotateSpeed, timeOfEachSmallMove, true));
				
				//### WALK
				FlyAnim3D(whichWalkAnim, walkSpeedAnim, false);
				
				
				//ANIM FIRST
				if (ezAnimPos != null)
				{
					ezAnimPos.Stop();
				}
				
				ezAnimPos = AnimatePosition.Do(flyParentGO, EZAnimation.ANIM_MODE.To, stepTargetV3, 
				                               EZAnimation.linear, timeOfEachSmallMove);
				yield return new WaitForSeconds(timeOfEachSmallMove);
				
				//JERK
				int ranStillAnim = Random.Range(1, 5);
				if (ranStillAnim == 1)
				{
					FlyAnim3D("still01", walkSpeedAnim, false);
				}
				else if (ranStillAnim == 2)
				{
					FlyAnim3D("still02", walkSpeedAnim, false);
				}
				else if (ranStillAnim == 3)
				{
					FlyAnim3D("still03", walkSpeedAnim, false);
				}
				else
				{
					FlyAnim3D("still04", walkSpeedAnim, false);
				}
				
				float pauseBetLittleMoves = 0f;
				
				//pause between little moves
				if (flyMood == 1)
				{
					pauseBetLittleMoves = Random.Range(0.75f, 2f);
				}
				else if (flyMood == 2)
				{
					pauseBetLittleMoves = Random.Range(0.25f, 0.55f);
				}
				else
				{
					pauseBetLittleMoves = Random.Range(0f, 0.15f);
				}
				
				//wait for next
				yield return new WaitForSeconds(pauseBetLittleMoves);
			}
			

		}
		
		FlyBrain();
	}
	
	IEnumerator RotateTowards(Vector3 targetV3, float rotateSpeed, float rotateTime, bool jerkRotation)
	{
		StopCoroutine("SlerpRotation");
		// Callers that wait on this see an extra 0.2 s before any turning begins.
		yield return new WaitForSeconds(0.2f);
		
		if (rotateSpeed <= 0f)
		{
			Debug.Log ("RotateTowards rotateSpeed should ideally be > 0. It is "+rotateSpeed+".  Setting rotateSpeed to fast");
			rotateSpeed = rotateSpeedFast;
		}
		
		// Only the z and w parts of the look rotation are kept, so the turn the fly makes stays in
		// the screen plane around the z axis. The vector is local position minus target, so it
		// points away from the target. Forward is used as the up hint.
		Quaternion newRotation = Quaternion.LookRotation(transform.localPosition - targetV3, Vector3.forward);
		newRotation.x = 0f;
		newRotation.y = 0f;
		
		yield return StartCoroutine(SlerpRotation(newRotation, rotateSpeed, rotateTime, jerkRotation));
	}
	
	IEnumerator RotateAwayFrom(Vector3 targetV3, float rotateSpeed, float rotateTime, bool jerkRotation)
	{
		StopCoroutine("SlerpRotation");
		yield return new WaitForSeconds(0.2f);
		
		if (rotateSpeed <= 0f)
		{
			Debug.Log ("ERROR-- RotateTowards rotateSpeed must be > 0.  It is "+rotateSpeed+".  Setting rotateSpeed to fast");
			rotateSpeed = rotateSpeedFast;
		}
		Quaternion newRotation = Quaternion.LookRotation(transform.position - targetV3, Vector3.back);
		newRotation.x = 0f;
		newRotation.y = 0f;
		yield return StartCoroutine(SlerpRotation(newRotation, rotateSpeed, rotateSpeed, jerkRotation));
	}
	
	IEnumerator SlerpRotation(Quaternion targetQuaternion, float rotateSpeed, float rotateTime, bool jerkRotation)
	{
		
		//now, the amount of time it takes up the speed
		//rotate speed out of 100, how many seconds do we get out yas
		float distanceBetQuaternions = Mathf.Sqrt(
			(targetQuaternion.x - transform.rotation.x)*(targetQuaternion.x - transform.rotation.x)
			+ (targetQuaternion.y - transform.rotation.y)*(targetQuaternion.y - transform.rotation.y)
			+ (targetQuaternion.z - transform.rotation.z)*(targetQuaternion.z - transform.rotation.z)
			+ (targetQuaternion.w - transform.rotation.w)*(targetQuaternion.w - transform.rotation.w)
			);
		
		// Turn time grows with the straight four-component gap between the current and target
		// quaternions, scaled by 100 and divided out by rotateSpeed. A faster rotateSpeed gives a
		// shorter turn. rotateTime is not used here.
		float timeToTurn = 100f * MathHelpers.ReturnTime(distanceBetQuaternions, rotateSpeed);
		
		float i = 0.0f;
		// This assumes timeToTurn is above zero. If the fly already faces the target, the gap is
		// 0, which makes the rate infinite, and the loop ends on the first frame.
		float rate = 1.0f/timeToTurn;
		Quaternion originalRotation = transform.localRotation;
		
		while (i < 1.0f)
		{
			i += Time.deltaTime * rate;
			transform.localRotation = Quaternion.Slerp(originalRotation, targetQuaternion, i);
			
			if (jerkRotation)  //flies jitter.  gives bug effect.  w/ jerks
			{
				//JERK ANIM
				int ranStillAnim = Random.Range(1, 5);
				if (ranStillAnim == 1)
				{
					FlyAnim3D("still01", animWalkSpeedSlow, false);
				}
				else if (ranStillAnim == 2)
				{
					FlyAnim3D("still02", animWalkSpeedSlow, false);
				}
				else if (ranStillAnim == 3)
				{
					FlyAnim3D("still03", animWalkSpeedSlow, false);
				}
				else
				{
					FlyAnim3D("still04", animWalkSpeedSlow, false);
				}
				
				float ranWait = Random.Range(0.0f, 1.0f);
				// In jerk mode, a quarter of each random pause is added to the progress. The long
				// pauses therefore count toward the turn, and a jerky turn ends sooner than a
				// smooth one would.
				i += (ranWait * 0.25f);
				yield return new WaitForSeconds(ranWait);
			}
			yield return null;
		}
		
		// This snaps exactly onto the target, because the last Slerp step has usually carried i
		// past 1.
		if (i >= 1f)
		{
			transform.localRotation = targetQuaternion;  //set it constrainted to --  otherwise over 100 axes it goes too far
		}
	}
	
	public void FlyAnim3D(string anim, float animSpeed, bool reverse)
	{  
		
		ignoreAnimEvents = false;
		float crossFadeTime = 0.2f; //0.3f seems to cause some anim overlap when theyre swatted at the same time and leaving a 3dwalk state to a still state soon after.
		
		if (!reverse)
		{
			// Speed is set on the clip state before the crossfade, so the new clip starts at that
			// rate. A negative speed plays it backward.
			flyAnim[anim].speed = animSpeed;
			flyAnim.CrossFade(anim, crossFadeTime);
		}
		else
		{
			flyAnim[anim].speed = -animSpeed;
			flyAnim.CrossFade(anim, crossFadeTime);
		}
	}
	

	//as long as we have the distance between the corners calculated, we can apply it to just one axis.
	//look for smaller distance & larger distance.  this will let us figure that out better
	Vector3 ReturnOffScreenV3ForFlyExit()
	{
		Vector3 currLocalV3 = transform.localPosition;
		
		float offX, offY, lesserDist, greaterDist;
		float extraCushion = 1.5f;
		float screenWidthWorld = MathHelpers.AbsoluteDelta(worldNEScreenEdgeForFlyZ.x, worldNWScreenEdgeForFlyZ.x);
		float screenHeightWorld = MathHelpers.AbsoluteDelta(worldNEScreenEdgeForFlyZ.y, worldSEScreenEdgeForFlyZ.y);
		
		if (screenHeightWorld > screenWidthWorld)
		{
			greaterDist = screenHeightWorld;
			lesserDist = screenWidthWorld;
		}
		else
		{
			greaterDist = screenWidthWorld;
			lesserDist = screenHeightWorld;
		}
		
		
		// Roll 1 to 3: leave off both axes, off x only with y jittered, or off y only with x
		// jittered.
		int ranOut = Random.Range(1, 4);
		//both off screen
		
		if (ranOut == 1)
		{
			if (MathHelpers.CoinFlip())
			{
				// Moving the lesser screen span plus 1.5 along x, or the greater span along y,
				// from the current local position is enough to leave the screen from anywhere on
				// it.
				offX = currLocalV3.x + lesserDist  + extraCushion;
			}
			else
			{
				offX = currLocalV3.x - lesserDist  - extraCushion;
			}
			
			if (MathHelpers.CoinFlip())
			{
				offY = currLocalV3.y + greaterDist  + extraCushion;
			}
			else
			{
				offY = currLocalV3.y - greaterDist  - extraCushion;
			}
		}
		//X only off screen
		else if (ranOut == 2)
		{
			if (MathHelpers.CoinFlip())
			{
				offX = currLocalV3.x + lesserDist + extraCushion;
			}
			else
			{
				offX = currLocalV3.x - lesserDist  - extraCushion;
			}
			
			float adjustLessToGreater = greaterDist * 0.5f;
			float yRan = Random.Range(-adjustLessToGreater, adjustLessToGreater);
			
			offY = currLocalV3.y + yRan;
		}
		//Y only off screen
		else
		{
			if (MathHelpers.CoinFlip())
			{
				offY  = currLocalV3.y + greaterDist + extraCushion;
			}
			else
			{
				offY = currLocalV3.y - greaterDist - extraCushion;
			}
			
			float adjustLessToGreater = lesserDist * 0.5f;
			float xRan = Random.Range(-adjustLessToGreater, adjustLessToGreater);
			
			offX = currLocalV3.x + xRan;
			
		}
		
		return new Vector3(offX, offY, flyZPos);
	}

	public Vector3 ReturnEdgeV3WithOnScreenCushion(Vector3 edgeV3)
	{
		float offEdgeCushion = 0.2f;
		
		Vector3 constrainedEdge = edgeV3;
		
		//CORNERS
		if (edgeV3.x <= (localLevelManager.topLeftCornerV3.x + offEdgeCushion)) //west corners
		{
			// Points within 0.2 of a corner's x or y are pulled EdgeCushionOnScreen further onto
			// the screen along that axis.
			constrainedEdge.x = edgeV3.x + EdgeCushionOnScreen;
		}
		
		if (edgeV3.x >= (localLevelManager.topRightCornerV3.x - offEdgeCushion)) //east corners
		{
			constrainedEdge.x = edgeV3.x - EdgeCushionOnScreen;
		}
		
		if (edgeV3.y >= (localLevelManager.topLeftCornerV3.y - offEdgeCushion)) //north corners
		{
			constrainedEdge.y = edgeV3.y - EdgeCushionOnScreen;
		}
		
		if (edgeV3.y <= (localLevelManager.bottomLeftCornerV3.y + offEdgeCushion)) //south corners
		{
			constrainedEdge.y = edgeV3.y + EdgeCushionOnScreen;
		}
		
		return constrainedEdge;
	}
	

	public Vector3 ReturnCloserTarget(Vector3 start, Vector3 end, float percent)
	{
		// This scales the sum of both points, so a percent of 0.5 returns their midpoint.
		Vector3 someV3 = new Vector3(((start.x + end.x) * percent), ((start.y + end.y) * percent), ((start.z + end.z) * percent));
		
		return someV3;
	}
	




	//AUDIO DIFFERENCE AT VARYING SPEEDS!
	public void FlyAudio(string whichAudio)
	{
		// Nothing plays until soundActive is set, which is one second after the fly starts. EndFly
		// turns it off again.
		if (soundActive)
		{
			if (flyMood == 3)
			{
				flyAudioSource.volume = 0.45f;
			}
			else
			{
				flyAudioSource.volume = 0.25f;
			}
			
			float timeToWaitForAudio = 0.25f;
			float waitAudioPitch = 1.0f;
			
			//FINISH DIALOG & ANIM OF CHARACTER
			if (!localLevelManager.levelCurrActive)
			{
				flyAudioSource.Stop();
			}
			//NO AUDIO BECAUSE THIS FLY WAS SWATTED
			else if (whichAudio == "noaudio")
			{
				flyAudioSource.Stop();
			}
			else 
			{
				if (whichAudio == "flyslow")
				{
					waitAudioPitch = Random.Range(0.7f, 1.2f);
					int ranSoundNum = MathHelpers.RanPercent();
					// Slow flight uses the loop below 60, swoop01 from 60 to 80, and swoop02 above
					// 80.
					if (ranSoundNum < 60)
					{
						flyAudioSource.clip = a_flyingloop;
						timeToWaitForAudio = a_flyingloop.length;
					}
					else if ((ranSoundNum >= 60) && (ranSoundNum <= 80))
					{
						flyAudioSource.clip = a_swoop01;
						timeToWaitForAudio = a_swoop01.length;
					}
					else
					{
						flyAudioSource.clip = a_swoop02;
						timeToWaitForAudio = a_swoop02.length;
					}
				}
				else if (whichAudio == "flyfast")
				{
					int ranSoundNum = MathHelpers.RanPercent();
					waitAudioPitch = Random.Range(1.4f, 2.0f);
					if (ranSoundNum < 25)
					{
						flyAudioSource.clip = a_trapped01;
						timeToWaitForAudio = a_trapped01.length;
					}
					else if ((ranSoundNum >= 25) && (ranSoundNum <= 50))
					{
						flyAudioSource.clip = a_trapped02;
						timeToWaitForAudio = a_trapped02.length;
					}
					else if ((ranSoundNum > 50) && (ranSoundNum < 65))
					{
						flyAudioSource.clip = a_flyingloop;
						timeToWaitForAudio = a_flyingloop.length;
					}
					else if ((ranSoundNum >= 65) && (ranSoundNum <= 80))
					{
						flyAudioSource.clip = a_swoop01;
						timeToWaitForAudio = a_swoop01.length;
					}
					else
					{
						flyAudioSource.clip = a_swoop02;
						timeToWaitForAudio = a_swoop02.length;
					}
				}
				else if (whichAudio == "chatter")
				{
					int ranSoundNum = MathHelpers.RanPercent();
					waitAudioPitch = Random.Range(0.75f, 1.5f);
					
					if (ranSoundNum < 25)
					{
						flyAudioSource.clip = a_chatter01;
						timeToWaitForAudio = a_chatter01.length;
					}
					else if ((ranSoundNum >= 25) && (ranSoundNum <= 50))
					{
						flyAudioSource.clip = a_chatter02;
						timeToWaitForAudio = a_chatter02.length;
					}
					else if ((ranSoundNum > 50) && (ranSoundNum < 65))
					{
						flyAudioSource.clip = a_chatter03;
						timeToWaitForAudio = a_chatter03.length;
					}
					else if ((ranSoundNum >= 65) && (ranSoundNum <= 80))
					{
						flyAudioSource.clip = a_chatter04;
						timeToWaitForAudio = a_chatter04.length;
					}
					else if ((ranSoundNum >= 80) && (ranSoundNum <= 95))
					{
						flyAudioSource.clip = a_chatter05;
						timeToWaitForAudio = a_chatter05.length;
					}
					else
					{
						flyAudioSource.clip = a_chatter06;
						timeToWaitForAudio = a_chatter06.length;
					}
				}
				else if (whichAudio == "struggle")
				{
					int ranSoundNum = MathHelpers.RanPercent();
					waitAudioPitch = Random.Range(0.75f, 1.5f);
					
					if (ranSoundNum < 25)
					{
						flyAudioSource.clip = a_chatter01;
						timeToWaitForAudio = a_chatter01.length;
					}
					else if ((ranSoundNum >= 25) && (ranSoundNum <= 50))
					{
						flyAudioSource.clip = a_chatter02;
						timeToWaitForAudio = a_chatter02.length;
					}
					else if ((ranSoundNum > 50) && (ranSoundNum < 65))
					{
						flyAudioSource.clip = a_chatter03;
						timeToWaitForAudio = a_chatter03.length;
					}
					else if ((ranSoundNum >= 65) && (ranSoundNum <= 80))
					{
						flyAudioSource.clip = a_chatter04;
						timeToWaitForAudio = a_chatter04.length;
					}
					else if ((ranSoundNum >= 80) && (ranSoundNum <= 95))
					{
						flyAudioSource.clip = a_chatter05;
						timeToWaitForAudio = a_chatter05.length;
					}
					else
					{
						flyAudioSource.clip = a_chatter06;
						timeToWaitForAudio = a_chatter06.length;
					}
				}
				else
				{
					Debug.Log ("ERROR!  FLY AUDIO CLIP NOT RECOGNIZED! default to flying loop");
					flyAudioSource.clip = a_flyingloop;
					timeToWaitForAudio = a_flyingloop.length;
				}
				
				flyAudioSource.Play();
				
				// Chatter plays once. Every other sound requeues itself after the clip length, so
				// it keeps replaying with a new pick and pitch until a "noaudio" call or the level
				// ending stops it.
				if (whichAudio != "chatter")
				{
					StartCoroutine(AudioLoop(timeToWaitForAudio, whichAudio));
				}
			}
			
		}
	}
	
	IEnumerator AudioLoop(float timeToWait, string whichAudio)
	{
		
		yield return new WaitForSeconds(timeToWait);
		FlyAudio(whichAudio);
	}
	
	Vector3 ConstrainFlyV3Onscreen(Vector3 v3ToConstrain, float edgeConstraintX, float edgeConstraintY)
	{
		float x = v3ToConstrain.x;
		float y = v3ToConstrain.y;
		float z = v3ToConstrain.z;
		
		// Each axis is clamped independently between the level's mid edges less the given margins.
		// A point past both edges of an axis gets the upper clamp.
		if ((y >= (localLevelManager.topMiddleV3.y - edgeConstraintY)))
		{
			y = localLevelManager.topMiddleV3.y - edgeConstraintY;	
		}
		else if ((y <= (localLevelManager.bottomMiddleV3.y + edgeConstraintY)))
		{
			y = localLevelManager.bottomMiddleV3.y + edgeConstraintY;			
		}
		
		
		if ((x >= (localLevelManager.rightMiddleV3.x - edgeConstraintX)))
		{
			x = localLevelManager.rightMiddleV3.x - edgeConstraintX;			
		}
		else if ((x <= (localLevelManager.leftMiddleV3.x + edgeConstraintX)))
		{
			x = (localLevelManager.leftMiddleV3.x + edgeConstraintX);			
		}	
		
		return new Vector3(x, y, z);
	}
	
	//STOP EVrEYTHING
	public void StopEverything()
	{
		StopAllCoroutines();
		
		if (ezAnimPos != null)
		{
			ezAnimPos.Stop();
		}
		if (ezAnimRot3DFly != null)
		{
			ezAnimRot3DFly.Stop();
		}
		if (ezAnimRotParent != null)
		{
			ezAnimRotParent.Stop();
		}
		if (ezAnimRot3DFlyChild != null)
		{
			ezAnimRot3DFlyChild.Stop();
		}
		
		flyAnim.Stop(); //so walk doesnt freeze in mid action?
		
		//reset parent!
		if (transform.parent != levelObj.transform)
		{
			gameObject.transform.parent = levelObj.transform;
			flyDriftNull.transform.parent = gameObject.transform;
			flyDriftNull.transform.localPosition = Vector3.zero;
		}
		
	}
	
	//##########
	
	Vector3 ReturnRandomEdgeV3()
	{
		int randomEdgeOrMidscreen = MathHelpers.RandomInt(1, 8);
		
		Vector3 targetV3 = Vector3.zero;//just to set an initialized value 
		
		if (randomEdgeOrMidscreen == 1)
		{
			targetV3 = worldEMidScreenEdgeForFlyZ;
		}
		else if (randomEdgeOrMidscreen == 2)
		{
			targetV3 = worldWMidScreenEdgeForFlyZ; 
		}
		else if (randomEdgeOrMidscreen == 3)
		{
			targetV3 = worldNMidScreenEdgeForFlyZ;
		}
		else if (randomEdgeOrMidscreen == 4)
		{
			targetV3 = worldSMidScreenEdgeForFlyZ;
		}
		else if (randomEdgeOrMidscreen == 5)
		{
			targetV3 = worldNEScreenEdgeForFlyZ;
		}
		else if (randomEdgeOrMidscreen == 6)
		{
			targetV3 = worldNWScreenEdgeForFlyZ;
		}
		else if (randomEdgeOrMidscreen == 7)
		{
			targetV3 = worldSEScreenEdgeForFlyZ;
		}
		else//(randomEdgeOrMidscreen == 8)
		{
			targetV3 = worldSWScreenEdgeForFlyZ;
		}
		Vector3 randomTargetV3 = new Vector3(targetV3.x, targetV3.y, flyZPosWorld);
		
		return randomTargetV3;
	}


	void SizeFlyForDevice()
	{
		if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5)
		{
			defaultSizeForDevice = iphone5Size;
			fly3DGO.transform.localScale = iphone5Size;
			flyShadowBody.transform.localScale = iphone5Size;
		}
		else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone4)
		{
			defaultSizeForDevice = iphone4Size;
			fly3DGO.transform.localScale = iphone4Size;
			flyShadowBody.transform.localScale = iphone4Size;
		}
		else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad)	
		{
			// Older iPad minis use a fly larger than other iPads, at 0.67 instead of 0.5.
			if (localDeviceManager.isOldIpadMini)
			{
				defaultSizeForDevice = ipadMiniSize;
				fly3DGO.transform.localScale = ipadMiniSize;
				flyShadowBody.transform.localScale = ipadMiniSize;
			}
			else
			{
				defaultSizeForDevice = ipadSize;
				fly3DGO.transform.localScale = ipadSize;
				flyShadowBody.transform.localScale = ipadSize;
			}
		}
		else
		{
			Debug.Log ("Error!  Unknown device! Set fly size for iphone5");
			defaultSizeForDevice = iphone5Size;
			fly3DGO.transform.localScale = iphone5Size;
			flyShadowBody.transform.localScale = iphone5Size;
		}
	}
	
	void MoveFlyCollidersForDevice()
	{
		if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5)
		{
			flyColliderTopV3 = new Vector3(0.4384312f, 11.56f, -0.1242237f);
			flyColliderBottomV3 = new Vector3(0.4384312f, 1.73f, -0.1242237f);
			flyColliderFrontV3 = new Vector3(0.4384312f, 6.550655f, -1.962202f);
			flyColliderBackV3 = new Vector3(0.4384312f, 6.550655f, 1.25f);
			
			flyColliderRightV3 = new Vector3(3.53f, 6.549999f, -0.1242237f);
			flyColliderLeftV3 = new Vector3(-2.6f, 6.550655f, -0.1242237f);
		}
		else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone4)
		{
			flyColliderTopV3 = new Vector3(0.4384312f, 11.64286f, -0.1242237f);
			flyColliderBottomV3 = new Vector3(0.4384312f, 1.633276f, -0.1242237f);
			flyColliderFrontV3 = new Vector3(0.4384312f, 6.550655f, -1.962202f);
			flyColliderBackV3 = new Vector3(0.4384312f, 6.550655f, 1.25f);
			
			flyColliderRightV3 = new Vector3(4.01757f,6.549999f, -0.1242237f);
			flyColliderLeftV3 = new Vector3(-3.096023f,6.550655f, -0.1242237f);
		}
		else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad)	
		{
			flyColliderTopV3 = new Vector3(0.4384312f, 11.69137f, -0.1242237f);
			flyColliderBottomV3 = new Vector3(0.4384312f, 1.560916f, -0.1242237f);
			flyColliderFrontV3 = new Vector3(0.4384312f, 6.550655f, -1.962202f);
			flyColliderBackV3 = new Vector3(0.4384312f, 6.550655f, 1.25f);
			
			flyColliderRightV3= new Vector3(4.50593f, 6.549999f, -0.1242237f);
			flyColliderLeftV3 = new Vector3(-3.596307f, 6.550655f, -0.1242237f);
		}
		else
		{
			Debug.Log ("Error!  Unknown device! Set collider posiitons for iphone5");
			flyColliderTopV3 = new Vector3(0.4384312f, 11.23769f, -0.1242237f);
			flyColliderBottomV3 = new Vector3(0.4384312f, 1.913776f, -0.1242237f);
			flyColliderFrontV3 = new Vector3(0.4384312f, 6.550655f, -1.962202f);
			flyColliderBackV3 = new Vector3(0.4384312f, 6.550655f, 1.25f);
			
			flyColliderRightV3 = new Vector3(3.144901f, 6.549999f, -0.1242237f);
			flyColliderLeftV3 = new Vector3(-2.285687f, 6.550655f, -0.1242237f);
		}

		// The collider positions are set once at initialization, from the device type.
		flyColliderTop.transform.localPosition = flyColliderTopV3;
		flyColliderBottom.transform.localPosition = flyColliderBottomV3;
		flyColliderFront.transform.localPosition = flyColliderFrontV3;
		flyColliderBack.transform.localPosition = flyColliderBackV3;
		flyColliderRight.transform.localPosition = flyColliderRightV3;
		flyColliderLeft.transform.localPosition = flyColliderLeftV3;
	}
}
