/*
 * Turns the device accelerometer into a 2D gravity vector for the scene and watches for tilts and
 * shakes that make the fly and spiders react. StartGravityAtStartScene begins two separate polling
 * chains. SetGravityLoop refreshes gravityV3 every 0.05 s, while CheckForDeviceMovement compares
 * readings every 0.5 s, or 1 s after a reaction. A registered movement sends the fly into
 * ReactGravity. Once the spider delay has passed, it also switches each spider to gravity while
 * the off-screen colliders are reset large and animated back small.
 */
using UnityEngine;
using System;
using System.Collections;

public class GravityManager : MonoBehaviour {
	
	private Saver localSaver;
	public LevelManager localLevelManager;
	public TestManager localTestManager;
	public GameObject sceneCollider;
	public GameObject sceneColliderOffScreenNull;
	public GameObject sceneColliderOffScreenFrontWall;
	public GameObject sceneColliderOffScreenBackWall;
	public FlyMood localFlyMood;
	
	[System.NonSerialized] public bool gravityCurrActive;
	[System.NonSerialized] public bool spiderGravityActive;
	[System.NonSerialized] public bool deviceCurrentlyLevel = true;
	
	public Vector3 gravityV3;
	[System.NonSerialized] public bool simulateAccelerometer;
	[System.NonSerialized] public float force = 120f;

	public bool setGravityTesting;
	public Vector3 testingGravityV3;

	
	private float amountMoveTriggerGravity = 0.5f;		//balance
	private float amountToShake = 2.5f;					//balance
	private float facingDownUpDelta = 0.2f;				//balance
	private float gravityLoopInterval = 0.05f;			//balance
	private float shakeCheckTimeDelta = 0.5f;			//time between gravity intervals when nuttin happening
	private float shakeCheckTimeDeltaAfterShake = 1.0f;		//time between gravity intervals after shake.
	
	private Vector3 sceneCollOS_smallLocalPosV3;
	private Vector3 sceneCollOS_smallScale;
	private Vector3 sceneCollOS_largeLocalPosV3;
	private Vector3 sceneCollOS_largeScale;
	
	[System.NonSerialized] public Vector3 offScreenColliderFrontWallLargePos;
	[System.NonSerialized] public Vector3 offScreenColliderFrontWallSmallPos;
	[System.NonSerialized] public Vector3 offScreenColliderBackWallLargePos;
	[System.NonSerialized] public Vector3 offScreenColliderBackWallSmallPos;

