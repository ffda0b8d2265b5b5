/*
 * Lets the player grab or flick the spider. A press or drag on the UIButton picks it up, pins its
 * top-level object to the pointer and tilts the 3D child as the pointer moves. A release sets it
 * down as either a click or an escape attempt. HandleFlick is called with a world press point. It
 * pushes the spider away from that point, with a strength blended from flick distance and flick
 * speed, then spins and later straightens the model. Both paths silence the Spider's animation
 * events, coroutines, tweens and walk audio before taking over.
 */
using UnityEngine;
using System.Collections;

public class SpiderButton : MonoBehaviour
{
    private UIButton thisUIButton;
    private Color color01;
    private Color color02;
    /// <summary>
    /// Camera used for every screen-to-world and world-to-screen conversion while dragging.
    /// </summary>
    private Camera coordCam;
    private Vector3 origButtonV3;
    private Vector3 currPtrPos;
    private Vector3 currPtrPosScreenWorld;
    private Vector3 currPtrPosScreenWorldZAdjusted;
    private Vector3 currPtrPosScreenWorldZAdjustedWithOffset;
    private Vector3 currPtrPosScreenWorldZAdjustedWithOffsetFinal;
    public Spider localSpiderScript;
    public GameObject sceneObject;
    public GameObject topLevelSpider;
    public GameObject threeDSpider;
    [System.NonSerialized]
    public bool isBeingDragged = false;
    float topLevelSpiderZPos;
    [System.NonSerialized]
    public bool isBeingFlicked = false;
    float percentMaxFlickTime;
    public AudioClip a_walkfast;
    /// <summary>
    /// Limits, in degrees, on the running tilt a single drag may add around each axis.
    /// </summary>
    private float maxAmountToRotateX = 50f;
    private float maxAmountToRotateY = 90f;
    private float minDrag = .1f;
    /// <summary>
    /// Degrees of tilt per screen pixel of pointer movement: horizontal movement uses the X
    /// multiplier, vertical movement uses the Y one.
    /// </summary>
    private float dragRotationMultiplierDragX = .625f;
    private float dragRotationMultiplierDragY = .31f;
    [System.NonSerialized]
    public float edgeDragCushionX = 1f;
    [System.NonSerialized]
    public float edgeDragCushionY = 1.5f;
    /// <summary>
    /// False means the next RotateSpiderBasedOnDrag call only records a baseline pointer position
    /// and facing, without rotating.
    /// </summary>
    private bool newDragRotate = false;
    private float cumulativeXRotate = 0f;
    private float cumulativeYRotate = 0f;
    private float lastDragDistX = 0f;
    private float lastDragDistY = 0f;
    private string currFacingDirection;
    private Vector3 prevPtrScreenPos;
    private Vector3 origThreeDSpiderRotation;
    private float amountToRotateX = 0f;
    private float amountToRotateY = 0f;
    /// <summary>
    /// Seconds between pointer-follow updates while dragging.
    /// </summary>
    private float updateFollowPointerInterval = .01f; 
    private float distDraggedLeft = 0f;
    private float distDraggedRight = 0f;
    private float distDraggedUp = 0f;
    private float distDraggedDown = 0f;
    private Vector3 screenPoint;
    private Vector3 offset;
    [System.NonSerialized]
    public float zDepthDiffTopLevelSpiderThreeDSpider = 6f;
    private float screenPointAdjustedZ;
    private Vector3 spiderMouseOffset;
    private float startSpiderDragTime;
    /// <summary>
    /// A drag released within this many seconds of pickup counts as a click.
    /// </summary>
    private float clickTimeThreshold = .25f;
    private float timeOfFlick;
    private LevelManager localLevelManager;
    private ScreenButton localScreenButton;
    float distFlickedLeft = 0f;
    float distFlickedRight = 0f;
    float distFlickedUp = 0f;
    float distFlickedDown = 0f;
    /// <summary>
    /// Added to the allowed flick area on each side, so a flick may land this much closer to the
    /// screen edge than EdgeCushionOnScreen alone permits.
    /// </summary>
    private float flickEdgeCushionAdjust = 1f;

    /// <summary>
    /// Caps, in degrees, on the extra rotation a single flick may add on each axis.
    /// </summary>
    private float maxAmountToFlickRotateX = 180f;
    private float maxAmountToFlickRotateY = 275f;
    float amountToFlickRotateX = 0f;
    float amountToFlickRotateY = 0f;
    float percentToMaxFlickDist;
    /// <summary>
    /// Final multiplier on flick strength; at 1 it leaves the flick unchanged.
    /// </summary>
    [System.NonSerialized]
    public float extraSmallSpiderFlickAdjust = 1f;
    
// Use this for initialization
void Start ()
    {
        // The scene objects are found by name, so LevelManager, ScreenButton and "3D Scene Cam"
        // must exist before this Start runs.
        localLevelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        localScreenButton = GameObject.Find("ScreenButton").GetComponent<ScreenButton>();
        topLevelSpiderZPos = topLevelSpider.transform.position.z;
        
        coordCam = GameObject.Find("3D Scene Cam").GetComponent<Camera>();
        thisUIButton = GetComponent<UIButton>();
        // Routes every pointer event from the UIButton into OnInput.
        thisUIButton.AddInputDelegate(OnInput);
        color01 = Color.red;
        color02 = Color.green;
        origButtonV3 = new Vector3(0f, 0f, 90f);
        currPtrPosScreenWorldZAdjustedWithOffsetFinal = Vector3.zero;
        // Rest angles of the 3D model. The drag and flick code always rebuilds rotations with Z
        // fixed at 270 to match this.
        origThreeDSpiderRotation = new Vector3(0f, 0f, 270f);
        InitializeSpiderButtonForLevel();
	}

