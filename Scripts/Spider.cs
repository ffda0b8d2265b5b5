/*
 * Drives one spider on a 2D play field: it enters from a screen edge, wanders, reacts to taps,
 * collisions and gravity, and is reset between levels. SpiderBrain is the hub; it stops all
 * coroutines, clears state flags, then starts an entry or rolls for a behaviour coroutine, most of
 * which call SpiderBrain again when done. Interrupts such as ClickSpider, TryToEscape,
 * SpiderCollision and ReactToGravity stop everything the same way before starting their own
 * sequence. Movement uses AnimatePosition tweens, and gravity hands the Rigidbody to physics for a
 * random time. lastAction is compared to exact literals, so those texts carry behaviour.
 */
using UnityEngine;
using System.Collections;

public class Spider : MonoBehaviour {
    //script references
    private Saver localSaver;
    public SmallerSpider smallSpiderScript;
    public AlterWalkPitch alterWalkPitch;
    private string actionToDebug;
    private string prevActionToDebug;
    /// <summary>
    /// Written at nearly every step as a trace, but also read as state: JumpAttack,
    /// SpiderCollision, ReactToGravity and ReactToGravity2 compare it to "Reached Pos First Time",
    /// "Jump Attacking", "Flailing" and "Gravity After Jump Attack Flick".
    /// </summary>
    public string lastAction;
    /// <summary>
    /// Index of the last idle animation Idle chose; -1 means none yet, so the first roll (0 to 4)
    /// can never match it.
    /// </summary>
    private int lastIdleAnimPlayed = -1;
	
	public GameObject threeDSpider;
	private GravityManager localGravityManager;
	[System.NonSerialized] public DeviceManager localDeviceManager;
	
	public GameObject spiderParent;
	public Animation spiderAnim;
	public SpiderButton localSpiderbutton;
	public BoxCollider spiderCollider;
    public BoxCollider buttonCollider;
    public AudioSource audioSource_walk;
    public AudioSource audioSource_other;
	public AudioSource audioSource_impact;
	public LevelManager levelManager;
	
    public AudioClip a_hiss01;
    public AudioClip a_hiss02;
    public AudioClip a_suck;

    public AudioClip a_walkfast;
    public AudioClip a_walkslow;
    public AudioClip a_idle;
    public AudioClip a_jumpattack;
    public AudioClip a_jumpattack02;
    public AudioClip a_jumpattack03;
    public AudioClip a_impact01;
    public AudioClip a_impact02;
    public AudioClip a_impact03;
    public AudioClip a_death01;
    public AudioClip a_death02;
    public AudioClip a_death03;
    public AudioClip a_death04;
    public AudioClip a_death05;
    public AudioClip a_death06;

    public AudioClip a_real_jumpattack01;
    public AudioClip a_real_jumpattack02;
    public AudioClip a_real_jumpattack03;
    public AudioClip a_real_jumpattackwalk;
    public AudioClip a_real_walkfast;
    public AudioClip a_real_walkmed;
    public AudioClip a_real_walkslow;

    /// <summary>
    /// Applied to the walk and other sources in SpiderBrain and JumpAttackCoroutine: 1 when the
    /// saver's spiderSoundsScary is on, 0.3 for the other sound set.
    /// </summary>
    private float scaryAudioVolume = 1f;
    private float realAudioVolume = 0.3f;


    public TriggerDetection localTriggerDetection;

    public tk2dSprite[] shadowArray;
    public bool hasShadows = true;
    private Tk2DHelper localTk2DHelper;

    /// <summary>
    /// Time.time of the last jump attack; JumpAttack reads 0 as "never", and ResetSpider sets it
    /// back to 0. With the 3 s interval, an attack at 10 s blocks another until 13 s.
    /// </summary>
    private float timeOfLastJumpAttack;
    private float jumpAttackInterval = 3f;
    /// <summary>
    /// Copied from the LevelManager in InitializeLevel02 and, for a normal spider on iPad, scaled
    /// by 0.6 there; walk speeds set tween durations through MathHelpers.ReturnTime, rotate speeds
    /// feed SlerpRotation.
    /// </summary>
    [System.NonSerialized] public float walkSpeedFast;
    [System.NonSerialized] public float walkSpeedMed;
    [System.NonSerialized] public float walkSpeedSlow;
    [System.NonSerialized] public float rotateSpeedFast;
    [System.NonSerialized] public float rotateSpeedMed;
    [System.NonSerialized] public float rotateSpeedSlow;
    
    [System.NonSerialized]
    public Quaternion startQuaternion;

    /// <summary>
    /// StartSpider overwrites this, and Enter02 waits 0.75 s less than it before the first entry.
    /// </summary>
    [System.NonSerialized] public float timeBeforeEnter = 30f;

    private float currIdleTime;


    [System.NonSerialized]
    public Vector3 spiderColliderSize;
    [System.NonSerialized]
    public Vector3 buttonColliderSize;

    /// <summary>
    /// Applied once to the three walk speeds for a normal spider on iPad.
    /// </summary>
    private float ipad2SizeWalkSpeedAdjust = .6f;

    [System.NonSerialized] public Vector3 spiderSpriteSize = new Vector3(5, 5, 5);
    /// <summary>
    /// Used by the two ReturnEdgeV3 methods: off-screen pushes an edge point outward by 5,
    /// on-screen pulls it inward by 2; WithinColliderWalls also insets the walls by the on-screen
    /// value. On iPad both shrink by 0.6, to 3 and 1.2.
    /// </summary>
    [System.NonSerialized] public float EdgeCushionOffScreen = 5;
    [System.NonSerialized] public float EdgeCushionOnScreen = 2;

    /// <summary>
    /// Ranges for ReturnAnimWalkSpeed, which picks animation playback speed, not movement speed:
    /// fast 1.75 to 4, slow 0.9 to 1.5.
    /// </summary>
    [System.NonSerialized] public float minWalkSpeedFast = 1.75f;
    [System.NonSerialized] public float maxWalkSpeedFast = 4f;

    [System.NonSerialized] public float minWalkSpeedSlow = .9f;
    [System.NonSerialized] public float maxWalkSpeedSlow = 1.5f;

    /// <summary>
    /// Time.time of the last death-sound roll; PlayDeathSound allows at most one roll per 0.5 s.
    /// </summary>
    private float lastTimePlayedDeathSound;

    [System.NonSerialized] public bool spiderButtonToggle;
	/// <summary>
	/// Set together with currGravity while the spider is under gravity or flailing; ActivateGravity
	/// refuses to start while this is on, and ReachedPos and ReachedPosEnum skip SpiderBrain while
	/// gravity is on.
	/// </summary>
	[System.NonSerialized] public bool currDoingShakeLoop;
    [System.NonSerialized] public bool currentlyColliding;
    [System.NonSerialized] public bool isSmallSpider;
    [System.NonSerialized] public bool currDead;
    /// <summary>
    /// Set only at the end of InitializeLevel02; InitializeLevel, SpiderBrain and ResetSpider all
    /// check it.
    /// </summary>
    [System.NonSerialized] public bool firstTimeInitialized;
    /// <summary>
    /// hasFirstTimeEntered marks that the very first entry finished; hasEntered marks that the
    /// spider is on screen and is cleared by ResetSpider and WalkBackwardsOut. Taps, collisions and
    /// gravity are ignored until these are set.
    /// </summary>
    [System.NonSerialized] public bool hasFirstTimeEntered;
    /// <summary>
    /// Set when Enter02 begins its first long wait, so a repeated call before that entry completes
    /// takes the short random wait instead.
    /// </summary>
    private bool thisSpiderStartedEnter;
    [System.NonSerialized] public bool hasEntered;
    private Vector3 startPos01V3;
    [System.NonSerialized] public bool shadowsFadedOut;
    bool putWithinWallsLastTime;

    private Vector3 startV3;
    private Vector3 resetV3;
    public Vector3 smallSpiderResetV3;

    /// <summary>
    /// True during the hero spider's first entry until EndJumpAttack or TryToEscape clears it;
    /// while true SpiderBrain does nothing.
    /// </summary>
    [System.NonSerialized] public bool midEntryAttack;
    AnimationEvent animEvent;

    /// <summary>
    /// Set true whenever this spider's coroutines are stopped; SpiderAnim3D sets it false again, so
    /// it stays true only until the next animation starts.
    /// </summary>
    [System.NonSerialized] public bool ignoreAnimEvents;

    public bool currGravity;

    /// <summary>
    /// The tween currently moving spiderParent, if any. Interrupts clear its CompletedDelegate
    /// before calling Stop, so a stopped tween's ReachedPos callback is detached.
    /// </summary>
    public AnimatePosition ezAnimPos;

    void Start()
    {
        // resetV3 is where ResetSpider returns a normal spider; the small spider's fixed reset
        // point overwrites any inspector value on that public field.
        resetV3 = transform.localPosition;
        smallSpiderResetV3 = new Vector3(5.2f, -21.1f, 10);
  
        // false only initializes; the behaviour loop starts later through StartSpider or
        // SpiderBrain.
        InitializeLevel(false);
    }

    private void InitializeLevel(bool immediatelyRunSpiderBrain)
    {
        // After InitializeLevel02 sets firstTimeInitialized, further calls do nothing.
        if (!firstTimeInitialized)
        {
            // The layer is restored to 9 in ResetSpider, SpiderBrain and the gravity teardowns;
            // ActivateGravity switches to 13 when the spider is outside the walls.
            gameObject.layer = 9;
            // A missing LevelManager leaves levelManager null instead of throwing; Saver,
            // GravityManager and DeviceManager are looked up without such a check.
            levelManager = GameObject.Find("LevelManager") == null ? null : GameObject.Find("LevelManager").GetComponent<LevelManager>();
            localSaver = GameObject.Find("Saver").GetComponent<Saver>();
			localGravityManager = GameObject.Find("GravityManager").GetComponent<GravityManager>();
			localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
			localTk2DHelper = levelManager == null ? null : levelManager.GetComponent<Tk2DHelper>();

            // Retries every second until the LevelManager exists, carrying the same flag through;
            // all lookups are repeated on each try.
            if (levelManager == null)
            {
                Debug.Log("ERROR-- LevelManager not found.  redo our initialization");
                StartCoroutine(RedoInitialization(immediatelyRunSpiderBrain));
            }
            else
            {
                InitializeLevel02(immediatelyRunSpiderBrain);
            }
        }
    }

    private IEnumerator RedoInitialization(bool immediatelyRunSpiderBrain)
    {
        Debug.Log("REDO SPIDER INITIALIZATION");
        yield return new WaitForSeconds(1f);
        InitializeLevel(immediatelyRunSpiderBrain);
    }

