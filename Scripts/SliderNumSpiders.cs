using UnityEngine;
using System.Collections;

/// <summary>
/// Discrete slider for the spider count. Slider position, count value and knob x are kept in three
/// parallel arrays sharing one index.
/// </summary>
public class SliderNumSpiders : MonoBehaviour
{	
	
	private DeviceManager localDeviceManager;
	
	[System.NonSerialized]
	public int minNumSpiders = 1;
	
	// maxNumSpiders is set in the function InitializeSlider(), based on device
	// This will be different for multiple devices (like the iPod touch and iPhone)
	[System.NonSerialized]
	public int maxNumSpiders = 6;
	
	/// <summary>
	/// Tolerance, in knob local x units, for matching the knob to a recorded step position.
	/// </summary>
	private float knobFudgeFactor = 0.005f;
	
	private float prevKnobXPos = -1;
	/// <summary>
	/// Stays -1 until InitializeSlider finds the saved count; -1 is the "not found" marker checked
	/// there.
	/// </summary>
	private int currPossibilityIndex = -1; // index into allPossibleSliderValues, starts at 0

	private float singleDiscreteStep;
	private int howManyPossibilities;
	private GameObject theKnob;
	private bool initialized = false;
	
	// These gets set in Start()
	private Saver localSaver;
	private PanelSettings localPanelSettings;
	
	// These must be set in the inspector
	public UISlider localUISlider;
	
	// Our font that displays our current number of spiders
	public SysFontText dynamicFont;
	
	public AudioSource sliderAudio;

	// Variables used to store the slider values
	private float[] allPossibleSliderValues;
	private int[] allPossibleNumSpiderValues;
	private float[] knobXValues;
	
