/*
 * Drives a seven-step UISlider that picks a fly size index from 0 to 6, stored in Saver. Setup
 * waits for Saver and DeviceManager, records the knob's x position at each step, and restores the
 * saved index. After that, IncrementSlider works out the direction of each change from the knob's
 * movement, corrects the index against the recorded positions, saves it and shows only the
 * matching size label.
 */
using UnityEngine;
using System.Collections;

public class SliderFlySize : MonoBehaviour {

	private DeviceManager localDeviceManager;

	[System.NonSerialized]
	public float sizeFactor;

	[System.NonSerialized]
	public int currSizeIndex;
	private float singleDiscreteStep;
	private int howManyPossibilities;
	/// <summary>
	/// Tolerance in knob x when matching the knob to a recorded step position.
	/// </summary>
	private float knobFudgeFactor = .005f;
	/// <summary>
	/// These two stay at -1 until InitializeSlider sets them; IncrementSlider does nothing while
	/// initialized is false.
	/// </summary>
	private float prevKnobXPos = -1f;
	private int currPossibilityIndex = -1;
	private GameObject theKnob;
	private bool initialized = false;
	private Saver localSaver;
	private PanelSettings localPanelSettings;
	public UISlider localUISlider;
	public AudioSource sliderAudio;

	private float[] allPossibleSliderValues;
	private int[] allPossibleSizeValues;
	private float[] knobXValues;
	private Color fontOnColor;
	private Color fontOffColor;
	public SysFontText[] sizeFontsByIndex;

	// Use this for initialization
	void Start () {
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localPanelSettings = GameObject.Find("PANEL_SETTINGS").GetComponent<PanelSettings>();
		localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();

		fontOnColor = new Color(.545f,.545f,.545f,1f);
		fontOffColor = new Color(.545f,.545f,.545f,0f);

		StartCoroutine(WaitThenInitializeSlider());
	}
	
	IEnumerator WaitThenInitializeSlider() {
		yield return new WaitForSeconds(2.0f);
		InitializeSlider();	
	}

	/// <summary>
	/// Retries every second until both Saver and DeviceManager report that they are initialized.
	/// </summary>
	private void InitializeSlider() {
		if (localSaver.saverInitialized == true && localDeviceManager.initialized == true) {
			// 7 pos slider
			howManyPossibilities = 7;
			localUISlider.knobDiscreteStepCount = (howManyPossibilities - 1);
			UIScrollKnob knob = localUISlider.GetKnob();
			knob.SetDiscreteStepCount(howManyPossibilities - 1);
			theKnob = knob.gameObject;

			allPossibleSizeValues = new int[howManyPossibilities];
			for (int i = 0; i<(howManyPossibilities); i++) {
				allPossibleSizeValues[i] = i;
			}
			
			allPossibleSliderValues = new float[howManyPossibilities];
			// With 7 positions each step is 1/6, giving slider values 0, 0.1667 and so on up to
			// 0.8333 and 1.
			singleDiscreteStep = 1.0f / (howManyPossibilities - 1);
			for (int i = 0; i<(howManyPossibilities); i++) {
				allPossibleSliderValues[i] = singleDiscreteStep * i;
			}
			knobXValues = new float[howManyPossibilities];
			// Setting Value moves the knob, so reading its x after each assignment records where
			// each step sits; the slider is then set back to the saved step.
			for (int i = 0; i<(howManyPossibilities); i++) {
				localUISlider.Value = allPossibleSliderValues[i];
				knobXValues[i] = theKnob.transform.localPosition.x;
			}
			currSizeIndex = localSaver.flySizeIndex;

			// A saved index outside 0 to 6 falls back to 3.
			if ((currSizeIndex > (howManyPossibilities - 1)) || (currSizeIndex < 0)) {
				Debug.Log("ERROR: currSizeIndex is not valid: " + currSizeIndex + ". Setting to default of 3 (default size)");
				currSizeIndex = 3;
			}
			currPossibilityIndex = currSizeIndex;
			localUISlider.Value = allPossibleSliderValues[currPossibilityIndex];
			SetFlySizeFont();
			prevKnobXPos = theKnob.transform.localPosition.x;
			initialized = true;
		}
		else {
			Debug.Log("waiting for Saver to initialize...");
			StartCoroutine(WaitThenTryInitializeAgain());
		}
	}

	IEnumerator WaitThenTryInitializeAgain() {
		yield return new WaitForSeconds(1.0f);
		InitializeSlider();
	}

	/// <summary>
	/// Compares the knob's x with its previous x: a move right raises the index, up to 6 at most,
	/// and a move left lowers it, down to 0 at least. No movement changes nothing. Nothing happens
	/// before setup or while midGuiProcess is held.
	/// </summary>
	public void IncrementSlider() {
		// 	Slider
		if (initialized == true && HomeManager.midGuiProcess == false) {
			bool proceed = false;
			float currKnobXPos = theKnob.transform.localPosition.x;

			if (currKnobXPos > prevKnobXPos) {
				prevKnobXPos = currKnobXPos;
				if (currPossibilityIndex < (allPossibleSliderValues.Length - 1)) {
					currPossibilityIndex++;
					proceed = true;
				}
			}	
			else if (currKnobXPos < prevKnobXPos) {
				prevKnobXPos = currKnobXPos;
				if (currPossibilityIndex > 0 ) {
					currPossibilityIndex--;
					proceed = true;
				}
			}

	        if (proceed == true) {
	        
	        	// If the knob is more than 0.005 from the stepped position, for example after
	        	// jumping from step 2 to step 5, the index becomes whichever recorded position
	        	// lies within 0.005 of it. If none does, the stepped index is kept and an error is
	        	// logged.
	        	if ((currKnobXPos > (knobXValues[currPossibilityIndex] + knobFudgeFactor)) || (currKnobXPos < (knobXValues[currPossibilityIndex] - knobFudgeFactor))) {
	        		bool foundIt = false;
	        		for (int j = 0; j<(howManyPossibilities); j++) {
						if ((currKnobXPos <= (knobXValues[j] + knobFudgeFactor)) && (currKnobXPos >= (knobXValues[j] - knobFudgeFactor))) {
							currPossibilityIndex = j;
							prevKnobXPos = currKnobXPos;
							foundIt = true;
							break;
						}
	        		}
	        		if (foundIt == false) {
						Debug.Log("ERROR!  DIDN'T FIND OUR SLIDER VALUE!");
						Debug.Log("Knob x: " + currKnobXPos + " i of " + currPossibilityIndex + " has x of " + knobXValues[currPossibilityIndex]);
	        		}
				}

				// The click sound plays only while the settings panel is active, but the index is
				// saved either way.
				if (localPanelSettings.panelIsActive) {
					sliderAudio.Play();
				}
				currSizeIndex = currPossibilityIndex;
				localSaver.flySizeIndex = currSizeIndex;
				localSaver.Save();
				SetFlySizeFont();
			}
		}

	}

	/// <summary>
	/// All labels share one grey; only the current index gets alpha 1 and the rest get alpha 0, so
	/// an index with no label leaves every label hidden.
	/// </summary>
	private void SetFlySizeFont() {
		for (int i = 0; i<(sizeFontsByIndex.Length); i++) {
			if (i == currSizeIndex) {
				sizeFontsByIndex[i].FontColor = fontOnColor;
			}
			else {
				sizeFontsByIndex[i].FontColor = fontOffColor;
			}
		}
	}
}