    private void InitializeLevel02(bool immediatelyRunSpiderBrain)
    {
        startQuaternion = threeDSpider.transform.localRotation;
        // Physics starts off: collider disabled, trigger detection off, rigidbody kinematic
        // without gravity. ReactToGravity2 and FlailAfterJumpAttack turn these on; ResetSpider and
        // the gravity teardowns turn them off again.
        spiderCollider.enabled = false;
        localTriggerDetection.enabled = false;
        gameObject.rigidbody.isKinematic = true;
        gameObject.rigidbody.useGravity = false;

        //Speeds
        walkSpeedFast = levelManager.walkSpeedFast;
        walkSpeedMed = levelManager.walkSpeedMed;
        walkSpeedSlow = levelManager.walkSpeedSlow;
        rotateSpeedFast = levelManager.rotateSpeedFast;
        rotateSpeedMed = levelManager.rotateSpeedMed;
        rotateSpeedSlow = levelManager.rotateSpeedSlow;
        
        //Colliders
        spiderColliderSize = spiderCollider.size;
        buttonColliderSize = buttonCollider.size;

        currGravity = false;
        currDoingShakeLoop = false;

        // Seven size steps indexed by the saver's spiderSizeIndex in SizeSpiderExpertSettings;
        // index 3 is 1 in both, leaving the device default unchanged. Example: index 0 shrinks the
        // model to 0.4 but grows the colliders by 1.5.
        spiderSizeAdjust = new float[] { .4f, .6f, .75f, 1f, 1.24f, 1.4f, 1.85f};
        colliderSizeAdjust = new float[] { 1.5f, 1.25f, 1.15f, 1f, 1.37f, 1.37f, 1.5f };


        // The small spider keeps its colliders, cushions and speeds on every device.
        if (!isSmallSpider)
        {
            // On iPad the colliders and both edge cushions shrink to 0.6 and the walk speeds drop
            // to 0.6. For example a 2 x 2 x 2 collider becomes 1.2 x 1.2 x 1.2, and a
            // walkSpeedFast of 5 becomes 3.
            if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad)
            {
                float newMult = .6f;
				Vector3 newSpiderSize = new Vector3(spiderSpriteSize.x * newMult, spiderSpriteSize.y * newMult, spiderSpriteSize.z * newMult);				
                Vector3 newSpiderCollider = new Vector3(spiderColliderSize.x * newMult, spiderColliderSize.y * newMult, spiderColliderSize.z * newMult);
                Vector3 newButtonCollider = new Vector3(buttonColliderSize.x * newMult, buttonColliderSize.y * newMult, buttonColliderSize.z * newMult);

                spiderCollider.size = newSpiderCollider;
                buttonCollider.size = newButtonCollider;
                EdgeCushionOffScreen = EdgeCushionOffScreen * newMult;
                EdgeCushionOnScreen = EdgeCushionOnScreen * newMult;
                walkSpeedFast = walkSpeedFast * ipad2SizeWalkSpeedAdjust;
                walkSpeedMed = walkSpeedMed * ipad2SizeWalkSpeedAdjust;
                walkSpeedSlow = walkSpeedSlow * ipad2SizeWalkSpeedAdjust;
            }
            else
            {
                spiderCollider.size = spiderColliderSize;
                buttonCollider.size = buttonColliderSize;
            }
        }

        // These device-adjusted sizes are the base SizeSpiderExpertSettings multiplies, so
        // resizing for a new size index never compounds an earlier resize.
        defaultSpiderSizeOnDevice = threeDSpider.transform.localScale;
        defaultSpiderColliderSizeBasedOnDevice = spiderCollider.size;
        defaultSpiderButtonSizeBasedOnDevice = buttonCollider.size;

