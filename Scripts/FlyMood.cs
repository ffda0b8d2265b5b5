/*
 * Moves a fly's flyMood value through timed coroutine cycles, and lets a screen press start either
 * a fast phase or a physics push along device gravity. NormalMoodLoop keeps re-arming itself while
 * the level is active. MoodFast and ReactGravity cancel the running cycle with StopAllCoroutines
 * before starting their own. A gravity reaction ends by making the body kinematic again, calling
 * MoodFast, and asking the fly for its next move through FlyBrain.
 */
using UnityEngine; 
using System.Collections;

public class FlyMood : MonoBehaviour {
	
	private FlyAlive localFlyAlive;
	private LevelManager localLevelManager;
	[System.NonSerialized] public bool isReactingToGravity;
	private float flyGravForce = 1000;
	
	void Start () {
		localFlyAlive = gameObject.GetComponent<FlyAlive>();
		localLevelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
	}
	

	public void StartMood () {
		NormalMoodLoop();
		isReactingToGravity = false;
	}

	public void EndMood () {
		StopAllCoroutines();
		isReactingToGravity = false;
	}

	public void MoodFast () {
		StopAllCoroutines();
		// FlyFly is called only when the fly first enters mood 3, so repeated presses just restart
		// the timer.
		if (localFlyAlive.flyMood != 3) {
			localFlyAlive.flyMood = 3;
			localFlyAlive.FlyFly();
		}
		StartCoroutine(MoodFast02());
	}

	private IEnumerator MoodFast02 () {
		// The fly stays in mood 3 for 6–12 s, then mood 2 for 4–8 s, then returns to the normal
		// cycle if the level is still running.
		float timeOfFast = Random.Range(6f, 12f);
		yield return new WaitForSeconds(timeOfFast);
		localFlyAlive.flyMood = 2;
		float timeofMed = Random.Range(4f, 8f);
		yield return new WaitForSeconds(timeofMed);
		if (localLevelManager.levelCurrActive) {
			NormalMoodLoop();
		}
	}

	public void NormalMoodLoop () {
		StartCoroutine(NormalMoodLoop02());
	}

	private IEnumerator NormalMoodLoop02 () {
		float loopTime = 0;
		// The fly takes either mood 1 for 3–6 s or mood 2 for 1–4 s; each pass starts a fresh
		// coroutine rather than looping in place.
		if (MathHelpers.CoinFlip()) {
			localFlyAlive.flyMood = 1;
			loopTime = Random.Range(3f, 6f);
		} else {
			localFlyAlive.flyMood = 2;
			loopTime = Random.Range(1f, 4f);
		}
		
		yield return new WaitForSeconds(loopTime);
		if (localLevelManager.levelCurrActive) {
			NormalMoodLoop();
		}
	}
	
	public void ScreenPressed () {
		if (!isReactingToGravity && localFlyAlive.flyActive && !localFlyAlive.flyCurrentlyExiting) {
			// On a level device a press always speeds the fly up; when the device is tilted, a
			// roll above 33 makes the fly fall with gravity instead.
			if (localLevelManager.localGravityManager.deviceCurrentlyLevel) {
				MoodFast();
			} else if (MathHelpers.RanPercent() > 33) {
				ReactGravity();
			} else {
				MoodFast();
			}
		}
	}
	
	
	public void ReactGravity () {
		if (!isReactingToGravity && localFlyAlive.flyActive && !localFlyAlive.flyCurrentlyExiting) {
			isReactingToGravity = true;
			localFlyAlive.StopEverything();
			// The body is made non-kinematic so the AddForce pushes in ApplyGravityForceLoop
			// actually move it.
			gameObject.rigidbody.isKinematic = false;
			StartCoroutine(ApplyGravityForceLoop());

			float shakeTime = Random.Range(1.0f, 3.0f);
			localFlyAlive.FlyAnim3D("struggle", shakeTime, false);
			localFlyAlive.FlyAudio("struggle");		
			StartCoroutine(ReactGravity02());
		}
	}
	
	

	private IEnumerator ReactGravity02 () {
		float howLongReactToGravity = Random.Range(0.5f, 2.5f);
		yield return new WaitForSeconds(howLongReactToGravity);
		
		StopCoroutine("ApplyGravityForceLoop");
		gameObject.rigidbody.isKinematic = true;
		isReactingToGravity = false;
		MoodFast();
		localFlyAlive.FlyBrain();
	}
	
	
	private IEnumerator ApplyGravityForceLoop () {
		// Gravity is read afresh on each 0.05 s pass and scaled by 1000, with z dropped so the fly
		// stays in its plane; the chain ends once isReactingToGravity is false.
		Vector3 gravityForceV3 = localLevelManager.localGravityManager.gravityV3 * flyGravForce;
		Vector3 gravityForceV3Constrained = new Vector3(gravityForceV3.x, gravityForceV3.y, 0);
		gameObject.rigidbody.AddForce(gravityForceV3Constrained);
		yield return new WaitForSeconds(0.05f);
		if (isReactingToGravity) {
			StartCoroutine(ApplyGravityForceLoop());
		}
	}	
}
