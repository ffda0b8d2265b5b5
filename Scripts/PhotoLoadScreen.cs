using UnityEngine;
using System.Collections;

/// <summary>
/// Drives the timed import overlay: black fade, four staged texts, a 12 s load bar, then the rotate
/// and OK prompt.
/// </summary>
public class PhotoLoadScreen : MonoBehaviour {
	
	[System.NonSerialized]
	public PhotoBackground currPhotoBg;
	public bool currentlyInRotateProcess = false;
	public bool currentlyRotationPrompt = false;
	
	public GameObject blackBG;
	tk2dSprite blackBGSprite;
	public GameObject font00;
	public GameObject font01;
	public GameObject font02;
	public GameObject font03;
	public GameObject rotateOkFont;
	public GameObject rotateFont;
	public GameObject rotateOkButton;
	public GameObject rotateButton;
	private Tk2DHelper localTk2DHelper;
	private Saver localSaver;
	private SaveBg localSaveBg;
	private HomeManager localHomeManager;
	private EventManager localEventManager;
	private DeviceManager localDeviceManager;

	//timing
	private float totalImportTime = 12f;
	private float timeBetweenFonts = 0.5f;
	/// <summary>
	/// Set on cancel and checked after each delay, so an import already queued stops before showing
	/// the bar or the texts.
	/// </summary>
	private bool currentlyCancelingPhotoImport = false;
	
	public tk2dSprite loadbarTopSprite;
	public tk2dSprite loadbarBottomSprite;
	private Vector3 fullScaleTopLoadBar;
	private Vector3 zeroScaleTopLoadBar;

	//selectPreviewPos and scale for rotating
	private Vector3 newSelectPosV3;
	private Vector3 origSelectPosV3;
	private Vector3 newSelectScaleV3;
	private Vector3 origSelectScaleV3;
		
	void Start() {
		Initialize();
	}
	
	public void Initialize() {
		//get references
		localTk2DHelper = GameObject.Find("HomeManager").GetComponent<Tk2DHelper>();
		blackBGSprite = blackBG.GetComponent<tk2dSprite>();
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localHomeManager = GameObject.Find("HomeManager").GetComponent<HomeManager>();
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
		localSaveBg = GameObject.Find("SAVEBG").GetComponent<SaveBg>();
		localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
		
		//get vars
		fullScaleTopLoadBar = new Vector3(1.8f, 0.03f, 1f);
		zeroScaleTopLoadBar = new Vector3(0f, 0.03f, 1f);
		
		//correct select preview pos
		if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5) {
			newSelectPosV3 = new Vector3(1.4f, 1.045915f, -9.290567f);
		} else {
			newSelectPosV3 = new Vector3(1.42856f, 1.045915f, -9.290567f);
		}
		