	public LevelManager localLevelManager;
	
	
	// Get references to variables we will continually check
	void  Start()
	{
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localPanelSettings = GameObject.Find("PANEL_SETTINGS").GetComponent<PanelSettings>();
		localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
		
		// Setup is delayed so Saver and DeviceManager have a chance to load before the slider
		// reads from them.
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
			
			// The device cap replaces the default of 6. If it ever equals minNumSpiders, there is
			// one possibility and the step below divides by zero.
			maxNumSpiders = localDeviceManager.maxNumSpidersForDevice;
			Debug.Log("INTIALIZING MAX NUM SPIDERS TO : "+localDeviceManager.maxNumSpidersForDevice);
			
			// Example: min 1, max 6 gives 6 possibilities, from 1 to 6.
			howManyPossibilities = maxNumSpiders - minNumSpiders + 1;
			
			// Set how many discrete steps the UI slider is supposed to be using
			// We subtract one because 'if you have 2 possibilities, you have 1 division'
			// versus wonky array stuff.
			localUISlider.knobDiscreteStepCount = howManyPossibilities - 1;
			
			// Have to call SetDiscreteStepCount on the knob
			UIScrollKnob knob = localUISlider.GetKnob();
			// The knob keeps its own step count, separate from the slider's. Both must be set or
			// the knob snaps to different stops.
			knob.SetDiscreteStepCount (howManyPossibilities - 1);
			
			// Get reference to our knob after we set the discreteSteps
			theKnob = knob.gameObject;
			
			// Set the numSpider values based on our minNumSpiders and maxNumSpiders and how many possibilities we have
			allPossibleNumSpiderValues = new int[howManyPossibilities];
			for (int i = 0; i < howManyPossibilities; i++) {
				allPossibleNumSpiderValues[i] = minNumSpiders + i;
			}	
		
			// Generate our array of slider values based on our discrete step
			allPossibleSliderValues = new float[howManyPossibilities];
			// We subtract one because 'if you have 16 possibilities, there are 15 steps'
			singleDiscreteStep = 1.0f / (howManyPossibilities-1);
			for (int i = 0; i < howManyPossibilities; i ++) {
				// With 6 possibilities the step is 0.2, giving slider values 0, 0.2, 0.4, 0.6, 0.8
				// and 1.0.
				allPossibleSliderValues[i] = singleDiscreteStep * i; 
			}
			
			// Our array to hold our knob x values
			knobXValues = new float[howManyPossibilities];
			
			// Get our x values
			for (int i = 0; i < howManyPossibilities; i ++) {
				// Each value is applied in turn so the knob moves, and its local x is recorded.
				// This needs the knob layout to be in place already.
				localUISlider.Value = allPossibleSliderValues[i];
				knobXValues[i] = theKnob.transform.localPosition.x;
			}
			
			// Set starting position to the current number of spiders
			int currNumSpiders = localSaver.numberOfSpiders;
			
			// Don't allow any previously crazy values
			if (currNumSpiders > maxNumSpiders) {
				// A saved count above this device's cap is clamped down. A count below the minimum
				// is not found below and falls back to index 0.
				currNumSpiders = maxNumSpiders;
			}
			
			// Figure out what the index is of the currNumSpiders
			for (int i = 0; i < howManyPossibilities; i ++) {
				if (allPossibleNumSpiderValues[i] == currNumSpiders) {
					currPossibilityIndex = i;
				}
			}	
			if (currPossibilityIndex == -1) {
				Debug.Log("ERROR: currPossibilityIndex NOT FOUND for numSpiders slider!!!  Set it to 0");
				currPossibilityIndex = 0;
			}
			
			// Moving the slider here may fire IncrementSlider. That call is ignored because
			// initialized is still false.
			localUISlider.Value = allPossibleSliderValues[currPossibilityIndex];
			SetSpiderNumFont();
			
			// The baseline for direction detection is taken after the final placement, so the
			// first real drag compares against the shown position.
			prevKnobXPos = theKnob.transform.localPosition.x;
			initialized = true;
			
		} else {
			Debug.Log ("waiting for Saver to initialize...");
			// Retries every second until both managers report ready. There is no limit on the
			// number of tries.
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
		// Each call moves at most one step in the direction of travel. The snap check below then
		// corrects skipped steps by matching knob x.
		if (initialized) {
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
				} else {
					Debug.Log("ERROR-- NUM SPIDER SLIDER MOVED BEYOND END OF SLIDER");
				}
				
			// SLIDER MOVING TO THE LEFT
			} else if (knobXPos < prevKnobXPos) {
				// Update prevKnobXPos based on direction of movement *LEFT* 
				prevKnobXPos = knobXPos;
				
				// Change our index
				if (currPossibilityIndex > 0) {
					currPossibilityIndex--;					
					somethingChanged = true;
				} else {
					Debug.Log("ERROR-- NUM SPIDER SLIDER MOVED BEYOND BEGINNING OF SLIDER");
				}
				
			// SLIDER DIDN'T MOVE X VALUE (might have moved vertically, but no need to bother with that)
			}
			
			// If our slider just detects we moved in one direction, make sure it jumps to 
			// a discrete value (it was a little wonky sometimes)
			if (somethingChanged) {
				
				// Runs only when the knob is farther than the fudge factor from the expected
				// step's x, for example after a fast drag past several stops.
				if (knobXPos > knobXValues[currPossibilityIndex] + knobFudgeFactor || knobXPos < knobXValues[currPossibilityIndex] - knobFudgeFactor) {
					// Loop through our possibilities and see where knobXPos is at
					bool foundInLoop = false;
					for (int i = 0; i < howManyPossibilities; i++){
						if (knobXPos <= knobXValues[i] + knobFudgeFactor && knobXPos >= knobXValues[i] - knobFudgeFactor) {
							currPossibilityIndex = i;
							// The baseline moves only when a step matches, so the next comparison
							// is made from a known stop.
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

				// Save our number of spiders setting
				localSaver.numberOfSpiders = allPossibleNumSpiderValues[currPossibilityIndex];
				// Takes the count minus one, which suggests the hero spider is counted apart from
				// the small spiders.
				localLevelManager.ActivateCorrectNumSmallSpiders (localSaver.numberOfSpiders-1);
				localSaver.Save();
				
				SetSpiderNumFont();
			}
		}
	}
	
	
	private void SetSpiderNumFont() {		
		dynamicFont.Text = allPossibleNumSpiderValues[currPossibilityIndex].ToString();
	}
	


	
}
