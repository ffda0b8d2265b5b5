/*
 * Lets the player spin the home-screen spider model by swiping over its UIButton, and otherwise
 * keeps it turning slowly. OnInput maps presses, taps and releases to ValidPress and ValidRelease.
 * A press starts SwipeRotateSpider, a self-restarting coroutine that turns the model while the
 * finger moves. A release starts LiftFingerFromSwipe, which flings the model by an amount scaled
 * from the swipe length, then hands back to AutoRotateSpider. Shared flags tie them together:
 * currSwipingSpider marks a swipe, isAutoRotating keeps a single tween running, and
 * stopAllRotation, set by StopRotating when HomeManager leaves the home screen, blocks all of it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class HomeSpider : MonoBehaviour {
		// Enables HomeSpider Autorotation at start by calling HomeSpiderBrain()
	public bool autoRotateAtStart;



		
private HomeManager localHomeManager;

		UIButton thisUIButton;
		public Animation spiderAnim;
		public GameObject spider3DObj;
		
		[System.NonSerialized]
		public bool isAutoRotating;
		bool stopAllRotation;
		bool currSwipingSpider;
		[System.NonSerialized]
		public AnimateRotation homeSpiderEZRotation;
		float swipeDist;
		bool swipeDirectionIsRight;
		
		/// <summary>
		/// Smallest pointer x change between ticks that still turns the spider during a swipe.
		/// </summary>
		float minSwipeMoveFromLastTime = .01f;
		
		/// <summary>
		/// Each tick that passes the threshold turns the model a fixed 20 degrees, whatever the
		/// pointer speed; ticks come every .015 s.
		/// </summary>
		float touchSwipeMultiplier = 20f;
		float touchSwipeInterval = .015f;
		
		//PUBLIC
		[System.NonSerialized]
		public float minWalkSpeedFast = 1.75f;
		[System.NonSerialized]
		public float maxWalkSpeedFast = 4f;
		[System.NonSerialized]
		public float minWalkSpeedSlow = .1f;
		[System.NonSerialized]
		public float maxWalkSpeedSlow = .3f;
		
		/// <summary>
		/// Starts at -1 so the first PlayIdle can pick any of the four clips.
		/// </summary>
		private int lastIdleAnimPlayed = -1;
		
		float maxTimeFactorEndRVelocityEarly = .65f;
		float minTimeFactorEndRVelocityEarly = .28f;
		
		float minSwipeDist = 20f;
		float maxSwipeDist = 150f;

		float minVelocityRotation = 60f;
		float maxVelocityRotation = 720f;
		
		float minTimeVelocitySpin = 5f;
		float maxTimeVelocitySpin = 6f;
		
		float rotateTime = 20f;
		
		
		Vector3 currPtrV3;
		Vector3 initialTouchV3;
		Vector3 lastPtrV3;
		
		
		Vector3 rotateV3;

	
	
	// Use this for initialization
	void Start () {
		Initialize();
	}
	
	public void Initialize(){

		thisUIButton = gameObject.GetComponent<UIButton>();
		
		localHomeManager = GameObject.Find("HomeManager").GetComponent<HomeManager>();
		rotateV3 = new Vector3( 0, 360, 0 );
		thisUIButton.AddInputDelegate(OnInput);
		if( autoRotateAtStart ){
		
		HomeSpiderBrain();
		
		}
		StartCoroutine( PutInRightLayer() );
		
		
	}
	
	
	private IEnumerator PutInRightLayer(){
		yield return new WaitForSeconds( 1f );
		gameObject.layer = 8;
	}
	
	
	public void HomeSpiderBrain(){
		AutoRotateSpider();
	}
	
	public void StartRotating(){
		stopAllRotation = false;
		isAutoRotating = false;
		AutoRotateSpider();
	}
	/// <summary>
	/// stopAllRotation also ends a running SwipeRotateSpider chain on its next pass and makes
	/// OnInput ignore input until StartRotating clears it.
	/// </summary>
	public void StopRotating(){
		stopAllRotation = true;
		StopAutoRotating();
		currSwipingSpider = false;
		isAutoRotating = false;
	}
	
	public void OnInput(ref POINTER_INFO ptr){
		
		// Refreshed on every input event, including those filtered out below; SwipeRotateSpider
		// reads it each tick.
		currPtrV3 = ptr.devicePos;
		if( localHomeManager.isOnHomeScreen && !stopAllRotation ){
			if( ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS ){
				if( !currSwipingSpider ){
					
					ValidPress();
				}
			}
			
			else if( ptr.evt == POINTER_INFO.INPUT_EVENT.TAP ){
				
				// A tap ends an active swipe; with no swipe active it starts one, which lasts
				// until a later release or tap.
				if( currSwipingSpider ){
					ValidRelease();
				}
				else {
					ValidPress();
				}
			}
			
			else if( (ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF) ){
				
				if( currSwipingSpider ){
					ValidRelease();
				}
				
			}
		}	
		
	}
	
	//PRESS
	private void ValidPress(){
		
		currSwipingSpider = true;
		
		swipeDist = 0;
		isAutoRotating = false;
		if( homeSpiderEZRotation != null )homeSpiderEZRotation.Stop();
				initialTouchV3 = currPtrV3;
		lastPtrV3 = initialTouchV3;
		StartCoroutine( SwipeRotateSpider() );
	}
	
	//RELEASE
	private void ValidRelease(){
		currSwipingSpider = false;
		
		StartCoroutine( LiftFingerFromSwipe() );
	}
	
	private IEnumerator SwipeRotateSpider(){
	
		Vector3 nowCurrPtrV3 = currPtrV3;
		if( currSwipingSpider && !stopAllRotation ){
			
			isAutoRotating = false;
			if( homeSpiderEZRotation != null )homeSpiderEZRotation.Stop();
			
			//adjusts for change in direction by moving the whole thing and restarting
			
			if( lastPtrV3.x != initialTouchV3.x ){
				
				if( swipeDirectionIsRight && nowCurrPtrV3.x < lastPtrV3.x ){
					initialTouchV3 = nowCurrPtrV3;
					swipeDirectionIsRight = false;
				}
				else if( !swipeDirectionIsRight && nowCurrPtrV3.x > lastPtrV3.x ){
					initialTouchV3 = nowCurrPtrV3;
					swipeDirectionIsRight = true;
				}
				
				//else, don't restart..we're still swiping in the same direction as before
				
			}
			else if ( initialTouchV3.x > nowCurrPtrV3.x ){
				swipeDirectionIsRight = false;
			}
			else {
				swipeDirectionIsRight = true;
			}
			
			swipeDist = MathHelpers.AbsoluteDelta( initialTouchV3.x, nowCurrPtrV3.x );

			
			
			if( MathHelpers.AbsoluteDelta( lastPtrV3.x, currPtrV3.x ) > minSwipeMoveFromLastTime ){
                    if( swipeDirectionIsRight ){
				spider3DObj.transform.Rotate( Vector3.right, 1 * touchSwipeMultiplier, Space.World );
                    } else {
                        spider3DObj.transform.Rotate(Vector3.left, 1 * touchSwipeMultiplier, Space.World);
			}
                }
			
			yield return new WaitForSeconds( touchSwipeInterval );
			
			lastPtrV3 = nowCurrPtrV3;
			
			// Each pass restarts itself while the swipe lasts, so a release or StopRotating ends
			// the chain on the next pass.
			StartCoroutine( SwipeRotateSpider() );
		}
		else {
			yield return null;
		}
		
		
	}
	
	//want to start him auto-rotating in the SwipeDirectionIsRight dir after he's done rotating
	public void AutoRotateSpider(){
		// isAutoRotating keeps a second tween from starting; LiftFingerFromSwipe holds it true
		// during the fling and clears it just before calling here.
		if( !isAutoRotating  && !stopAllRotation ){
			isAutoRotating = true;
			
			Vector3 directionRotationV3;
			
			// A left swipe gives +360 about y and a right swipe -360, so the steady spin continues
			// in the last swipe's direction.
			if( !swipeDirectionIsRight ){
				directionRotationV3 = new Vector3( rotateV3.x, rotateV3.y, rotateV3.z );
			}
			else {
				directionRotationV3 = new Vector3( rotateV3.x, -rotateV3.y, rotateV3.z );
			}
			
			if( homeSpiderEZRotation != null )homeSpiderEZRotation.Stop();
			StartCoroutine( DoAnimateRotation( directionRotationV3 ) );
		}
		else {
			Debug.Log( "DON'T AUTOROTATE.  already autorotating" );
		}
	}
	
	
	private IEnumerator DoAnimateRotation( Vector3 directionRotationV3 ){
		// One short wait before starting the tween; a stop called in that gap cancels it.
		yield return new WaitForSeconds( .01f );
		if( stopAllRotation ) yield break;
		homeSpiderEZRotation = AnimateRotation.Do( spider3DObj, EZAnimation.ANIM_MODE.By, directionRotationV3, new EZAnimation.Interpolator(EZAnimation.linear), -rotateTime, 0f, null, null );
		homeSpiderEZRotation.pingPong = false;
	
	}
	
	private IEnumerator LiftFingerFromSwipe(){

		isAutoRotating = false;
		if( homeSpiderEZRotation != null )homeSpiderEZRotation.Stop();
		isAutoRotating = true;
		
		
		// Worked example: a swipe of 85 gives (85-20)/130 = 0.5, so a 390 degree fling over 5.5 s,
		// with a cutoff factor of .465 and a wait of about 2.94 s. Under 20 gives 60 degrees over
		// 5 s with a 1.75 s wait. Mathf.Lerp clamps, so swipes over 150 cap at 720 degrees, 6 s
		// and a 4.32 s wait.
		float totalPossibleDeltaSwipe = maxSwipeDist - minSwipeDist;
		
		float swipeDistAdjustedForPercent = swipeDist - minSwipeDist;
		if( swipeDistAdjustedForPercent < 0 ){
			swipeDistAdjustedForPercent = 0;
		}

		float percentToMaxSwipe = swipeDistAdjustedForPercent / totalPossibleDeltaSwipe;
		
		float velocityRotation = Mathf.Lerp( minVelocityRotation, maxVelocityRotation, percentToMaxSwipe );
		float timeToVelocityRotate = Mathf.Lerp( minTimeVelocitySpin, maxTimeVelocitySpin, percentToMaxSwipe );
		Vector3 velocityRotationV3 = new Vector3( 0f, velocityRotation, 0f );
		
		Vector3 directionRotationV3;
		
		if( !swipeDirectionIsRight ){
			directionRotationV3 = velocityRotationV3;
		}
		else {
			directionRotationV3 = new Vector3( velocityRotationV3.x, -velocityRotationV3.y, velocityRotationV3.z );
		}
		homeSpiderEZRotation = AnimateRotation.Do( spider3DObj, EZAnimation.ANIM_MODE.By, directionRotationV3, new EZAnimation.Interpolator(EZAnimation.quarticOut), timeToVelocityRotate, 0f, null, null );
		homeSpiderEZRotation.pingPong = false;
		
			//over the rotation time, we want to adjust the time so that faster swipes set the rotation to stop earlier.  the more rotation, the more the rotation should be cutoff early for the "reported rotation".
		float adjustCutOffTime = Mathf.Lerp( minTimeFactorEndRVelocityEarly, maxTimeFactorEndRVelocityEarly, ( 1 - percentToMaxSwipe ) );
		
		//adjust time so spin is shorter
		//time to velocity spin minus impulse will hopefully fool the system into thinking the spin stopped early, which it always does in real life
		yield return new WaitForSeconds( timeToVelocityRotate - ( timeToVelocityRotate * adjustCutOffTime ) );
		isAutoRotating = false;
		AutoRotateSpider();

				yield return null;
	}
	public void StopAutoRotating(){
		isAutoRotating = false;
		stopAllRotation = true;
		if( homeSpiderEZRotation != null )homeSpiderEZRotation.Stop();
		
	}
	
	private void PlayIdle(){
		int idleAnimCount = 4;
		int ranIdle = Random.Range( 0, idleAnimCount );
		// A repeat moves to the next index, wrapping 3 to 0, so the same clip never plays twice in
		// a row.
		if( ranIdle == lastIdleAnimPlayed ){
			if( ranIdle + 1 == idleAnimCount ){
				ranIdle = 0;
			}
			else {
				ranIdle++;
			}
		}
		lastIdleAnimPlayed = ranIdle;
		
		float idleSpeed = Random.Range( minWalkSpeedSlow, maxWalkSpeedSlow );
		if( ranIdle == 0 ){
			SpiderAnim3D( "idle01", idleSpeed, false );
		}
		else if( ranIdle == 1 ){
			SpiderAnim3D( "idle02", idleSpeed, false );
		}
		else if( ranIdle == 2 ){
			SpiderAnim3D( "idle03", idleSpeed, false );
		}
		else {
			SpiderAnim3D( "checkahead", idleSpeed, false );
		}
	}
	
	public void AnimationLoop(){
	}
	
	public void SpiderAnim3D( string anim, float animSpeed, bool reverse ){
		float crossFadeTime = .3f;
		if( !reverse ){
			spiderAnim[anim].speed = animSpeed;
			spiderAnim.CrossFade( anim, crossFadeTime );
		}
		else {
			// A negative speed plays the clip backwards; either way the clip crossfades in over
			// 0.3 s.
			spiderAnim[anim].speed = -animSpeed;
			spiderAnim.CrossFade( anim, crossFadeTime );
		}
	}
	
	private float ReturnAnimWalkSpeed( bool slowSpeedNotFast ){
		if( slowSpeedNotFast ){
			return Random.Range( minWalkSpeedSlow, maxWalkSpeedSlow );
		}
		return Random.Range( minWalkSpeedFast, maxWalkSpeedFast );
	}


}
