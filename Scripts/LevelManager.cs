/*
 * Runs the play scene: it moves the scene, cameras and lights between an active and a parked
 * position, starts and resets the hero spider and a pool of small spiders, and decides when a
 * round ends. Start runs a one-time setup that picks fur or furless assets by device quality,
 * selects the saved hero species and derives screen-edge and inner world points from the
 * coordinate camera. StartScene or FirstRun bring the scene in, and holding enough corner buttons
 * at once runs EndScene or EndFirstRun. Their coroutines fade to black, reset shared state and
 * hand control back to HomeManager. The flags levelCurrActive, currentlyEndingScene and
 * smallSpidersEntryStarted keep each of these steps from running twice at once.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Many references are looked up by GameObject name in InitializeLevel, so renaming those scene
/// objects breaks setup.
/// </summary>
public class LevelManager : MonoBehaviour 
{
	public Fly flyScript;
	public FlyAlive flyAliveScript;
	public FlyMood flyMoodScript;
	
	private SpiderSwitcher localSpiderSwitcher;
	/// <summary>
	/// Played by CheckForEndScene each time the corner threshold is met, and only while the saver's
	/// menu sound is on.
	/// </summary>
	private AudioSource cornerButtonClickAudio;
	
	public ScreenButton localScreenButton;
	public GameObject buttonStartTimer;
	
	private Saver localSaver;
	/// <summary>
	/// Faded in before the scene is left and faded out when it is entered; its renderer is switched
	/// off once the fade-out time has passed and switched back on before each fade-in.
	/// </summary>
	private tk2dSprite blackTransition;
	private Tk2DHelper localTK2DHelper;
	
	private SliderNumSpiders localSliderNumSpiders;
	private SetBackground localSetBackground;
	private DeviceManager localDeviceManager;
	
	private GameObject firstRunStuff;
	
	/// <summary>
	/// BlinkCornersLoop reads this at the start and end of each cycle, so clearing it stops the
	/// blinking only after the current two-second cycle finishes.
	/// </summary>
	[System.NonSerialized]
	public bool blinkCorners = false;
	
	public GameObject projector01;
	public GameObject projector02;
	
	public GameObject[] furRecluseWolfGameObjects;		//the things that we can swap for the non hi quality versions
	public Material furRecluseMaterial;
	public Material furWolfMaterial;

	//immortal small spiders
	public SmallerSpider[] immortalSmallSpiderArray;	
	/// <summary>
	/// One flag per pool slot. SpawnSmallSpiders recreates it with 5 entries, so every spawn starts
	/// with the whole pool free, and ReturnImmortalSmallSpider marks the slots it hands out.
	/// </summary>
	private bool[] usedImmortalSmallSpiderAlready;
	
	public tk2dAnimatedSprite homeScreenBgAnim;
	
	public GravityManager localGravityManager;
	public GameObject localSceneCollider;
	
	//cameras
	public Camera sceneCamera;
	public Camera coordinateCam;
	private Camera gameUICamera;
	
	//the scene geo
	public GameObject scene;
	
	//corners
	public GameObject cornerButton01;
	public GameObject cornerButton02;
	public GameObject cornerButton03;
	public GameObject cornerButton04;
	
	//walls
	public GameObject wallBack;
	public GameObject wallFront;
	public GameObject wallRight;
	public GameObject wallLeft;
	public GameObject wallBottom;
	public GameObject wallTop;
	public GameObject wallSafetyBack;
	public GameObject wallSafetyFront;
	public GameObject wallSafetyRight;
	public GameObject wallSafetyLeft;
	public GameObject wallSafetyBottom;
	public GameObject wallSafetyTop;
	
	private UIButton cornerUIButton01;
	private UIButton cornerUIButton02;
	private UIButton cornerUIButton03;
	private UIButton cornerUIButton04;
	
	public GameObject smallSpiderPrefab;
	
	//lights
	public Light keyLight;
	public Light fillLight;
		
	/// <summary>
	/// Full-brightness colours that FadeLights fades from and back to; any light other than
	/// keyLight is treated as the fill light.
	/// </summary>
	private Color origKeyLightColor = new Color(0.9f,0.9f,0.9f,1.0f);
	private Color origFillLightColor = new Color(0.717f,0.717f,0.717f,1.0f);
	
	/// <summary>
	/// Each is 1 while its corner is held and 0 otherwise, so pressing the same corner twice still
	/// counts once; CheckForEndScene sums the four.
	/// </summary>
	private int cornerButton01Value = 0;
	private int cornerButton02Value = 0;
	private int cornerButton03Value = 0;
	private int cornerButton04Value = 0;
	/// <summary>
	/// With the value 2, holding for example the top-left and bottom-right corners together ends
	/// the round.
	/// </summary>
	[System.NonSerialized]
	public int atLeastThisManyCornersPressed = 2;
	private int numCornerButtonsPressed = 0;
	
	//spiders
	public HomeManager localHomeManager;
	public Spider heroSpider;
	
	public Spider heroSpiderDefault;
	public Spider heroSpiderBlackWidow;
	public Spider heroSpiderTarantula;
	public Spider heroSpiderBrownRecluse;
	public Spider heroSpiderWolfSpider;		//may remove later because using graphic switch instead
	
	public Spider heroSpiderTarantulaFur;
	public Spider heroSpiderTarantulaNoFur;
	
	/// <summary>
	/// SetHeroSpider activates only the entry that matches the new hero. Slot 2 is rewritten in
	/// InitializeLevel to whichever tarantula survives the quality check.
	/// </summary>
	public Spider[] spiderIndexArray;
	
	[System.NonSerialized]
	public GameObject currentSmallSpider;
	[System.NonSerialized]
	public GameObject[] smallSpiderIndexArray;
	
	/// <summary>
	/// Slot 0 holds the hero and slots 1 to n hold the small spiders in spawn order; StartScene
	/// sizes it to the saved spider count.
	/// </summary>
	public Spider[] arrayAllSpiders;
	public Spider[] smallSpiderArray;
	public GameObject[] smallSpiderObjArray;
	
	[System.NonSerialized]
	public int maxNumSmallSpiders;
	/// <summary>
	/// The saved spider count minus the one hero.
	/// </summary>
	[System.NonSerialized]
	public int currNumSmallSpiders;
	
	/// <summary>
	/// StartScene refuses to run while this is true, and ClickScreen ignores taps while it is
	/// false.
	/// </summary>
	[System.NonSerialized]
	public bool levelCurrActive = false;		//starts on home page
	/// <summary>
	/// Set at the end of PopulateV3Arrays; once true, InitializeLevel skips all of its setup.
	/// </summary>
	[System.NonSerialized]
	public bool firstTimeInitialized = false;
	/// <summary>
	/// Shared by EndScene and EndFirstRun and cleared only as the last step of each end coroutine,
	/// so a round cannot be ended twice while a transition is still running.
	/// </summary>
	[System.NonSerialized]
	public bool currentlyEndingScene = false;
	[System.NonSerialized]
	public bool heroSpiderEntryStarted = false;
	/// <summary>
	/// Makes SpawnSmallSpiders do nothing after its first run in a round; StartScene and EndScene02
	/// clear it.
	/// </summary>
	[System.NonSerialized]
	public bool smallSpidersEntryStarted = false;
	
	/// <summary>
	/// Makes ButtonStartTimerPress act once per round; StartScene and EndScene02 clear it.
	/// </summary>
	private bool buttonStartTimerPressed = false;
	
	//random
	[System.NonSerialized]
	public Quaternion quaternionZero;
	[System.NonSerialized]
	public Vector3 topRightCornerV3;
    [System.NonSerialized]
    public Vector3 bottomRightCornerV3;
	[System.NonSerialized]
    public Vector3 topLeftCornerV3;
	[System.NonSerialized]
	public Vector3 bottomLeftCornerV3;
	[System.NonSerialized]
	public Vector3 topMiddleV3;
	[System.NonSerialized]
    public Vector3 bottomMiddleV3;
	[System.NonSerialized]
    public Vector3 rightMiddleV3;
	[System.NonSerialized]
	public Vector3 leftMiddleV3;
	[System.NonSerialized]
	public Vector3 middleScreenV3;
	
	/// <summary>
	/// The scene is parked 50 units below activeV3, with the same x and z.
	/// </summary>
	private Vector3 inactiveV3;
	private Vector3 activeV3;
	
	/// <summary>
	/// When inactive, the game UI camera is moved 1000 units along x, keeping its y and z.
	/// </summary>
	private Vector3 gameUICamActivePos;	
	private Vector3 gameUICamInactivePos;
	
	/// <summary>
	/// Distance from coordinateCam at which the screen corners are projected into the world; every
	/// derived edge and inner point changes with it.
	/// </summary>
	[System.NonSerialized]
	public float zPos = 10.0f;
	
	/// <summary>
	/// Used by ReturnRanInnerPos: a random inner point must be more than 3 units from the current
	/// position to be taken as is.
	/// </summary>
	private float minDistToRanSpot = 3.0f;
	/// <summary>
	/// The same rule for ReturnRanEdgePos, with a distance of 5.
	/// </summary>
	private float minDistToRanEdgeSpot = 5.0f;
	
	[System.NonSerialized]
	public float minTimeNoGravity = 1.0f;
	[System.NonSerialized]
	public float maxTimeNoGravity = 5.0f;
	[System.NonSerialized]
	public float maxTimeBeforeReactToGravity = 0.15f;
	[System.NonSerialized]
	public float walkSpeedFast = 10.0f;
	[System.NonSerialized]
	public float walkSpeedMed = 5.0f;
	[System.NonSerialized]
	public float walkSpeedSlow = 1.0f;
	[System.NonSerialized]
	public float rotateSpeedFast = 210.0f;
	[System.NonSerialized]
	public float rotateSpeedMed = 160.0f;
	[System.NonSerialized]
	public float rotateSpeedSlow = 80.0f;
	[System.NonSerialized]
	public float maxIdleTime = 5.0f;
	[System.NonSerialized]
	public float minIdleTime = 0.5f;

	/// <summary>
	/// Species indexes whose unlocked flag is true, rebuilt at each spawn and drawn from at random
	/// when multi-species is on.
	/// </summary>
	private int[] arrayOfUnlockedIndexes;
	
	/// <summary>
	/// Twelve world points around the screen border, filled in clockwise order starting at the
	/// top-left corner.
	/// </summary>
	[System.NonSerialized]
	public Vector3[] screenEdgeV3Array;
	/// <summary>
	/// Nine points inside the screen: the centre and the points halfway between it and each corner
	/// or edge middle.
	/// </summary>
	[System.NonSerialized]
	public Vector3[] screenInnerV3Array;
	
	/// <summary>
	/// Setup runs once here; later rounds reuse its results.
	/// </summary>
	void Start()
	{
		InitializeLevel();
	}
	
	/// <summary>
	/// Each GameObject.Find here needs a scene object with exactly that name. A missing one returns
	/// null, and the GetComponent call on it throws, which stops the rest of the setup.
	/// </summary>
	void InitializeLevel()
	{
		if (firstTimeInitialized == false)
		{	
			localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
			blinkCorners = false;
			
			// Cameras and lights stay off until StartScene or FirstRun turns them on.
			sceneCamera.enabled = false;
			coordinateCam.enabled = false;
			keyLight.enabled = false;
			fillLight.enabled = false;
			quaternionZero = new Quaternion(0.0f,0.0f,0.0f,0.0f);
			
			// Only y differs between the two scene positions: -50 parks the scene out of view and
			// -0.03 brings it into place.
			inactiveV3 = new Vector3(-0.5153833f,-50.0f,5.79f);
			activeV3 = new Vector3(-0.5153833f,-0.03f,5.79f);
			
			gameUICamActivePos = new Vector3(0.0f,0.3508224f,2.0f);
			gameUICamInactivePos = new Vector3(1000.0f,0.3508224f,2.0f);
			
			localSaver = GameObject.Find("Saver").GetComponent<Saver>();
			localHomeManager = GameObject.Find("HomeManager").GetComponent<HomeManager>();
			
			gameUICamera = GameObject.Find("GameUICamera").GetComponent<Camera>();
			blackTransition = GameObject.Find("BlackTransition").GetComponent<tk2dSprite>();
			localTK2DHelper = GameObject.Find("LevelManager").GetComponent<Tk2DHelper>();
			
			localSliderNumSpiders = GameObject.Find("SLIDER_numspiders").GetComponent<SliderNumSpiders>();
			localSetBackground = GameObject.Find("PANEL_BGPICK").GetComponent<SetBackground>();
			
			firstRunStuff = GameObject.Find("FIRSTRUN");
			
			cornerButtonClickAudio = GameObject.Find("clicksound_flagbuttons").GetComponent<AudioSource>();
			
			localSpiderSwitcher = GameObject.Find("SPIDERSWITCHER").GetComponent<SpiderSwitcher>();
			
			// Per the log text, a qualityLevel above 1 is the low-quality path. That path keeps
			// the furless tarantula, destroys the fur one and drops both projectors. Slot 2 of
			// spiderIndexArray and the tarantula species' hero are overwritten below so
			// SetHeroSpider never reaches a destroyed object.
			if (localDeviceManager.qualityLevel > 1)
			{
				heroSpiderTarantula = heroSpiderTarantulaNoFur;
				spiderIndexArray[2] = heroSpiderTarantulaNoFur;
				Debug.Log("use low quality so DESTROY HERO TARANTULA WITH FUR");
				Destroy(heroSpiderTarantulaFur.gameObject);
				Destroy(projector01);
				Destroy(projector02);
			}
			else
			{
				heroSpiderTarantula = heroSpiderTarantulaFur;
				spiderIndexArray[2] = heroSpiderTarantulaFur;
				Debug.Log("use high quality so DESTROY NO FUR HERO TARANTULA");
				Destroy(heroSpiderTarantulaNoFur.gameObject);
				
				// Unity's renderer.materials returns a copy of the array, so the chosen materials
				// are collected in a new array and assigned back as a whole.
				for (int i=0; i < furRecluseWolfGameObjects.Length; i++)
				{
					Material[] newMaterialsArray = new Material[furRecluseWolfGameObjects[i].renderer.materials.Length];
					
					for (int j=0; j < furRecluseWolfGameObjects[i].renderer.materials.Length; j++)
					{
						string theName = furRecluseWolfGameObjects[i].renderer.materials[j].name;
						
						// Instanced materials carry Unity's " (Instance)" suffix, so the names are
						// compared with it. Any other material keeps its current instance.
						if (theName == "recl_map (Instance)")
						{
							Debug.Log("SWAP LEVEL RECLUSE TO FUR");
							newMaterialsArray[j] = furRecluseMaterial;
						}
						else if (theName == "lycosa_tarantula_diff (Instance)")
						{
							Debug.Log("SWAP LEVEL WOLF SPIDER TO FUR");
							newMaterialsArray[j] = furWolfMaterial;
						}
						else
						{
							newMaterialsArray[j] = furRecluseWolfGameObjects[i].renderer.materials[j];
						}
					}
					
					furRecluseWolfGameObjects[i].renderer.materials = newMaterialsArray;
				}
				
				// After the swap, the replaced material instances are no longer held by these
				// renderers; UnloadUnusedAssets releases assets that nothing references.
				Resources.UnloadUnusedAssets();
			}
			
			// The switcher's tarantula entry gets the same surviving spider as spiderIndexArray
			// slot 2. The saved species enum is mapped through speciesIndexArray before the
			// switch.
			localSpiderSwitcher.spiderSpeciesScriptArray[2].heroSpiderScript = heroSpiderTarantula;
			localSpiderSwitcher.localLevelManager = this;
			localSpiderSwitcher.SwitchMainSpider(localSpiderSwitcher.speciesIndexArray[localSaver.currentSpeciesEnum]);

			localSliderNumSpiders.localLevelManager = this;
			
			ActivateCorrectNumSmallSpiders(localSaver.numberOfSpiders - 1);
			
			//set up the array of known v3 positions
			PopulateV3Arrays();
		}
	}
	
	/// <summary>
	/// Used when startTimerAfterPress is on. StartScene enables buttonStartTimer's collider, and
	/// the first tap lands here: it swaps colliders so later taps reach the screen button, wakes
	/// the fly, makes the hero enter and starts the small-spider spawn.
	/// </summary>
	public void ButtonStartTimerPress()
	{
		if (buttonStartTimerPressed == false)
		{
			buttonStartTimerPressed = true;
			buttonStartTimer.collider.enabled = false;
			localScreenButton.collider.enabled = true;
			flyMoodScript.ScreenPressed();
			
			if (localSaver.startTimerAfterPress == false)
			{
				// The log does not stop the method; the hero still enters.
				Debug.Log("ERROR!  We should not be running ButtonStartTimerPress if saver.startTimerAfterPres is inactive! Carrying on though");
			}
			
			heroSpider.Enter();
			
			// SpawnSmallSpiders has its own entry guard, so a spawn that StartScene already began
			// is not repeated.
			if (currNumSmallSpiders >= 1)
			{
				StartCoroutine(SpawnSmallSpiders());
			}
		}
	}	
	
	public void StartScene()
	{
		if (levelCurrActive == false)
		{
			levelCurrActive = true;
			buttonStartTimerPressed = false;
			
			localHomeManager.isOnHomeScreen = false;
			
			heroSpiderEntryStarted = false;
			smallSpidersEntryStarted = false;
			
			firstRunStuff.SetActiveRecursively(false);
			
			// With the start tap on, only the start-timer button takes touches at first. Otherwise
			// the screen button is live from the start.
			if (localSaver.startTimerAfterPress)
			{
				buttonStartTimer.collider.enabled = true;
				localScreenButton.collider.enabled = false;
			}
			else
			{
				buttonStartTimer.collider.enabled = false;
				localScreenButton.collider.enabled = true;
			}
			
			// The arrays from the last round are dropped before they are rebuilt for the current
			// spider count.
			smallSpiderArray = null;
			smallSpiderObjArray = null;
			arrayAllSpiders = null;
	
			blinkCorners = false;
			cornerButton01.renderer.enabled = false;
			cornerButton02.renderer.enabled = false;
			cornerButton03.renderer.enabled = false;
			cornerButton04.renderer.enabled = false;
	
			// Gravity is restarted further down by StartGravityAtStartScene, once the scene has
			// been moved in.
			localGravityManager.StopGravityAtEndScene();		//have another call for this after it ends the scene, in case it freaks out
					
			// This is taken before the clamp below. For example, a saved count of 4 gives 3 small
			// spiders, small arrays of 3 and an arrayAllSpiders of 4.
			currNumSmallSpiders = localSaver.numberOfSpiders - 1;
			ActivateCorrectNumSmallSpiders(currNumSmallSpiders);
			
			//spiders
			if (localSaver.numberOfSpiders <= 0)
			{
				// A saved count of 0 or less is raised to 1, so arrayAllSpiders always has room
				// for the hero at slot 0.
				localSaver.numberOfSpiders = 1;
			}
			
			arrayAllSpiders = new Spider[localSaver.numberOfSpiders];		//will always have one more than the number of small spiders because of the single main one
			arrayAllSpiders[0] = heroSpider;
			localScreenButton.screenButtonDown = false;
			
			if (localSaver.numberOfSpiders > 1)
			{	
				smallSpiderArray = new Spider[currNumSmallSpiders];
				smallSpiderObjArray = new GameObject[currNumSmallSpiders];
				
				// Without the start tap the spawn begins now; otherwise ButtonStartTimerPress
				// starts it.
				if (localSaver.startTimerAfterPress == false)
				{
					StartCoroutine(SpawnSmallSpiders());
				}
			}
				
			heroSpider.ResetSpider();
			// The hero gets the full timerSeconds, while SpawnSmallSpiders gives each small spider
			// timerSeconds minus 0.1.
			heroSpider.StartSpider(localSaver.timerSeconds);
			
			
			localHomeManager.transform.position = localHomeManager.inactiveV3;
			
			localHomeManager.homeCamera.enabled = false;
			
			
			//corner buttons
			cornerButton01.collider.enabled = true;
			cornerButton02.collider.enabled = true;
			cornerButton03.collider.enabled = true;
			cornerButton04.collider.enabled = true;
			
			// The counters are zeroed, so a corner still recorded from the last round cannot count
			// toward ending this one.
			cornerButton01Value = 0;
			cornerButton02Value = 0;
			cornerButton03Value = 0;
			cornerButton04Value = 0;			
			numCornerButtonsPressed = 0;
			
			//bring scene in
			scene.transform.position = activeV3;
			// The scene camera and UI camera are brought in after the scene geometry is in place,
			// then gravity starts.
			sceneCamera.enabled = true;
			gameUICamera.gameObject.transform.position = gameUICamActivePos;
			localGravityManager.StartGravityAtStartScene();
			
			if (localSaver.flyToggleOn)
			{
				flyAliveScript.StartFly();
			}
			else
			{
				flyAliveScript.EndFly();
			}
			
			keyLight.enabled = true;
			fillLight.enabled = true;
			
			// The black sprite fades over half of blackTransitionTime, and the coroutine below
			// hides its renderer after that same half. For example, a transition time of 2 gives a
			// 1-second fade out here and a 1-second fade in when leaving.
			localTK2DHelper.fadeTk2DSprite(blackTransition, localHomeManager.blackTransitionTime*0.5f, false, 0.0f, 1.0f, 0.0f);
			StartCoroutine(WaitThenTurnOffBlackTransition());
			
		}
	}
	
	private IEnumerator WaitThenTurnOffBlackTransition()
	{
		yield return new WaitForSeconds(localHomeManager.blackTransitionTime * 0.5f);
		blackTransition.renderer.enabled = false;
	}
	
	/// <summary>
	/// Matching uses Unity object equality. If newHeroSpider is not in the array, every entry is
	/// deactivated while heroSpider still points at it. Every slot must hold a spider, because
	/// gameObject is read for each one.
	/// </summary>
	public void SetHeroSpider(Spider newHeroSpider)
	{
		heroSpider = newHeroSpider;
		
		for (int i=0; i < spiderIndexArray.Length; i++)
		{			
			if (spiderIndexArray[i] == newHeroSpider)
			{
				spiderIndexArray[i].gameObject.SetActiveRecursively(true);
				
			}
			else
			{
				spiderIndexArray[i].gameObject.SetActiveRecursively(false);
			}
		}
	}
	
	/// <summary>
	/// Resets every pool spider that has a Spider attached through localSpider and skips the rest.
	/// </summary>
	public void ResetAllSmallSpiders()
	{
		for (int i=0; i < immortalSmallSpiderArray.Length; i++)
		{
			if (immortalSmallSpiderArray[i].localSpider != null)
			{
				immortalSmallSpiderArray[i].localSpider.ResetSpider();
			}
		}
		
	}
	
	public void ActivateCorrectNumSmallSpiders(int numSmallSpiders)
	{
	}
	
	/// <summary>
	/// Runs in three passes: first it picks pool spiders with a stagger, then it reads their Spider
	/// scripts, then it starts them. This is why smallSpiderArray slots can still be null while the
	/// coroutine runs.
	/// </summary>
	IEnumerator SpawnSmallSpiders()
	{
		if (smallSpidersEntryStarted == false)
		{
			
			smallSpidersEntryStarted = true;
			
			if (smallSpiderArray != null)
			{
				if (smallSpiderArray.Length >= 1)
				{
					//see how many are free
					int howManyUnlocked = 0;
					
					// Counts the unlocked species flags. For example, flags [true, false, true,
					// true] give 3.
					for (int i=0; i < localSpiderSwitcher.unlockedSpeciesIndexArray.Length; i++)
					{
						if (localSpiderSwitcher.unlockedSpeciesIndexArray[i] == true)
						{
							howManyUnlocked = howManyUnlocked + 1;
						}
					}
					
					Debug.Log(howManyUnlocked + " unlocked spiders to choose from");
					
					arrayOfUnlockedIndexes = new int[howManyUnlocked];
					
					// Each search resumes just past the last hit, so the same flags give the
					// indexes [0, 2, 3] in ascending order.
					int searchStart = 0;
					for (int i=0; i < howManyUnlocked; i++)
					{
						for (int j=searchStart; j < localSpiderSwitcher.unlockedSpeciesIndexArray.Length; j++)
						{
							if (localSpiderSwitcher.unlockedSpeciesIndexArray[j] == true)
							{
								arrayOfUnlockedIndexes[i] = j;
								searchStart = j + 1;
								break;
							}
						}
					}
					
					// A fresh flag array marks the first five pool slots as free for this spawn.
					usedImmortalSmallSpiderAlready = new bool[5];
					
					
					//spawn in the correct number of small spiders
					for (int i=0; i < smallSpiderArray.Length; i++)
					{	
						// Each spider waits 0.15 seconds before it is taken from the pool, so
						// three spiders take at least 0.45 seconds.
						yield return new WaitForSeconds(0.15f);
						Debug.Log("SPAWN SMALL SPIDER");
						
						//this now spawns from the immortal spider list
						smallSpiderObjArray[i] = ReturnImmortalSmallSpider();
					}
					
					//then find the spiders script in it

					for (int i=0; i < smallSpiderArray.Length; i++)
					{	
						// A further 0.05 seconds per spider passes before its Spider script is
						// stored, so a slot stays null until this pass reaches it.
						yield return new WaitForSeconds(0.05f);
						smallSpiderArray[i] = smallSpiderObjArray[i].GetComponent<Spider>();
					}
	
					//then tell it to start
					for (int i=0; i < smallSpiderArray.Length; i++)
					{
						// For example, a timerSeconds of 5 gives 4.9.
						float timeBeforeStart = localSaver.timerSeconds - 0.1f;
							
						//patch to keep less than 0
						if (timeBeforeStart <= 0.0f)
						{
							// A timer of 0.1 or less, such as 0 giving -0.1, is raised to 0.1.
							timeBeforeStart = 0.1f;
						}
						
						smallSpiderArray[i].timeBeforeEnter = timeBeforeStart;
						smallSpiderArray[i].StartSpider(timeBeforeStart);
						smallSpiderArray[i].spiderCollider.enabled = true;
						smallSpiderArray[i].spiderCollider.isTrigger = true;
						smallSpiderArray[i].localTriggerDetection.enabled = true;
						// Offset by one because slot 0 of arrayAllSpiders is the hero.
						arrayAllSpiders[i+1] = smallSpiderArray[i];
					}
	
				}
				else
				{
					Debug.Log("ERROR!  Trying to spawn small spiders but there are " + smallSpiderArray.Length + "members of the spawnsmallspiders array");
				}
				
			}
			else
			{
				Debug.Log("ERROR!  Trying to spawn small spiders but smallspider array is null.  currnumsmallspiders is " + currNumSmallSpiders);
			}
			
		}
	}
	
	GameObject ReturnImmortalSmallSpider()
	{
		// grab the first spider on the list that is not currently used
		SmallerSpider returnedSmallSpider = immortalSmallSpiderArray[0];
		
		// Takes the first of the five slots whose flag is false. If all five are taken,
		// returnedSmallSpider stays pool slot 0.
		for (int i=0; i < usedImmortalSmallSpiderAlready.Length; i++)
		{
			if (usedImmortalSmallSpiderAlready[i] == false)
			{
				returnedSmallSpider = immortalSmallSpiderArray[i];
				usedImmortalSmallSpiderAlready[i] = true;
				break;
			}
		}
		
		//before returning it, switch it to the correct species

		if (localSaver.useMultiSpecies == false)
		{
			// In single-species mode every small spider uses the species currently selected in the
			// switcher.
			returnedSmallSpider.SwitchSmallSpiderSpecies(localSpiderSwitcher.currentlySelectedSpecies);
		}
		else
		{
			// Random.Range with int arguments excludes the maximum, so any listed unlocked species
			// can be chosen.
			int result = UnityEngine.Random.Range(0,arrayOfUnlockedIndexes.Length);
			
			int randomUnlockedFreeIndex = arrayOfUnlockedIndexes[result];
			returnedSmallSpider.SwitchSmallSpiderSpecies(randomUnlockedFreeIndex);
		}
		
		if (returnedSmallSpider != null)
		{
			return returnedSmallSpider.gameObject;
		}
		else
		{
			Debug.Log("ERROR! No free spider found");
			return immortalSmallSpiderArray[0].gameObject;
		}
	}
	
	/// <summary>
	/// A second call while an end is running only logs; the flag is cleared at the end of
	/// EndScene02.
	/// </summary>
	public void EndScene()
	{
		if (currentlyEndingScene == false)
		{
			currentlyEndingScene = true;
			StartCoroutine(EndScene02());
		}
		else
		{
			Debug.Log("Don't end the scene more than once at a time");
		}
	}
	
	IEnumerator EndScene02()
	{
		Debug.Log("ENDING SCENE");
		
		//immediately turn off the corner buttons for transition time
		cornerButton01.collider.enabled = false;
		cornerButton02.collider.enabled = false;
		cornerButton03.collider.enabled = false;
		cornerButton04.collider.enabled = false;
		
		blackTransition.renderer.enabled = true;
		// Fades to black over half of blackTransitionTime and waits that long, so the teardown
		// below happens behind the black sprite.
		localTK2DHelper.fadeTk2DSprite(blackTransition, localHomeManager.blackTransitionTime*0.5f, true, 0.0f, 1.0f, 0.0f);
		yield return new WaitForSeconds(localHomeManager.blackTransitionTime*0.5f);
		
		levelCurrActive = false;
		localHomeManager.isOnHomeScreen = true;
		buttonStartTimerPressed = false;
		flyAliveScript.EndFly();
		localGravityManager.StopGravityAtEndScene();
		
		scene.transform.position = inactiveV3;
		sceneCamera.enabled = false;
		
		keyLight.enabled = false;
		fillLight.enabled = false;

		numCornerButtonsPressed = 0;
		cornerButton01Value = 0;
		cornerButton02Value = 0;
		cornerButton03Value = 0;
		cornerButton04Value = 0;
		
		//extra cleanup here
		localGravityManager.ResetSceneColliders();
		localHomeManager.ResetFadeBgFonts();
		
		heroSpider.ResetSpider();
		
		if (localSaver.numberOfSpiders > 1)
		{
			// Each small spider is handed back to the pool through its SmallerSpider script. The
			// loop count comes from the saver, so it assumes the saver has not changed since
			// StartScene sized smallSpiderArray. A slot that holds no spawned spider yet (the level
			// was left before the start tap or the staggered spawn) is passed over.
			for (int i=0; i < localSaver.numberOfSpiders - 1; i++)
			{
				if (smallSpiderArray[i] == null) continue;
				Debug.Log("about to destroy smallspiderarray# " + i);
				Debug.Log("spider is " + smallSpiderArray[i].gameObject.name);
				
				//then return it to the pool
				if (smallSpiderArray[i].isSmallSpider)
				{
					smallSpiderArray[i].smallSpiderScript.DestroySmallSpider();
				}
				else
				{
					Debug.Log("WARNING: no Small Spider script on Hero Spider");
				}
			}
		
			// A 1-second pause follows the return to the pool before the shared slots are cleared;
			// currentlyEndingScene stays true during the pause.
			yield return new WaitForSeconds(1.0f);
		
			// Only slots 1 and up are cleared; the hero stays at slot 0.
			for (int i=0; i < smallSpiderArray.Length; i++)
			{
				arrayAllSpiders[i+1] = null;
			}
		}
		
		heroSpiderEntryStarted = false;
		smallSpidersEntryStarted = false;
		
		// The UI camera is parked and home is restored before the home camera comes back on.
		gameUICamera.gameObject.transform.position = gameUICamInactivePos;
		localHomeManager.ActivateHome();
		
		Debug.Log("UNLOAD UNUSED ASSETS");
		Resources.UnloadUnusedAssets();
		
		localHomeManager.transform.position = localHomeManager.activeV3;
		localHomeManager.homeCamera.enabled = true;
		
		// Cleared last, so a new end is accepted only after home has been fully restored.
		currentlyEndingScene = false;
	}
	
	/// <summary>
	/// Unity screen space puts pixel (0,0) at the bottom-left and (width,height) at the top-right,
	/// so the four projections give the world corners. The midpoints are all built from them.
	/// </summary>
	private void PopulateV3Arrays()
	{
		//This zPos is crucial - it's the Z position of the object behind which the collider will be placed.
		topRightCornerV3 = coordinateCam.ScreenToWorldPoint( new Vector3(Screen.width,Screen.height,zPos));		
		bottomRightCornerV3 = coordinateCam.ScreenToWorldPoint( new Vector3(Screen.width,0.0f,zPos));
		topLeftCornerV3 = coordinateCam.ScreenToWorldPoint( new Vector3(0.0f,Screen.height,zPos));
		bottomLeftCornerV3 = coordinateCam.ScreenToWorldPoint( new Vector3(0.0f,0.0f,zPos));
		topMiddleV3 = ReturnInbetweenV3(topLeftCornerV3, topRightCornerV3);
		bottomMiddleV3 = ReturnInbetweenV3(bottomLeftCornerV3, bottomRightCornerV3);
		leftMiddleV3 = ReturnInbetweenV3(topLeftCornerV3, bottomLeftCornerV3);
		rightMiddleV3 = ReturnInbetweenV3(topRightCornerV3, bottomRightCornerV3);
		// The screen centre is the midpoint of the left and right middles.
		middleScreenV3 = ReturnInbetweenV3 (leftMiddleV3, rightMiddleV3);
		
	
	
		//now make individual points at the edges
		screenEdgeV3Array = new Vector3[12];
		
		//do in clockwise order starting at topleft
		screenEdgeV3Array[0] = topLeftCornerV3;
		// The top and bottom edges contribute only their middles (1 and 7), while each side also
		// gets quarter points between its corners and its middle (3, 5, 9, 11).
		screenEdgeV3Array[1] = ReturnInbetweenV3(topLeftCornerV3, topRightCornerV3);
		screenEdgeV3Array[2] = topRightCornerV3;
		screenEdgeV3Array[3] = ReturnInbetweenV3(topRightCornerV3,rightMiddleV3 );
		screenEdgeV3Array[4] = rightMiddleV3;
		screenEdgeV3Array[5] = ReturnInbetweenV3(rightMiddleV3, bottomRightCornerV3);
		screenEdgeV3Array[6] = bottomRightCornerV3;
		screenEdgeV3Array[7] = bottomMiddleV3;
		screenEdgeV3Array[8] = bottomLeftCornerV3;
		screenEdgeV3Array[9] = ReturnInbetweenV3(leftMiddleV3, bottomLeftCornerV3);
		screenEdgeV3Array[10] = leftMiddleV3;
		screenEdgeV3Array[11] = ReturnInbetweenV3(topLeftCornerV3, leftMiddleV3);
		
		// Index 0 is the centre. Indexes 1 to 8 go clockwise from the top-left, each halfway
		// between the centre and a corner or edge middle.
		screenInnerV3Array = new Vector3[9];
		
		screenInnerV3Array[0] = middleScreenV3;
		
		screenInnerV3Array[1] = ReturnInbetweenV3(topLeftCornerV3, middleScreenV3);
		screenInnerV3Array[2] = ReturnInbetweenV3(topMiddleV3, middleScreenV3);
		screenInnerV3Array[3] = ReturnInbetweenV3(topRightCornerV3, middleScreenV3);
		
		screenInnerV3Array[4] = ReturnInbetweenV3(rightMiddleV3, middleScreenV3);
		screenInnerV3Array[5] = ReturnInbetweenV3(bottomRightCornerV3, middleScreenV3);
		
		screenInnerV3Array[6] = ReturnInbetweenV3(middleScreenV3, bottomMiddleV3);
		screenInnerV3Array[7] = ReturnInbetweenV3(middleScreenV3, bottomLeftCornerV3);
		screenInnerV3Array[8] = ReturnInbetweenV3(leftMiddleV3, middleScreenV3);
		
		//settings
		PositionCornerButtons();
		
		//HomeFonts
		StartCoroutine(WaitThenEnableButtons());
		
		// Setting this after the corner buttons are positioned and the play-button timer has
		// started stops InitializeLevel from repeating any of it.
		firstTimeInitialized = true;
	}
	
	/// <summary>
	/// The home play button is faded in 1 second after the setup finishes.
	/// </summary>
	IEnumerator WaitThenEnableButtons()
	{
		yield return new WaitForSeconds(1.0f);
		
		localHomeManager.ActivateAndFadeInPlayButton();
	}
	
	/// <summary>
	/// Needs the corner points from PopulateV3Arrays. It keeps their x and y but puts the buttons
	/// at a fixed world z of 12.
	/// </summary>
	private void PositionCornerButtons()
	{
		float depthBehindObj = 12.0f;
		
		Vector3 v3TopLeft = new Vector3(topLeftCornerV3.x, topLeftCornerV3.y, depthBehindObj);
		Vector3 v3TopRight = new Vector3 (topRightCornerV3.x, topRightCornerV3.y, depthBehindObj);
		Vector3 v3BottomRight = new Vector3(bottomRightCornerV3.x, bottomRightCornerV3.y, depthBehindObj);
		Vector3 v3BottomLeft = new Vector3(bottomLeftCornerV3.x, bottomLeftCornerV3.y, depthBehindObj);
		
		cornerButton01.transform.position = v3TopLeft;
		cornerButton02.transform.position = v3TopRight;
		cornerButton03.transform.position = v3BottomRight;
		cornerButton04.transform.position = v3BottomLeft;
	}
	
	/// <summary>
	/// A random edge point is returned if it is more than minDistToRanEdgeSpot (5) from currPos.
	/// Otherwise the pick moves three slots clockwise. A shifted index past the end wraps around to
	/// the start. For example, 10 becomes 13, then 1.
	/// </summary>
	public Vector3 ReturnRanEdgePos(Vector3 currPos)
	{
		
		// The index falls in 0 to 11.
		int randomArrayLoc = UnityEngine.Random.Range(0,screenEdgeV3Array.Length);
		
		if (Vector3.Distance(currPos, screenEdgeV3Array[randomArrayLoc]) > minDistToRanEdgeSpot)
		{
			return screenEdgeV3Array[randomArrayLoc];
		}
		else
		{
			// The shifted point is returned without checking its distance again.
			int randomArrayLocTemp = randomArrayLoc + 3;
			
			if (randomArrayLocTemp >= screenEdgeV3Array.Length)
			{
				int reducedValue = randomArrayLocTemp - screenEdgeV3Array.Length;
				
				//patch if there's a vector outside the box
				if (reducedValue < 0)
				{
					reducedValue = 0;
				}
				
				Debug.Log("Returning array num of " + reducedValue);
				return screenEdgeV3Array[reducedValue];
			}
			else
			{
				return screenEdgeV3Array[randomArrayLocTemp];
			}
		}
	}
	
	/// <summary>
	/// This follows the same rule as ReturnRanEdgePos over the 9 inner points with a distance of 3.
	/// For example, 7 becomes 10, then 1.
	/// </summary>
	public Vector3 ReturnRanInnerPos(Vector3 currPos)
	{
		// The index falls in 0 to 8. For example, 4 becomes 7 when the first pick is too close.
		int randomArrayLoc = UnityEngine.Random.Range(0,screenInnerV3Array.Length);
		
		if (Vector3.Distance(currPos, screenInnerV3Array[randomArrayLoc]) > minDistToRanSpot)
		{
			return screenInnerV3Array[randomArrayLoc];
		}
		else
		{
			int randomArrayLocTemp = randomArrayLoc + 3;
			
			if (randomArrayLocTemp >= screenInnerV3Array.Length)
			{
				int reducedValue = randomArrayLocTemp - screenInnerV3Array.Length;
				
				//patch if there's a vector outside the box
				if (reducedValue < 0)
				{
					reducedValue = 0;
				}
				else if (reducedValue >= screenInnerV3Array.Length)
				{
					reducedValue = screenInnerV3Array.Length - 1;
				}
				
				return screenInnerV3Array[reducedValue];
			}
			else
			{
				return screenInnerV3Array[randomArrayLocTemp];
			}
		}
	}
		
	private Vector3 ReturnInbetweenV3 (Vector3 firstV3, Vector3 secondV3)
	{	
		float xResult;
		float yResult;
		float zResult;
		
		// Each axis is computed the same way: half of MathHelpers.AbsoluteDelta is added to the
		// smaller coordinate. When that delta is the plain gap, x values 6 and 2 give 2 + 4 × 0.5
		// = 4.
		float xdist = MathHelpers.AbsoluteDelta(firstV3.x, secondV3.x);
		float ydist = MathHelpers.AbsoluteDelta(firstV3.y, secondV3.y);
		float zdist = MathHelpers.AbsoluteDelta(firstV3.z, secondV3.z);
				
		if (firstV3.x < secondV3.x)
		{
			xResult = (firstV3.x + (xdist*.5f));
		}
		else
		{
			xResult = (secondV3.x + (xdist*.5f));
		}
		
		if (firstV3.y < secondV3.y)
		{
			yResult = (firstV3.y + (ydist * .5f));
		}
		else
		{
			yResult = (secondV3.y + (ydist * .5f));
		}
		
		if (firstV3.z < secondV3.z)
		{
			zResult = (firstV3.z + (zdist * .5f));
		}
		else
		{
			zResult = (secondV3.z + (zdist * .5f));
		}
		
		return new Vector3(xResult, yResult, zResult);
	}
	
	/// <summary>
	/// Taps count only while a round is active. The fly speeds up, and the hero and every spawned
	/// small spider run their tap escape.
	/// </summary>
	public void ClickScreen()
	{
		if (levelCurrActive)
		{
			Debug.Log("CLICKED SCREEN");
			
			flyMoodScript.MoodFast();
			heroSpider.SpiderTapScreenEscape();
			
			if (localSaver.numberOfSpiders > 1)
			{
				for (int i=0; i < smallSpiderArray.Length; i++)
				{
					// a slot the staggered spawn has not filled yet holds no spider
					if (smallSpiderArray[i] == null) continue;
					smallSpiderArray[i].SpiderTapScreenEscape();
				}
			}
		}
	}
	
	public void CornerButtonPressed(string nameOfButton, bool itIsPressed)
	{
		// The names must match the corner GameObjects exactly. A press sets the value and checks
		// for an end, while a release only clears the value.
		if (nameOfButton == "CornerButton01")
		{
			if (itIsPressed == true)
			{
				cornerButton01Value = 1;
				CheckForEndScene();
			}
			else
			{
				cornerButton01Value = 0;
			}
		}
		else if (nameOfButton == "CornerButton02")
		{
			if (itIsPressed == true)
			{
				cornerButton02Value = 1;
				CheckForEndScene();
			}
			else
			{
				cornerButton02Value = 0;
			}
		}
		else if (nameOfButton == "CornerButton03")
		{
			if (itIsPressed == true)
			{
				cornerButton03Value = 1;
				CheckForEndScene();
			}
			else
			{
				cornerButton03Value = 0;
			}
		}
		else if (nameOfButton == "CornerButton04")
		{
			if (itIsPressed == true)
			{
				cornerButton04Value = 1;
				CheckForEndScene();
			}
			else
			{
				cornerButton04Value = 0;
			}
		}
		else
		{
			Debug.Log("ERROR!  CornerButton not recognized");
		}
	}
	
	private void CheckForEndScene()
	{
		// For example, holding corners 1 and 3 gives 1+0+1+0 = 2, which meets the default
		// threshold of 2.
		numCornerButtonsPressed = cornerButton01Value + cornerButton02Value + cornerButton03Value + cornerButton04Value;
		
		if (numCornerButtonsPressed >= atLeastThisManyCornersPressed)
		{
			// The sound plays each time the threshold is met, including a third corner pressed
			// during an end. The end guards refuse the repeated end.
			if (localSaver.menuSoundOn)
			{
				cornerButtonClickAudio.Play();
			}
			
			// While the saver still marks the first launch, corners end the first run instead of a
			// normal round.
			if (localSaver.firstTimeLaunching == true)
			{
				EndFirstRun();
			}
			else
			{
				EndScene();
			}
		}
	}
	
	public void FadeLights(Light theLight, float percentFadeOut, float fadeTime, bool fadeInNotOut)
	{
		Color origColor = new Color(1.0f,1.0f,1.0f,1.0f);
		// The white default is always replaced: keyLight takes its own colour, and every other
		// light takes the fill colour.
		if (theLight == keyLight)
		{
			origColor = origKeyLightColor;
		}
		else
		{
			origColor = origFillLightColor;
		}
		
		if (fadeInNotOut == true)
		{
			StartCoroutine(FadeLightsCoroutine(theLight, origColor, percentFadeOut, fadeTime, true));
		}
		else
		{
			StartCoroutine(FadeLightsCoroutine(theLight, origColor, percentFadeOut, fadeTime, false));
		}

	}
	
	IEnumerator FadeLightsCoroutine(Light theLight, Color origColor, float percentFadeOut, float fadeTime, bool fadeInNotOut)
	{
		Color FadeInColor = origColor;
		// The dim colour scales RGB by percentFadeOut and keeps alpha. For example, the key
		// light's 0.9 at 0.5 gives 0.45.
		Color FadeOutColor = new Color((FadeInColor.r * percentFadeOut), (FadeInColor.g * percentFadeOut), (FadeInColor.b*percentFadeOut), FadeInColor.a); 
			
		if (fadeInNotOut == true)
		{
			float originalTime = fadeTime;
			// The ratio is computed before the time is reduced, so the first frame shows the start
			// colour; the lerp factor then climbs from 0 toward 1.
			while (fadeTime >= 0)
			{	
				float ratioTime = fadeTime/ originalTime;				
				fadeTime = fadeTime - Time.deltaTime;
				
				theLight.color = Color.Lerp(FadeOutColor,FadeInColor,1.0f - ratioTime);
				yield return null;
			}
			
			// The final colour is set exactly after the loop, because the last frame's factor can
			// stop short of 1.
			theLight.color = FadeInColor;
		}	
		else
		{
			float originalTime = fadeTime;
			while (fadeTime >= 0)
			{	
				float ratioTime = fadeTime/ originalTime;
		
				fadeTime = fadeTime - Time.deltaTime;
			
				theLight.color = Color.Lerp(FadeInColor,FadeOutColor,1.0f - ratioTime);
								
				yield return null;
			}
			
			theLight.color = FadeOutColor;
			
		}
	}
	
	/// <summary>
	/// Brings the scene in like StartScene, but with the fly ended, the start-timer button off, no
	/// spiders started and the corners blinking. Ending it goes through EndFirstRun while the saver
	/// marks the first launch.
	/// </summary>
	public void FirstRun()
	{
		smallSpiderArray = null;
		smallSpiderObjArray = null;
		arrayAllSpiders = null;

		levelCurrActive = true;
		localHomeManager.isOnHomeScreen = false;
		
		localScreenButton.screenButtonDown = false;
		
		localHomeManager.transform.position = localHomeManager.inactiveV3;
		localHomeManager.homeCamera.enabled = false;
		
		localGravityManager.StopGravityAtEndScene();		//have another call for this after it ends the first run, in case it freaks out
		
		//corner buttons
		cornerButton01.collider.enabled = true;
		cornerButton02.collider.enabled = true;
		cornerButton03.collider.enabled = true;
		cornerButton04.collider.enabled = true;
		
		cornerButton01Value = 0;
		cornerButton02Value = 0;
		cornerButton03Value = 0;
		cornerButton04Value = 0;			
		numCornerButtonsPressed = 0;
		
		//bring scene in
		scene.transform.position = activeV3;
		sceneCamera.enabled = true;
		gameUICamera.gameObject.transform.position = gameUICamActivePos;
		
		flyAliveScript.EndFly();
		
		buttonStartTimer.collider.enabled = false;
		
		keyLight.enabled = true;
		fillLight.enabled = true;
		StartBlinkCorners();
		
		localTK2DHelper.fadeTk2DSprite(blackTransition, localHomeManager.blackTransitionTime*0.5f, false, 0.0f, 1.0f, 0.0f);
		StartCoroutine(WaitThenTurnOffBlackTransition());
	}
	
	private void EndFirstRun()
	{
		// The same flag as EndScene keeps a third corner from ending the first run twice.
		if (currentlyEndingScene == false)
		{
			currentlyEndingScene = true;
			StartCoroutine(EndFirstRun02());
		}
	}
	
	IEnumerator EndFirstRun02()
	{
		blackTransition.renderer.enabled = true;
		// The same half-transition fade to black as EndScene02 hides the teardown below.
		localTK2DHelper.fadeTk2DSprite(blackTransition, localHomeManager.blackTransitionTime*0.5f, true, 0.0f, 1.0f, 0.0f);
		yield return new WaitForSeconds(localHomeManager.blackTransitionTime * 0.5f);
		
		//reset all
		levelCurrActive = false;
		
		//extra init
		localHomeManager.isOnHomeScreen = true;
		localGravityManager.StopGravityAtEndScene();		//kill it near the end here again too
		// Blinking stops after its current cycle, which ends with the corner renderers hidden.
		EndBlinkCorners();
	
		localHomeManager.ResetFadeBgFonts();
	
		scene.transform.position = inactiveV3;
		sceneCamera.enabled = false;
		
		//lights
		keyLight.enabled = false;
		fillLight.enabled = false;
		
		//extra corner reset
		cornerButton01.collider.enabled = false;
		// Here the corner colliders are switched off only after the fade; until then, repeated
		// ends are refused by currentlyEndingScene.
		cornerButton02.collider.enabled = false;
		cornerButton03.collider.enabled = false;
		cornerButton04.collider.enabled = false;
		
		//extra cleanup here
		localGravityManager.ResetSceneColliders();
	
		numCornerButtonsPressed = 0;
		cornerButton01Value = 0;
		cornerButton02Value = 0;
		cornerButton03Value = 0;
		cornerButton04Value = 0;
		
		gameUICamera.gameObject.transform.position = gameUICamInactivePos;
		
		//shows the fonts and sets the bg to home if needbe
		localHomeManager.ActivateHomeAfterFirstRun();
				
		// Home is moved back into view after ActivateHomeAfterFirstRun, and the end flag is
		// cleared last.
		localHomeManager.transform.position = localHomeManager.activeV3;
		localHomeManager.homeCamera.enabled = true;
		currentlyEndingScene = false;
	}
	
	public void StartBlinkCorners()
	{
		
		// The flag is set before the loop starts, because BlinkCornersLoop checks it immediately.
		blinkCorners = true;
		StartCoroutine(BlinkCornersLoop());
		
		UIButton theButton01 = cornerButton01.GetComponent<UIButton>();
		UIButton theButton02 = cornerButton02.GetComponent<UIButton>();
		UIButton theButton03 = cornerButton03.GetComponent<UIButton>();
		UIButton theButton04 = cornerButton04.GetComponent<UIButton>();
		
		Color visibleColor = new Color(1.0f,1.0f,1.0f,1.0f);
		Color invisibleColor = new Color(1.0f,1.0f,1.0f,0.0f);
		
		float totalTime = 8.0f;
		float waitTime = 3.0f;
		
		// Each corner UIButton gets an EZAnimation FadeSprite from transparent to opaque white,
		// with the totalTime of 8 and waitTime of 3 passed as written.
		FadeSprite.Do(theButton01, EZAnimation.ANIM_MODE.To, invisibleColor, visibleColor, EZAnimation.linear, totalTime, waitTime, null, null);
		FadeSprite.Do(theButton02, EZAnimation.ANIM_MODE.To, invisibleColor, visibleColor, EZAnimation.linear, totalTime, waitTime, null, null);
		FadeSprite.Do(theButton03, EZAnimation.ANIM_MODE.To, invisibleColor, visibleColor, EZAnimation.linear, totalTime, waitTime, null, null);
		FadeSprite.Do(theButton04, EZAnimation.ANIM_MODE.To, invisibleColor, visibleColor, EZAnimation.linear, totalTime, waitTime, null, null);
	}
	
	public void EndBlinkCorners()
	{	
		// Only clears the flag; BlinkCornersLoop ends on its own after its current cycle.
		blinkCorners = false;
	}
	
	/// <summary>
	/// One cycle lasts 2 seconds: it waits 1 second, shows all four corners, waits 1 second and
	/// hides them. It then starts a new copy of itself while blinkCorners is still true.
	/// </summary>
	IEnumerator BlinkCornersLoop()
	{
		float blinkTime = 1.0f;
				
		if (blinkCorners == true)
		{	
			yield return new WaitForSeconds(blinkTime);
			
			cornerButton01.renderer.enabled = true;
			cornerButton02.renderer.enabled = true;
			cornerButton03.renderer.enabled = true;
			cornerButton04.renderer.enabled = true;
			
			yield return new WaitForSeconds(blinkTime);
			
			
			cornerButton01.renderer.enabled = false;
			cornerButton02.renderer.enabled = false;
			cornerButton03.renderer.enabled = false;
			cornerButton04.renderer.enabled = false;
		}
		
		if (blinkCorners == true)
		{
			StartCoroutine(BlinkCornersLoop());
		}
		
		yield return null;		
	}
}
