/*
 * Imports a photo from the device as a new background. A button press checks the background limit,
 * spawns a PhotoBackground prefab and gives it a save ID. The picked file is loaded as a texture,
 * stored in ES2 and read back. The thumbnail, select and full planes are scaled to the photo's
 * ratio and textured, then the background is made active and saved. Each stage is a coroutine with
 * fixed waits that relies on fields set by the stage before it, chiefly photoBackgroundGORef,
 * photoBackgroundScript, the three plane references and imagePath.
 */
using UnityEngine;
using System.Collections;

public class SetBackground : MonoBehaviour {

	[System.NonSerialized]
	public bool thereIsACurrentBackground;

	[System.NonSerialized]
	public float photoSizeRatio;

	/// <summary>
	/// Euler angles given to all three photo planes when a photo is laid out horizontally, which
	/// includes squarish photos.
	/// </summary>
	private Vector3 rotatePlaneV3;
	private PhotoLoadScreen localPhotoLoadScreen;
	private SaveBg localSaveBg;

	[System.NonSerialized]	
	public bool validImagePick;
	/// <summary>
	/// Progress text overwritten at each import step, ending with Done or with the load error.
	/// </summary>
	public string setBGStatus;

	private PhotoSizer localPhotoSizer;
	private DeviceManager localDeviceManager;
	private EventManager localEventManager;
	private DeleteSure localDeleteSure;
	private HomeManager localHomeManager;
	private TestManager localTestManager;

	public UIScrollList thumbScrollList;
	public GameObject selectPreviews;
	public GameObject fullBackgrounds;
	private Saver localSaver;
	public UIListButton plusButton;
	public tk2dAnimatedSprite selectMask;
	public tk2dAnimatedSprite largeScreenshot;
	public Background screenshotBgScript;

	public GameObject photoBackgroundGO;
	private GameObject photoBackgroundGORef;

	[System.NonSerialized]
	public PhotoBackground photoBackgroundScript;
	/// <summary>
	/// Position (300, 300, -300) at which each new photo background prefab is spawned.
	/// </summary>
	private Vector3 outerSpaceV3;
	/// <summary>
	/// Texture handed to SaveBg in EndPhotoPick; set by SmallTextureLoaded or TheTextureLoaded,
	/// whichever ran last, and cleared at the start of each import.
	/// </summary>
	private Texture2D thisTexture2D;
	private GameObject photoPlaneThumb;
	private GameObject photoPlaneFull;
	private GameObject photoPlaneSelect;
	/// <summary>
	/// Path of the last picked photo file; it is used to load the texture and is deleted from disk
	/// when the next pick starts.
	/// </summary>
	private string imagePath;

	private bool currentlyPickable = true;

	[System.NonSerialized]
	public string CurrentBG = "BG01";

	// Use this for initialization
	void Start () {
		Initialize();
	}

  /// <summary>
  /// The matching removals in OnDisable keep the static events from calling into a disabled or
  /// destroyed instance, and keep re-enabling from adding a second handler.
  /// </summary>
  private void OnEnable() {
    EtceteraManager.imagePickerChoseImage += imagePickerChoseImage;
    EventManager.DeactivateBgButtonsEvt += DeactivateButton;
    EventManager.ActivateBgButtonsEvt += ActivateButton;
  }

  private void OnDisable() {
    EtceteraManager.imagePickerChoseImage -= imagePickerChoseImage;
    EventManager.DeactivateBgButtonsEvt -= DeactivateButton;
    EventManager.ActivateBgButtonsEvt -= ActivateButton;
  }

