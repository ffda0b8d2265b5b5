using UnityEngine;
using System.Collections;

/// <summary>
/// Discrete 14-step delay slider. The saved value is seconds, and a parallel string array holds the
/// label.
/// </summary>
public class SliderTimer : MonoBehaviour
{	
	private float knobFudgeFactor = 0.005f;
	
	private float prevKnobXPos = -1;
	private int currPossibilityIndex = -1; // index starts at 0 and is valid until 13 (along with array allPossibleSliderValues)

	private float singleDiscreteStep;
	/// <summary>
	/// Must match the lengths of allPossibleTimeValues and stringRepresentationsOfTimeValues set in
	/// InitializeSlider.
	/// </summary>
	private int howManyPossibilities = 14; // 14 different choices for our slider
	private GameObject theKnob;
	private bool initialized = false;
	
	// These gets set in Start()
	private Saver localSaver;
	private PanelSettings localPanelSettings;
	
	// These must be set in the inspector
	public UISlider localUISlider;
	
	// Our font that displays our current timer value
	public SysFontText dynamicFont;
	
	public AudioSource sliderAudio;

	// Variables used to store the slider values
	private float[] allPossibleSliderValues;
	private int[] allPossibleTimeValues;
	private string[] stringRepresentationsOfTimeValues;
	private float[] knobXValues;

	
	
	// Get references to variables we will continually check
	void  Start()
	{
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localPanelSettings = GameObject.Find("PANEL_SETTINGS").GetComponent<PanelSettings>();
		
		// Unlike the other sliders, this waits only 1 s and does not wait for DeviceManager.
		StartCoroutine (WaitThenInitializeSlider ());
	}
	
	
	void  InitializeSlider ()
	{
		// See if Saver has initialized itself
		if (localSaver.saverInitialized) {
			
			// Set how many discrete steps the UI slider is supposed to be using
			// We subtract one because 'if you have 2 possibilities, you have 1 division'
			// versus wonky array stuff.
			localUISlider.knobDiscreteStepCount = howManyPossibilities - 1;
			
			// Have to call SetDiscreteStepCount on the knob
			UIScrollKnob knob = localUISlider.GetKnob();
			knob.SetDiscreteStepCount (howManyPossibilities - 1);
			
			// Get reference to our knob after we set the discreteSteps
			theKnob = knob.gameObject;
			
			// Set our time value seconds
			// 0, 1, 2, 3, 4, 5, 10, 15, 20, 30, 45, 60, 75, 90
			// 14 possible values for our slider
			allPossibleTimeValues = new int[]{0, 1, 2, 3, 4, 5, 10, 15, 20, 30, 45, 60, 75, 90};			
			// String representations of our time values
			stringRepresentationsOfTimeValues = new string[]{"0:00", "0:01", "0:02", "0:03", "0:04", "0:05", "0:10", "0:15", "0:20", "0:30", "0:45", "1:00", "1:15", "1:30"};
			
		
			// Generate our array of slider values based on our discrete step
			allPossibleSliderValues = new float[howManyPossibilities];
			// We subtract one because 'if you have 16 possibilities, there are 15 steps'
			singleDiscreteStep = 1.0f / (howManyPossibilities-1);
			for (int i = 0; i < howManyPossibilities; i ++) {
				// Step is 1/13. Seconds are spread unevenly over the slider, for example index 6
				// is 10 s at about 0.46.
				allPossibleSliderValues[i] = singleDiscreteStep * i; 
			}
			
			// Our array to hold our knob x values
			knobXValues = new float[howManyPossibilities];
			
			// Get our x values
			for (int i = 0; i < howManyPossibilities; i ++) {
				localUISlider.Value = allPossibleSliderValues[i];
				knobXValues[i] = theKnob.transform.localPosition.x;
			}
			
			// Set last position based on our timer setting
			int currTimerSeconds = localSaver.timerSeconds;
			
			// Get our index for this timeSecond value
			for (int i = 0; i < howManyPossibilities; i ++) {
				// Only exact matches count. A saved value such as 7 s is not found and resets the
				// index to 0, which is 0:00.
				if (allPossibleTimeValues[i] == currTimerSeconds) {
					currPossibilityIndex = i;
				}
			}	
			// Make sure we set an index
			if (currPossibilityIndex == -1) {
				Debug.Log("ERROR: currPossibilityIndex NOT FOUND for timer slider!!!");
				currPossibilityIndex = 0;
			}
			
			localUISlider.Value = allPossibleSliderValues[currPossibilityIndex];
			SetTimerNumFont();
			
			prevKnobXPos = theKnob.transform.localPosition.x;
			initialized = true;
			
		} else {
			Debug.Log ("waiting for Saver to initialize...");
			// The same coroutine is reused for the retry, so every attempt waits 1 s.
			StartCoroutine (WaitThenInitializeSlider ());	
		}
	}
	
	
	IEnumerator WaitThenInitializeSlider ()
	{		
		yield return new WaitForSeconds (1.0f);
		InitializeSlider ();
	}
	
	
	
	// Called once per frame when the slider is being slid side to side--we detect what direction it is moving
	public void  IncrementSlider ()
	{
		if (initialized) {
			bool somethingChanged = false;
			
			// Get position of our slider knob
			float knobXPos = theKnob.transform.localPosition.x;
			
			// SLIDER MOVING TO THE RIGHT
			if (knobXPos > prevKnobXPos) {
				// Update prevKnobXPos based on direction of movement *RIGHT* 
				prevKnobXPos = theKnob.transform.localPosition.x;
				
				// Increment our index
				if (currPossibilityIndex < allPossibleSliderValues.Length - 1) {
					currPossibilityIndex++;					
					somethingChanged = true;
				}
				
			// SLIDER MOVING TO THE LEFT
			} else if (knobXPos < prevKnobXPos) {
				// Update prevKnobXPos based on direction of movement *LEFT* 
				prevKnobXPos = theKnob.transform.localPosition.x;
				
				// Change our index
				if (currPossibilityIndex > 0) {
					currPossibilityIndex--;					
					somethingChanged = true;
				}
			}
			
			// If our slider just detects we moved in one direction, make sure it jumps to 
			// a discrete value (it was a little wonky sometimes)
			if (somethingChanged) {
				if (knobXPos > knobXValues[currPossibilityIndex] + knobFudgeFactor || knobXPos < knobXValues[currPossibilityIndex] - knobFudgeFactor) {
					// Loop through our possibilities and see where knobXPos is at
					bool foundInLoop = false;
					for (int i = 0; i < howManyPossibilities; i++){
						if (knobXPos <= knobXValues[i] + knobFudgeFactor && knobXPos >= knobXValues[i] - knobFudgeFactor) {
							currPossibilityIndex = i;
							prevKnobXPos = knobXPos;
							foundInLoop = true;
							break;
						}
					}
					if (!foundInLoop) {
						Debug.Log ("ERROR!  DIDN'T FIND OUR SLIDER VALUE!");
						Debug.Log ("Knob x: "+knobXPos+" i of "+currPossibilityIndex+" has x of "+knobXValues[currPossibilityIndex]);
					}
				}
				
				// Play audio
				if (localPanelSettings.panelIsActive) {
					sliderAudio.Play();
				}

				// Save our timer setting
				localSaver.timerSeconds = allPossibleTimeValues[currPossibilityIndex];
				localSaver.Save();
				
				SetTimerNumFont();
			}
		}
	}
	
	
	private void SetTimerNumFont() {		
		dynamicFont.Text = stringRepresentationsOfTimeValues[currPossibilityIndex];
	}
	
	
}