	private Vector3 currAcceleration;
	
	
	void Start () {
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localTestManager = GameObject.Find("TestManager").GetComponent<TestManager>();
		
		// Fixed layout for the off-screen colliders: ResetSceneColliders applies the large values
		// at once, and MovementRegistered animates toward the small ones.
		sceneCollOS_largeLocalPosV3 = new Vector3(-2.169706f, -38.56853f, 4.157519f);
		sceneCollOS_smallLocalPosV3 = new Vector3(0.06500012f, -6.23465f, 4.157519f);
		
		offScreenColliderFrontWallLargePos = new Vector3(0.4384311f, 6.550655f, -2.75f);
		offScreenColliderFrontWallSmallPos = new Vector3(0.4384311f, 6.550655f, -3.1f);
		offScreenColliderBackWallLargePos = new Vector3(0.4384311f, 6.550655f, 2.75f);
		offScreenColliderBackWallSmallPos = new Vector3(0.4384311f, 6.550655f, 2.2f);
		
		sceneCollOS_largeScale = new Vector3(6.0f, 6.0f, 6.0f);
		sceneCollOS_smallScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	
	public void StartGravityAtStartScene () {
		gravityV3 = Vector3.zero;
		gravityCurrActive = false;
		deviceCurrentlyLevel = true;
		StartCoroutine(StartGravityCoroutine());
	}
	

	public void StopGravityAtEndScene () {
		StopCoroutine("SetGravityLoop");
		gravityV3 = Vector3.zero;
		gravityCurrActive = false;
		deviceCurrentlyLevel = true;
		spiderGravityActive = false;
	}
	
	public void StartGravityForSpider () {
		StartCoroutine(StartGravityForSpider02());
	}

	private IEnumerator StartGravityForSpider02 () {
		// Spiders only respond to movement 3.5 s after this call.
		yield return new WaitForSeconds(3.5f);
		spiderGravityActive = true;
	}
	

	private IEnumerator StartGravityCoroutine () {

		gravityCurrActive = true;
		
		sceneCollider.SetActiveRecursively(true);
		gravityV3 = Vector3.zero;
		// Baseline reading for the first movement comparison.
		currAcceleration = Input.acceleration;
		
		
		StartCoroutine(SetGravityLoop());
		CheckForDeviceMovement();
		yield return null;
	}
	
	
	private IEnumerator SetGravityLoop () {
		// Only x and y are taken, and a vector longer than 1 is scaled to unit length, so
		// gravityV3 never exceeds magnitude 1; z stays zero as set in StartGravityCoroutine.
		gravityV3.x = iPhoneInput.acceleration.x;
		gravityV3.y = iPhoneInput.acceleration.y;
		if (gravityV3.sqrMagnitude > 1)
		{
			gravityV3.Normalize();
		}
		yield return new WaitForSeconds(gravityLoopInterval);
		// The chain ends after its next wait once gravityCurrActive is false.
		if (gravityCurrActive) {
			StartCoroutine(SetGravityLoop());
		}
	}
	
	
	public void CheckForDeviceMovement () {
		
		// A squared acceleration above 2.5 counts as a shake and always registers movement, even
		// when the device is flat; the face up/down test reads the shaken reading itself.
		if (iPhoneInput.acceleration.sqrMagnitude > amountToShake) {
			currAcceleration = Input.acceleration;
			// Level means z is within 0.2 of +1 or -1, that is z >= 0.8 or z <= -0.8, with the
			// device lying face up or face down.
			if (currAcceleration.z + facingDownUpDelta >= 1f || currAcceleration.z - facingDownUpDelta <= -1f) {
				deviceCurrentlyLevel = true;
			} else {
				deviceCurrentlyLevel = false;
			}
			MovementRegistered();
		} 
		else if ((Vector3.Distance(currAcceleration, Input.acceleration)) > amountMoveTriggerGravity) {
			currAcceleration = Input.acceleration;
			if (currAcceleration.z + facingDownUpDelta >= 1f || currAcceleration.z - facingDownUpDelta <= -1f) {
				deviceCurrentlyLevel = true;
				StartCoroutine(WaitThenCheckShakeAgain());
			} else {
				deviceCurrentlyLevel = false;
				MovementRegistered();
			}
		}
		else {
			StartCoroutine(WaitThenCheckShakeAgain());
		}
	}
	
	private IEnumerator WaitThenCheckShakeAgain () {
		//while called when gravity is active, level could have changed when delay is done.
		if (localLevelManager.levelCurrActive) {
			yield return new WaitForSeconds(shakeCheckTimeDelta);
			CheckForDeviceMovement();
		} else {
			yield return null;
		}
	}
	
	
	private IEnumerator CheckShakeAgainAfterShake () {
		if (localLevelManager.levelCurrActive) {
			yield return new WaitForSeconds(shakeCheckTimeDeltaAfterShake);
			// The baseline is re-read after the pause so the movement that caused the reaction is
			// not counted again.
			currAcceleration = Input.acceleration;
			CheckForDeviceMovement();
		} else {
			yield return null;
		}
	}
	
	
	private void MovementRegistered () {
		
		// Each registered movement schedules the next check 1 s later instead of the usual 0.5 s,
		// and nothing further is scheduled once the level has ended.
		if (localLevelManager.levelCurrActive) {
			//tell the fly
			localFlyMood.ReactGravity();
		
			//update the spiders!
			if (spiderGravityActive) {
				// Every spider is moved to layer 9, and the colliders are reset, before any
				// spider's gravity is switched on.
				for (int i = 0;  i < localSaver.numberOfSpiders; i++) {	
					// The count comes from Saver, so arrayAllSpiders must hold at least
					// numberOfSpiders entries; null slots are skipped.
					if (localLevelManager.arrayAllSpiders[i] != null) {
						localLevelManager.arrayAllSpiders[i].gameObject.layer = 9;
					}
				}
				
				ResetSceneColliders();
				
				
				for (int i = 0; i < localSaver.numberOfSpiders; i++) {
					if (localLevelManager.arrayAllSpiders[i] == null) {
						Debug.Log ("ERROR-- spider " + i + " not found in array of all spiders");
					} else {
						localLevelManager.arrayAllSpiders[i].ActivateGravity();
					}
				}
				// The shrink runs over 0.5 s (1.0 - 0.5) after a 0.15 s delay, so it finishes
				// before the next check at 1 s.
				AnimateScale.Do(sceneColliderOffScreenNull, EZAnimation.ANIM_MODE.To, sceneCollOS_smallScale, EZAnimation.quarticOut, (shakeCheckTimeDeltaAfterShake - 0.5f), 0.15f, null, null);
				AnimatePosition.Do(sceneColliderOffScreenFrontWall, EZAnimation.ANIM_MODE.To, offScreenColliderFrontWallSmallPos, EZAnimation.quarticOut, (shakeCheckTimeDeltaAfterShake - 0.5f), 0.15f, null, null);
				AnimatePosition.Do(sceneColliderOffScreenBackWall, EZAnimation.ANIM_MODE.To, offScreenColliderBackWallSmallPos, EZAnimation.quarticOut, (shakeCheckTimeDeltaAfterShake - 0.5f), 0.15f, null, null);
				
			}
			StartCoroutine(CheckShakeAgainAfterShake());
		}
	}
	
	
	public void ResetSceneColliders () {
		// The null is deactivated while its scale and wall positions jump to the large layout,
		// then reactivated.
		sceneColliderOffScreenNull.SetActiveRecursively(false);
		sceneColliderOffScreenNull.transform.localScale = sceneCollOS_largeScale;
		sceneColliderOffScreenFrontWall.transform.localPosition = offScreenColliderFrontWallLargePos;
		sceneColliderOffScreenBackWall.transform.localPosition = offScreenColliderBackWallLargePos;
		sceneColliderOffScreenNull.SetActiveRecursively(true);
	}

}