	/// <summary>
	/// Caches the scene managers by GameObject name, so each named object must exist with its
	/// component or the lookup throws; then fits the mask and the plus button to the device type.
	/// </summary>
	void Initialize () {

		localPhotoLoadScreen = GameObject.Find("PhotoLoadScreen").GetComponent<PhotoLoadScreen>();
		localPhotoSizer = GameObject.Find("PhotoSizer").GetComponent<PhotoSizer>();
		localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localDeleteSure = GameObject.Find("DeleteSure").GetComponent<DeleteSure>();
		localHomeManager = GameObject.Find("HomeManager").GetComponent<HomeManager>();
		localTestManager = GameObject.Find("TestManager").GetComponent<TestManager>();
		localSaveBg = GameObject.Find("SAVEBG").GetComponent<SaveBg>();
		rotatePlaneV3 = new Vector3(-180f,270f,90f);
		outerSpaceV3 = new Vector3(300f,300f,-300f);

		validImagePick = false;

		if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad) {
			this.selectMask.gameObject.renderer.enabled = false;
			plusButton.SetSize(.27f, .14f);

		}
		else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5) {
			this.selectMask.gameObject.renderer.enabled = true;
			this.selectMask.Play("iphone5mask_large");
			plusButton.SetSize(.21f, .09f);
		}
		else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone4) {
			this.selectMask.gameObject.renderer.enabled = true;
			this.selectMask.Play("iphone4mask_large");
			plusButton.SetSize(.225f, .11f);
		}
		else {
			// An unrecognised device only logs, leaving the mask renderer and the button size as
			// they were.
			Debug.Log("ERROR-- device not recognized");
		}
		StartCoroutine(WaitThenInitializeThumbs());

	}

	/// <summary>
	/// Clears the current-background flag and asks EventManager to activate a background after 2 s.
	/// After another 1.5 s it starts the delete-button check, which fires 3 s later, 6.5 s after
	/// the start.
	/// </summary>
	IEnumerator WaitThenInitializeThumbs() {

		thereIsACurrentBackground = false;
		yield return new WaitForSeconds(2.0f);
		localEventManager.FireActivateNewBackground();
		yield return new WaitForSeconds(1.5f);
		StartCoroutine(WaitThenOnDeleteButtons());
	}

	IEnumerator WaitThenOnDeleteButtons() {
		yield return new WaitForSeconds(3.0f);
		// With more than one photo background the delete-button event is fired with false; with
		// one or zero nothing is sent.
		if (localSaver.currNumPhotoBgs > 1) {
			localEventManager.FireTurnOffDeleteButtonsEvt(false);
		}
	}

	/// <summary>
	/// If no background has claimed to be current, the screenshot background is marked current and
	/// the thumbnail setup runs again; that setup clears the flag before its waits.
	/// </summary>
	private void CheckIfThereIsCurrBg() {

		if (thereIsACurrentBackground) {
		}
		else {
			screenshotBgScript.thisIsTheCurrBackground = true;
			StartCoroutine(WaitThenInitializeThumbs());
		}

	}

	IEnumerator WaitThenEnablePick() {
		yield return new WaitForSeconds(2.0f);
		currentlyPickable = true;
	}

	/// <summary>
	/// Entry point for importing a photo; midGuiProcess acts as a global lock, so a press while any
	/// GUI process runs is ignored.
	/// </summary>
	public void PressBGButtonPhoto () {

		if (!HomeManager.midGuiProcess) {
			Debug.Log("***************** IMPORT NEW PHOTO ***********************");
			HomeManager.midGuiProcess = true;
			localHomeManager.DeactivateMainButtons();
			localEventManager.FireDeactivateBgButtons();

			thisTexture2D = null;
			// Original and photo backgrounds share one limit; for example 3 originals plus 7
			// photos against a maximum of 10 is refused. This return leaves midGuiProcess set and
			// the buttons deactivated while DeleteSure takes over.
			int totalBgCount = localSaver.numActiveOriginalBackgrounds + localSaver.currNumPhotoBgs;
			if (totalBgCount >= localSaver.maxNumPhotoBgs) {
				Debug.Log("TOTAL num active backgrounds (original AND photobgs): " + totalBgCount + " and max num is: " + localSaver.maxNumPhotoBgs);
				localDeleteSure.TooManyBackgrounds();
				return;
			}

			localPhotoLoadScreen.StartPhotoImport();
			StartCoroutine(WaitThenInstantiatePhotoBG());

		}
		else {
			Debug.Log("Ignore input because we're already midGuiProcess");
		}


	}

	/// <summary>
	/// Waits half a second, spawns the prefab, and counts and saves it before it has a save ID;
	/// that ID is assigned in HookUpNewPhotoBgLoop.
	/// </summary>
	IEnumerator WaitThenInstantiatePhotoBG() {
		photoBackgroundGORef = null;
		yield return new WaitForSeconds(.5f);
		photoBackgroundGORef = (GameObject)Instantiate(photoBackgroundGO,outerSpaceV3,this.transform.rotation);
		localSaver.currNumPhotoBgs += 1;
		localSaver.Save();
		StartCoroutine(HookUpNewPhotoBgLoop());
	}

	/// <summary>
	/// Polls every half second by starting a fresh copy of itself until the spawned object exists.
	/// It then gives its PhotoBackground a new save ID, saves, and initialises it with true.
	/// </summary>
	IEnumerator HookUpNewPhotoBgLoop() {
		yield return new WaitForSeconds(.5f);
		if (photoBackgroundGORef == null) {
			Debug.Log("Waiting for PhotoBG to instantiate...  Loop...");
			StartCoroutine(HookUpNewPhotoBgLoop());
		}
		else {
			photoBackgroundScript = photoBackgroundGORef.GetComponent<PhotoBackground>();
			photoBackgroundScript.saveID = localSaver.ReturnNewSaveID();
			localSaver.Save();
			photoBackgroundScript.InitializePhotoBg(true);

		}
	}
	/// <summary>
	/// Must run after HookUpNewPhotoBgLoop has set photoBackgroundScript, because StartPhotoPicker
	/// reads the three planes from it.
	/// </summary>
	public void BeginPhotoPick() {
		StartCoroutine(StartPhotoPicker());
	}

	IEnumerator StartPhotoPicker() {
		Debug.Log("PhotoBackground instantiated.  Start Photo Picker");
		setBGStatus = "PhotoBackground instantiated.  Start Photo Picker";

		photoPlaneThumb = photoBackgroundScript.photoPlaneThumb;
		photoPlaneSelect = photoBackgroundScript.photoPlaneSelect;
		photoPlaneFull = photoBackgroundScript.fullPhotoBG;

		// The previous import's file is removed only after its texture is detached from all three
		// planes; on the first pick imagePath is null, File.Exists returns false and nothing is
		// deleted.
		if (System.IO.File.Exists(imagePath)) {
			Debug.Log("about to delete existing photo");
			setBGStatus = "about to delete existing photo";
			this.photoPlaneThumb.renderer.material.mainTexture = null;
			this.photoPlaneFull.renderer.material.mainTexture = null;
			this.photoPlaneSelect.renderer.material.mainTexture = null;
			System.IO.File.Delete(imagePath);
		}
		yield return new WaitForSeconds(1.0f);

		// Frees assets left unreferenced, which can include the textures just detached, before the
		// picker opens.
		Resources.UnloadUnusedAssets();
		Debug.Log("waiting 1 secs");
		setBGStatus = "waiting 1 secs";
		yield return new WaitForSeconds(1.0f);
		Debug.Log("About to prompt for photo -- resizing should come next");
		setBGStatus = "About to prompt for photo -- resizing should come next";
		validImagePick = false;

		// In test mode the prompt is skipped and sizing runs as a 480-wide, 640-high vertical
		// photo (ratio 0.75), which starts the texture load from the current imagePath.
		// EndPhotoPick is also started directly, and the import screen is closed after 2 s.
		if (localTestManager.testing) {
			Debug.Log("TESTING!!!!! SKIPPING PROMPT FOR PHOTO.  SKIP RIGHT TO SIZETHEPLANES with 640 x 480");
			SizeThePlanes(480, 640, false);
			StartCoroutine(EndPhotoPick());
			yield return new WaitForSeconds(2f);
			localPhotoLoadScreen.EndPhotoImport();
		}
		else {
		    // Quality 1 is used only when HD backgrounds are enabled and the device quality level
		    // is 1; otherwise the saved photoQuality applies.
		    float photoQualityToUse = localSaver.photoQuality;
		    if (localSaver.hdQualBgs && localDeviceManager.qualityLevel == 1) {
		      photoQualityToUse = 1f;
		    } else {
		      photoQualityToUse = localSaver.photoQuality;
		    }
		    Debug.Log("**** PROMPT FOR PHOTO.  QUAL: " + photoQualityToUse + " ****");
		    // The picker's answer arrives through the imagePickerChoseImage event, not through
		    // this coroutine, which ends here.
		    EtceteraBinding.promptForPhoto(photoQualityToUse, PhotoPromptType.CameraAndAlbum);
		}
	}

  /// <summary>
  /// Called by the Etcetera plugin with the chosen file; the path is kept for loading and for
  /// deleting on the next pick, and the import screen and the sizing start on it.
  /// </summary>
  void imagePickerChoseImage(string imagePath) {
    // StartPhotoPicker clears this flag before prompting, and EndPhotoPick clears it when the
    // import finishes.
    this.validImagePick = true;
    this.imagePath = imagePath;
    localPhotoLoadScreen.ImportPhoto();
    localPhotoSizer.PrintSizePhoto(imagePath);
  }


  /// <summary>
  /// Puts the texture on the thumbnail plane and keeps it as the texture EndPhotoPick saves, unless
  /// TheTextureLoaded replaces it later.
  /// </summary>
  public void SmallTextureLoaded(Texture2D texture){
	 	// delegate function
	 	Debug.Log("SmallTextureLoaded delegate fired");
	  photoPlaneThumb.renderer.material.mainTexture = texture;
	  this.thisTexture2D = texture;

	}

	public void SelectTextureLoaded(Texture2D texture){
	 	// delegate function
	 	Debug.Log("SelectTextureLoaded delegate fired");
	  photoPlaneSelect.renderer.material.mainTexture = texture;
	}

	public void FullTextureLoaded(Texture2D texture){
	 	// delegate function
	 	Debug.Log("FullTextureLoaded delegate fired");
	  photoPlaneFull.renderer.material.mainTexture = texture;
	}
	
	
	/// <summary>
	/// Success callback of the file load started in WaitGetPhoto. The texture is written to ES2
	/// under tempTexture, and WaitGetPhoto02 loads that stored copy for the planes, while this
	/// texture is kept for SaveBg.
	/// </summary>
	public void TheTextureLoaded(Texture2D texture){
	 	// delegate function
	 	Debug.Log("TheTextureLoaded delegate function");

	  Debug.Log("About to save texture with ES2.save");
		ES2.Save(texture,"tempTexture");
		thisTexture2D = texture;
				
		StartCoroutine(WaitGetPhoto02());
	}



  /// <summary>
  /// Failure callback of the same load: shows the error in a one-button alert, records it in
  /// setBGStatus and cancels the import screen, and no later step of the chain runs.
  /// </summary>
  public void textureLoadFailed(string error) {
    string[] buttons = { "OK" };
    EtceteraBinding.showAlertWithTitleMessageAndButtons("Very sorry but there was a problem importing the photo!", error, buttons);
    Debug.Log("textureLoadFailed: " + error);
    setBGStatus = "textureLoadFailed: " + error.ToString();
    localPhotoLoadScreen.CancelPhotoImport();
  }
	
  /// <summary>
  /// Scales the full, thumbnail and select planes to the photo's proportions, rotates them for
  /// horizontal layouts, then starts loading the photo file; x is a plane's width and z its height.
  /// </summary>
  public void SizeThePlanes(float widthOfPhoto, float heightOfPhoto, bool isHorizontalPic) {

		Debug.Log("ORIGINAL: thumb size: " + this.photoPlaneThumb.transform.localScale);
		Debug.Log(" fullplane size: " + this.photoPlaneFull.transform.localScale);
				
		Debug.Log("Sizing Planes");
		setBGStatus = "Sizing Planes";

		// The ratio is width over height; anything strictly between 0.8 and 1.25 counts as
		// squarish, gets the square sizing and is then laid out as horizontal whatever the caller
		// passed.
		photoSizeRatio = widthOfPhoto/heightOfPhoto;

		// Example: 1000 by 900 gives 1.11, which is squarish, while 1600 by 1200 gives 1.33, which
		// is not.
		if ((widthOfPhoto/heightOfPhoto < 1.25f) && (widthOfPhoto/heightOfPhoto > .8f)) {
			Debug.Log("THIS IS A SQUARISH PHOTO");
			photoBackgroundScript.SizePhotoSqPhotoBackground();
			isHorizontalPic = true;
		}
	
	
	// Vertical example with 480 by 640 (ratio 0.75): the full plane becomes heightPhotoPlane*0.75
	// wide and heightPhotoPlane high. The thumbnail keeps its height and takes 0.75 of it as
	// width. The select plane does the same, then both of its sides shrink to 98%.
	if (isHorizontalPic == false) { // vert == true
	Debug.Log("SIZE PLANES for vertical pic");

	float newWidthPlane = photoBackgroundScript.heightPhotoPlane * photoSizeRatio;
	Debug.Log("newWidthPlane: " + newWidthPlane + " heightPhotoPlane: " + photoBackgroundScript.heightPhotoPlane);
	Vector3 scaleNewFullPlane = new Vector3(newWidthPlane, 1, photoBackgroundScript.heightPhotoPlane);
	photoPlaneFull.transform.localScale = scaleNewFullPlane;
	
    float newPhotoPlaneThumbHeight = this.photoPlaneThumb.transform.localScale.z;
    float newPhotoPlaneThumbWidth = newPhotoPlaneThumbHeight * photoSizeRatio;
    Vector3 scaleNewPhotoThumb = new Vector3(newPhotoPlaneThumbWidth,1,newPhotoPlaneThumbHeight);
	this.photoPlaneThumb.transform.localScale = scaleNewPhotoThumb;
	
    float newPhotoPlaneSelectHeight = this.photoPlaneSelect.transform.localScale.z;
    float newPhotoPlaneSelectWidth = newPhotoPlaneSelectHeight * photoSizeRatio;
    
    Vector3 scaleNewPhotoSelect = new Vector3(((newPhotoPlaneSelectWidth * .98f)),1,(newPhotoPlaneSelectHeight * .98f));
	this.photoPlaneSelect.transform.localScale = scaleNewPhotoSelect;
	
	Debug.Log("Planes Sized");
	setBGStatus = "Planes Sized";

	}
	// Horizontal layout: the full plane's z is widthPhotoPlane plus 0.5 on iphone5 or 0.2
	// elsewhere, and its x is that value times the ratio. The thumbnail and select planes take
	// their old x as the new z and old x times the ratio as the new x.
	if (isHorizontalPic == true) {
	Debug.Log("SIZE PLANES for horizontal pic");

       float extraHeight;
       if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5) {
               extraHeight = 0.5f;
       }
       else {
                extraHeight = 0.2f;
       }
	
	float newHeightPlane = photoBackgroundScript.widthPhotoPlane + extraHeight; 
	float newWidthPlane = newHeightPlane * photoSizeRatio; 
	Vector3 scaleNewFullPlane = new Vector3(newWidthPlane, 1, newHeightPlane);
	photoPlaneFull.transform.localScale = scaleNewFullPlane;
	
	float newPhotoPlaneThumbWidth = photoPlaneThumb.transform.localScale.x;
	float newPhotoPlaneThumbHeight = newPhotoPlaneThumbWidth * photoSizeRatio;
    Vector3 scaleNewPhotoThumb = new Vector3(newPhotoPlaneThumbHeight,1,newPhotoPlaneThumbWidth);
    Debug.Log("PHOTOTHUMB IS NOW: " + scaleNewPhotoThumb);
    // On iphone5 the thumbnail x is capped at 0.035, with z recomputed as 0.035 over the ratio.
    // For example, old x 0.03 and ratio 1.333 give 0.04, which becomes x 0.035 and z 0.02625.
    if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5) {
    	if (newPhotoPlaneThumbHeight > .035f) {
    		Debug.Log("RESIZE PHOTOTHUMB FOR IPHONE5 cuz newPhotoPlaneThumbWidth > .035 it is " + newPhotoPlaneThumbHeight);
			newPhotoPlaneThumbHeight = .035f;
	        newPhotoPlaneThumbWidth =  newPhotoPlaneThumbHeight / photoSizeRatio;
	        scaleNewPhotoThumb = new Vector3(newPhotoPlaneThumbHeight,1,newPhotoPlaneThumbWidth);		
    	}
    	else {
    		Debug.Log("DON'T RESIZE PHOTOTHUMB FOR IPHONE5 cuz newPhotoPlaneThumbWidth <= .035 it is " + newPhotoPlaneThumbHeight + " and height is " + newPhotoPlaneThumbWidth);
    	}
    }
	this.photoPlaneThumb.transform.localScale = scaleNewPhotoThumb;
    
    float newPhotoPlaneSelectWidth = this.photoPlaneSelect.transform.localScale.x;
    float newPhotoPlaneSelectHeight = newPhotoPlaneSelectWidth * photoSizeRatio;
    Vector3 scaleNewPhotoSelect = new Vector3(newPhotoPlaneSelectHeight,1,newPhotoPlaneSelectWidth);
	this.photoPlaneSelect.transform.localScale = scaleNewPhotoSelect;
	
	Debug.Log("Planes Sized");
	setBGStatus = "Planes Sized";

    }


