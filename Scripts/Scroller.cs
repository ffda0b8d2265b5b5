/*
 * Moves an object along local x from its current position to endXPos at a constant speed, then
 * snaps it back to startXPos and repeats. It is re-armed when enabled again after being disabled.
 */
using UnityEngine;

public class Scroller : MonoBehaviour
{
	
	public bool initialized;
	public float startXPos, endXPos, minSpeed, maxSpeed;
	
	private Vector3 startV3;
	private Vector3 endV3;
	private Vector3 originalPos;
	
	private float finalSpeed;
	
	private int minIntSpeed, maxIntSpeed;
	
	AnimatePosition EZAnim;
	
	void Start ()
	{
		Initialize();
	}
	
	void OnEnable ()
	{
		// Start runs only once, so a scroller enabled again after OnDisable stopped it moves on
		// from here.
		if(initialized)
		{
			MoveMe();
		}
	}
	
	void OnDisable ()
	{
		if(EZAnim != null)
		{
			// Clearing the completion callback first means this stopped animation can no longer
			// call PositionReachedEnd.
			EZAnim.CompletedDelegate = null;
			EZAnim.Stop();
		}
	}
	
	void Initialize ()
	{
		originalPos = transform.localPosition;
		// Only x is scripted; y and z keep the values the object had when Initialize ran.
		startV3 = new Vector3(startXPos, originalPos.y, originalPos.z);
		endV3 = new Vector3(endXPos, originalPos.y, originalPos.z);
		
		if(maxSpeed == minSpeed)
		{
			finalSpeed = maxSpeed;
		}
		else
		{
			minIntSpeed = (int)(minSpeed * 100);
			maxIntSpeed = (int)(maxSpeed * 100);		
			// Random.Range with ints excludes the maximum; with a min of 1 and a max of 2, this
			// gives 100–199, so a speed from 1.00 to 1.99.
			finalSpeed = (Random.Range(minIntSpeed, maxIntSpeed)) / 100.0f;
		}
		
		initialized = true;
		
		MoveMe();
	}
	
	void MoveMe ()
	{
		// Duration is based on the remaining distance from the current x, so a scroller resumed
		// mid-path still moves at finalSpeed.
		float distance = MathHelpers.AbsoluteDelta(transform.localPosition.x, endXPos);
		float theTime = MathHelpers.ReturnTime(distance, finalSpeed);
		
		EZAnim = AnimatePosition.Do( gameObject, EZAnimation.ANIM_MODE.To, endV3, new EZAnimation.Interpolator(EZAnimation.linear), theTime, 0.0f, null, PositionReachedEnd );

	}
	
	void PositionReachedEnd (EZAnimation anim)
	{
		transform.localPosition = startV3;
		MoveMe();
	}
}
