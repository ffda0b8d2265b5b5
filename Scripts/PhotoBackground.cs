using UnityEngine;
using System.Collections;

/// <summary>
/// One picked photo background: owns its full-size plane, select preview, scroll-list thumbnail and
/// delete button, and removes itself when deleted.
/// </summary>
public class PhotoBackground : MonoBehaviour {
	//Reference to dyanmically created game objects
	[System.NonSerialized]
	public int saveID;
	[System.NonSerialized]
	public Vector3 fullPhotoBgDefaultSize;
	
	//hand attached references
	public GameObject fullPhotoBGParent;
	public GameObject fullPhotoBG;
	public GameObject photoPlaneSelect;
	public GameObject photoPlaneThumb;
	public GameObject deleteButton;
	private DeleteSure localDeleteSure;
	private UIButton uiDeleteButton;
	private AudioSource deleteButtonAudio;
	private UIListButton thisUIListButton;
	private AudioSource clickButtonAudio;
	private Saver localSaver;
	private Vector3 deleteButtonPosV3;
	private DeviceManager localDeviceManager;
	private SetBackground localSetBackground;
	private EventManager localEventManager;
	private HomeManager localHomeManager;
	private PhotoLoadScreen localPhotoLoadScreen;
	private SaveBg localSaveBG;
	[System.NonSerialized]
	public Background thisBackground;
	private Vector3 startPosV3;
	private Vector3 fullBGStartPosV3;
	private Vector3 selectBGStartPosV3;
	

	//vars for photo size
	[System.NonSerialized]
	public float widthPhotoPlane;
	[System.NonSerialized]
	public float heightPhotoPlane;
	
	public void Awake() {
		//references
		//get UIlistbutton from prefab..  TurnOffDeleteButton() method will Get<UIListButton> when delete button is pressed BEFORE initializePhotoBG can be called to get() the reference...
		localSetBackground = GameObject.Find("PANEL_BGPICK").GetComponent<SetBackground>();
		thisUIListButton = GetComponent<UIListButton>();
		localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
		thisBackground = GetComponent<Background>();
		clickButtonAudio = GameObject.Find("clicksound_flagbuttons").GetComponent<AudioSource>();
		deleteButtonAudio = GameObject.Find("clicksound_deletebuttons").GetComponent<AudioSource>();
		uiDeleteButton = deleteButton.GetComponent<UIButton>();
		localDeleteSure = GameObject.Find("DeleteSure").GetComponent<DeleteSure>();
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localHomeManager = GameObject.Find("HomeManager").GetComponent<HomeManager>();
		localPhotoLoadScreen = GameObject.Find("PhotoLoadScreen").GetComponent<PhotoLoadScreen>();
		localSaveBG = GameObject.Find("SAVEBG").GetComponent<SaveBg>();
	}
	
	
	//EVENT MANAGER subscriptions
	private void OnEnable() {
		EventManager.TurnOffDeleteButtonsEvt += TurnOffDeleteButton;
	}
	private void OnDisable() {
		EventManager.TurnOffDeleteButtonsEvt -= TurnOffDeleteButton;
	}

	
	//------------------------------------------------------------------------------------------------------------------
	// GENERICALLY USE FUNCTIONS -- eg in PhotoLoad()
	//------------------------------------------------------------------------------------------------------------------
	//call after instantiating this game object
	//after you call initialize override you should AttachAndArrange() things to make everything usable...
	public void InitializePhotoBg(bool instantiatingNotLoading) {
		Debug.Log("PHOTOBACKGROUND INSTANTIATED");
		startPosV3 = new Vector3(1.714617f, 1.182563f, -8.691052f);
		fullBGStartPosV3 = new Vector3(4.824649f, -50.16512f, 6.347519f);
		selectBGStartPosV3 = new Vector3(1.219617f, 1.102563f, -8.535835f);
		
		//correct delete button pos
		if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5) {
			deleteButtonPosV3 = new Vector3(0.055f, 0.13f, -0.065f);
		} else {
			deleteButtonPosV3 = new Vector3(0.07f, 0.11f, -0.065f);
		}
		
		//this is going to be the backup list if you don't pick from photolibrary.... NOT
		thisBackground.originalBackground = false;
		