		//hide the sprites
		blackBG.renderer.enabled = false;
		font00.renderer.enabled = false;
		font01.renderer.enabled = false;
		font02.renderer.enabled = false;
		font03.renderer.enabled = false;
		rotateButton.collider.enabled = false;
		rotateButton.renderer.enabled = false;
		rotateOkButton.collider.enabled = false;
		rotateOkButton.renderer.enabled = false;
		rotateFont.renderer.enabled = false;
		rotateOkFont.renderer.enabled = false;
		//fade out load bars
		FadeOutLoadingBars();
	}
		
	public void StartPhotoImport() {
		blackBG.renderer.enabled = true;
		localTk2DHelper.fadeTk2DSprite(blackBGSprite, 0.5f, true, 0f, 1f, 0f);
		currentlyInRotateProcess = false;
		currentlyRotationPrompt = false;
		StartCoroutine(WaitThenTurnOnFont00());
	}
	private IEnumerator WaitThenTurnOnFont00() {
		yield return new WaitForSeconds(0.5f);
		font00.renderer.enabled = true;
	}

	
	public void ImportPhoto() {
		// Resets the bar to zero width before the 1 s delay, so no leftover full bar shows on a
		// second import.
		loadbarTopSprite.scale = zeroScaleTopLoadBar;
		StartCoroutine(WaitThenImportPhoto());
	}
	private IEnumerator WaitThenImportPhoto() {
		yield return new WaitForSeconds(1f);
		if(currentlyCancelingPhotoImport != true) {
			//START LOAD BAR
			//turn on load bars loadbarBottomSprite and loadbarTopSprite
			loadbarTopSprite.scale = zeroScaleTopLoadBar;
			loadbarBottomSprite.color = new Color(1f, 1f, 1f, 0f);
			loadbarTopSprite.color = new Color(1f, 1f, 1f, 0f);
			loadbarBottomSprite.gameObject.renderer.enabled = true;
			loadbarTopSprite.gameObject.renderer.enabled = true;
			localTk2DHelper.fadeTk2DSprite(loadbarBottomSprite, 0.5f, true, 0f, 1f, 0f);
			localTk2DHelper.fadeTk2DSprite(loadbarTopSprite, 0.5f, true, 0f, 1f, 0f);
			localTk2DHelper.scaleTk2DSprite(loadbarTopSprite, fullScaleTopLoadBar, totalImportTime, true, 1f, Tk2DHelper.EaseType.LINEAR, 1f);
			// Stops this component's other coroutines, such as a pending WaitThenTurnOnFont00 or
			// DeactivateLoadBars, so they cannot hide the bar or change state mid-import.
			StopAllCoroutines();//stop current coroutines
			StartCoroutine(DisplayFonts());
		}
	}
	
	private IEnumerator DisplayFonts() {
		if(currentlyCancelingPhotoImport != true) {
			//start import bar movement
			//CALCULATE TIME PER FONT
			float timePerFont = (totalImportTime - (timeBetweenFonts * 3.0f)) / 3.0f;
			//CHANGE FONTS SEQUENTIALLY
			font00.renderer.enabled = false;
			yield return new WaitForSeconds(timeBetweenFonts);	
			font01.renderer.enabled = true;
			yield return new WaitForSeconds(timePerFont);
			font01.renderer.enabled = false;
			yield return new WaitForSeconds(timeBetweenFonts);
			font02.renderer.enabled = true;
			yield return new WaitForSeconds(timePerFont + 1f);
			font02.renderer.enabled = false;
			yield return new WaitForSeconds(timeBetweenFonts);
			font03.renderer.enabled = true;
			yield return new WaitForSeconds(timePerFont - 1f);
			font03.renderer.enabled = false;
			// The four gaps and three texts add to 12.5 s, about when the 12 s bar tween plus its
			// short start delay finishes.
			yield return new WaitForSeconds(timeBetweenFonts);
			//wait until load bar is at end then fade this smoothly after activating buttons
			StartCoroutine(StartRotationPrompt());
		}
	}
	

	
	public void CallRotationPrompt() {
		StartCoroutine(StartRotationPrompt());
	}
	private IEnumerator StartRotationPrompt() {
		//display rotate choices -- rotate and ok buttons
		UnityEngine.Debug.Log("Rotation Prompt");
		// Guard so a repeat call cannot stack a second set of buttons or halve the preview twice.
		if(currentlyRotationPrompt != true) {
			currentlyRotationPrompt = true;
			FadeOutLoadingBars();
			yield return new WaitForSeconds(1f);
			rotateButton.collider.enabled = true;
			rotateButton.renderer.enabled = true;
			rotateOkButton.collider.enabled = true;
			rotateOkButton.renderer.enabled = true;
			rotateFont.renderer.enabled = true;
			rotateOkFont.renderer.enabled = true;
			//--enable sprite--
			if(currPhotoBg != null) {
				// The original scale and position are stored so EndRotationPrompt can undo the 50%
				// preview zoom.
				origSelectScaleV3 = currPhotoBg.thisBackground.selectPreview.transform.localScale;
				origSelectPosV3 = currPhotoBg.thisBackground.selectPreview.transform.localPosition;
				float selectScaleFactor = 0.5f;
				newSelectScaleV3 = new Vector3(origSelectScaleV3.x * selectScaleFactor, origSelectScaleV3.y * selectScaleFactor, origSelectScaleV3.z * selectScaleFactor);
				currPhotoBg.thisBackground.selectPreview.transform.localScale = newSelectScaleV3;
				currPhotoBg.thisBackground.selectPreview.transform.localPosition = newSelectPosV3;
				currPhotoBg.thisBackground.selectPreview.renderer.enabled = true;
			} else {
				UnityEngine.Debug.Log("ERROR!!  currPhotoBg not found!");
			}
			UnityEngine.Debug.Log("waiting for input");
		} else {
			yield return null;
			UnityEngine.Debug.Log("ignore start rotation prompt because we've already started rotation prompt");
		}
	}
	public void EndRotationPrompt() {
		UnityEngine.Debug.Log("OK button pressed");
		if(currentlyInRotateProcess != true) {
			currentlyInRotateProcess = true;
			
			
			//not animated yet
			//deactivate button colliders
			rotateButton.collider.enabled = false;
			rotateOkButton.collider.enabled = false;

			rotateButton.collider.enabled = false;
			rotateButton.renderer.enabled = false;
			rotateOkButton.collider.enabled = false;
			rotateOkButton.renderer.enabled = false;
			rotateFont.renderer.enabled = false;
			rotateOkFont.renderer.enabled = false;
			
			//return the selectPreview to its original size and pos
			currPhotoBg.thisBackground.selectPreview.transform.localPosition = origSelectPosV3;
			currPhotoBg.thisBackground.selectPreview.transform.localScale = origSelectScaleV3;
			//save the rotation that was chosen...
			localSaveBg.SaveRotation(currPhotoBg);
			
			// Cleared after saving so a later prompt cannot act on this finished background.
			currPhotoBg = null;
			currentlyInRotateProcess = false;
			EndPhotoImport();
		} else {
			UnityEngine.Debug.Log("ignore input cuz already in rotate process");
		}
	}

	//called when button is pressed
	public void RotatePhoto() {
		UnityEngine.Debug.Log("Rotate button pressed");
		if(currentlyInRotateProcess != true) {
			currentlyInRotateProcess = true;
			//CHECK ROTATION OF PHOTO -- DIFFERENT IF USER ALREADY ROATED
			rotateButton.collider.enabled = false;
			rotateOkButton.collider.enabled = false;

			UnityEngine.Debug.Log("ROTATE THE PHOTO");
			//check initial rotation		
			float origRotation = currPhotoBg.thisBackground.selectPreview.transform.localEulerAngles.y;		
			// Reads the preview's y angle in 10-degree windows and steps to the next of four fixed
			// orientations. Unity reports angles in 0 to 360, so the S window also takes the
			// angles just below 360.
			if(origRotation <= 185f && origRotation >= 175f) {
				UnityEngine.Debug.Log("Curr N Rotation");
				DoRotation(new Vector3(-90f, 0f, 0f));
			} else if(origRotation  <= 275f && origRotation >= 265f){
				UnityEngine.Debug.Log("Curr E Rotation");
				DoRotation(new Vector3(0f, 90f, -90f));
				
			} else if((origRotation <= 5f && origRotation >= -5f) || origRotation >= 355f){
				UnityEngine.Debug.Log("Curr S Rotation");
				DoRotation(new Vector3(90, 180f, 0f));
				
			} else if(origRotation <= 95f && origRotation >= 85f){
				UnityEngine.Debug.Log("Curr W Rotation");
				DoRotation(new Vector3(0f, 270, 90f));
				
			}else {
				UnityEngine.Debug.Log("ERROR!  Unknown original rotation.  Ending photo import");
				// Ends as the OK button does: buttons hidden, preview restored, rotation saved.
				currentlyInRotateProcess = false;
				EndRotationPrompt();
			}
			// The buttons come back only while a background is still in the prompt; the else
			// branch above has ended it.
			currentlyInRotateProcess = false;
			if(currPhotoBg != null) {
				rotateButton.collider.enabled = true;
				rotateOkButton.collider.enabled = true;
			}
			UnityEngine.Debug.Log("Done rotating");
		} else {
			UnityEngine.Debug.Log("ignore input cuz already in rotate process");
		}
	}
	/// <summary>
	/// Sets the same angles on the preview, thumbnail and full plane so the three views always
	/// match.
	/// </summary>
	public void DoRotation(Vector3 rotateV3) {
		currPhotoBg.thisBackground.selectPreview.transform.localEulerAngles = rotateV3;
		currPhotoBg.thisBackground.thumbnail.transform.localEulerAngles = rotateV3;
		currPhotoBg.fullPhotoBG.transform.localEulerAngles = rotateV3;
	}
	
		
	public void CancelPhotoImport() {
		currentlyCancelingPhotoImport = true;
		// The delayed load bar, the staged texts and the rotation prompt that follows them are
		// stopped, since EndPhotoImport clears the flag they would read.
		StopAllCoroutines();
		//hide load bars
		loadbarBottomSprite.gameObject.renderer.enabled = false;
		loadbarTopSprite.gameObject.renderer.enabled = false;
		//decrease bg count
		localSaver.currNumPhotoBgs--;
		localSaver.Save();
		EndPhotoImport();
	}
	
	public void EndPhotoImport() {
		//so can turn on delete buttons since we no longer grey out here...
		localEventManager.FireTurnOffDeleteButtonsEvt(false);
		localHomeManager.usingReplaceBg = false;
		UnityEngine.Debug.Log("END PHOTO IMPORT");
		currentlyCancelingPhotoImport = false;
		currentlyInRotateProcess = false;
		
		//fade to get rid of rotate buttons-- text is already faded...
		font00.renderer.enabled = false;
		font01.renderer.enabled = false;
		font02.renderer.enabled = false;
		font03.renderer.enabled = false;
		localTk2DHelper.fadeTk2DSprite(blackBGSprite, 1f, false, 1f, 1f, 0f);
		StartCoroutine(WaitThenFinishUpFinal());
	}
	private IEnumerator WaitThenFinishUpFinal() {
		// Matches the 1 s fade started above; the black overlay is hidden only once fully faded.
		yield return new WaitForSeconds(1);//length of fade in helper
		blackBG.renderer.enabled = false;
		localHomeManager.ActivateMainButtons();
		localEventManager.FireActivateBgButtons();
		// Cleared last, after buttons are active again, so input stays blocked for the whole
		// import.
		HomeManager.midGuiProcess = false;
	}
	
	public void FadeOutLoadingBars() {
		localTk2DHelper.fadeTk2DSprite(loadbarBottomSprite, 1f, false, 0f, 1f, 0f);
		localTk2DHelper.fadeTk2DSprite(loadbarTopSprite, 1f, false, 0f, 1f, 0f);
		StartCoroutine(DeactivateLoadBars());
	}
	private IEnumerator DeactivateLoadBars() {
		//let it fade then get rid of it
		yield return new WaitForSeconds(1f);
		loadbarTopSprite.scale = zeroScaleTopLoadBar;
		loadbarBottomSprite.gameObject.renderer.enabled = false;
		loadbarTopSprite.gameObject.renderer.enabled = false;
		// Also clears the cancel flag after the 1 s fade, so Initialize at start leaves it false.
		currentlyCancelingPhotoImport = false;
	}
}
