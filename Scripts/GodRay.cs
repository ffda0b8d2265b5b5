/*
 * Fades and scales a sprite as a single pulse whenever a moving trigger collider sweeps over it.
 * On entry the trigger's position is sampled twice, 0.5 s apart, to get its speed; a faster sweep
 * gives a bigger step, so the pulse plays quicker. A counter climbs from 0 past 1 in 0.1 s ticks.
 * AdjustGodRayViaPercent maps that counter to a rise to peak size and maxAlpha at 0.5, then a fall
 * back to nothing. Sprites with onlyChangeAlpha keep their scale and only fade.
 */
using UnityEngine; 
using System.Collections;


public class GodRay : MonoBehaviour {

	public bool onlyChangeAlpha;	
	public bool thisIsFuzzDot;
	public tk2dSprite thisSprite;
	/// <summary>
	/// Extra multiplier on the peak scale, applied together with the trigger's adjustMax values.
	/// </summary>
	[System.NonSerialized] public float adjustFuzzDotSize = 1;
	
	private Tk2DHelper localTk2DHelper;
	private GodRayTrigger godRayTriggerScript;
	private AnimateRotation myEZRotation;
	private Color colorFullAlpha;
	private Color colorZeroAlpha;
	private float adjustMaxYScale = 1;
	private float adjustMaxXScale = 1;
	private float maxYscale;
	private float minYscale;
	private float zScale = 1;
	private Vector3 maxScale;
	private Vector3 minScale;
	private Vector3 zeroScale;
	
	private float localTriggerLength = 1;
	/// <summary>
	/// minXscale and minYscale are not assigned here, so they keep 0 and the pulse grows from zero
	/// size.
	/// </summary>
	private float maxXscale;
	private float minXscale;
	
	private float minZRotation = 10;
	private float maxZRotation = 15;
	private float minRotateTime = 0.5f;
	private float maxRotateTime = 1.5f;
	private float stopRotationCushion;
	private Vector3 startingRotationV3;
	
	public float maxAlpha = 0.5f;
	private float triggerXPos01;
	private float triggerXPos02;
	private float percentIncrement;
	public float percentCounter;

	
	void Start () {
		Initialize();
	}

	
	private void Initialize () {
		localTk2DHelper = GameObject.Find("LoaderScript01").GetComponent<Tk2DHelper>();
		startingRotationV3 = transform.localEulerAngles;
		colorFullAlpha = new Color(1.0f, 1.0f, 1.0f, maxAlpha);
		colorZeroAlpha = new Color(1.0f, 1.0f, 1.0f, 0.0f);
		// The peak scale is taken from the sprite as authored, so it must be read before
		// GodRayToZeroPos shrinks it.
		maxXscale = thisSprite.scale.x;
		maxYscale = thisSprite.scale.y;
		maxScale = new Vector3(maxXscale, maxYscale, zScale);
		minScale = new Vector3(minXscale, minYscale, zScale);
		zeroScale = new Vector3(0, 0, 0);
		
		GodRayToZeroPos();
	}
	
	private void GodRayToZeroPos () {
		if (!onlyChangeAlpha) thisSprite.scale = zeroScale;
		thisSprite.color = colorZeroAlpha;
	}
	
	private void OnTriggerEnter (Collider other) {
		if (other.gameObject.tag == "godraytrigger") {
			if (other.gameObject.GetComponent<GodRayTrigger>() != null) {
				godRayTriggerScript = other.gameObject.GetComponent<GodRayTrigger>();
				if (godRayTriggerScript.homePanelActive) {
					// These values are copied on each entry, so every trigger can tune the peak
					// size of the pulse it sets off.
					localTriggerLength = godRayTriggerScript.lengthOfTrigger;
					adjustMaxYScale = godRayTriggerScript.adjustMaxYScale;
					adjustMaxXScale = godRayTriggerScript.adjustMaxXScale;
					
					//reset, and stop a pulse still running from the last pass
					StopAllCoroutines();
					percentCounter = 0;
					ParseTriggerSpeed(other);
				}
			} else {
				Debug.Log("ERROR! godraytrigger needs a godraytrigger script attached.  Using default values");
			}
		}
	}
	
	
	private void ParseTriggerSpeed (Collider other) {
		triggerXPos01 = other.transform.localPosition.x;
		StartCoroutine(WaitThenParseTriggerSpeed02(other));
	}
	