		//set sounds for clicking on this button and the delete button
		thisUIListButton.soundOnClick = clickButtonAudio;
		uiDeleteButton.soundOnClick = deleteButtonAudio;
		uiDeleteButton.scriptWithMethodToInvoke = this;
		uiDeleteButton.methodToInvoke = "PressDeleteButton";	
		// Fetched again here although Awake already set it; the Awake copy exists because
		// TurnOffDeleteButton can fire before this method runs.
		thisUIListButton = gameObject.GetComponent<UIListButton>();
		// Only a fresh pick sizes the planes per device and registers with the load screen; a
		// loaded background keeps its stored scale.
		if(instantiatingNotLoading) {
			localPhotoLoadScreen.currPhotoBg = this;
			InitializePhotoPlaneSizes();
		}
		// Read after InitializePhotoPlaneSizes so the HD toggle in ChangeFullBgSize scales from
		// the device size, not the prefab size.
		fullPhotoBgDefaultSize = fullPhotoBG.transform.localScale;
		AttachAndArrange(instantiatingNotLoading);	
	}
	//has to be in Initialize cuz awake not working
	private void InitializePhotoPlaneSizes() {
		if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad) {
			widthPhotoPlane = 1.125f;
			heightPhotoPlane = 1.5f;
		} else if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone4) {
			widthPhotoPlane = 1f;
			heightPhotoPlane = 1.5f;
		} else if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5) {
			widthPhotoPlane = 0.84f;
			heightPhotoPlane = 1.5f;
		} else {
			// On an unknown device both sizes keep their previous values, zero on a new object, so
			// the plane below gets zero width and height.
			Debug.Log("ERROR-- device not recognized.");
		}
		//set the fullphotobg to default size
		Vector3 newSize = new Vector3(widthPhotoPlane, 0.0f, heightPhotoPlane);
		Debug.Log("sizing large photoPlane to " + newSize.ToString());
		fullPhotoBG.transform.localScale = newSize;
	}
	//set the parent (for the hierarchy) and locations
	private void AttachAndArrange(bool instantiatingNotLoading) {
		transform.localPosition = startPosV3;
		fullPhotoBGParent.transform.parent = localSetBackground.fullBackgrounds.transform;
		photoPlaneSelect.transform.parent = localSetBackground.selectPreviews.transform;
		// Index 1 puts new photos second in the thumb list, after whatever sits at index 0.
		localSetBackground.thumbScrollList.InsertItem(thisUIListButton, 1);
		localSetBackground.thumbScrollList.ScrollToItem(thisUIListButton, 1f);
		deleteButton.transform.localPosition = deleteButtonPosV3;
		fullPhotoBGParent.transform.localPosition = fullBGStartPosV3;
		photoPlaneSelect.transform.localPosition = selectBGStartPosV3;
		// A fresh pick hands off to the photo picker; a loaded background shows its renderers
		// straight away.
		if(instantiatingNotLoading == true) {
			localSetBackground.BeginPhotoPick();
		} else {
			TurnOnRenderers();	
		}
	}
	public void TurnOnRenderers() {
		photoPlaneSelect.renderer.enabled = true;
		photoPlaneThumb.renderer.enabled = true;
	}
	//called when delete button is pressed-- as opposed to being called by loadgame deleting dupes
	public void DeleteViaButton() {
		// The count drops before choosing a replacement, so the photo branch below runs only when
		// another photo background besides this one remains.
		localSaver.currNumPhotoBgs--;
		if(thisBackground.thisIsTheCurrBackground) {
			Debug.Log("DELETING THE CURRENT PHOTO BG-- find replacement bg");
			//active this new current background
			GameObject[] backgrounds = GameObject.FindGameObjectsWithTag("background");
			Background[] bgScripts = new Background[backgrounds.Length];
			int i;
			for(i = 0; i < bgScripts.Length; i++) {
				bgScripts[i] = backgrounds[i].GetComponent<Background>();
			}
			bool madeCurrentBg = false;
			if(localSaver.currNumPhotoBgs > 0) {
				Debug.Log("THERE IS one photobg to make our current bg");
				for(i = 0; i < bgScripts.Length; i++) {
					bool notDeleted = bgScripts[i].isDeleted == false;
					bool notCurrentBg = bgScripts[i].thisIsTheCurrBackground == false;
					bool notOriginalBg = bgScripts[i].originalBackground == false;
				
					// Excludes this object by reference because its Background is not yet marked
					// deleted and would otherwise pass every test.
					if(notDeleted && notOriginalBg && notCurrentBg && backgrounds[i] != this.gameObject)	 {
						bgScripts[i].MakeActive();
						madeCurrentBg = true;
						break;
					}
				}
			} else if(localSaver.numActiveOriginalBackgrounds > 0) {
				Debug.Log("there is one original bg to make our current bg");
				for(i = 0; i < bgScripts.Length; i++) {
					bool notDeleted = bgScripts[i].isDeleted == false;
					bool originalBackground = bgScripts[i].originalBackground == true;
					if(notDeleted && originalBackground) {
						bgScripts[i].MakeActive();
						madeCurrentBg = true;
						break;
					}			
				}
			} else {
				Debug.Log("ERROR!  NO OTHER BACKGROUNDS FOUND TO SET TO CURRENT BG!");
			}
		} else {
			Debug.Log("we are NOT the current bg");
		}
		// The saved entry is removed before the scene objects, while this gameObject is still
		// valid to pass in.
		localSaveBG.DeleteSavedBackground(gameObject);
		DestroyPhotoBG();
		//disable radio buttons if you're deleting to leave only one bg
		
		//check if there's just one bg left-- that's set to current bg in Background()
		Debug.Log("ONLY ONE BACKGROUND LEFT?");
		// Turns delete buttons off when exactly one background of either kind would remain, so the
		// last one can never be deleted. Example: 0 photos and 1 original, or 1 photo and 0
		// originals.
		if(localSaver.currNumPhotoBgs <= 0 && localSaver.numActiveOriginalBackgrounds <= 1) {
			Debug.Log("only one original bg left");
			localEventManager.FireTurnOffDeleteButtonsEvt(true);
		} else if(localSaver.currNumPhotoBgs <= 1 && localSaver.numActiveOriginalBackgrounds <= 0) {
			Debug.Log("only one photobg left");
			localEventManager.FireTurnOffDeleteButtonsEvt(true);
		} else {
			Debug.Log("MORE THAN ONE BACKGROUND LEFT! photobgs: " + localSaver.currNumPhotoBgs.ToString() + "originalbgs: " + localSaver.numActiveOriginalBackgrounds.ToString()); 
		}
		localSaver.Save();
	}
	public void DestroyPhotoBG() {
		Debug.Log("Destroying PhotoBG");
		StartCoroutine(DestroySlowly());
	}
	/// <summary>
	/// Fires the full plane and preview destroys, drops the list item, then waits 0.15 s before
	/// destroying this object, so the coroutine, which runs on this object, is not cut off first.
	/// </summary>
	IEnumerator DestroySlowly() {
		Destroy(fullPhotoBGParent);
		Destroy(photoPlaneSelect);
		// The false argument is passed through to the scroll list's RemoveItem.
		localSetBackground.thumbScrollList.RemoveItem(thisUIListButton, false);
		yield return new WaitForSeconds(0.15f);
		Destroy(gameObject);//this object
	}

	//------------------------------------------------------------------------------------------------------------------
	// USE FUNCTIONAILTY -- eg in PhotoLoad()
	//------------------------------------------------------------------------------------------------------------------


	public void PressDeleteButton() {
		Debug.Log("JUST PRESSED DELETE BUTTON ON " + gameObject.name);
		// The shared midGuiProcess flag blocks a second press until the confirm dialog or import
		// flow clears it.
		if(!HomeManager.midGuiProcess) {
			HomeManager.midGuiProcess = true;
			//delete all the thumb and preview images on button pressed after checking if sure deleting pic saying
			localHomeManager.DeactivateMainButtons();
			localDeleteSure.CheckDeleteSure(this);//does stuff with deleteReplaceIFSure
		} else {
			Debug.Log("Ignore input because we're already midGuiProcess");
		}
	}
	
	//even out the size so that larger or smaller pics look at the same size in scroll menu	
	public void SizePhotoSqPhotoBackground() {

		Debug.Log("PHOTOBACKGROUND SIZE FOR SQ PHOTO");
		
		// Example: a thumb z scale of 1.5 becomes 0.9; x and y are kept, so only the height
		// shrinks.
		float scaleToMakeItSmaller = 0.6f;
		float newThumbHeight = photoPlaneThumb.transform.localScale.z * scaleToMakeItSmaller;
		float newSelectHeight = photoPlaneSelect.transform.localScale.z * scaleToMakeItSmaller;
		Debug.Log("newThumbHeight: " + newThumbHeight + " newSelectHeight: " + newSelectHeight);
		
		Vector3 newThumbScaleV3 = new Vector3(photoPlaneThumb.transform.localScale.x, photoPlaneThumb.transform.localScale.y, newThumbHeight);
		Vector3 newSelectScaleV3 = new Vector3(photoPlaneSelect.transform.localScale.x, photoPlaneSelect.transform.localScale.y, newSelectHeight);
		Debug.Log("New thumb scale: " + newThumbScaleV3.ToString() + " New Select Scale: " + newSelectScaleV3.ToString());
		photoPlaneThumb.transform.localScale = newThumbScaleV3;
		photoPlaneSelect.transform.localScale = newSelectScaleV3;
		Debug.Log("New thumb size: "  + photoPlaneThumb.transform.localScale + " New select size: " +  photoPlaneSelect.transform.localScale);
		
	}
		

	//hide and disable collider
	private void TurnOffDeleteButton(bool turnOffNotOn) {//AFTER BEING CALLED IN MOUSEUPPHOTOTHUMB IN DOWNLOADER
		Debug.Log("TURN OFF DELETE BUTTON for photobg");
		if(turnOffNotOn) {
			Debug.Log("DISABLE COLLIDER");
			deleteButton.collider.enabled = false;
		} else {
			Debug.Log("ENABLE COLLIDER");	
			deleteButton.collider.enabled = true;
		}
	}
		
	//takes makedefault plz bool
	public void ChangeFullBgSize(bool makeDefaultNotHd) {
		float hdScaleMultiplier = 2.0f;
		if(makeDefaultNotHd == true) {
			fullPhotoBG.transform.localScale =  fullPhotoBgDefaultSize;
		} else {
			fullPhotoBG.transform.localScale = MathHelpers.ReturnMultipliedV3(fullPhotoBgDefaultSize, hdScaleMultiplier, hdScaleMultiplier, hdScaleMultiplier);
		}
	}

}