    /// <summary>
    /// Clears the drag flag and puts the button back at its local rest position. It can be called
    /// again when a level is set up.
    /// </summary>
    public void InitializeSpiderButtonForLevel()
    {
        isBeingDragged = false;
        transform.localPosition = new Vector3(0f, 0f, -6f);
    }

    /// <summary>
    /// Press and drag events try to pick the spider up. Move, release, tap and pointer-leaving
    /// events all put it down. Repeated drag events are harmless, because DragSpider ignores them
    /// once a drag is under way.
    /// </summary>
    public void OnInput(ref POINTER_INFO ptr) 
    {
        currPtrPos = ptr.devicePos;
        
        if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
        {
            localSpiderScript.spiderButtonToggle = true;
            // While the separate screen button is held, the spider is not picked up, although
            // spiderButtonToggle is still set.
            if (localLevelManager.localScreenButton.screenButtonDown == false)
            {
                DragSpider(ref ptr);
            }
        }
        else if (ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
        { //Only drop the spider if its being dragged!
            // DropSpiderFromDrag does nothing unless a drag is under way, so these events are safe
            // to receive at any time. Clearing isBeingFlicked here re-arms HandleFlick for the
            // next flick.
            localSpiderScript.spiderButtonToggle = false;
            thisUIButton.SetControlState(UIButton.CONTROL_STATE.NORMAL);
            isBeingFlicked = false;//Make sure we can't get a double flick!
            DropSpiderFromDrag(); 
        }
    }

    /// <summary>
    /// Starts a drag only once per pickup, and only after the spider has made its first entrance
    /// and while the level is active. A spider that is mid jump attack is knocked into a fall
    /// instead of being picked up.
    /// </summary>
    private void DragSpider(ref POINTER_INFO ptr)
    {
        if (!isBeingDragged && localSpiderScript.hasFirstTimeEntered == true && localLevelManager.levelCurrActive == true)//Check if its been picked up to avoid being called multiple times
        { 
            localSpiderScript.currDead = false;
            isBeingFlicked = false;
            // Gravity is switched off first, so the falling logic cannot pull the spider away from
            // the pointer.
            localSpiderScript.EndGravity();
            localSpiderScript.currDoingShakeLoop = false;

                //Special case if the spider is in mid jump attack!
            if (localSpiderScript.lastAction == "Jump Attacking")
            {
                // In this branch isBeingDragged stays false. No follow loop starts, and a later
                // release finds no drag to end. The spider plays its flip animation and falls
                // under gravity instead.
                localSpiderScript.audioSource_other.Stop();
                localSpiderScript.audioSource_walk.Stop();
                localSpiderScript.audioSource_walk.clip = localSpiderScript.a_walkfast;
                localSpiderScript.audioSource_walk.Play();
                localSpiderScript.PlayImpactSound();
                localSpiderScript.PlayDeathSound(1f);
                threeDSpider.transform.localEulerAngles = origThreeDSpiderRotation;
				isBeingDragged = false;
				isBeingFlicked = false;
                localSpiderScript.SpiderAnim3D("fliptoflail", 4f, false);
                localSpiderScript.midEntryAttack = false;
                localSpiderScript.ActivateGravity();

            }
            else
            {
                // The normal pickup: it takes control away from the Spider's own behaviour before
                // the spider starts following the pointer.
                localSpiderScript.lastAction = "Drag";
                //Make sure shadows are visible
                if (localSpiderScript.shadowsFadedOut == true)
                {
                    localSpiderScript.FadeShadows(.5f, true);
                }

                // The pickup time is stored so DropSpiderFromDrag can tell a click from a real
                // drag.
                isBeingDragged = true;
                startSpiderDragTime = Time.time;

                // With this set, SpiderAnimationEvents drops its brain and jump-end forwards, so
                // animation callbacks cannot restart behaviour mid-drag.
                localSpiderScript.ignoreAnimEvents = true;
                // This stops the Spider's coroutines and this script's own coroutines, including
                // any leftover follow loop, unflick or rotation lerp from an earlier drag or
                // flick.
                localSpiderScript.StopAllCoroutines();
                StopAllCoroutines();
                // The completion delegate is cleared before stopping, so the cancelled position
                // tween cannot trigger its follow-up.
                if (localSpiderScript.ezAnimPos != null)
                {
                    localSpiderScript.ezAnimPos.CompletedDelegate = null;
                    localSpiderScript.ezAnimPos.Stop();
                }
                localSpiderScript.audioSource_other.Stop();
                localSpiderScript.audioSource_walk.Stop();
                localSpiderScript.SpiderAnim3D("topflail", 2.7f, false);
                localSpiderScript.audioSource_walk.clip = localSpiderScript.a_walkfast;
                localSpiderScript.audioSource_walk.Play();
                localSpiderScript.PlayImpactSound();
                localSpiderScript.PlayDeathSound(.3f);
                threeDSpider.transform.localEulerAngles = origThreeDSpiderRotation;
                
                Vector3 topLevelSpiderPosition = topLevelSpider.transform.position;
                // The spider's screen position supplies the depth used for every later pointer
                // conversion in this drag.
                screenPoint = coordCam.WorldToScreenPoint(topLevelSpiderPosition); // World to Screen was the key!

                //Adjust the Z converting the screen point to the world point
                screenPointAdjustedZ = screenPoint.z - zDepthDiffTopLevelSpiderThreeDSpider;

                // The offset is the gap between the spider and the pointer's world point. Adding
                // it back in FollowPointer keeps the spider from snapping its origin onto the
                // pointer.
                Vector3 pointerWithAdjustedDepth = new Vector3(currPtrPos.x, currPtrPos.y, screenPointAdjustedZ);
                offset = topLevelSpiderPosition - coordCam.ScreenToWorldPoint(pointerWithAdjustedDepth);
                // The first follow step runs immediately, and later steps repeat through
                // LoopFollowPointer.
                FollowPointer();
            }
        }
    }

    /// <summary>
    /// Each step moves the spider to the pointer's world point plus the pickup offset, updates the
    /// tilt, and schedules the next step. The chain ends at the first step after isBeingDragged
    /// turns false.
    /// </summary>
    private void FollowPointer()
    {
        if (isBeingDragged == true)
        {
            Vector3 mousePositionAdjustedDepth = new Vector3(currPtrPos.x, currPtrPos.y, screenPointAdjustedZ);
            Vector3 mousePositionKeepInitialDepthForRotation = new Vector3(currPtrPos.x, currPtrPos.y, screenPoint.z);
            // Position uses the adjusted depth, so it converts with the same plane and offset that
            // were set at pickup.
            Vector3 finalWorldPos = coordCam.ScreenToWorldPoint(mousePositionAdjustedDepth) + offset;
            // Rotation receives the pointer at the spider's unadjusted screen depth. Only its x
            // and y are used there.
            RotateSpiderBasedOnDrag(mousePositionKeepInitialDepthForRotation);
            topLevelSpider.transform.position = finalWorldPos;

            // Each step starts a new coroutine. StopAllCoroutines in DragSpider or HandleFlick
            // ends the chain, and so does clearing isBeingDragged.
            StartCoroutine(LoopFollowPointer()); //make sure this value doesn't get too low, its a delicate balance
        }
    }

    IEnumerator LoopFollowPointer()
    {
        yield return new WaitForSeconds(updateFollowPointerInterval);
        FollowPointer();
    }

    /// <summary>
    /// Ends a drag. Clearing isBeingDragged stops the follow chain at its next step. Clearing
    /// newDragRotate makes the next drag record a fresh baseline. The model eases back to the
    /// Spider's start rotation over 0.25 seconds.
    /// </summary>
    void DropSpiderFromDrag()
    {
        if (isBeingDragged == true)
        {
            isBeingDragged = false;
            isBeingFlicked = false;
            newDragRotate = false;
            StartCoroutine(LerpQuaternion(threeDSpider, threeDSpider.transform.localRotation, localSpiderScript.startQuaternion, .25f));
            cumulativeXRotate = 0f;
            cumulativeYRotate = 0f;

            //Calculate whether we want this to play a flick or a single silde tap sound

            float timeOfDrag = Time.time - startSpiderDragTime;

            // Example: a pickup at 10.00 s released at 10.20 s lasts 0.20 s, which is not more
            // than 0.25, so it counts as a click. A release at 10.40 s waits 0.25 s and then tries
            // to escape.
            if (timeOfDrag <= clickTimeThreshold)
            {
              //Random click, so we'll enter a click spider instead
              localSpiderScript.ClickSpider();
            }
            else
            {
                StartCoroutine(WaitThenTryToEscape());

            }
        }
    }

    /// <summary>
    /// Waits a quarter second after the drop, then asks the Spider to escape.
    /// </summary>
    IEnumerator WaitThenTryToEscape()
    {
        yield return new WaitForSeconds(.25f);
        localSpiderScript.TryToEscape();
    }
    /// <summary>
    /// Tilts the 3D model by how far the pointer moved since the previous follow step. The screen
    /// direction is mapped to a model axis through the spider's current compass facing.
    /// </summary>
    void RotateSpiderBasedOnDrag(Vector3 currPtrScreenPos)
    {
        // The first call of each drag only stores the starting pointer and facing, and zeroes the
        // per-axis distances and running totals. The facing stays fixed for the rest of the drag.
        if(newDragRotate == false)
        {
            newDragRotate = true;
            prevPtrScreenPos = currPtrScreenPos;
            distDraggedLeft = 0f;
            distDraggedRight = 0f;
            distDraggedUp = 0f;
            distDraggedDown = 0f;
            cumulativeXRotate = 0f;
            cumulativeYRotate = 0f;
            currFacingDirection = ReturnFacingDirection();
        }
        else
        {
            // As written, movement toward larger x is stored in distDraggedLeft and movement
            // toward smaller x in distDraggedRight. Only one of the pair is non-zero.
            if (prevPtrScreenPos.x <= currPtrScreenPos.x)
            {
                distDraggedLeft = MathHelpers.AbsoluteDelta(prevPtrScreenPos.x, currPtrScreenPos.x);
                distDraggedRight = 0;
            }
            else
            {
                distDraggedRight = MathHelpers.AbsoluteDelta(prevPtrScreenPos.x, currPtrScreenPos.x);
                distDraggedLeft = 0;
            }

            // Likewise, a falling y is stored in distDraggedUp and a rising y in distDraggedDown.
            if (prevPtrScreenPos.y >= currPtrScreenPos.y)
            {
                distDraggedUp = MathHelpers.AbsoluteDelta(prevPtrScreenPos.y, currPtrScreenPos.y);
                distDraggedDown = 0f;
            }
            else
            {
                distDraggedDown = MathHelpers.AbsoluteDelta(prevPtrScreenPos.y, currPtrScreenPos.y);
                distDraggedUp = 0f;
            }

            

            // The new angles start from the model's current local angles, so each step adds to the
            // existing tilt.
            Vector3 tempThreeDSpiderRot = threeDSpider.transform.localEulerAngles;
            float tempThreeDXrot = tempThreeDSpiderRot.x;
            float tempThreeDYrot = tempThreeDSpiderRot.y;

            // Horizontal movement sets one axis and zeroes the other. Vertical movement below then
            // overwrites only its own axis. Example facing north: x rises by 8 px, so
            // distDraggedLeft is 8 and Y becomes -8 × 0.625 = -5°. If y then falls by 4 px, X
            // becomes -4 × 0.31 = -1.24°.
            if (distDraggedRight > 0f)
            {
                //Remember to do this backwards!
                if (currFacingDirection == "north")
                {
                    amountToRotateY = distDraggedRight * dragRotationMultiplierDragX;
                    amountToRotateX = 0f;
                }
                else if (currFacingDirection == "south")
                {
                    amountToRotateY = -distDraggedRight * dragRotationMultiplierDragX;
                    amountToRotateX = 0f; 
                }
                else if (currFacingDirection == "west")
                {
                    amountToRotateX = distDraggedRight * dragRotationMultiplierDragX;
                    amountToRotateY = 0f;
                }
                else if (currFacingDirection == "east")
                {
                    amountToRotateX = -distDraggedRight * dragRotationMultiplierDragX;
                    amountToRotateY = 0f;
                }                
            }
            else if (distDraggedLeft > 0f)
            {
                if (currFacingDirection == "north")
                {
                    amountToRotateY = -distDraggedLeft * dragRotationMultiplierDragX;
                    amountToRotateX = 0f;
                }
                else if (currFacingDirection == "south")
                {
                    amountToRotateY = distDraggedLeft * dragRotationMultiplierDragX;
                    amountToRotateX = 0f;
                }
                else if (currFacingDirection == "west")
                {
                    amountToRotateX = -distDraggedLeft * dragRotationMultiplierDragX;
                    amountToRotateY = 0f;
                }
                else if (currFacingDirection == "east")
                {
                    amountToRotateX = distDraggedLeft * dragRotationMultiplierDragX;
                    amountToRotateY = 0f;
                }
            }

            // North and south facings turn vertical pointer movement into X rotation. West and
            // east turn it into Y rotation.
            if (distDraggedUp > 0f)
            {
                if (currFacingDirection == "north")
                {
                    amountToRotateX = -distDraggedUp * dragRotationMultiplierDragY;
                }
                else if (currFacingDirection == "south")
                {
                    amountToRotateX = distDraggedUp * dragRotationMultiplierDragY;
                }
                else if (currFacingDirection == "west")
                {
                    amountToRotateY = distDraggedUp * dragRotationMultiplierDragY;
                }
                else if (currFacingDirection == "east")
                {
                    amountToRotateY = -distDraggedUp * dragRotationMultiplierDragY;
                }
            }
            else if (distDraggedDown > 0f)
            {
                if (currFacingDirection == "north")
                {
                    amountToRotateX = distDraggedDown * dragRotationMultiplierDragY;
                }
                else if (currFacingDirection == "south")
                {
                    amountToRotateX = -distDraggedDown * dragRotationMultiplierDragY;
                }
                else if (currFacingDirection == "west")
                {
                    amountToRotateY = -distDraggedDown * dragRotationMultiplierDragY;
                }
                else if (currFacingDirection == "east")
                {
                    amountToRotateY = distDraggedDown * dragRotationMultiplierDragY;
                }
            }


            // The running totals count only steps that were accepted, and they restart at zero for
            // each drag.
            float possibleCumulativeX = cumulativeXRotate + amountToRotateX;
            float possibleCumulativeY = cumulativeYRotate + amountToRotateY;

            // A step is applied only if the new total stays strictly inside the limit. Otherwise
            // that axis is left unchanged. Example: a total of 49 plus 2 gives 51, so X does not
            // move and the total stays 49. A later -2 gives 47 and is accepted.
            if (possibleCumulativeX < maxAmountToRotateX && possibleCumulativeX > -maxAmountToRotateX)
            {
                tempThreeDXrot = tempThreeDSpiderRot.x + amountToRotateX;
                cumulativeXRotate = possibleCumulativeX;
            }

            if (possibleCumulativeY < maxAmountToRotateY && possibleCumulativeY > -maxAmountToRotateY)
            {
                tempThreeDYrot = tempThreeDSpiderRot.y + amountToRotateY;
                cumulativeYRotate = possibleCumulativeY;
            }

            // Z is always rebuilt as 270, so a drag never changes the model's roll.
            Vector3 newThreeDRot = new Vector3(tempThreeDXrot, tempThreeDYrot, 270);

            // The baseline advances every step, so each step measures only the movement since the
            // previous step.
            prevPtrScreenPos = currPtrScreenPos;
            
            threeDSpider.transform.localEulerAngles = newThreeDRot;
        }
    }

	/// <summary>
	/// The death sound plays on every call. The rest runs only if no flick is active, and OnInput
	/// or DragSpider re-arms it by clearing isBeingFlicked. The spider is tweened away from the
	/// press point, and the model is spun by an amount scaled from the press offset.
	/// </summary>
	public void HandleFlick(Vector3 worldV3OfPress)
	{
        bool playerJumpAttacking = false;
        // A flick during a jump attack ends the attack. It plays the jump-attack end animation
        // instead of the flail, skips the spin, and hands the spider to gravity.
        if (localSpiderScript.lastAction == "Jump Attacking")
        {

            playerJumpAttacking = true;
            localSpiderScript.PlayDeathSound(1f);
        }
        else
        {
            localSpiderScript.PlayDeathSound(.3f);
        }
		if(isBeingFlicked == false)
		{
            Debug.Log("SPIDER FLICKED");
            localSpiderScript.lastAction = "Flicked";
            isBeingFlicked = true;//Makes sure we don't get double flicks, sometimes when the finger is off and gives off double flick
            localSpiderScript.currDead = false;
            localSpiderScript.EndGravity();

            //Make sure shdaows are visible
            if (localSpiderScript.shadowsFadedOut == true)
            {
                localSpiderScript.FadeShadows(1f, true);
            }
            distFlickedLeft = 0;
            distFlickedRight = 0;
            distFlickedUp = 0;
            distFlickedDown = 0;

            amountToFlickRotateX = 0;
            amountToFlickRotateY = 0;
            // The flick duration is measured from the screen press start and mapped onto 0 to 1
            // between the ScreenButton's min and max flick times. Example: with min 0.1 s and max
            // 0.5 s, a 0.3 s flick gives (0.3 − 0.1) / 0.4 = 0.5. At or beyond either limit it
            // becomes exactly 0 or 1.
            timeOfFlick = Time.time - localScreenButton.startScreenPressTime;

            //New code allow us to get custom times for time of flick
            if (timeOfFlick >= localScreenButton.maxFlickTime)
            {
                percentMaxFlickTime = 1f;
            }
            else if (timeOfFlick <= localScreenButton.minFlickTime)
            {
                percentMaxFlickTime = 0f;
            }
            else
            {
                percentMaxFlickTime = Mathf.Lerp(0f, 1f, (timeOfFlick - localScreenButton.minFlickTime) / (localScreenButton.maxFlickTime - localScreenButton.minFlickTime));
            }
            
            // The facing is read fresh for each flick, so the axis mapping below matches the
            // spider's current orientation.
            currFacingDirection = ReturnFacingDirection();
            // Here the distances are world units between the press point and the spider. A press
            // left of the spider fills distFlickedLeft, and a press at or below it fills
            // distFlickedUp.
            if (worldV3OfPress.x <= localSpiderScript.transform.position.x)
            {
                distFlickedLeft = MathHelpers.AbsoluteDelta(worldV3OfPress.x, localSpiderScript.transform.position.x);
                distFlickedRight = 0;
            }
            else
            {
                distFlickedRight = MathHelpers.AbsoluteDelta(worldV3OfPress.x, localSpiderScript.transform.position.x);
                distFlickedLeft = 0;
            }

            if (worldV3OfPress.y <= localSpiderScript.transform.position.y)
            {
                distFlickedUp = MathHelpers.AbsoluteDelta(worldV3OfPress.y, localSpiderScript.transform.position.y);
                distFlickedDown = 0f;
            }
            else
            {
                distFlickedDown = MathHelpers.AbsoluteDelta(worldV3OfPress.y, localSpiderScript.transform.position.y);
                distFlickedUp = 0f;
            }

            // The spin is measured from the Spider's own 3D model angles at the moment of the
            // flick.
            Vector3 tempThreeDSpiderRot = localSpiderScript.threeDSpider.transform.localEulerAngles;
            float tempThreeDXrot = tempThreeDSpiderRot.x;
            float tempThreeDYrot = tempThreeDSpiderRot.y;

            // The structure matches the drag mapping, with per-axis multipliers taken from
            // ScreenButton. The vertical cases use the opposite signs to the drag code for each
            // facing.
            if (distFlickedRight > 0f)
            {
                //Remember to do this backwards!
                if (currFacingDirection == "north")
                {
                    amountToFlickRotateY = distFlickedRight * localScreenButton.flickRotationMultiplierY;
                    amountToFlickRotateX = 0f;
                }
                else if (currFacingDirection == "south")
                {
                    amountToFlickRotateY = -distFlickedRight * localScreenButton.flickRotationMultiplierY;
                    amountToFlickRotateX = 0f;
                }
                else if (currFacingDirection == "west")
                {
                    amountToFlickRotateX = distFlickedRight * localScreenButton.flickRotationMultiplierX;
                    amountToFlickRotateY = 0f;
                }
                else if (currFacingDirection == "east")
                {
                    amountToFlickRotateX = -distFlickedRight * localScreenButton.flickRotationMultiplierX;
                    amountToFlickRotateY = 0f;
                }
            }
            else if (distFlickedLeft > 0f)
            {
                if (currFacingDirection == "north")
                {
                    amountToFlickRotateY = -distFlickedLeft * localScreenButton.flickRotationMultiplierY;
                    amountToFlickRotateX = 0f;
                }
                else if (currFacingDirection == "south")
                {
                    amountToFlickRotateY = distFlickedLeft * localScreenButton.flickRotationMultiplierY;
                    amountToFlickRotateX = 0f;
                }
                else if (currFacingDirection == "west")
                {
                    amountToFlickRotateX = -distFlickedLeft * localScreenButton.flickRotationMultiplierX;
                    amountToFlickRotateY = 0f;
                }
                else if (currFacingDirection == "east")
                {
                    amountToFlickRotateX = distFlickedLeft * localScreenButton.flickRotationMultiplierX;
                    amountToFlickRotateY = 0f;
                }
            }

            if (distFlickedUp > 0f)
            {
                if (currFacingDirection == "north")
                {
                    amountToFlickRotateX = distFlickedUp * localScreenButton.flickRotationMultiplierX;
                }
                else if (currFacingDirection == "south")
                {
                    amountToFlickRotateX = -distFlickedUp * localScreenButton.flickRotationMultiplierX;
                }
                else if (currFacingDirection == "west")
                {
                    amountToFlickRotateY = -distFlickedUp * localScreenButton.flickRotationMultiplierY;
                }
                else if (currFacingDirection == "east")
                {
                    amountToFlickRotateY = distFlickedUp * localScreenButton.flickRotationMultiplierY;
                }
            }
            else if (distFlickedDown > 0f)
            {
                if (currFacingDirection == "north")
                {
                    amountToFlickRotateX = -distFlickedDown * localScreenButton.flickRotationMultiplierX;
                }
                else if (currFacingDirection == "south")
                {
                    amountToFlickRotateX = distFlickedDown * localScreenButton.flickRotationMultiplierX;
                }
                else if (currFacingDirection == "west")
                {
                    amountToFlickRotateY = distFlickedDown * localScreenButton.flickRotationMultiplierY;
                }
                else if (currFacingDirection == "east")
                {
                    amountToFlickRotateY = -distFlickedDown * localScreenButton.flickRotationMultiplierY;
                }
            }

        
            // This is the same takeover as a drag pickup. It also cancels any earlier unflick or
            // follow chain still running on this script.
            localSpiderScript.ignoreAnimEvents = true;
            localSpiderScript.StopAllCoroutines();
            StopAllCoroutines();
            if (localSpiderScript.ezAnimPos != null)
            {
                localSpiderScript.ezAnimPos.CompletedDelegate = null;
                localSpiderScript.ezAnimPos.Stop();
            }

            localSpiderScript.audioSource_walk.Stop();
            if (playerJumpAttacking == true)
            {
                //Then this is a jump attack, so we want to handle the animations to match
                localSpiderScript.SpiderAnim3D("jumpattackend", 1.25f, false);   
            }
            else
            {
                localSpiderScript.SpiderAnim3D("topflail", 2.7f, false);   
            }


            localSpiderScript.audioSource_walk.clip = localSpiderScript.a_walkfast;
            localSpiderScript.audioSource_walk.Play();
            localSpiderScript.PlayImpactSound();
            // The push direction points from the press toward the spider, so the spider moves away
            // from where the flick began.
            Vector3 pressToSpiderV3 = localSpiderScript.transform.position - worldV3OfPress;
            float distFromPointerToSpider = Vector3.Distance(localSpiderScript.transform.position, worldV3OfPress);

            float flickMagFactor;

            // Presses within the minimum distance use the smallest magnitude, and presses beyond
            // the maximum use the largest.
            if (distFromPointerToSpider <= localScreenButton.minFlickDistance)
            {
                flickMagFactor = localScreenButton.minAdjustFlickMagnitude;
                percentToMaxFlickDist = .15f;
            }
            else if (distFromPointerToSpider >= localScreenButton.maxFlickDistance)
            {
                flickMagFactor = localScreenButton.maxAdjustFlickMagnitude;
                percentToMaxFlickDist = 1f;
            }
            else
            {
                // Between the limits the magnitude is interpolated. Example: with limits 1 and 5
                // and a distance of 3, the fraction is 0.5, so flickMagFactor is halfway between
                // the min and max magnitudes.
                float totalDistThreshold = localScreenButton.maxFlickDistance - localScreenButton.minFlickDistance;
                percentToMaxFlickDist = (distFromPointerToSpider - localScreenButton.minFlickDistance) / totalDistThreshold;
                flickMagFactor = Mathf.Lerp(localScreenButton.minAdjustFlickMagnitude, localScreenButton.maxAdjustFlickMagnitude, percentToMaxFlickDist);
            }
            // This inverts the time fraction, so faster flicks contribute more.
            float percentMinFlickTime = 1f - percentMaxFlickTime;

            // Distance and speed each weigh half. Example: a flickMagFactor of 0.8 with
            // percentMaxFlickTime 0.25 gives (0.4 + 0.375) × 1 = 0.775.
            float timeAndMagnitudePayout = (.5f * flickMagFactor + .5f * percentMinFlickTime) * extraSmallSpiderFlickAdjust;
            Vector3 tempFlickVectorToApply = new Vector3(pressToSpiderV3.x * timeAndMagnitudePayout, pressToSpiderV3.y * timeAndMagnitudePayout, 0f);
            // The target is the spider's position plus the press-to-spider vector scaled by the
            // payout, placed at the level's z. Example: spider at x 2, press at x 1, payout 0.775
            // gives a target x of 2.775.
            Vector3 flickWorldPos = new Vector3(localSpiderScript.transform.position.x + tempFlickVectorToApply.x, localSpiderScript.transform.position.y + tempFlickVectorToApply.y, localLevelManager.zPos);

            // The target is clamped into the level bounds, shrunk by the spider's edge cushion and
            // widened by flickEdgeCushionAdjust. The top edge comes from the top-right corner and
            // the bottom edge from the bottom-right corner.
            if (flickWorldPos.x >= localLevelManager.topRightCornerV3.x - localSpiderScript.EdgeCushionOnScreen + flickEdgeCushionAdjust)
            {
                flickWorldPos.x = localLevelManager.topRightCornerV3.x - localSpiderScript.EdgeCushionOnScreen + flickEdgeCushionAdjust;
            }
            else if (flickWorldPos.x <= localLevelManager.topLeftCornerV3.x + localSpiderScript.EdgeCushionOnScreen - flickEdgeCushionAdjust)
            {
                flickWorldPos.x = localLevelManager.topLeftCornerV3.x + localSpiderScript.EdgeCushionOnScreen - flickEdgeCushionAdjust;
            }

            if (flickWorldPos.y >= localLevelManager.topRightCornerV3.y - localSpiderScript.EdgeCushionOnScreen + flickEdgeCushionAdjust)
            {
                flickWorldPos.y = localLevelManager.topRightCornerV3.y - localSpiderScript.EdgeCushionOnScreen + flickEdgeCushionAdjust;
            }
            else if (flickWorldPos.y <= localLevelManager.bottomRightCornerV3.y + localSpiderScript.EdgeCushionOnScreen - flickEdgeCushionAdjust)
            {
                flickWorldPos.y = localLevelManager.bottomRightCornerV3.y + localSpiderScript.EdgeCushionOnScreen - flickEdgeCushionAdjust;
            }
            //Ease out these animations from a normal slerp to make sure the escape looks smooth without jarring the rotations too much
            AnimatePosition.Do(localSpiderScript.gameObject, EZAnimation.ANIM_MODE.To, flickWorldPos, new EZAnimation.Interpolator(EZAnimation.quinticOut), .5f, 0f); // quinticOut is best


            // The position tween above has just started the half-second ease-out move. The spin is
            // then scaled from 0.15 up to 1 by the payout. A payout of 0.775 gives 0.15 + 0.85 ×
            // 0.775 ≈ 0.81, and any payout of 1 or more gives 1 because Mathf.Lerp clamps.
            float adjustedRotationFlickFactor = Mathf.Lerp(.15f, 1f, timeAndMagnitudePayout);

            amountToFlickRotateX = amountToFlickRotateX * adjustedRotationFlickFactor;
            amountToFlickRotateY = amountToFlickRotateY * adjustedRotationFlickFactor;

            // The spin added on each axis is capped at ±180° for X and ±275° for Y, relative to
            // the current angles.
            if (amountToFlickRotateX > maxAmountToFlickRotateX)
            {
                tempThreeDXrot = tempThreeDSpiderRot.x + maxAmountToFlickRotateX;
            }
            else if (amountToFlickRotateX < -maxAmountToFlickRotateX)
            {
                tempThreeDXrot = tempThreeDSpiderRot.x - maxAmountToFlickRotateX;
            }
            else
            {
                tempThreeDXrot = tempThreeDSpiderRot.x + amountToFlickRotateX;
            }


            if (amountToFlickRotateY > maxAmountToFlickRotateY)
            {
                tempThreeDYrot = tempThreeDSpiderRot.y + maxAmountToFlickRotateY;
            }
            else if (amountToFlickRotateY < -maxAmountToFlickRotateY)
            {
                tempThreeDYrot = tempThreeDSpiderRot.y - maxAmountToFlickRotateY;
            }
            else
            {
                tempThreeDYrot = tempThreeDSpiderRot.y + amountToFlickRotateY;
            }

            Vector3 newThreeDRot = new Vector3(tempThreeDXrot, tempThreeDYrot, 270);


            // A normal flick spins the model over half the payout in seconds, then UnflickSpider
            // straightens it and returns control to the Spider.
            if (playerJumpAttacking == false)
            {
                //Ease out these animations from a normal slerp to make sure the escape looks smooth without jarring the rotations too much
                AnimateRotation.Do(localSpiderScript.threeDSpider, EZAnimation.ANIM_MODE.To, newThreeDRot, new EZAnimation.Interpolator(EZAnimation.quinticOut), (.5f * timeAndMagnitudePayout), 0f);
            
                //Make sure it doesn't have any leftover angles upon flick
                StartCoroutine(UnflickSpider(localSpiderScript, timeAndMagnitudePayout));
            }
            else
            {
                // During a jump attack no spin is applied. The spider is marked as entered and
                // falls shortly after.
                StartCoroutine(ActivateGravityAfterFlickDuringJumpAttack());
            }
		}
	}

    /// <summary>
    /// The entered flag and the last action are set at once. The shake loop and mid-entry flags are
    /// cleared and gravity starts only after a 0.25-second wait.
    /// </summary>
    private IEnumerator ActivateGravityAfterFlickDuringJumpAttack()
    {
        Debug.Log("activating gravity after jump attack");
        localSpiderScript.hasEntered = true;
        localSpiderScript.lastAction = "Gravity After Jump Attack Flick";
        yield return new WaitForSeconds(.25f);
        localSpiderScript.currDoingShakeLoop = false;
        localSpiderScript.midEntryAttack = false;
        localSpiderScript.ActivateGravity();
    }

    /// <summary>
    /// Everything is timed by the payout. Example: a payout of 0.75 waits 0.75 s, eases back to the
    /// start rotation over 1.5 s, then runs SpiderBrain at about 2.25 s.
    /// </summary>
    private IEnumerator UnflickSpider(Spider localSpiderScript, float timeAndMagnitudePayout)
    {
        yield return new WaitForSeconds(1f * timeAndMagnitudePayout);

        // The coroutine is started from this script, so a new drag or flick stops it through
        // StopAllCoroutines.
        StartCoroutine(LerpQuaternion(localSpiderScript.threeDSpider, localSpiderScript.threeDSpider.transform.localRotation, localSpiderScript.startQuaternion, 2 * timeAndMagnitudePayout));
        yield return new WaitForSeconds(2 * timeAndMagnitudePayout);
        localSpiderScript.midEntryAttack = false;
        localSpiderScript.SpiderBrain();
    }
    /// <summary>
    /// Eases the model back to the Spider's start rotation over the given time. Nothing starts if
    /// this model's angles already equal the rest angles.
    /// </summary>
    public void UnRotateSpider(float timeUnRotate)
    {
        if (threeDSpider.transform.localEulerAngles != origThreeDSpiderRotation)
        {
            
                StartCoroutine(LerpQuaternion(localSpiderScript.threeDSpider, localSpiderScript.threeDSpider.transform.localRotation, localSpiderScript.startQuaternion, timeUnRotate));

        }
    }

    /// <summary>
    /// t advances by elapsed time divided by lerpTime on each frame. Quaternion.Lerp clamps t, so
    /// the frame that pushes t past 1 lands exactly on toRot. Example: 0.25 s at 60 frames per
    /// second takes about 15 frames.
    /// </summary>
    IEnumerator LerpQuaternion(GameObject objToRotate, Quaternion fromRot, Quaternion toRot, float lerpTime)
    {
        
        float t = 0.0f;
        float rate = 1.0f / lerpTime;
        while (t < 1.0f)
        {

            t += Time.deltaTime * rate;
            objToRotate.transform.localRotation = Quaternion.Lerp(fromRot, toRot, t);
            

            yield return null;
        }
    }
    /// <summary>
    /// Turns the Spider's local Z angle into one of four compass strings. The checks run in order,
    /// so a boundary angle goes to the first range that matches. Example: 315 is north rather than
    /// east, 225 is east, 135 is west, and 270 falls in the 225–315 range, giving east.
    /// </summary>
    string ReturnFacingDirection()
    {
        float tempFacingZdirection = localSpiderScript.transform.localEulerAngles.z;
        
        if((tempFacingZdirection >= -45f && tempFacingZdirection <= 45f) || (tempFacingZdirection >= 315f && tempFacingZdirection <= 405))
        {
            return "north"; //Top of screen
        }
        else if((tempFacingZdirection < -45f && tempFacingZdirection >= -145) || (tempFacingZdirection >= 225f && tempFacingZdirection <= 315f))
        {
            return "east"; //Right of screen
        }
        else if((tempFacingZdirection > 45f && tempFacingZdirection <= 135f) || (tempFacingZdirection <= -225 && tempFacingZdirection > -315))
        {
            return "west"; //Left of screen
        }
        else if((tempFacingZdirection > 135 && tempFacingZdirection < 225f) || (tempFacingZdirection < -145f && tempFacingZdirection > -225f))
        {
            return "south"; //Bottom of Screen
        }
        else
        {
            // Only angles outside every listed range reach this point, and they fall back to
            // north.
            Debug.Log("Error-- can't find our facing direciton based on zDir of " + tempFacingZdirection + "!!!! Returning north for kicks");
            return "north";
        }
    }
}
