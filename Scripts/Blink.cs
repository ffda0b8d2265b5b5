using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Blink : MonoBehaviour {

		
	public float blinkInterval;
	public int howManyBlinkSimultaneously;
	public GameObject[] blinkObjectsArray;
	
	public bool blinkActive = true;
	
	// Use this for initialization
	void Start () {
		DoBlink();
	}
	
	public void DoBlink() {
		// start blinking
		blinkActive = true;
		
		// can't have less than 1 blink obj
		if(howManyBlinkSimultaneously <= 0) {
			// Values of 0 or less are raised to 1 and values above the array length are capped to
			// it. For an empty array this sets the count to 0, and the loop below then indexes
			// into an empty array.
			howManyBlinkSimultaneously = 1;
		}
		
		// if you try to blink more objects than available, set it to 
		// blink the total number of objects it has
		if(howManyBlinkSimultaneously > blinkObjectsArray.Length) {
			howManyBlinkSimultaneously = blinkObjectsArray.Length;
		}
		
		if(blinkObjectsArray.Length <= 0) {
			Debug.Log ("WARNING -- blinking script applied to zero objects");
		}
		
		// a cycle already running is stopped so only one chain toggles the renderers
		StopAllCoroutines();
		StartCoroutine(BlinkLoop());
	}
	
	public void StopBlink() {
		// stop blinking
		blinkActive = false;
		// a cycle that is still waiting would hide the objects again, so it is stopped too
		StopAllCoroutines();
		
		// make sure objects are back on
		for(int i=0; i<blinkObjectsArray.Length; ++i) {
			blinkObjectsArray[i].renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Each cycle starts a new coroutine instead of looping. StopBlink stops the cycle that is
	/// waiting as well as the next one.
	/// </summary>
	IEnumerator BlinkLoop() {
		if(blinkActive)
		{
			// wait for the blink interval
			yield return new WaitForSeconds(blinkInterval);
			
			if(howManyBlinkSimultaneously == 1)
			{
				// 1 turn off the first object in the array
				blinkObjectsArray[0].renderer.enabled = false;
				
				// 2 wait for blink interval to thrn turn it back on
				yield return new WaitForSeconds(blinkInterval);
				blinkObjectsArray[0].renderer.enabled = true;
				
				// 3
				StartCoroutine(BlinkLoop());
			} // onetime blink
			else 
			{
				// turn EVERYTHING off initially
				for(int i=0; i<blinkObjectsArray.Length; ++i) 
				{
					blinkObjectsArray[i].renderer.enabled = false;
				}
				
				// pick the next X objects to blink 
				int blinkCounter = 0;
				// These start as the same array reference, but every pick replaces
				// stillPickableArray with a new copy, so blinkObjectsArray itself is never
				// changed.
				GameObject[] stillPickableArray = blinkObjectsArray;
				GameObject[] newPickableArray = stillPickableArray;
				for(int i=0; i<howManyBlinkSimultaneously; ++i) 
				{
					// generate a random number up to the current remaining pick array length
					int ranPick = UnityEngine.Random.Range(0, stillPickableArray.Length);
					
					// activate this object in the pick array
					stillPickableArray[ranPick].renderer.enabled = true;

					// now that this has been picked, set it up to pick one less time next time
					if(stillPickableArray.Length <= 0) {
						Debug.Log ("WARNING-- nothing left in the array to pick from!");
					}
					else {
						newPickableArray = null; // remove any hanging reference
						// Copies all but index ranPick. Example: length 4, ranPick 1 copies old
						// indices 0, 2, 3 into new indices 0, 1, 2.
						newPickableArray = new GameObject[stillPickableArray.Length - 1];
						
						// remove the element from the pickable array 
						int currIndex = -1; // look at the current index
						for(int j=0; j<newPickableArray.Length; ++j) {
							currIndex++;
							if(j != ranPick)
							{
								newPickableArray[j] = stillPickableArray[currIndex];
							}
							else {
								// however since we skip adding the item here, we need to 
								// up the currindex by 1 once to avoid adding it a second time
								currIndex++;
								newPickableArray[j] = stillPickableArray[currIndex];
							}
						}
						
						//make this remaining pickable array into the original 
						// and then recurse to pick the next item (on the remaining new smaller array)
						stillPickableArray = newPickableArray;
					}
				} // end for: figure out the lineup 
				
				// 2 wait for blink interval to blink the group off and move to the next group up
				yield return new WaitForSeconds(blinkInterval);
				// Everything is hidden after the group shows, so the next cycle's wait starts with
				// all objects off.
				for(int i=0; i<blinkObjectsArray.Length; ++i) 
				{
					blinkObjectsArray[i].renderer.enabled = false;
				}
				
				// 4
				StartCoroutine(BlinkLoop());
				
			} // mult blink
		}
		else { // blinkActive is FALSE so don't do it...
			yield return null;
		}
	}

	
}