	private IEnumerator WaitThenParseTriggerSpeed02 (Collider other) {
		yield return new WaitForSeconds(0.5f);
		triggerXPos02 = other.transform.localPosition.x;
		// The trigger may move either way, so the speed is made positive; it is measured over the
		// same 0.5 s the coroutine waited.
		float triggerDist = triggerXPos01 - triggerXPos02;
		float triggerSpeed = MathHelpers.ReturnSpeed(triggerDist, 0.5f);
		triggerSpeed = MathHelpers.AbsoluteValue(triggerSpeed);
		MoveGodRay(triggerSpeed);
	}
	
	
	private void MoveGodRay (float triggerSpeed) {
		float constValue = 0.02f;
		// Example: a speed of 5 gives a step of 0.1, so about ten 0.1 s ticks take the counter
		// from 0 to 1, roughly one second.
		percentIncrement = constValue * triggerSpeed;
		// A trigger that did not move gives no step, and the pulse would never reach 1.
		if (percentIncrement > 0) {
			StartCoroutine(IncrementGodRay());
		}
	}
		
	
	private IEnumerator IncrementGodRay () {
		yield return new WaitForSeconds(0.1f);
		
		// The last step lands at or above 1, and Mathf.Lerp clamps its t, so that step maps to
		// zero size and zero alpha; the ray always ends hidden.
		if (percentCounter < 1) {
			percentCounter = percentCounter + percentIncrement;
			AdjustGodRayViaPercent(percentCounter);
			StartCoroutine(IncrementGodRay());
		}
	}
	
	
	private void AdjustGodRayViaPercent (float percentAdjust) {
		float newPercentAdjust;
		// Folds 0..1 into a tent shape: 0.25 gives 0.5, 0.5 gives 1, and 0.75 gives 0.5.
		if (percentAdjust < 0.5f) {
			newPercentAdjust = Mathf.Lerp(0, 1, percentAdjust * 2);
		} else {
			newPercentAdjust = Mathf.Lerp(1, 0, (percentAdjust - 0.5f) * 2);
		}
		if (!onlyChangeAlpha) {
			float xVal = Mathf.Lerp(minXscale, (maxXscale * adjustMaxXScale * adjustFuzzDotSize), newPercentAdjust);
			float yVal = Mathf.Lerp(minYscale, (maxYscale * adjustMaxYScale * adjustFuzzDotSize), newPercentAdjust);
			thisSprite.scale = new Vector3(xVal, yVal, zScale);
		}
		float alphaAdjust = Mathf.Lerp(0, maxAlpha, newPercentAdjust);
		thisSprite.color = new Color(1.0f, 1.0f, 1.0f, alphaAdjust);
	}
	
	private void StartRotationLoop () {
		float randomZRot = Random.Range(minZRotation, maxZRotation);
		float randomRotateTime = Random.Range(minRotateTime, maxRotateTime);
		Vector3 rotateByV3 = new Vector3(0, 0, randomZRot);
		// Swings the z rotation by a random 10–15 degrees, ping-ponging; StopRotationLoop stops it
		// and restores the rotation captured in Initialize.
		myEZRotation = AnimateRotation.Do(gameObject, EZAnimation.ANIM_MODE.By, rotateByV3, EZAnimation.linear, -randomRotateTime, 0.0f, null, null);
		myEZRotation.pingPong = true;
	}
	
	private void StopRotationLoop () {
		if (myEZRotation != null) myEZRotation.Stop();
		transform.localEulerAngles = startingRotationV3;
	}
}