        // Set last so the guards in SpiderBrain and ResetSpider pass only once everything above is
        // in place.
        firstTimeInitialized = true;
        // RedoInitialization passes true when SpiderBrain found the spider uninitialized, so the
        // deferred brain call runs now.
        if (immediatelyRunSpiderBrain)
        {
            SpiderBrain();
        }
    }

    /// <summary>
    /// Sets the entry delay Enter02 reads, applies the saved size and starts the behaviour loop;
    /// the size step uses the arrays made in InitializeLevel02, so initialization must have run.
    /// </summary>
    public void StartSpider(float initialDelay)
    {
        timeBeforeEnter = initialDelay;
        SizeSpiderExpertSettings();
        SpiderBrain();
    }
    private float[] spiderSizeAdjust;
    private float[] colliderSizeAdjust;
    private Vector3 defaultSpiderSizeOnDevice;
    private Vector3 defaultSpiderColliderSizeBasedOnDevice;
    private Vector3 defaultSpiderButtonSizeBasedOnDevice;


    private void SizeSpiderExpertSettings()
    {
        // Valid indices are 0 to 6, one per array entry; anything else falls back to 3, which
        // scales by 1.
        int i = localSaver.spiderSizeIndex;

        if (i < 0 || i > 6)
        {
            Debug.Log("ERROR!  SIZE INDEX FOR SPIDER INVALID! set to default");
            i = 3;
        }


        //lock back to original size
        
     
        Vector3 newSpiderSize = MathHelpers.ReturnMultipliedV3(defaultSpiderSizeOnDevice, spiderSizeAdjust[i], spiderSizeAdjust[i], spiderSizeAdjust[i]);
        // The model scale uses spiderSizeAdjust while both colliders use colliderSizeAdjust, so
        // index 6 grows the model by 1.85 and the colliders by 1.5.
        Vector3 newButtonCollider = MathHelpers.ReturnMultipliedV3(defaultSpiderButtonSizeBasedOnDevice, colliderSizeAdjust[i], colliderSizeAdjust[i], colliderSizeAdjust[i]);
        Vector3 newSpiderCollider = MathHelpers.ReturnMultipliedV3(defaultSpiderColliderSizeBasedOnDevice, colliderSizeAdjust[i], colliderSizeAdjust[i], colliderSizeAdjust[i]);
        threeDSpider.transform.localScale = newSpiderSize;
		buttonCollider.size = newButtonCollider;		
        spiderCollider.size = newSpiderCollider;		
    }

    /// <summary>
    /// Returns the spider to its pre-entry state for a new level. Before initialization it retries
    /// every 0.25 s until firstTimeInitialized is set.
    /// </summary>
    public void ResetSpider()
    {
        lastAction = "ResetSpider";	
		if (!firstTimeInitialized)
        {
            StartCoroutine(WaitThenTryResetAgain());			
        }
        else
        {
			audioSource_walk.Stop();
			audioSource_other.Stop();
			
			currGravity = false;
			currDoingShakeLoop = false;
			// Gravity is turned off both in the shared GravityManager and on this rigidbody, with
			// the collider back to a disabled trigger.
			localGravityManager.spiderGravityActive = false;
            StopCoroutine("ApplyGravityForceLoop");
			gameObject.rigidbody.useGravity = false;
            gameObject.rigidbody.isKinematic = true;
			spiderCollider.isTrigger = true;
			spiderCollider.enabled = false;
            putWithinWallsLastTime = false;
            gameObject.layer = 9;			
			
			// Started before StopAllCoroutines; the still pose is an animation, not a coroutine,
			// so the stop does not cancel it.
			SpiderAnim3D("still01", ReturnAnimWalkSpeed(true), false);
			
            // lastAction is updated between steps, so after a failure its value shows how far the
            // reset got.
            lastAction = "stop all coroutines 05";
			// Ends any running behaviour, entry wait or gravity force loop on this spider and any
			// coroutine on its button.
			StopAllCoroutines();
			localSpiderbutton.StopAllCoroutines();
            ignoreAnimEvents = true;
			audioSource_walk.Stop();
            // 0 lets the first jump attack of the next level pass JumpAttack's cooldown check at
            // once.
            timeOfLastJumpAttack = 0;

            lastAction = "Reset01";

            localTriggerDetection.enabled = false;

            lastAction = "Reset02";
			hasEntered = false;
			hasFirstTimeEntered = false;
            thisSpiderStartedEnter = false;
			midEntryAttack = false;
			currDead = false;
            currentlyColliding = false;
            spiderButtonToggle = false;

            lastAction = "Reset03";
			localSpiderbutton.isBeingDragged = false;
			localSpiderbutton.isBeingFlicked = false;

            // Unlike the other interrupts, the reset also drops the tween reference, so later code
            // sees no active tween.
            if (ezAnimPos != null)
            {
                ezAnimPos.CompletedDelegate = null;
                ezAnimPos.Stop();
                ezAnimPos = null;
            }

            lastAction = "Reset04";
			
            alterWalkPitch.StopAlterWalkPitch();

            // A normal spider goes back to where it stood at Start; the small spider goes to its
            // fixed reset point.
            if (!isSmallSpider)
            {
			    transform.localPosition = resetV3;
            }
            else
            {
                transform.localPosition = smallSpiderResetV3;
                Debug.Log("JUST POSITIONED OUT OF WAY TO RESETV3 of " + resetV3 + " and our current localposition is " + transform.localPosition);
            }

			// The button is re-initialized last, after the spider's flags and position hold their
			// reset values.
			localSpiderbutton.InitializeSpiderButtonForLevel();
            lastAction = "Spider was reset";
        }
    }

    private IEnumerator WaitThenTryResetAgain()
    {
        yield return new WaitForSeconds(.25f);
        ResetSpider();
    }

    /// <summary>
    /// Chooses and starts the next behaviour. It does nothing while the level is inactive or the
    /// hero entry is running, and before initialization it schedules a retry that runs the brain
    /// once initialized.
    /// </summary>
    public void SpiderBrain()
    {
        if (!firstTimeInitialized)
        {
            Debug.Log("Redo Initialization");
            StartCoroutine(RedoInitialization(true));
        }
        else if (levelManager.levelCurrActive)
        {
            lastAction = "In SpiderBrain";

            if (midEntryAttack)
            {
                //cancel current SpiderBrain routine
            }
            else
            {
                // Each call starts clean: layer, dead, shake and gravity flags are cleared before
                // choosing.
                gameObject.layer = 9;
                currDead = false;
                currDoingShakeLoop = false;
                currGravity = false;

                // PlayDeathSound leaves a random volume and pitch on audioSource_other; this
                // restores volume for the active sound set and pitch to 1.
                if (localSaver.spiderSoundsScary)
                {
                    audioSource_other.volume = scaryAudioVolume;
                    audioSource_walk.volume = scaryAudioVolume;
                }
                else
                {
                    audioSource_other.volume = realAudioVolume;
                    audioSource_walk.volume = realAudioVolume;
                }

                audioSource_walk.pitch = 1;
                audioSource_other.pitch = 1;
                // Shadows faded out elsewhere fade back in over 0.25 s.
                if (shadowsFadedOut)
                {
                    FadeShadows(.25f, true);
                }
                // The tween is stopped with its callback detached, but the reference is kept,
                // unlike ResetSpider.
                if (ezAnimPos != null)
                {
                    ezAnimPos.CompletedDelegate = null;
                    ezAnimPos.Stop();
                }
                lastAction = "stop all coroutines 06";
                // Stopping everything before starting the next coroutine keeps only one behaviour
                // running. When a behaviour coroutine calls SpiderBrain at its end, this also
                // stops that caller.
                StopAllCoroutines();
                localSpiderbutton.StopAllCoroutines();
                ignoreAnimEvents = true;
                localSpiderbutton.UnRotateSpider(1);
                // Not yet on screen: the small spider always enters, the hero spider only when the
                // saver's startTimerAfterPress is off; otherwise nothing starts here.
                if (!hasEntered)
                {
                    lastAction = "SpiderBrain tells us to Enter since !hasEntered";

                    if (!localSaver.startTimerAfterPress && !isSmallSpider)
                    {
                        Enter();
                    }
                    if (isSmallSpider)
                    {
                        Enter();
                    }
                }
                else if (!currGravity) //hasEntered && !currGravity
                {
                    // No new behaviour is chosen while the button is dragged or spiderButtonToggle
                    // is set.
                    if (!localSpiderbutton.isBeingDragged && !spiderButtonToggle)
                    {
                        // The int Random.Range excludes its upper bound, giving 0 to 44: 0-9 walk
                        // (10 in 45), 10-13 walk backwards (4), 14-27 turn in place (14), 28-44
                        // idle (17).
                        int chuckLuck = Random.Range(0, 45);

                        lastAction = "SpiderBrain rolled a " + chuckLuck;

                        if (chuckLuck >= 0 && chuckLuck <= 9)
                        {
                            StartCoroutine(WalkToRanSpot());
                        }
                        else if (chuckLuck > 9 && chuckLuck <= 13)
                        {
                            StartCoroutine(WalkToRanBackwards());
                        }
                        else if (chuckLuck > 13 && chuckLuck <= 27)
                        {
                            StartCoroutine(RotateToRanSpot());
                        }
                        else
                        {
                            Idle();
                        }
                    }
                    else
                    {
                        lastAction = "Skipping Spider Brain Dice Roll since beingDragged";
                    }
                }
                else
                {
                    lastAction = "Skipping Spider Brain Dice Roll since currGravity";
                }
            }
        }
        else
        {
            lastAction = "Skipping Spider Brain since Level is not currently Active";
        }
    }

    /// <summary>
    /// A tap on the spider after its first entry, unless it is already dead or the screen button is
    /// held: it marks itself dead, rolls a 40% death sound and goes straight to JumpAttack. The
    /// flail that follows checks currDead and ends in TryToEscape.
    /// </summary>
    public void ClickSpider()
    {
        Debug.Log("SPIDER CLICK");
        lastAction = "Clicked Spider";
		
        if (!currDead && !levelManager.localScreenButton.screenButtonDown && hasFirstTimeEntered)
        {
            currDead = true;
            audioSource_walk.Stop();
            audioSource_walk.loop = false;
            PlayDeathSound(.4f);
            SpiderAnim3D("still01", ReturnAnimWalkSpeed(true), false);
            if (ezAnimPos != null)
            {
                ezAnimPos.CompletedDelegate = null;
                ezAnimPos.Stop();
            }

            lastAction = "stop all coroutines 07";
            StopAllCoroutines();
            localSpiderbutton.StopAllCoroutines();
            ignoreAnimEvents = true;
            
            // Coroutines are stopped first, so JumpAttack starts its walk or jump with nothing
            // else running.
            JumpAttack();
        }
    }

	/// <summary>
	/// Enter02 checks the same level state again after its wait.
	/// </summary>
	public void Enter() {
		if (levelManager.levelCurrActive && !levelManager.currentlyEndingScene)
		{
		    StartCoroutine(Enter02());
		}
	}
	
    private IEnumerator Enter02()
    {
		// First entry waits timeBeforeEnter minus 0.75 s, counted in frame time. A delay of 30
		// gives 29.25 s; a delay of 0.5 gives a negative value, replaced by 0.2 s.
		if (!hasFirstTimeEntered && !thisSpiderStartedEnter) {
			
            thisSpiderStartedEnter = true;
            lastAction = "FirstTimeEnter";
            alterWalkPitch.StartAlterWalkPitch();
			
        	float timeToWait = timeBeforeEnter - .75f;
        	if (timeToWait < 0)
				timeToWait = .2f;

            lastAction = "FirstTimeEnter02";
            float t = 0;
			while(t < timeToWait) {
				t += Time.deltaTime;
				yield return null;
			}		
		} 
		else if (!hasEntered) {
			lastAction = "normal enter";
			float ranWait = Random.Range(1.0f, 2.0f);
			yield return new WaitForSeconds(ranWait);
 		}
		
		// Rechecked because the level may have ended during the wait.
		if (levelManager.levelCurrActive && !levelManager.currentlyEndingScene)
		{				
			// Starts just beyond a random edge, pushed off screen by the off-screen cushion, then
			// walks inward.
			startV3 = ReturnEdgeV3WithOffScreenCushion(levelManager.ReturnRanEdgePos(transform.position));
			transform.localPosition = startV3;
			lastAction = "FirstTimeEnter03";
            // The small spider walks to a random edge point pulled just inside the screen;
            // ReachedPosEnum then marks it entered and restarts the brain after the walk time.
            if (isSmallSpider)
            {
               
                //if small spider, walk a random spot slowly or fast
                Vector3 targetV3 = ReturnEdgeV3WithOnScreenCushion(levelManager.ReturnRanEdgePos(transform.position));
                lastAction = "Entering about to walk to " + targetV3;
                // 4 to 10: 7-10 (4 in 7) walks fast; 4-6 (3 in 7) uses the medium speed plus 2
                // with the slow walk animation.
                int speedRan = Random.Range(4, 11);
                float walkSpeed;
                float rotateSpeed;
                if (speedRan >= 7)
                {
                    if (localSaver.spiderSoundsScary)
                    {
                        audioSource_walk.clip = a_walkfast;
                    }
                    else
                    {
                        audioSource_walk.clip = a_real_walkfast;
                    }
                    
                    walkSpeed = walkSpeedFast;
                    SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);
                    rotateSpeed = rotateSpeedFast;
                }
                else if (speedRan > 3 && speedRan <= 6)
                {
                    if (localSaver.spiderSoundsScary)
                    {
                        audioSource_walk.clip = a_walkslow;
                    }
                    else
                    {
                        audioSource_walk.clip = a_real_walkmed;
                    }
                    walkSpeed = walkSpeedMed + 2;
                    SpiderAnim3D("walk", ReturnAnimWalkSpeed(true), false);
                    rotateSpeed = rotateSpeedSlow;
                }
                else
                {
                    if (localSaver.spiderSoundsScary)
                    {
                        audioSource_walk.clip = a_walkslow;
                    }
                    else
                    {
                        audioSource_walk.clip = a_real_walkmed;
                    }
                    walkSpeed = walkSpeedSlow;
                    SpiderAnim3D("walk", ReturnAnimWalkSpeed(true), false);
                    rotateSpeed = rotateSpeedMed;
                }
                audioSource_walk.loop = true;
                audioSource_walk.Play();

                float distanceToTarget = Vector3.Distance(transform.position, targetV3);
                float timeOfMove = MathHelpers.ReturnTime(distanceToTarget, walkSpeed);
                // The turn finishes before the tween starts; turning does not move the spider, so
                // the time computed above still holds.
                yield return StartCoroutine(RotateTowards(targetV3, rotateSpeed));

                lastAction = "small spider has turned to enter target, about to walk";
                ezAnimPos = AnimatePosition.Do(spiderParent, EZAnimation.ANIM_MODE.To, targetV3, new EZAnimation.Interpolator(EZAnimation.linear), timeOfMove, 0,
                    null, null);
                lastAction = "animate position for enter was called. time of Move: " + timeOfMove + " targetv3 is " + targetV3;
                // Completion is detected by a timer of the same length instead of a tween
                // callback.
                StartCoroutine(ReachedPosEnum(timeOfMove));

            }

            else if (!levelManager.heroSpiderEntryStarted)
            {
                // Only the first normal spider to reach here makes the hero entry, since the flag
                // lives on the shared LevelManager. midEntryAttack then blocks SpiderBrain until
                // the jump attack ends.
                levelManager.heroSpiderEntryStarted = true;				
                midEntryAttack = true;
                Debug.Log("HERO SPIDER ENTERING");

                // Input switches from the start-timer button to the screen button once the hero
                // spider enters.
                levelManager.localScreenButton.collider.enabled = true;
                levelManager.buttonStartTimer.collider.enabled = false;
                float walkSpeed = walkSpeedFast;
                SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);

				float speedInitialRotation = 500;
                // Not yielded: the fast turn runs while the walk to the middle already starts.
                StartCoroutine(RotateTowards(levelManager.middleScreenV3, speedInitialRotation));

                float distanceToTarget = Vector3.Distance(transform.position, levelManager.middleScreenV3);
                float timeOfMove = MathHelpers.ReturnTime(distanceToTarget, walkSpeed);
				localGravityManager.StartGravityForSpider();

                // On the first entry no completion callback is attached; the timed wait below
                // triggers the jump attack instead. Later entries resume the brain through
                // ReachedPos.
                if (!hasFirstTimeEntered)
                {
                   AnimatePosition.Do(spiderParent, EZAnimation.ANIM_MODE.To, levelManager.middleScreenV3, new EZAnimation.Interpolator(EZAnimation.linear), timeOfMove, 0,
                        null, null);
                   AnimatePosition.Do(spiderParent, EZAnimation.ANIM_MODE.To, levelManager.middleScreenV3, new EZAnimation.Interpolator(EZAnimation.linear), timeOfMove, 0,
                        null, null);
                }
                else
                {
                    ezAnimPos = AnimatePosition.Do(spiderParent, EZAnimation.ANIM_MODE.To, levelManager.middleScreenV3, new EZAnimation.Interpolator(EZAnimation.linear), timeOfMove, 0,
                        null, ReachedPos);
                }
				levelManager.flyAliveScript.FlyExit();
				
				// The fast walk sound starts half a second after the move begins.
				yield return new WaitForSeconds(.5f);

				if (localSaver.spiderSoundsScary)
				{
					audioSource_walk.clip = a_walkfast;
				}
				else
				{
					audioSource_walk.clip = a_real_walkfast;
				}
				audioSource_walk.loop = true;
				audioSource_walk.Play();

				// The 0.5 s already waited is subtracted, so the attack comes about 0.01 s after
				// the walk ends. Example: a 2 s walk gives 1.51 s here; a walk under 0.49 s would
				// give zero or less and is clamped to 0.02 s.
				float timeBeforeAttack = timeOfMove + .01f - .5f;
				if (timeBeforeAttack <= 0)
				{
					timeBeforeAttack = .02f;
				}

                if (!hasFirstTimeEntered)
                {
                    yield return new WaitForSeconds(timeBeforeAttack);
                    ReachedPosFirstTime();	//only involves jump attack, which should start soon, faster spider						
                }
				
            }
		}
	}
    /// <summary>
    /// Plays one of five idle animations with the idle or slow walk sound. It neither starts a
    /// coroutine nor calls SpiderBrain itself.
    /// </summary>
    private void Idle()
    {
        lastAction = "Idle";

        if (localSaver.spiderSoundsScary)
        {
            audioSource_walk.clip = a_idle;
        }
        else
        {
            audioSource_walk.clip = a_real_walkslow;
        }
		audioSource_walk.Play();
		
        int numAnims = 5;
        int animNum = Random.Range(0, numAnims);

        // A repeat of the previous choice steps to the next index, wrapping 4 to 0, so two Idle
        // calls in a row never show the same animation.
        if (animNum == lastIdleAnimPlayed) //compare to see if same last animNum played
        {
            if (animNum + 1 == numAnims)
            {
                animNum = 0;
            }
            else
            {
                animNum++;
            }
        }

        lastIdleAnimPlayed = animNum;

        if (animNum == 0)
        {
            SpiderAnim3D("idle01", ReturnAnimWalkSpeed(true), false);
        }
        else if (animNum == 1)
        {
            SpiderAnim3D("idle02", ReturnAnimWalkSpeed(true), false);
        }
        else if (animNum == 2)
        {
            SpiderAnim3D("idle03", ReturnAnimWalkSpeed(true), false);
        }
        else if (animNum == 3)
        {
            SpiderAnim3D("defense", ReturnAnimWalkSpeed(true), false);
        }
        else
        {
            SpiderAnim3D("checkahead", ReturnAnimWalkSpeed(true), false);
        }
        
    }

    /// <summary>
    /// Plays the attack animation, stops the walk loop and after 0.25 s plays one of two hisses,
    /// only with the scary sound set.
    /// </summary>
    private IEnumerator Attack()
    {
         lastAction = "Attack";
        localSpiderbutton.UnRotateSpider(1);

        SpiderAnim3D("attack", ReturnAnimWalkSpeed(true), false);

        audioSource_walk.loop = false;
        yield return new WaitForSeconds(.25f);
		
		if (localSaver.spiderSoundsScary)
		{			
			int j = Random.Range(0, 2);

			if (j == 0)
				audioSource_other.clip = a_hiss01;
			else
				audioSource_other.clip = a_hiss02;
			audioSource_other.Play();
		}
    }

    /// <summary>
    /// Marks the spider dead and hands over to ActivateGravity; if ActivateGravity declines, for
    /// example before the spider has entered, only the flags change.
    /// </summary>
    private IEnumerator Death()
    {
        lastAction = "Death";
        currDead = true;
        currentlyColliding = false;
        ActivateGravity();
		yield return null;
    }

    /// <summary>
    /// Turns its back to a random off-screen edge point and walks there with the walk animation
    /// reversed. hasEntered is cleared once the turn ends, and ReachedPos runs when the tween
    /// completes.
    /// </summary>
    private IEnumerator WalkBackwardsOut()
    {
        lastAction = "Walk Backwards Out";
        
        float totalTimeWalkOutBeforeLoop = 5;

        float walkSpeed = walkSpeedSlow;
        Vector3 targetV3 = ReturnEdgeV3WithOffScreenCushion(levelManager.ReturnRanEdgePos(transform.position));
        float distanceToTarget = Vector3.Distance(transform.position, targetV3);
        float timeOfMove = MathHelpers.ReturnTime(distanceToTarget, walkSpeed);
        
        SpiderAnim3D("walk", ReturnAnimWalkSpeed(true), true);
		audioSource_walk.loop = true;
		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkslow;
		}
		else
		{
			audioSource_walk.clip = a_real_walkmed;
		}
		audioSource_walk.Play();

		yield return StartCoroutine(RotateAwayFrom(targetV3, rotateSpeedMed));
		hasEntered = false;
		
        ezAnimPos = AnimatePosition.Do(spiderParent, EZAnimation.ANIM_MODE.To, targetV3, new EZAnimation.Interpolator(EZAnimation.linear), timeOfMove, 1,
            null, ReachedPos);
        
        yield return null;
    }

    /// <summary>
    /// Walks to a cushioned edge point or an inner point with equal chance, pauses 0.1 to 2 s, then
    /// calls SpiderBrain for the next choice.
    /// </summary>
    private IEnumerator WalkToRanSpot()
    {
		lastAction = "Walk To RanSpot";
        localSpiderbutton.UnRotateSpider(1);
		
        Vector3 targetV3;
        if (MathHelpers.CoinFlip())
        {
            targetV3 =ReturnEdgeV3WithOnScreenCushion(levelManager.ReturnRanEdgePos(transform.position));
        }
        else
        {
            targetV3 = levelManager.ReturnRanInnerPos(transform.position);
        }
        // 1 to 10: 1-2 fast (20%), 3-6 medium (40%), 7-10 slow (40%).
        int speedRan = Random.Range(1, 11);
        float walkSpeed;
        float rotateSpeed;
        if (speedRan <= 2)
        {
			if (localSaver.spiderSoundsScary)
			{
            	audioSource_walk.clip = a_walkfast;
			}
			else
			{
				audioSource_walk.clip = a_real_walkfast;
			}
            walkSpeed = walkSpeedFast;
            SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);
            rotateSpeed = rotateSpeedFast;
        }
        else if (speedRan > 2 && speedRan <= 6)
        {
			if (localSaver.spiderSoundsScary)
			{
            	audioSource_walk.clip = a_walkslow;
			}
			else
			{
				audioSource_walk.clip = a_real_walkmed;
			}
            walkSpeed = walkSpeedMed;
            SpiderAnim3D("walk", ReturnAnimWalkSpeed(true), false);
            rotateSpeed = rotateSpeedMed;
        }
        else
        {
			if (localSaver.spiderSoundsScary)
			{
            	audioSource_walk.clip = a_walkslow;
			}
			else
			{
				audioSource_walk.clip = a_real_walkmed;
			}
            walkSpeed = walkSpeedSlow;
            SpiderAnim3D("walk", ReturnAnimWalkSpeed(true), false);
            rotateSpeed = rotateSpeedSlow;
        }
        audioSource_walk.loop = true;
        audioSource_walk.Play();

        float distanceToTarget = Vector3.Distance(transform.position, targetV3);
        float timeOfMove = MathHelpers.ReturnTime(distanceToTarget, walkSpeed);
        yield return StartCoroutine(RotateTowards(targetV3, rotateSpeed));
        ezAnimPos = AnimatePosition.Do(spiderParent, EZAnimation.ANIM_MODE.To, targetV3, new EZAnimation.Interpolator(EZAnimation.linear), timeOfMove, 0,
            null, null);

        // Waits out the tween's duration, since the tween has no completion callback.
        yield return new WaitForSeconds(timeOfMove);

        SpiderAnim3D("still01", ReturnAnimWalkSpeed(true), false);
        audioSource_walk.Stop();
        float ranPause = Random.Range(.1f, 2f);
        yield return new WaitForSeconds(ranPause);
        SpiderBrain();
    }

    /// <summary>
    /// Same choice of target and speed as WalkToRanSpot, with the medium and slow turn speeds
    /// swapped, but the animation runs reversed and the spider turns its back to the target, so it
    /// walks there backwards.
    /// </summary>
    private IEnumerator WalkToRanBackwards()
    {
		lastAction = "Walk to Ran Backwards";
        localSpiderbutton.UnRotateSpider(1);
		
        Vector3 targetV3;
        if (MathHelpers.CoinFlip())
        {
            targetV3 = ReturnEdgeV3WithOnScreenCushion(levelManager.ReturnRanEdgePos(transform.position));
        }
        else
        {
            targetV3 = levelManager.ReturnRanInnerPos(transform.position);
        }
        int speedRan = Random.Range(1, 11);
        float walkSpeed;
        float rotateSpeed;
        if (speedRan <= 2)
        {
			if (localSaver.spiderSoundsScary)
			{
            	audioSource_walk.clip = a_walkfast;
			}
			else
			{
				audioSource_walk.clip = a_real_walkfast;
			}
            walkSpeed = walkSpeedFast;
            SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), true);
            rotateSpeed = rotateSpeedFast;
        }
        else if (speedRan > 2 && speedRan <= 6)
        {
			if (localSaver.spiderSoundsScary)
			{
            	audioSource_walk.clip = a_walkslow;
			}
			else
			{
				audioSource_walk.clip = a_real_walkmed;
			}
            walkSpeed = walkSpeedMed;
            SpiderAnim3D("walk", ReturnAnimWalkSpeed(true), true);
            rotateSpeed = rotateSpeedSlow;
        }
        else
        {
			if (localSaver.spiderSoundsScary)
			{
            	audioSource_walk.clip = a_walkslow;
			}
			else
			{
				audioSource_walk.clip = a_real_walkmed;
			}
            walkSpeed = walkSpeedSlow;
            SpiderAnim3D("walk", ReturnAnimWalkSpeed(true), true);
            rotateSpeed = rotateSpeedMed;
        }
        audioSource_walk.loop = true;
        audioSource_walk.Play();

        float distanceToTarget = Vector3.Distance(transform.position, targetV3);
        float timeOfMove = MathHelpers.ReturnTime(distanceToTarget, walkSpeed);

        yield return StartCoroutine(RotateAwayFrom(targetV3, rotateSpeed));
        ezAnimPos = AnimatePosition.Do(spiderParent, EZAnimation.ANIM_MODE.To, targetV3, new EZAnimation.Interpolator(EZAnimation.linear), timeOfMove, 0,
            null, null);
        yield return new WaitForSeconds(timeOfMove);

        SpiderAnim3D("still01", ReturnAnimWalkSpeed(true), false);
        audioSource_walk.Stop();
        float ranPause = Random.Range(.1f, 2f);
        yield return new WaitForSeconds(ranPause);
        SpiderBrain();

    }

    /// <summary>
    /// Turns in place toward an off-screen edge point with the walk animation and sound, then
    /// pauses up to 1 s and calls SpiderBrain.
    /// </summary>
    private IEnumerator RotateToRanSpot()
    {
		lastAction = "Rotate to Ran Spot";
        localSpiderbutton.UnRotateSpider(1);
		
        Vector3 targetV3 = ReturnEdgeV3WithOffScreenCushion(levelManager.ReturnRanEdgePos(transform.position));

        float walkSpeed;
        if (MathHelpers.CoinFlip())
        {
            walkSpeed = walkSpeedMed;
        }
        else
        {
            walkSpeed = walkSpeedSlow;
        }


        SpiderAnim3D("walk", ReturnAnimWalkSpeed(true), false);
        audioSource_walk.loop = true;
		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkslow;
		}
		else
		{
			audioSource_walk.clip = a_real_walkmed;
		}
        audioSource_walk.Play();

        float rotateSpeed;
        if (MathHelpers.CoinFlip())
        {
            rotateSpeed = rotateSpeedSlow;
        }
        else
        {
            rotateSpeed = rotateSpeedMed;
        }

        yield return StartCoroutine(RotateTowards(targetV3, rotateSpeed));
        audioSource_walk.Stop();
        SpiderAnim3D("still01", ReturnAnimWalkSpeed(true), false);
        float ranPause = Random.Range(0f, 1f);
        yield return new WaitForSeconds(ranPause);
        SpiderBrain();
    }

    /// <summary>
    /// A tap on the screen makes the spider flee only while it is alive, on screen and not under
    /// gravity.
    /// </summary>
    public void SpiderTapScreenEscape()
    {
        if ((!currDead && hasFirstTimeEntered && hasEntered) && !currGravity)
        {
            lastAction = "Tap Screen Escape";
            TryToEscape();
        }
    }

    /// <summary>
    /// Cancels the current behaviour and the hero entry block, then starts the escape run. Skipped
    /// under gravity or before the first entry.
    /// </summary>
    public void TryToEscape()
    {
        
        if (!currGravity && hasFirstTimeEntered)
        {
            lastAction = "Try To Escape";
            midEntryAttack = false;
			
            audioSource_walk.Stop();
            audioSource_walk.loop = false;
            SpiderAnim3D("still01", ReturnAnimWalkSpeed(true), false);
            if (ezAnimPos != null)
            {
                ezAnimPos.CompletedDelegate = null;
                ezAnimPos.Stop();
            }

            lastAction = "stop all coroutines 01";
            // The escape starts after StopAllCoroutines; in the reverse order it would be stopped
            // too.
            StopAllCoroutines();
            localSpiderbutton.StopAllCoroutines();
            ignoreAnimEvents = true;
           
		    StartCoroutine(TryToEscape02());
        }
        else
        {
            lastAction = "skipping try to escape because gravity on";
        }
    }

    /// <summary>
    /// Runs 4 to 11 fast legs between the level's screen edge points, then returns to SpiderBrain.
    /// </summary>
    private IEnumerator TryToEscape02()
    {
        lastAction = "TryToEscape02";
        localSpiderbutton.UnRotateSpider(1);
		
		float walkSpeed = walkSpeedFast;
		SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);
		audioSource_walk.loop = true;
		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkfast;
		}
		else
		{
			audioSource_walk.clip = a_real_walkfast;
		}
		audioSource_walk.Play();
		
		int loopTimes = Random.Range(4, 12);
		// Index into screenEdgeV3Array; each leg moves it at random or to a neighbour with
		// wraparound.
		int currEdgeNum = Random.Range(0, levelManager.screenEdgeV3Array.Length);

		
		for (int i = 0; i < loopTimes; i++) {
			StopCoroutine("SlerpRotation"); //in case this is repeated, kill existing rotation		
			// 0 to 12: 0-2 (3 in 13) stops to hiss at the current edge; 3-8 (6) picks any edge;
			// 9-10 (2) the previous edge; 11-12 (2) the next edge.
			int chuckLuck = Random.Range(0, 13);
			if (chuckLuck >= 0 && chuckLuck < 3) { 
				// Turns away from the edge, attacks and hisses, turns back and waits 2.75 s; the
				// spider does not move in this branch.
				yield return StartCoroutine(RotateAwayFrom(ReturnEdgeV3WithOffScreenCushion(levelManager.screenEdgeV3Array[currEdgeNum]), rotateSpeedFast));
				yield return new WaitForSeconds(.5f);	
				SpiderAnim3D("attack", ReturnAnimWalkSpeed(true), false);
				audioSource_walk.Stop();
		        audioSource_walk.loop = false;
				yield return new WaitForSeconds(.25f);
				if (localSaver.spiderSoundsScary)
				{
					int j = Random.Range(0, 2);
					if (j == 0)
					{					
						audioSource_other.clip = a_hiss01;
					}
					else
					{					
						audioSource_other.clip = a_hiss02;
					}
				audioSource_other.Play();
				}
				yield return new WaitForSeconds(1.4f);	
				SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);
				audioSource_walk.loop = true;
				if (localSaver.spiderSoundsScary)
				{
					audioSource_walk.clip = a_walkfast;
				}
				else
				{
					audioSource_walk.clip = a_real_walkfast;
				}
				audioSource_walk.Play();
				StopCoroutine("SlerpRotation"); //in case this is repeated, kill existing rotation
				yield return StartCoroutine(RotateTowards(ReturnEdgeV3WithOffScreenCushion(levelManager.screenEdgeV3Array[currEdgeNum]), rotateSpeedFast));
				yield return new WaitForSeconds(2.75f);	
			}
			else
			{
				if (chuckLuck >= 3 && chuckLuck <= 8) {
					currEdgeNum = Random.Range(0, levelManager.screenEdgeV3Array.Length);
				} 
				else if (chuckLuck > 8 && chuckLuck <= 10) {				
					// Wraps around: with four edge points, the previous of index 0 is 3.
					if (currEdgeNum - 1 < 0)
						currEdgeNum = levelManager.screenEdgeV3Array.Length - 1;
					else
						currEdgeNum -= 1;
				} 
				else if (chuckLuck > 10) {
					// Wraps the other way: with four edge points, the next of index 3 is 0.
					if (currEdgeNum + 1 >= levelManager.screenEdgeV3Array.Length)
						currEdgeNum = 0;
					else
						currEdgeNum += 1;		
				}
				
				StopCoroutine("SlerpRotation"); //in case this is repeated, kill existing rotation						
				// Walks to the edge point pulled inside by the on-screen cushion but faces the
				// point pushed outside, so it looks off screen while stopping short of the border.
				Vector3 targetV3 = ReturnEdgeV3WithOnScreenCushion(levelManager.screenEdgeV3Array[currEdgeNum]);
	            Vector3 targetLookV3 = ReturnEdgeV3WithOffScreenCushion(levelManager.screenEdgeV3Array[currEdgeNum]);
				float distanceToTarget = Vector3.Distance(transform.position, targetV3);
				float timeOfMove = MathHelpers.ReturnTime(distanceToTarget, walkSpeed);
				yield return StartCoroutine(RotateTowards(targetLookV3, rotateSpeedFast));
				ezAnimPos = AnimatePosition.Do(spiderParent, EZAnimation.ANIM_MODE.To, targetV3, new EZAnimation.Interpolator(EZAnimation.linear), timeOfMove, 0,
					null, null);
				yield return new WaitForSeconds(timeOfMove);
			}
		}
		
		SpiderBrain();

    }

    /// <summary>
    /// Called only after the hero's first entry walk. The lastAction it sets is what JumpAttack
    /// reads to jump without walking to the middle.
    /// </summary>
    void ReachedPosFirstTime()
    {
        lastAction = "Reached Pos First Time";
        hasFirstTimeEntered = true;
        hasEntered = true;
		JumpAttack();
    }

    /// <summary>
    /// Jumps at most once per 3 s; inside the cooldown the spider escapes instead. Example: after
    /// an attack at 10 s, a call at 12.5 s runs TryToEscape and one at 13 s jumps.
    /// </summary>
    private void JumpAttack()
    {
        if (Time.time - timeOfLastJumpAttack >= jumpAttackInterval || timeOfLastJumpAttack == 0)
        {
            timeOfLastJumpAttack = Time.time;
            if (lastAction == "Reached Pos First Time")
            {
                JumpAttack02(); //if first time, we are already in middle of screen, so just jump
            }
            else if (transform.position == levelManager.middleScreenV3)
            {
                JumpAttack02(); //if we are already at middle v3, don't need to walk to it
            }
            else
            {
                StartCoroutine(WalkToMiddleThenJumpAttack());
            }
        }
        else
        {
            TryToEscape();	// otherwise, do this until it is time to jump again
        }
    }

    /// <summary>
    /// Stops the tween and every coroutine, then starts JumpAttackCoroutine as the only one
    /// running.
    /// </summary>
    private void JumpAttack02()
    {
        lastAction = "Jump Attack";
        audioSource_walk.Stop();
        audioSource_walk.loop = false;
        if (ezAnimPos != null)
        {
            ezAnimPos.CompletedDelegate = null;
            ezAnimPos.Stop();
        }

        lastAction = "stop all coroutines 02";
        StopAllCoroutines();
        localSpiderbutton.StopAllCoroutines();	
        ignoreAnimEvents = true;
		
        StartCoroutine(JumpAttackCoroutine());
    }

    /// <summary>
    /// Walks to the middle at twice the fast walk and turn speeds, then jumps once the tween's
    /// duration has passed.
    /// </summary>
    private IEnumerator WalkToMiddleThenJumpAttack()
    {
        localSpiderbutton.UnRotateSpider(.5f);

		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkfast;
		}
		else
		{
			audioSource_walk.clip = a_real_walkfast;
		}
		audioSource_walk.loop = true;
		audioSource_walk.Play();

        float walkSpeed = walkSpeedFast*2;

        SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);
        yield return StartCoroutine(RotateTowards(levelManager.middleScreenV3, rotateSpeedFast*2));
        float distanceToTarget = Vector3.Distance(transform.position, levelManager.middleScreenV3);
        float timeOfMove = MathHelpers.ReturnTime(distanceToTarget, walkSpeed);
        AnimatePosition.Do(spiderParent, EZAnimation.ANIM_MODE.To, levelManager.middleScreenV3, new EZAnimation.Interpolator(EZAnimation.linear), timeOfMove, 0,
            null, null);
        
        // The wait runs as its own coroutine; JumpAttack02 stops all coroutines, this wait
        // included, before the jump starts.
        StartCoroutine(WaitThenJumpAttack02(timeOfMove));
    }

    private IEnumerator WaitThenJumpAttack02(float timeOfMove)
    {
        yield return new WaitForSeconds(timeOfMove);
        JumpAttack02();
    }

    /// <summary>
    /// Picks one of three attack clips from the active sound set and plays the jump attack
    /// animation at speed 0.9. With the real set the walk source plays a one-shot jump walk instead
    /// of a looping walk.
    /// </summary>
    private IEnumerator JumpAttackCoroutine()
    {
        lastAction = "Jump Attacking";
		
		//Randomize AudioClipAttack;	
		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.loop = true;
			if (localSaver.spiderSoundsScary)
			{
				audioSource_walk.clip = a_walkfast;
			}
			else
			{
				audioSource_walk.clip = a_real_walkfast;
			}
			audioSource_walk.Play();
		}
		else
		{
			audioSource_walk.loop = false;
			audioSource_walk.clip = a_real_jumpattackwalk;
			audioSource_walk.Play();
		}
		
		
		
        audioSource_other.loop = false;
		if (localSaver.spiderSoundsScary)
		{
			audioSource_other.volume = scaryAudioVolume;
		}
		else
		{
			audioSource_other.volume = realAudioVolume;
		}
        // 1 to 3, one value per clip.
        int ranAudio = Random.Range(1, 4);
		if (localSaver.spiderSoundsScary)
		{
	        if (ranAudio == 1)
	            audioSource_other.clip = a_jumpattack;
	        else if (ranAudio == 2)
	            audioSource_other.clip = a_jumpattack02;
	        else
	            audioSource_other.clip = a_jumpattack03;
		}
		else
		{
			if (ranAudio == 1)
	            audioSource_other.clip = a_real_jumpattack01;
	        else if (ranAudio == 2)
	            audioSource_other.clip = a_real_jumpattack02;
	        else
	            audioSource_other.clip = a_real_jumpattack03;
		}
		
        audioSource_other.Play();

        SpiderAnim3D("jumpattack", .9f, false);

        yield return null;
        
    }


    /// <summary>
    /// Tween completion handler: marks the spider entered and resumes the brain unless it is dead
    /// or under gravity.
    /// </summary>
    private void ReachedPos(EZAnimation anim)
    {
        lastAction ="Reached pos";
        hasFirstTimeEntered = true;
        hasEntered = true;
        if (!currDead && !currGravity) //happens after jump attack
        {
            SpiderBrain();
        }
    }
    /// <summary>
    /// Timer version of ReachedPos used by the small spider's entry; stopping all coroutines before
    /// it finishes cancels it.
    /// </summary>
    private IEnumerator ReachedPosEnum(float timeToWait)
    {
        lastAction = "Reached Pos Enum started waiting for " + timeToWait;
        yield return new WaitForSeconds(timeToWait);
        lastAction = "Reached Pos Enum wait finished";
        hasFirstTimeEntered = true;
        hasEntered = true;
        if (!currDead && !currGravity) //happens after jump attack
        {
            SpiderBrain();
        }
    }

    private float ReturnRanIdleTime()
    {
        return Random.Range(levelManager.minIdleTime, levelManager.maxIdleTime);
    }


    /// <summary>
    /// Turns in the screen plane toward targetV3; a speed of zero or less falls back to
    /// rotateSpeedFast.
    /// </summary>
    private IEnumerator RotateTowards(Vector3 targetV3, float rotateSpeed)
    {
        if (rotateSpeed <= 0)
        {
            rotateSpeed = rotateSpeedFast;
        }
        // Builds the rotation from the target-to-spider direction with +z as the up hint; zeroing
        // x and y keeps only the z and w parts, a turn about the z axis.
        Quaternion newRotation = Quaternion.LookRotation(transform.position - targetV3, Vector3.forward);
        newRotation.x = 0;
        newRotation.y = 0;

        StopCoroutine("SlerpRotation"); //in case this is repeated, kill existing rotation
        // Yielding on the nested coroutine makes callers that yield on RotateTowards wait until
        // the turn ends.
        yield return StartCoroutine(SlerpRotation(newRotation, rotateSpeed));
    }

    private IEnumerator RotateAwayFrom(Vector3 targetV3, float rotateSpeed)
    {
        if (rotateSpeed <= 0)
        {
            Debug.Log("ERROR-- RotateTowards rotateSpeed must be > 0.  It is " + rotateSpeed + ".  Setting rotateSpeed to fast");
            rotateSpeed = rotateSpeedFast;
        }
        // Same as RotateTowards but with -z as the up hint, which changes the z-only turn that
        // remains; callers use it where the spider should end facing away from the point.
        Quaternion newRotation = Quaternion.LookRotation(transform.position - targetV3, Vector3.back);
        newRotation.x = 0;
        newRotation.y = 0;

        StopCoroutine("SlerpRotation"); //in case this is repeated, kill existing rotation
        yield return StartCoroutine(SlerpRotation(newRotation, rotateSpeed));
    }

