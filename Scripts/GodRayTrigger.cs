/*
 * Slides a trigger collider sideways by 4 units at random intervals, and plays the logo sound with
 * a pitch tied to how fast each slide is. The first slide starts 3 s after Start and lasts 6 s.
 * Each later slide picks a new 2–5 s duration, waits 5–16 s, then jumps to the left or right end
 * and moves toward the other. MoveBackAndForth and LoopMoveBackAndForth call each other in turn
 * while isMovingBackAndForth holds, and StopMoveBackAndForth breaks the chain.
 */
using UnityEngine; 
using System.Collections;

public class GodRayTrigger : MonoBehaviour {

	public bool homePanelActive = true;
	public AudioSource logoAudioSource;
	[System.NonSerialized] public float lengthOfTrigger;
	[System.NonSerialized] public float adjustMaxYScale = 1;
	[System.NonSerialized] public float adjustMaxXScale = 1;
	private float adjustLengthTweak = 0.25f;			//account for direction of collider emanation
	
	private AnimatePosition myEZAnimPos;
	private BoxCollider thisBoxCollider;
	
	private Vector3 leftPosV3;
	private Vector3 rightPosV3;
	private Vector3 startV3;
	private float amountToMoveX = 4f;
	
	private bool isMovingBackAndForth = true;
	private float percentOfMoveBeforePlayAudio = 0.35f;		//out of 1 -- how far into the move do we want audio to kick in
	private float minLogoAudioPitch = 0.6f;
	private float maxLogoAudioPitch = 1.3f;
	
	private float minTimeOfMove = 2;
	private float maxTimeOfMove = 5;
	private float timeOfMove = 6;
	private float minDelayMove = 5;
	private float maxDelayMove = 16;
	
	
	void Start () {
		thisBoxCollider = (BoxCollider) gameObject.collider;
		leftPosV3 = transform.localPosition;
		rightPosV3 = new Vector3(leftPosV3.x + amountToMoveX, leftPosV3.y, leftPosV3.z);
		// The usable trigger length is the box width less 0.25.
		lengthOfTrigger = thisBoxCollider.size.x - adjustLengthTweak;
		startV3 = gameObject.transform.localPosition;

		StartCoroutine(FirstTimeMoveBackAndForth(new Vector3 (amountToMoveX, 0, 0)));
	}
	

	public void StartMoveBackAndForth () {
		if (!isMovingBackAndForth) {
			StopAllCoroutines();
			if (myEZAnimPos != null) myEZAnimPos.Stop();
			myEZAnimPos = null;
			
			isMovingBackAndForth = true;
			// Restarting puts the trigger back where it began and passes a zero time, so that pass
			// plays no sound and goes straight to picking a new move.
			transform.localPosition = startV3;
			StartCoroutine (LoopMoveBackAndForth (0));
		}
	}
	
	public void StopMoveBackAndForth () {
		isMovingBackAndForth = false;
		if (myEZAnimPos != null) {
			myEZAnimPos.Stop();
			myEZAnimPos = null;
		}
		StopAllCoroutines();
	}
	
	private IEnumerator FirstTimeMoveBackAndForth (Vector3 moveByV3) {
		yield return new WaitForSeconds(3);
		MoveBackAndForth (moveByV3);
	}
	
	public void MoveBackAndForth (Vector3 moveByV3) {
		if (isMovingBackAndForth) {
			myEZAnimPos = AnimatePosition.Do(gameObject, EZAnimation.ANIM_MODE.By, moveByV3, EZAnimation.linear, timeOfMove, 0, null, null);
			StartCoroutine(LoopMoveBackAndForth(timeOfMove));
		}
	}
	
	private IEnumerator LoopMoveBackAndForth (float lastTimeOfMove) {
		// Sound starts 35% of the way into the slide; for a 6 s move that is after 2.1 s.
		yield return new WaitForSeconds (lastTimeOfMove * percentOfMoveBeforePlayAudio);
		
		// While homePanelActive is false the coroutine ends here and no later slide is scheduled.
		if (isMovingBackAndForth && homePanelActive) {
			// Shorter slides play higher. A 3 s move gives (3-2)/5 = 0.2, so the pitch is
			// Lerp(0.6, 1.3, 0.8) = 1.16; anything under 2 s clamps to the top pitch.
			float percentTimeOfMove = (lastTimeOfMove - minTimeOfMove) / maxTimeOfMove;
			if (percentTimeOfMove < 0) {
				percentTimeOfMove = 0;
			} else if (percentTimeOfMove > 1) {
				percentTimeOfMove = 1;
			}
			float newPitch = Mathf.Lerp(minLogoAudioPitch, maxLogoAudioPitch, (1 - percentTimeOfMove));
			
			if (lastTimeOfMove != 0) {
				if (isMovingBackAndForth) {
					logoAudioSource.pitch = newPitch;
					logoAudioSource.Play();
				}
			}
			yield return new WaitForSeconds (lastTimeOfMove * (1 - percentOfMoveBeforePlayAudio));
			
			if (isMovingBackAndForth) {
				timeOfMove = Random.Range (	minTimeOfMove, maxTimeOfMove);
				
				float delayTime = Random.Range (minDelayMove, maxDelayMove);
				yield return new WaitForSeconds (delayTime);
		
				if (MathHelpers.CoinFlip()) {
					transform.localPosition = leftPosV3;
					MoveBackAndForth(new Vector3 (amountToMoveX, 0, 0));
				} else {
					transform.localPosition = rightPosV3;
					MoveBackAndForth(new Vector3 (-amountToMoveX, 0, 0));
				}
			}
		}
	}
}