// Rotate the photo plane thumb
	if (isHorizontalPic == true) {
		// All three planes get the same rotation, so the horizontally scaled planes are shown
		// turned; vertical photos keep their current angles.
		this.photoPlaneThumb.transform.localEulerAngles = this.rotatePlaneV3;
		this.photoPlaneSelect.transform.localEulerAngles = this.rotatePlaneV3;
		this.photoPlaneFull.transform.localEulerAngles = this.rotatePlaneV3;
		Debug.Log("HORIZ PIC: Planes Rotated and Flopped");
		setBGStatus = "HORIZ PIC: Planes Rotated and Flopped";
	}
	else {
		Debug.Log("VERT PIC: No rotation needed");		
		setBGStatus = "VERT PIC: No rotation needed";
	}
	
	Debug.Log("POST SIZE PLANES: thumb size: " + this.photoPlaneThumb.transform.localScale + " fullplane size: " + this.photoPlaneFull.transform.localScale);
	// The load reads imagePath, which the picker event set.
	StartCoroutine(WaitGetPhoto());

}

public IEnumerator WaitGetPhoto() {

			
		Debug.Log("About to grab texture from file://");

		StartCoroutine(EtceteraManager.textureFromFileAtPath("file://" + imagePath, TheTextureLoaded, textureLoadFailed));
		
		Debug.Log("our delegate function TheTextureLoaded is now saving that texture to ES2 'temptexture'.  It will then call WaitGetPhoto02");
		
		
		
		yield return null;

}


