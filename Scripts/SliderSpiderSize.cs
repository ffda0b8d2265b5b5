using UnityEngine;
using System.Collections;

/// <summary>
/// Discrete slider with 7 size steps. The index itself is saved, and one label per step is lit.
/// </summary>
public class SliderSpiderSize : MonoBehaviour
{	
	[System.NonSerialized]
	public float sizeFactor;
	
	// [0, 1, 2, 3, 4, 5, 6]
	[System.NonSerialized]
	public int currSizeIndex;
	
	
	private DeviceManager localDeviceManager;
	
	
	private float knobFudgeFactor = 0.005f;
	
	private float prevKnobXPos = -1;
	/// <summary>
	/// Index 3 is used as the fallback default size.
	/// </summary>
	private int currPossibilityIndex = -1; // index starts at 0 and is valid until 6 (along with array allPossibleSliderValues)

	private float singleDiscreteStep;
	private int howManyPossibilities;
	private GameObject theKnob;
	private bool initialized = false;	

	// These gets set in Start()
	private Saver localSaver;
	private PanelSettings localPanelSettings;
	
	// These must be set in the inspector
	public UISlider localUISlider;
	
	// Audio played when the slider moves
	public AudioSource sliderAudio;
	
	// Variable used to store the slider values
	private float[] allPossibleSliderValues;
	private int[] allPossibleSizeValues;
	private float[] knobXValues;
	
	// Font colors-- on and off
	private Color fontOnColor;
	private Color fontOffColor;	
	
	// Have 7 different fonts--one for each slider option
	public SysFontText[] sizeFontsByIndex;

	
	
	// Get references to variables we will continually check
	void  Start()
	{
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localPanelSettings = GameObject.Find("PANEL_SETTINGS").GetComponent<PanelSettings>();
		localDeviceManager = GameObject.Find ("DeviceManager").GetComponent<DeviceManager>();
		
		// Set our font colors
		fontOnColor = new Color(139.0f/255.0f, 139.0f/255.0f, 139.0f/255.0f, 1);
		// Same grey as the on colour with alpha 0, so unselected labels are hidden rather than
		// recoloured.
		fontOffColor = new Color(139.0f/255.0f, 139.0f/255.0f, 139.0f/255.0f, 0);
		
		StartCoroutine (WaitThenInitializeSlider ());
	}
	
	IEnumerator WaitThenInitializeSlider ()
	{		
		yield return new WaitForSeconds (2.0f);
		InitializeSlider ();
	}
	
	
	void  InitializeSlider ()
	{
		// See if Saver has initialized itself
		if (localSaver.saverInitialized && localDeviceManager.initialized) {
			
			// There are only 7 possibilities here
			howManyPossibilities = 7;
			
			// Set how many discrete steps the UI slider is supposed to be using
			// We subtract one because 'if you have 2 possibilities, you have 1 division'
			// versus wonky array stuff.
			localUISlider.knobDiscreteStepCount = howManyPossibilities - 1;
			
			// Have to call SetDiscreteStepCount on the knob
			UIScrollKnob knob = localUISlider.GetKnob();
			// The knob step count must match the slider's, here 6 divisions for 7 stops.
			knob.SetDiscreteStepCount (howManyPossibilities - 1);
			
			// Get reference to our knob after we set the discreteSteps
			theKnob = knob.gameObject;
			
			
			// Set our possible values for our sliders
			allPossibleSizeValues = new int[howManyPossibilities];
			for (int i = 0; i < howManyPossibilities; i++) {
				allPossibleSizeValues[i] = i;
			}
			
			
			// Generate our array of slider values based on our discrete step
			allPossibleSliderValues = new float[howManyPossibilities];
			// We subtract one because 'if you have 16 possibilities, there are 15 steps'
			singleDiscreteStep = 1.0f / (howManyPossibilities-1);
			for (int i = 0; i < howManyPossibilities; i ++) {
				// Step is 1/6, so the slider values are 0, about 0.167, and so on up to 1.0.
				allPossibleSliderValues[i] = singleDiscreteStep * i; 
			}
			
			// Our array to hold our knob x values
			knobXValues = new float[howManyPossibilities];
			
			// Get our x values
			for (int i = 0; i < howManyPossibilities; i ++) {
				localUISlider.Value = allPossibleSliderValues[i];
				knobXValues[i] = theKnob.transform.localPosition.x;
			}
			
			// Set our current size
			currSizeIndex = localSaver.spiderSizeIndex;
			
			// Make sure value is valid
			if (currSizeIndex > howManyPossibilities -1 || currSizeIndex < 0) {
				Debug.Log ("ERROR: currSizeIndex is not valid: "+currSizeIndex+". Setting to default of 3 (default size)");
				// A saved index outside 0 to 6 falls back to 3.
				currSizeIndex = 3;
			}
			
			currPossibilityIndex = currSizeIndex;
			localUISlider.Value = allPossibleSliderValues[currPossibilityIndex];
			SetSpiderSizeFont();
			
			prevKnobXPos = theKnob.transform.localPosition.x;
			initialized = true;
			
		} else {
			Debug.Log ("waiting for Saver to initialize...");
			StartCoroutine (WaitThenTryInitializeAgain ());	
		}
		
	}
	
	
	IEnumerator WaitThenTryInitializeAgain ()
	{		
		yield return new WaitForSeconds (1.0f);
		InitializeSlider ();
	}
	
	
	
	// Called once per frame when the slider is being slid side to side--we detect what direction it is moving
	public void  IncrementSlider ()
	{
		// Input is ignored while the home screen reports a GUI process in progress.
		if (initialized && !HomeManager.midGuiProcess) {
			bool somethingChanged = false;
			
			// Get position of our slider knob
			float knobXPos = theKnob.transform.localPosition.x;
			
			// SLIDER MOVING TO THE RIGHT
			if (knobXPos > prevKnobXPos) {
				// Update prevKnobXPos based on direction of movement *RIGHT* 
				prevKnobXPos = knobXPos;
				
				// Increment our index
				if (currPossibilityIndex < allPossibleSliderValues.Length - 1) {
					currPossibilityIndex++;					
					somethingChanged = true;
				}
				
			// SLIDER MOVING TO THE LEFT
			} else if (knobXPos < prevKnobXPos) {
				// Update prevKnobXPos based on direction of movement *LEFT* 
				prevKnobXPos = knobXPos;
				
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

				// Save our size setting
				currSizeIndex = currPossibilityIndex;
				localSaver.spiderSizeIndex = currSizeIndex;
				localSaver.Save();
				
				SetSpiderSizeFont();
				
				// Bring up a warning the first time people slide this to the maximum length
				if (currSizeIndex == 6 && !localSaver.hasWarnedGiantSpiders) {
					// Index 6 is the largest size. The warning is shown once and the flag is saved
					// so it does not appear again.
					localPanelSettings.ActivateWarning02();
					localSaver.hasWarnedGiantSpiders = true;
					localSaver.Save();
				}
			}
		}
	}
	
	
	// Show our on/off fonts
	private void SetSpiderSizeFont() {
		// Assumes sizeFontsByIndex holds one label per step, in slider order.
		for (int i = 0; i < sizeFontsByIndex.Length; i++) {
			if (i == currSizeIndex) {
				sizeFontsByIndex[i].FontColor = fontOnColor;
			} else {
				sizeFontsByIndex[i].FontColor = fontOffColor;	
			}
		}
	}
	
	
}