// Slerp Rotation from current direction to target direction
	private IEnumerator SlerpRotation(Quaternion targetQuaternion, float rotateSpeed)
    {
		// Treats both quaternions as 4D vectors and takes the straight-line distance between their
		// components; identical rotations give 0.
		float distanceBetQuaternions = Mathf.Sqrt((targetQuaternion.x - transform.rotation.x) * (targetQuaternion.x - transform.rotation.x) + (targetQuaternion.y - transform.rotation.y) * (targetQuaternion.y - transform.rotation.y) + (targetQuaternion.z - transform.rotation.z) * 
		                             (targetQuaternion.z - transform.rotation.z) + (targetQuaternion.w - transform.rotation.w) * (targetQuaternion.w - transform.rotation.w));

		// The factor of 100 scales the quaternion distance up to the same range as screen
		// distances, so the same rotate speeds work with MathHelpers.ReturnTime.
		float timeToTurn = 100 * MathHelpers.ReturnTime(distanceBetQuaternions, rotateSpeed);
		
	    float i = 0.0f; // our counter/fraction between 0 and 1
	    // i runs from 0 to 1 over timeToTurn seconds. If timeToTurn comes out 0 the rate is
	    // infinite and the first frame completes the turn; Quaternion.Slerp clamps i above 1, so
	    // the last frame lands exactly on the target.
	    float rate = 1.0f / timeToTurn; // rate to increment i
		
	    // Interpolates from the rotation at the start, not the current one, so the turn progresses
	    // linearly in i.
	    Quaternion originalRotation = transform.rotation; // original rotation
		
	    while (i < 1.0f) { // runs until complete to above fraction
			i += Time.deltaTime * rate;
			transform.rotation = Quaternion.Slerp(originalRotation, targetQuaternion, i);
			yield return null;
		}

	}
	
	/// <summary>
	/// Pushes a point on a screen edge outward by EdgeCushionOffScreen, so the spider starts or
	/// ends fully out of view. Within 0.2 of an edge counts as on it, and near a corner both axes
	/// move. Example: with the left edge at x = -10 and cushion 5, x = -10 becomes -15; an inner
	/// point is returned unchanged.
	/// </summary>
	public Vector3 ReturnEdgeV3WithOffScreenCushion(Vector3 edgeV3)
    {
		float cornerCornerOffset = .2f;
        Vector3 newEdge = edgeV3;

        if (edgeV3.x <= levelManager.topLeftCornerV3.x + cornerCornerOffset)
        {
            newEdge.x = edgeV3.x - EdgeCushionOffScreen;
        }
        if (edgeV3.x >= levelManager.topRightCornerV3.x - cornerCornerOffset)
        {
            newEdge.x = edgeV3.x + EdgeCushionOffScreen;
        }
        // The top test uses the top-left corner's y, the bottom test the bottom-left corner's y,
        // and the right test the top-right corner's x.
        if (edgeV3.y >= levelManager.topLeftCornerV3.y - cornerCornerOffset)
        {
            newEdge.y = edgeV3.y + EdgeCushionOffScreen;
        }
        if (edgeV3.y <= levelManager.bottomLeftCornerV3.y + cornerCornerOffset)
        {
            newEdge.y = edgeV3.y - EdgeCushionOffScreen;
        }
        return newEdge;
    }
    /// <summary>
    /// Mirror of the off-screen version: pulls an edge point inward by EdgeCushionOnScreen, so with
    /// the left edge at -10 and cushion 2, x = -10 becomes -8.
    /// </summary>
    public Vector3 ReturnEdgeV3WithOnScreenCushion(Vector3 edgeV3)
    {
		
		float cornerCornerOffset = .2f;
		
        Vector3 newEdge = edgeV3;
        if (edgeV3.x <= levelManager.topLeftCornerV3.x + cornerCornerOffset)
        {
            newEdge.x = edgeV3.x + EdgeCushionOnScreen;
        }
        if (edgeV3.x >= levelManager.topRightCornerV3.x - cornerCornerOffset)
        {
            newEdge.x = edgeV3.x - EdgeCushionOnScreen;
        }
        if (edgeV3.y >= levelManager.topLeftCornerV3.y - cornerCornerOffset)
        {
            newEdge.y = edgeV3.y - EdgeCushionOnScreen;
        }
        if (edgeV3.y <= levelManager.bottomLeftCornerV3.y + cornerCornerOffset)
        {
            newEdge.y = edgeV3.y + EdgeCushionOnScreen;
        }
        return newEdge;
    }
	
	
	/// <summary>
	/// Reacts to a bump only when the spider is alive, not under gravity, inside the walls, on
	/// screen, and not jump attacking or flailing as told by lastAction. It stops everything and
	/// picks a random reaction.
	/// </summary>
	public void SpiderCollision(Vector3 V3OfCollision) {
        
        if (!currDead && !currGravity && WithinColliderWalls() && lastAction != "Jump Attacking" && lastAction != "Flailing" && hasEntered && hasFirstTimeEntered)
        {
            currentlyColliding = true;
            audioSource_walk.Stop();
            audioSource_walk.loop = false;
            SpiderAnim3D("still01", ReturnAnimWalkSpeed(true), false);

            lastAction = "stop all coroutines 03";
            StopAllCoroutines();
            localSpiderbutton.StopAllCoroutines();
            ignoreAnimEvents = true;
            if (ezAnimPos != null)
            {
                ezAnimPos.CompletedDelegate = null;
                ezAnimPos.Stop();
            }
			
            hasFirstTimeEntered = true;
            hasEntered = true;
            // 0 to 8: 1 turns toward the point and backs away, 2 attacks, 3 investigates, 4
            // crouches; 0 and 5-8 (5 in 9) turn away and walk forward.
            int chuckLuck = Random.Range(0, 9);
            if (chuckLuck == 1)
            {
                StartCoroutine(SpiderCollisionMoveAway(V3OfCollision, false));
            }
            else if (chuckLuck == 2)
            {
                StartCoroutine(SpiderCollisionAttack(V3OfCollision));
            }
            else if (chuckLuck == 3)
            {
                StartCoroutine(SpiderCollisionTurnInvestigate(V3OfCollision));
            }
            else if (chuckLuck == 4)
            {
                StartCoroutine(SpiderCollisionStopCrouch(V3OfCollision));
            }
            else
            {
                StartCoroutine(SpiderCollisionMoveAway(V3OfCollision, true));
            }
        }
    }

    /// <summary>
    /// Turns away from (forward) or toward (backward) the collision point, then walks 0.5 to 3
    /// units along the spider's up axis, or against it, and resumes the brain. The speed is rolled
    /// again for the walk after the turn.
    /// </summary>
    private IEnumerator SpiderCollisionMoveAway(Vector3 V3OfCollision, bool forwardNotBackward)
    {
        lastAction = "Spider Collision Move Away";
        float walkSpeed;
        float thisRotateSpeed;
        
        if (MathHelpers.CoinFlip())
        {
            walkSpeed = walkSpeedFast;
            SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);
            audioSource_walk.loop = true;
			if (localSaver.spiderSoundsScary)
			{
				audioSource_walk.clip = a_walkfast;
			}
			else
			{
				audioSource_walk.clip = a_real_walkfast;
			}
			audioSource_walk.Play();
			
            thisRotateSpeed = rotateSpeedFast;
        }
        else
        {
            walkSpeed = walkSpeedMed;
            SpiderAnim3D("walk", ReturnAnimWalkSpeed(true), false);
            audioSource_walk.loop = true;
			if (localSaver.spiderSoundsScary)
			{
				audioSource_walk.clip = a_walkslow;
			}
			else
			{
				audioSource_walk.clip = a_real_walkmed;
			}
			audioSource_walk.Play();
			
            thisRotateSpeed = rotateSpeedSlow;
        }

        if (forwardNotBackward)
        {
            yield return StartCoroutine(RotateAwayFrom(V3OfCollision, thisRotateSpeed));
        }
        else
        {
            yield return StartCoroutine(RotateTowards(V3OfCollision, thisRotateSpeed));
        }

        currentlyColliding = false;

        float distanceToMove = Random.Range(.5f, 3f);

        if (MathHelpers.CoinFlip())
        {
            walkSpeed = walkSpeedFast;
            SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);
            audioSource_walk.Stop();
			if (localSaver.spiderSoundsScary)
			{
				audioSource_walk.clip = a_walkfast;
			}
			else
			{
				audioSource_walk.clip = a_real_walkfast;
			}
			audioSource_walk.Play();
        
		}
        else
        {
            walkSpeed = walkSpeedMed;
            SpiderAnim3D("walk", ReturnAnimWalkSpeed(true), false);
            audioSource_walk.Stop();
			if (localSaver.spiderSoundsScary)
			{
				audioSource_walk.clip = a_walkslow;
			}
			else
			{
				audioSource_walk.clip = a_real_walkmed;
			}
			audioSource_walk.Play();
        
		}

        Vector3 moveTargetV3;
        if (forwardNotBackward)
        {
            moveTargetV3 = transform.position + distanceToMove * transform.up;
        }
        else
        {
            moveTargetV3 = transform.position + (-distanceToMove) * transform.up;
        }
        // Pins the target to the level's z so the move stays on the play plane whatever z part
        // transform.up has.
        moveTargetV3.z = levelManager.zPos;

        float distanceToTarget = Vector3.Distance(transform.position, moveTargetV3);
        float timeOfMove = MathHelpers.ReturnTime(distanceToTarget, walkSpeed);
        // Any running tween is stopped first so two tweens do not drive spiderParent at once here.
        if (ezAnimPos != null)
        {
            ezAnimPos.Stop();
        }
        ezAnimPos = AnimatePosition.Do(spiderParent, EZAnimation.ANIM_MODE.To, moveTargetV3, new EZAnimation.Interpolator(EZAnimation.linear), timeOfMove, 0,
            null, null);

        yield return new WaitForSeconds(timeOfMove);

        SpiderBrain();
    }

    /// <summary>
    /// Turns quickly to face the collision point, then plays the attack; neither this nor Attack
    /// calls SpiderBrain.
    /// </summary>
    private IEnumerator SpiderCollisionAttack(Vector3 V3OfCollision)
    {
        lastAction = "Spider Collision Attack";
        float walkSpeed = walkSpeedFast;
        SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);
        audioSource_walk.loop = true;
		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkfast;
		}
		else
		{
			audioSource_walk.clip = a_real_walkfast;
		}
		audioSource_walk.Play();

        yield return StartCoroutine(RotateTowards(V3OfCollision, rotateSpeedFast));

        currentlyColliding = false;
        audioSource_walk.Stop();
        StartCoroutine(Attack());
    }

    /// <summary>
    /// Turns to the collision point, then plays checkahead with the slow walk sound; like the
    /// attack reaction, it does not call SpiderBrain.
    /// </summary>
    private IEnumerator SpiderCollisionTurnInvestigate(Vector3 V3OfCollision)
    {
        lastAction = "Spider Collision Turn To Investigate";
        float walkSpeed = walkSpeedFast;
        SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);
        audioSource_walk.loop = true;
		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkfast;
		}
		else
		{
			audioSource_walk.clip = a_real_walkfast;
		}
		audioSource_walk.Play();

        yield return StartCoroutine(RotateTowards(V3OfCollision, rotateSpeedFast));

        currentlyColliding = false;
        audioSource_walk.Stop();

        audioSource_walk.loop = true;
		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkslow;
		}
		else
		{
			audioSource_walk.clip = a_real_walkmed;
		}
        audioSource_walk.Play();

        SpiderAnim3D("checkahead", ReturnAnimWalkSpeed(true), false);
    }

    /// <summary>
    /// Same turn as the investigate reaction, ending in the defense animation; the real sound set
    /// uses the slow walk clip here instead of the medium one.
    /// </summary>
    private IEnumerator SpiderCollisionStopCrouch(Vector3 V3OfCollision)
    {
        float walkSpeed = walkSpeedFast;
        SpiderAnim3D("walk", ReturnAnimWalkSpeed(false), false);
        audioSource_walk.loop = true;
		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkfast;
		}
		else
		{
			audioSource_walk.clip = a_real_walkfast;
		}
		audioSource_walk.Play();

        yield return StartCoroutine(RotateTowards(V3OfCollision, rotateSpeedFast));

        currentlyColliding = false;
        audioSource_walk.Stop();

        audioSource_walk.loop = true;
		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkslow;
		}
		else
		{
			audioSource_walk.clip = a_real_walkslow;
		}
        audioSource_walk.Play();

        SpiderAnim3D("defense", ReturnAnimWalkSpeed(true), false);
    }

    /// <summary>
    /// Starts the gravity reaction unless one is running, the button is dragged or the spider has
    /// not entered. Outside the walls it first moves to layer 13, which the teardowns set back to
    /// 9.
    /// </summary>
    public void ActivateGravity()
    {
        if (!currDoingShakeLoop && !localSpiderbutton.isBeingDragged && hasEntered)
        {
            if (WithinColliderWalls())
            {
                StartCoroutine(ReactToGravity());
            }
            else
            {
                gameObject.layer = 13;
                StartCoroutine(ReactToGravity());
            }
            
        }
        else
        {
			//don't do anything- reactToGravity called automatically
        }
    }

    /// <summary>
    /// Marks gravity at once, so ActivateGravity and the other checks see it during the random
    /// delay. With more than one spider the delay is random up to the level's maximum; with one it
    /// is 0.
    /// </summary>
    private IEnumerator ReactToGravity()
    {
        currGravity = true;
		currDoingShakeLoop = true;
		// Keeps the flick marker in lastAction so ReactToGravity2 can still read it and skip the
		// flip-to-flail step.
		if (lastAction != "Gravity After Jump Attack Flick")
		{
        	lastAction = "React To Gravity";
		}
        float timeBeforeReaction;
        if (localSaver.numberOfSpiders > 1)
        {
            timeBeforeReaction = Random.Range(0, levelManager.maxTimeBeforeReactToGravity);
        }
        else
        {
            timeBeforeReaction = 0;
        }
		yield return new WaitForSeconds(timeBeforeReaction);
		
		audioSource_walk.Stop();
        audioSource_walk.loop = false;
        SpiderAnim3D("still01", ReturnAnimWalkSpeed(true), false);
        if (ezAnimPos != null)
        {
            ezAnimPos.CompletedDelegate = null;
            ezAnimPos.Stop();
        }

        // StopAllCoroutines also stops this coroutine at its next yield, which is why
        // ReactToGravity2 is started after the stop rather than awaited.
        StopAllCoroutines();
        localSpiderbutton.StopAllCoroutines();
        ignoreAnimEvents = true;
			
		StartCoroutine(ReactToGravity2());
		
        yield return null;
    }

    /// <summary>
    /// Hands the spider to physics for a random time between the level's min and max, then restores
    /// the kinematic, disabled-trigger setup, plays the flip back and goes to TryToEscape if
    /// currDead, otherwise to SpiderBrain.
    /// </summary>
    private IEnumerator ReactToGravity2()
    {
		spiderCollider.isTrigger = false;
        spiderCollider.enabled = true;
        gameObject.rigidbody.isKinematic = false;
        StartCoroutine(ApplyGravityForceLoop());
        float howLongReactToGravity = Random.Range(levelManager.minTimeNoGravity, levelManager.maxTimeNoGravity);
		
        if (shadowsFadedOut)
        {
            FadeShadows(.5f, true);
        }

        if (lastAction != "Gravity After Jump Attack Flick")
        {
            SpiderAnim3D("fliptoflail", ReturnAnimWalkSpeed(false), false);
			PlayDeathSound(.4f);
			
            float howLongFlipToFlailAnim = .2f;
			
            // 0.2 s for the flip into the flail, skipped after a jump-attack flick.
            yield return new WaitForSeconds(howLongFlipToFlailAnim);			
        }

		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkfast;
		}
		else
		{
			audioSource_walk.clip = a_real_walkfast;
		}
		audioSource_walk.Play();
		
		lastAction = "Flailing";
        SpiderAnim3D("flail", ReturnAnimWalkSpeed(false), false);
		
        yield return new WaitForSeconds(howLongReactToGravity);

        
        //back to original position - need this adjustment because changed gravity results in some random collider rotation
        currDoingShakeLoop = false;
        currGravity = false;
        StopCoroutine("ApplyGravityForceLoop");
        gameObject.rigidbody.useGravity = false;
        gameObject.rigidbody.isKinematic = true;
        spiderCollider.isTrigger = true;
        spiderCollider.enabled = false;
        putWithinWallsLastTime = false;
        gameObject.layer = 9;
		
		lastAction = "Flip From Flail";
        SpiderAnim3D("flipfromflail", ReturnAnimWalkSpeed(true), false);
		
		float howLongFlipFromFlailAnim = .66f;
		
		if (localSaver.spiderSoundsScary)
		{
			audioSource_walk.clip = a_walkslow;
		}
		else
		{
			audioSource_walk.clip = a_real_walkmed;
		}
        audioSource_walk.Play();
        // 0.66 s for the flip back; the flags are cleared again afterwards before choosing what
        // comes next.
        yield return new WaitForSeconds(howLongFlipFromFlailAnim);        
		
        currDoingShakeLoop = false;
        currGravity = false;
        if (currDead)
        {
            currDead = false;
            TryToEscape();
        }
        else
        {
            SpiderBrain();
        }
    }
    /// <summary>
    /// Pushes the rigidbody along the GravityManager's direction times its force every 0.05 s,
    /// about 20 pushes per second, by starting a new copy of itself while currGravity is true;
    /// clearing the flag or stopping all coroutines ends it.
    /// </summary>
    private IEnumerator ApplyGravityForceLoop()
    {
        gameObject.rigidbody.AddForce(levelManager.localGravityManager.gravityV3 * levelManager.localGravityManager.force);
        yield return new WaitForSeconds(.05f);
        if (currGravity)
        {
            StartCoroutine(ApplyGravityForceLoop());
        }
    }
    /// <summary>
    /// False once the spider is within EdgeCushionOnScreen of any wall, measured from the wall
    /// objects' positions. Example: left wall at x = -12 and cushion 2, so x = -10.5 is outside.
    /// </summary>
    private bool WithinColliderWalls()
    {
        bool isWithin = true;

        if (transform.position.x < levelManager.wallLeft.transform.position.x + EdgeCushionOnScreen)
        {
            isWithin = false;
        }
        else if (transform.position.x > levelManager.wallRight.transform.position.x - EdgeCushionOnScreen)
        {
            isWithin = false;
        }
        else if (transform.position.y > levelManager.wallTop.transform.position.y - EdgeCushionOnScreen)
        {
            isWithin = false;
        }
        else if (transform.position.y < levelManager.wallBottom.transform.position.y + EdgeCushionOnScreen)
        {
            isWithin = false;
        }
        return isWithin;
    }
    /// <summary>
    /// Sets the clip's playback speed, negated to play in reverse, and cross-fades to it over 0.3
    /// s. Every animation change clears ignoreAnimEvents.
    /// </summary>
    public void SpiderAnim3D(string anim, float animSpeed, bool reverse)
    {
        ignoreAnimEvents = false;
        
        float crossFadeSpeed = .3f;

        if (!reverse)
        {
            
            spiderAnim[anim].speed = animSpeed;
            spiderAnim.CrossFade(anim, crossFadeSpeed);
        }
        else
        {
            spiderAnim[anim].speed = -animSpeed;
            spiderAnim.CrossFade(anim, crossFadeSpeed);
        }
    }

    /// <summary>
    /// Picks a random playback speed for an animation: true selects the slow range, false the fast
    /// one.
    /// </summary>
    private float ReturnAnimWalkSpeed(bool slowSpeedNotFast)
    {
        if (slowSpeedNotFast)
        {
            return Random.Range(minWalkSpeedSlow, maxWalkSpeedSlow);
        }
        else
        {
            return Random.Range(minWalkSpeedFast, maxWalkSpeedFast);
        }
        
    }

    
    /// <summary>
    /// Ends the jump attack: clears the hero entry block and, once the spider has entered, starts
    /// the flail. Before entry it only clears the flag.
    /// </summary>
    public void EndJumpAttack()
    {
        midEntryAttack = false;
        if (hasEntered)
        {
			lastAction = "Flailing";
						
			SpiderAnim3D("flail", ReturnAnimWalkSpeed(false), false);
            StartCoroutine(FlailAfterJumpAttack());
        }
        else
        {
            //hasn't entered- don't need to choose random thing to do, since we are just going to try to enter in spiderBrain
        }
    }

	/// <summary>
	/// Same physics phase as ReactToGravity2 without the delay, the flip-to-flail step or the layer
	/// reset; it ends in TryToEscape when currDead, otherwise in SpiderBrain.
	/// </summary>
	private IEnumerator FlailAfterJumpAttack () {
			lastAction = "Flailing";
			midEntryAttack = false;
			currGravity = true;
			currDoingShakeLoop = true;

	        spiderCollider.isTrigger = false;
	        spiderCollider.enabled = true;
	        gameObject.rigidbody.isKinematic = false;
	        StartCoroutine(ApplyGravityForceLoop());

	        float howLongReactToGravity = Random.Range(levelManager.minTimeNoGravity, levelManager.maxTimeNoGravity);

			if (localSaver.spiderSoundsScary)
			{
				audioSource_walk.clip = a_walkfast;
			}
			else
			{
				audioSource_walk.clip = a_real_walkfast;
			}
			audioSource_walk.Play();
			
			SpiderAnim3D("flail", ReturnAnimWalkSpeed(false), false);		

			yield return new WaitForSeconds(howLongReactToGravity);
			
	        StopCoroutine("ApplyGravityForceLoop");
	        gameObject.rigidbody.useGravity = false;
	        gameObject.rigidbody.isKinematic = true;
	        spiderCollider.isTrigger = true;
	        spiderCollider.enabled = false;

			currDoingShakeLoop = false;
	        currGravity = false;
			SpiderAnim3D("flipfromflail", ReturnAnimWalkSpeed(true), false);
			lastAction = "Flip From Flail";
			float howLongFlipFromFlailAnim = .66f;
			if (localSaver.spiderSoundsScary)
			{
				audioSource_walk.clip = a_walkslow;
			}
			else
			{
				audioSource_walk.clip = a_real_walkmed;
			}
	        audioSource_walk.Play();
	        yield return new WaitForSeconds(howLongFlipFromFlailAnim);        
			
	        currDoingShakeLoop = false;
	        currGravity = false;
	        if (currDead)
	        {
	            currDead = false;
	            TryToEscape();
	        }
	        else
	        {
	            SpiderBrain();
	        }
			
	}

    /// <summary>
    /// Fades each shadow sprite in or out over timeOfFade through the Tk2DHelper, with a target
    /// alpha of 0.2 times a per-sprite multiplier: 0.62 for bigbody_tk2d (0.124), 0.76 for
    /// body_tk2d (0.152).
    /// </summary>
    public void FadeShadows(float timeOfFade, bool fadeThisInNotOut)
    {
        if (hasShadows)
        {
            float baseShadowAlpha = .2f;
            // Set once before the loop, so a sprite with another name uses the multiplier of the
            // last matched sprite, or 1 before any match.
            float alphaMult = 1f;
            for (int i = 0; i < shadowArray.Length; i++)
            {
                if (shadowArray[i].name == "bigbody_tk2d")
                {
                    alphaMult = .62f;
                }
                else if (shadowArray[i].name == "body_tk2d")
                {
                    alphaMult = .76f;
                }

                float newVaryingAlpha = alphaMult * baseShadowAlpha;

                localTk2DHelper.fadeTk2DSprite(shadowArray[i], timeOfFade, fadeThisInNotOut, 0, alphaMult, newVaryingAlpha);
            }
        }

        // The flag follows the request even when hasShadows is false; SpiderBrain and
        // ReactToGravity2 read it to fade shadows back in.
        if (fadeThisInNotOut)
        {
            shadowsFadedOut = false;
        }
        else
        {
            shadowsFadedOut = true;
        }
    }

    /// <summary>
    /// Plays one of three impact clips at a random volume (0.25 to 0.5 scary, 0.05 to 0.15 real)
    /// and a pitch of 0.9 to 2.
    /// </summary>
    public void PlayImpactSound()
    {
        int ranSound = Random.Range(0, 3);

        if (ranSound == 0)
            audioSource_impact.clip = a_impact01;
        else if (ranSound == 1)
            audioSource_impact.clip = a_impact02;
        else
            audioSource_impact.clip = a_impact03;
		
		float newVolume = .35f;
		if (localSaver.spiderSoundsScary)
		{
			newVolume = Random.Range(.25f, .5f);
		}
		else
		{
			newVolume = Random.Range(.05f, .15f);
		}
        audioSource_impact.volume = newVolume;
		
        audioSource_impact.pitch = Random.Range(.9f, 2f);
        audioSource_impact.Play();
    }
	
	/// <summary>
	/// Only with the scary sound set, and at most one roll per 0.5 s; the timestamp updates before
	/// the chance roll, so a roll that plays nothing still blocks the next 0.5 s. With 0.4, about
	/// two rolls in five play one of six clips.
	/// </summary>
	public void PlayDeathSound(float percentChanceMakeSound)
    {
		if (localSaver.spiderSoundsScary)
		{
			if (Time.time - lastTimePlayedDeathSound > .5f)
			{
				lastTimePlayedDeathSound = Time.time;
				float ranChance = Random.Range(0f, 1f);
				if (percentChanceMakeSound >= ranChance)
				{
			        int ranSound = Random.Range(0, 6);
	
			        if (ranSound == 0)
			            audioSource_other.clip = a_death01;
			        else if (ranSound == 1)
			            audioSource_other.clip = a_death02;
			        else if (ranSound == 2)
			            audioSource_other.clip = a_death03;
					else if (ranSound == 3)
			            audioSource_other.clip = a_death04;
					else if (ranSound == 4)
			            audioSource_other.clip = a_death05;
					else
			            audioSource_other.clip = a_death06;					
					
			        audioSource_other.volume = Random.Range(.4f, 1f);
					
			        audioSource_other.pitch = Random.Range(.8f, 1.5f);
			        audioSource_other.Play();
				}	
			}		
		}
    }
    /// <summary>
    /// Ends gravity at once without animation or a follow-up call, undoing the physics setup of
    /// ReactToGravity2 and clearing both flags.
    /// </summary>
    public void EndGravity()
    {
        StopCoroutine("ApplyGravityForceLoop");
        gameObject.rigidbody.useGravity = false;
        gameObject.rigidbody.isKinematic = true;
        spiderCollider.isTrigger = true;
        spiderCollider.enabled = false;
        currGravity = false;
        currDoingShakeLoop = false;
        gameObject.layer = 9;
    }
}