/// <summary>
/// Reads the ES2 copy back after 1 s, then after a further 2 s textures the thumbnail, select and
/// full planes one second apart, about 6 s in all before EndPhotoPick starts.
/// </summary>
public IEnumerator WaitGetPhoto02() {



			Debug.Log("Wait 1 sec");
			setBGStatus = "Wait 1 sec";

			yield return new WaitForSeconds(1.0f);
			Debug.Log("About to load tempTexture to our local newPhotoTexture variable to use and assign to photo planes");
			
			Texture newPhotoTexture = ES2.Load<Texture2D>("tempTexture");

			Debug.Log("Wait 2 sec");
			setBGStatus = "Wait 2 sec";
			
			yield return new WaitForSeconds(2.0f);

			Debug.Log("About to assign texture to photoPlaneThumb");

			photoPlaneThumb.renderer.material.mainTexture = newPhotoTexture;
			
			yield return new WaitForSeconds(1.0f);

			Debug.Log("About to assign texture to photoPlaneSelect");

	        this.photoPlaneSelect.renderer.material.mainTexture = newPhotoTexture;
	        
	        yield return new WaitForSeconds(1.0f);		

			Debug.Log("About to assign texture to large Photo Plane");
			photoPlaneFull.renderer.material.mainTexture = newPhotoTexture;

			yield return new WaitForSeconds(1.0f);		
			Debug.Log("DONE ASSIGNING TEXTURES TO PHOTO PLANES");
			StartCoroutine(EndPhotoPick());
}

/// <summary>
/// Turns on the renderers, makes the new background active, saves it with thisTexture2D, clears the
/// pick flag, and shows the rotation prompt 2 s later. It reads photoBackgroundGORef, so the prefab
/// spawned by WaitThenInstantiatePhotoBG must exist.
/// </summary>
IEnumerator EndPhotoPick() {
        photoBackgroundScript.TurnOnRenderers();

        Background newBackground = photoBackgroundGORef.GetComponent<Background>();
        newBackground.MakeActive();
                
        localSaveBg.SaveBackground(photoBackgroundGORef, thisTexture2D);
        
		validImagePick = false;
		setBGStatus = "Done";
		Debug.Log("thumb height is " + this.photoPlaneThumb.transform.localScale.z + "thumb width is " + this.photoPlaneThumb.transform.localScale.x);
		Debug.Log("********************END PHOTO PICK AND SETBACKGROUND *************************");
		yield return new WaitForSeconds(2.0f);

		localPhotoLoadScreen.CallRotationPrompt();

}

	/// <summary>
	/// Disabling the scroll list's collider stops it receiving touches; this method and
	/// ActivateButton are driven by the EventManager events hooked in OnEnable.
	/// </summary>
	public void DeactivateButton() {
		thumbScrollList.gameObject.collider.enabled = false;
	}

	public void ActivateButton() {
		thumbScrollList.gameObject.collider.enabled = true;
	}

//SOURCE: http://docs.unity3d.com/Documentation/ScriptReference/MonoBehaviour.OnApplicationPause.html
void OnApplicationPause(bool paused) {
    // Pausing and resuming only log; no import state is saved or restored here.
    if (paused) {
        Debug.Log("Application Paused");
    }
    else {
        Debug.Log("Application UnPaused");
    }
}
}
