using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Background : MonoBehaviour
{
	// is this background deleted?
	public bool isDeleted;
	
	// the parent GO that is deleted on DeleteMe, ie all the thumb-specific stuff
	public GameObject contentParent;
	
	// black X delete button in the corner
	public GameObject deleteButton;

	private AudioSource deleteButtonAudio;

	// background index -- could be -1 which indicates it's a replaceBg or user photo bg.
	// index refers to original background list's index
	[NonSerialized]
	public int originalBgIndex;

	// localManagers
	private EventManager localEventManager;
	private DeviceManager localDeviceManager;
	private SetBackground localSetBackground;
	private HomeManager localHomeManager;
	private Saver localSaver;
	private DeleteSure localDeleteSure;
	private UIListButton thisUIListButton;
	private PanelBGPick localPanelBgPick;
		
	// fonts (if this background has them)
	public bool hasFonts;
	public SysFontText[] thumbnailFonts;  // smaller versions in the thumbnails
	public SysFontText[] selectFonts;	  // large word and phrase in active background
	public Color fontColorOn;
	public Color fontColorOff;
	private Color fontColorInvis;

	// thumbnail, full background size
	public GameObject thumbnail;
	public tk2dAnimatedSprite backgroundMask;
	public GameObject fullSize;
	public FullBackground fullBackgroundScript;
	
	// background that shows through for smaller photos
	public GameObject selectPreview;
	
	// used to set the scale/size correctly (0.20 iphone)
	private tk2dSprite thumbSprite;
	
	public BoxCollider thumbCollider;
	
	// default thumb alphas
	private Color fullAlpha;
	private Color halfAlpha;
	// photo bgs need a gray so it doesn't overblow white to white
	private Color fullAlphaPhotoBg;
	private Color halfAlphaPhotoBg;
	
	// variables for setting the scale correctly for custom photo thumbs
	private Vector3 thumbSizeIphone4;
	private Vector3 thumbSizeIpad;
	
	// True if this background was one of the pre-loaded backgrounds
	public bool originalBackground;
	
	// fired by events -- set FALSE when a new background is loaded, so the
	// still current background can disable
	public bool thisIsTheCurrBackground;
	
	// is this background "replaceBg" ie it has a black background that paints over the currBg
	public bool isReplaceBg;
	// the big black square that serves as a replaceBg
	public GameObject blackFade;
	
	// for all checkers and dashes
	public GameObject thumbCheckBg;
	public GameObject selectCheckBg;
	
	// for the thumbnails
	public GameObject thumbDashesIpad;
	public GameObject thumbDashesIphone;
	public GameObject thumbDashesIphone5;
	// for when replaceBg is active
	public GameObject selectDashesIpad;
	public GameObject selectDashesIphone;
	public GameObject selectDashesIphone5;
	// for when replace Bg is active
	public GameObject fullDashesIpad;
	public GameObject fullDashesIphone;
	public GameObject fullDashesIphone5;
	
	// for accessing sprite's setColor option for dashes (sprites instead of textures now)
	[NonSerialized]
	public GameObject activeSelectDashes;
	private tk2dSprite activeThumbDashesTk2d;
	private GameObject activeFullDashes;
	
	// delete button positions
	private Vector3 ipadDelPos;
	private Vector3 iphone4DelPos;
	private Vector3 iphone5DelPos;
	
	// Use this for initialization
	void Start ()
	{
		// define the default fade setting
		fullAlpha = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		halfAlpha = new Color (1.0f, 1.0f, 1.0f, 0.50f);
		fullAlphaPhotoBg = new Color (0.502f, 0.502f, 0.502f, 1.0f);	
		halfAlphaPhotoBg = new Color (0.502f, 0.502f, 0.502f, 0.50f);
		fontColorInvis = new Color (1.0f, 1.0f, 1.0f, 0.0f);		
				
		// remember the default scales that will set the thumbs to the thumb box, scale that way
		// since original BGs are 1024 tall and the thumb box (originally sized at 1920, then 2048)
		thumbSizeIphone4 = new Vector3(0.200f, 0.200f, 0.200f);
		thumbSizeIpad = new Vector3(0.215f, 0.215f, 0.215f);

		// home offsets for the delete button on different devices
		ipadDelPos = new Vector3 (0.1056606f,0.1456606f,-0.01336002f);
		iphone4DelPos = new Vector3 (0.0913191f,0.1380025f,-0.01336002f);
		iphone5DelPos = new Vector3 (0.08163594f,0.1515146f,-0.01336002f);
		
		// Initialize runs after OnEnable, so the isDeleted loaded there does not affect the event
		// subscriptions already made; the deleted check in each handler covers that case.
		Initialize();
	}
	
	private bool subscribedToEvents;
	
	/// <summary>
	/// Subscribes only when not deleted; subscribedToEvents tells OnDisable to detach the handlers
	/// even if isDeleted changed while enabled.
	/// </summary>
	void OnEnable() {
		// don't make a link back if this is a deleted bg (that's gone in the game)
		if(!isDeleted)
		{		
			subscribedToEvents = true;
			// set active event
			EventManager.ResetBackgroundFlagsEvt += ResetBackgroundFlags;
			EventManager.ActivateNewBackgroundEvt += SetActiveBackgrounds;
			EventManager.ActivatePhotoBgEvt += PhotoBackgroundPicked;
			EventManager.DeactivateBgButtonsEvt += DeactivateButton;
			EventManager.ActivateBgButtonsEvt += ActivateButton;
			EventManager.TurnOffDeleteButtonsEvt += TurnOffDeleteButton;
		}
	}
	
	void OnDisable() {
		if(subscribedToEvents)
		{
		subscribedToEvents = false;
		EventManager.ResetBackgroundFlagsEvt -= ResetBackgroundFlags;
		EventManager.ActivateNewBackgroundEvt -= SetActiveBackgrounds;
		EventManager.ActivatePhotoBgEvt -= PhotoBackgroundPicked;
		EventManager.DeactivateBgButtonsEvt -= DeactivateButton;
		EventManager.ActivateBgButtonsEvt -= ActivateButton;
		EventManager.TurnOffDeleteButtonsEvt -= TurnOffDeleteButton;
		}
	}
	
	// device-specific and setting-specific initialize routine
	void Initialize()
	{
		// set references to the local gos in this scene
		localPanelBgPick = GameObject.Find("PANEL_BGPICK").GetComponent<PanelBGPick>();
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
		localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localSetBackground = GameObject.Find("PANEL_BGPICK").GetComponent<SetBackground>();
		localDeleteSure = GameObject.Find("DeleteSure").GetComponent<DeleteSure>();
		thisUIListButton = this.GetComponent<UIListButton>();
		localHomeManager = GameObject.Find("HomeManager").GetComponent<HomeManager>();
		
		// force the click sound
		deleteButtonAudio = GameObject.Find("clicksound_deletebuttons").GetComponent<AudioSource>();
		deleteButton.GetComponent<UIButton>().soundOnClick = deleteButtonAudio;
		
		// set the id for setting deleted originals
		if(originalBackground) {
			// Stays -1 only if this component is not in PanelBGPick.originalBackgrounds; the
			// saved-state lookup below is then skipped and isDeleted keeps its inspector value.
			originalBgIndex = -1;
			for(int i=0; i<localPanelBgPick.originalBackgrounds.Length; ++i) {
				if(localPanelBgPick.originalBackgrounds[i] == this) {
					originalBgIndex = i;
					break;
				}
			}
			if(originalBgIndex == -1) {
				Debug.Log ("ERROR!!! original background not found in the PanelBg's originalBg array!");
			}
			else if(localSaver.arrayOriginalBackgroundsActive[originalBgIndex]) {
				isDeleted = false;
			}
			else {
				isDeleted = true;
			}
		}
		
		// if this was deleted, destroy it and be done
		// (PanelBG's init handles removing it from the thumbList)
		if(isDeleted) {
			// Deletion is delayed 1.5 s, so removal from the scroll list happens after the list
			// and the other startup code have run.
			StartCoroutine(WaitThenActuallyDeleteAtStart());
		} else {		
			// set the dashes according to device - only needed for selectSprite/fullsizeSprite/thumbnailSprite in replaceBg
			if(isReplaceBg) {
				if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone4) {
					thumbDashesIphone.SetActiveRecursively(true);
					thumbDashesIphone5.SetActiveRecursively(false);
					thumbDashesIpad.SetActiveRecursively(false);
					
					selectDashesIphone.SetActiveRecursively(true);
					selectDashesIphone5.SetActiveRecursively(false);
					selectDashesIpad.SetActiveRecursively(false);
					
					fullDashesIphone.SetActiveRecursively(true);
					fullDashesIphone5.SetActiveRecursively(false);
					fullDashesIpad.SetActiveRecursively(false);
					
					activeSelectDashes = selectDashesIphone;
					activeThumbDashesTk2d = thumbDashesIphone.GetComponent<tk2dSprite>();
					activeFullDashes = fullDashesIphone;
					
					deleteButton.transform.localPosition = iphone4DelPos;
				}
				else if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5) {
					thumbDashesIphone.SetActiveRecursively(false);
					thumbDashesIphone5.SetActiveRecursively(true);
					thumbDashesIpad.SetActiveRecursively(false);
					
					selectDashesIphone.SetActiveRecursively(false);
					selectDashesIphone5.SetActiveRecursively(true);
					selectDashesIpad.SetActiveRecursively(false);
					
					fullDashesIphone.SetActiveRecursively(false);
					fullDashesIphone5.SetActiveRecursively(true);
					fullDashesIpad.SetActiveRecursively(false);
									
					activeSelectDashes = selectDashesIphone5;
					activeThumbDashesTk2d = thumbDashesIphone5.GetComponent<tk2dSprite>();
					activeFullDashes = fullDashesIphone5;
					
					deleteButton.transform.localPosition = iphone5DelPos;
				}
				else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad) {
					thumbDashesIphone.SetActiveRecursively(false);
					thumbDashesIphone5.SetActiveRecursively(false);
					thumbDashesIpad.SetActiveRecursively(true);
					
					selectDashesIphone.SetActiveRecursively(false);
					selectDashesIphone5.SetActiveRecursively(false);
					selectDashesIpad.SetActiveRecursively(true);
					
					fullDashesIphone.SetActiveRecursively(false);
					fullDashesIphone5.SetActiveRecursively(false);
					fullDashesIpad.SetActiveRecursively(true);
					
					activeSelectDashes = selectDashesIpad;
					activeThumbDashesTk2d = thumbDashesIpad.GetComponent<tk2dSprite>();
					activeFullDashes = fullDashesIpad;
					
					deleteButton.transform.localPosition = ipadDelPos;
				}
				else {
					Debug.Log ("ERROR! Unknown device");
				}
			} // end is replaceBg
			
			// if this is an originalBacground (ie. the butterflies) then
			// it's sprite will be assigned in the inspector, so we need to set the
			// scale correctly (since it's different than the phone-produced scale
			if(originalBackground) {
				
				// for these we don't set the scale, since it's already correct on the thumb sprite in scene
				if(!isReplaceBg) {
					// thumbSprite is only assigned on this path, so DisableBackground and
					// ActivateBackground use it only for originals that are not replaceBg.
					thumbSprite = thumbnail.GetComponent<tk2dSprite>();
					
					if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone4)
					{
						thumbSprite.scale = thumbSizeIphone4;
					}
					else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5)
					{
						// iPhone 5 uses the iPhone 4 thumb scale; only the delete button position
						// differs between them.
						thumbSprite.scale = thumbSizeIphone4;
					}
					else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad)
					{
						thumbSprite.scale = thumbSizeIpad;
					}
					else
					{
						Debug.Log ("ERROR! Unknown device");
					}
				}
							
				// go ahead and set the trash can position to match thumb's size/offset
				if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone4)
				{
					deleteButton.transform.localPosition = iphone4DelPos;
				}
				else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5)
				{
					deleteButton.transform.localPosition = iphone5DelPos;
				}
				else if (localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad)
				{
					deleteButton.transform.localPosition = ipadDelPos;
				}
				else
				{
					Debug.Log ("ERROR! Unknown device");
				}
				
			} // end is originalBg
			
			// else it's a photo and should already have the right scale set after photo loading
			
			// scale the background mask according to device (only for external backgrounds
			if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone4) {
				backgroundMask.Play("iphone4c"); 
			}
			else if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5) {
				backgroundMask.Play("iphone5c"); 
			}
			else if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad) {
				backgroundMask.Play("ipadc"); 
			}
			else {
				Debug.Log ("ERROR-- device not recognized");
			}
			
			// try to load whether was the current background or not
			if(!localSaver.firstTimeLaunching) {
				LoadIsThisCurrBackground();
			}
		}
	} // end initialize
	
	
	
	public void ClickThumb()
	{
		// as long as there isn't a midGui Process --
		// don't switch if clicked on a delete sure screen
		if(!HomeManager.midGuiProcess) {
			// Order matters: every background clears its flag first, then this one sets it, so the
			// following activate event turns exactly this background on and all others off.
			localEventManager.FireResetBackgroundFlags();
			thisIsTheCurrBackground = true;
			localEventManager.FireActivateNewBackground();
		}
	}

	
	// function for making a background active from outside the background
	// (for example when being set from a photo)
	public void MakeActive()
	{
		localEventManager.FireResetBackgroundFlags();
		thisIsTheCurrBackground = true;
		localSetBackground.thereIsACurrentBackground = true;
		
		if(isReplaceBg) {
			localHomeManager.usingReplaceBg = true;
		}
		else {
			localHomeManager.usingReplaceBg = false;
		}
		
		localEventManager.FireActivateNewBackground();
	}
	
	public void DisableBackground()
	{
		// only do this if this background is not disabled
		if(!isDeleted) {
			if(originalBackground && !isReplaceBg) {
				thumbSprite.color = halfAlpha;
			}
			else if(isReplaceBg) {
				// activeFullDashes and activeSelectDashes are only set for a known device; for an
				// unknown device these calls fail on null.
				activeFullDashes.SetActiveRecursively(false);
				blackFade.active = true;
			}
			else {
				// Photo thumbs use a 0.502 gray instead of white so a white photo does not blow
				// out; alpha 0.5 marks it as not selected.
				thumbnail.renderer.material.SetColor("_Color", halfAlphaPhotoBg);
			}
			
			// re-enable the collider
			thumbCollider.enabled = true;
			
			// disable the full background
			fullBackgroundScript.DisableFullBackGround();
			
			// hide the selection preview thumb
			if(!isReplaceBg) {
				selectPreview.renderer.enabled = false;
			}
			else {
				selectCheckBg.renderer.enabled = false;
				activeSelectDashes.SetActiveRecursively(false);
			}
			
			// turn off fonts
			DisableFonts();
			
			// save whether is was or wasn't the current background
			SaveIsThisCurrBackground();
		}
		
	}
	
	public void DisableFonts()
	{
		if(hasFonts) {
			// turn off thumbnail fonts
			int x;
			for(x=0; x< thumbnailFonts.Length; x++) {
				thumbnailFonts[x].FontColor = fontColorOff;
			}
			
			// turn off select fonts (with invisible alpha instead)
			for(x=0; x< selectFonts.Length; x++){
				// Select fonts get alpha 0 rather than the off color so the large text disappears
				// completely, while thumbnail fonts stay readable in the off color.
				selectFonts[x].FontColor = fontColorInvis;
			}
		}		
	}
	
	public void SetFontsOnColor()
	{
		if(hasFonts) {
			int x;	
			for(x=0; x< selectFonts.Length; x++){
				selectFonts[x].FontColor = fontColorOn;
			}
		}
	}
	
	public void ActivateBackground()
	{
		// only do this if this background is not disabled
		if(!isDeleted) {
			if(originalBackground && !isReplaceBg) {
				thumbSprite.color = fullAlpha;
				localHomeManager.usingReplaceBg = false;
			}
			else if(isReplaceBg) {
				activeFullDashes.SetActiveRecursively(true);
				blackFade.active = false;
				localHomeManager.usingReplaceBg = true;
			}
			else {
				thumbnail.renderer.material.SetColor("_Color", fullAlphaPhotoBg);
				Debug.Log ("changed thumbnail material color to: " + thumbnail.renderer.material.color);			
				localHomeManager.usingReplaceBg = false;
			}
			
			
			// disable the collider
			thumbCollider.enabled = false;
			
			// activate the full background
			fullBackgroundScript.ActivateFullBackground();
			
			// set the selection preview thumb
			if(!isReplaceBg) {
				selectPreview.renderer.enabled = true;
			}
			else {
				selectCheckBg.renderer.enabled = true;
				activeSelectDashes.SetActiveRecursively(true);
			}
			
			// turn on fonts
			if(hasFonts) {
				// turn on thumbnail fonts
				int x;
				for(x=0; x< thumbnailFonts.Length; x++) {
					thumbnailFonts[x].FontColor = fontColorOn;
				}
				
				// turn on select fonts
				for(x=0; x< selectFonts.Length; x++){
					selectFonts[x].FontColor = fontColorOn;
				}
			}
			
			// save whether is was or wasn't the current background
			SaveIsThisCurrBackground();
		}
	}
	
	public void ResetBackgroundFlags()
	{
		thisIsTheCurrBackground = false;
	}
	
	public void SetActiveBackgrounds()
	{
		if(thisIsTheCurrBackground)
		{
			ActivateBackground();
		}
		else
		{	
			DisableBackground();
		}
	}
	
	public void PhotoBackgroundPicked()
	{
		if(!isDeleted) {
			DisableBackground();		
		}
	}
	
	public void DeactivateButton()
	{
		if(!isDeleted) {
			// disable the thumbnail's collider
			thumbCollider.enabled = false;
		}
	}
	
	public void ActivateButton()
	{
		if(!isDeleted) {
			// enable the thumbnail's collider
			thumbCollider.enabled = true;
		}
	}
	
	// these functions are so we remember whether this background was the active background.
	// we will use them as soon as we want to have a setting that restores the applet to the
	// last used background
	// use a different tag for original backgrounds VS photo-based backgrounds
	public void SaveIsThisCurrBackground() {
		// key name is: gameObjectName (or "saveID" + saveID) + "thisIsTheCurrBackground"
		string keyName;
		if(originalBackground) {
			keyName = this.gameObject.name;
		}
		else {
			// Assumes every non-original background has a PhotoBackground component; without one
			// this throws.
			PhotoBackground thisPhotoBg = this.GetComponent<PhotoBackground>();
			keyName = "saveID" + thisPhotoBg.saveID;
		}
		ES2.Save(thisIsTheCurrBackground, keyName + "thisIsTheCurrBackground");
	}
	
	public void LoadIsThisCurrBackground() {
		// key name is: gameObjectName (or "saveID" + saveID) + "thisIsTheCurrBackground"
		string keyName;
		if(originalBackground) {
			keyName = this.gameObject.name;
		}
		else {
			PhotoBackground thisPhotoBg = this.GetComponent<PhotoBackground>();
			keyName = "saveID" + thisPhotoBg.saveID;
		}
		if(ES2.Exists(keyName + "thisIsTheCurrBackground")) {
			thisIsTheCurrBackground = ES2.Load<bool>(keyName + "thisIsTheCurrBackground");
		} // else it stays with its default value false
	}	
	
	public void PressDelete() {
		// The midGuiProcess flag set here blocks other thumbs and delete buttons until the
		// confirmation screen clears it.
		if(!HomeManager.midGuiProcess && originalBackground && !isDeleted)
		{		
			HomeManager.midGuiProcess = true;
			localHomeManager.DeactivateMainButtons();
			localDeleteSure.CheckDeleteSureOriginal(this);
		}
	}
	
	
	IEnumerator WaitThenActuallyDeleteAtStart()
	{
		yield return new WaitForSeconds(1.5f);
		ActuallyDeleteThisOriginalBg();
	}
	
	
	// cleanup an original background on deletion
	public void ActuallyDeleteThisOriginalBg() {
		// turn off active status
		thisIsTheCurrBackground = false;
		// update our class variable to tell it it's deleted
		isDeleted = true;
		// remember with homemanager that this is no-longer the usingReplaceBg
		if(isReplaceBg) {
			// Clears the replace flag so HomeManager no longer treats the removed replaceBg as in
			// use.
			localHomeManager.usingReplaceBg = false;
		}
		
		// remove the thumbItem from the list		
		Debug.Log ("ACTUALLY DELETE and remove thumb: " + thisUIListButton.gameObject.name);
		// The second argument to RemoveItem is left as in this call; which flag it sets depends on
		// EZ GUI.
		localSetBackground.thumbScrollList.RemoveItem(thisUIListButton, true);
		
		// destroy the thumbnail version of the thumb
		if(isReplaceBg) {
			contentParent.SetActiveRecursively(false);
		}
		else {
			// turn off the thumb (as opposed to destroying them since we will re-use the mask)
			thumbnail.SetActiveRecursively(false);
			backgroundMask.gameObject.SetActiveRecursively(false);
		}

		// old method
		if(isReplaceBg) {
			blackFade.renderer.enabled = false;
		}
		
		// turn off select stuff
		if(isReplaceBg) {
			selectCheckBg.renderer.enabled = false;
			
			// just turn off all this potential crap!
			selectDashesIpad.SetActiveRecursively(false);
			selectDashesIphone.SetActiveRecursively(false);
			selectDashesIphone5.SetActiveRecursively(false);
			
			thumbDashesIpad.SetActiveRecursively(false);
			thumbDashesIphone.SetActiveRecursively(false);
			thumbDashesIphone5.SetActiveRecursively(false);
			
			fullDashesIpad.SetActiveRecursively(false);
			fullDashesIphone.SetActiveRecursively(false);
			fullDashesIphone5.SetActiveRecursively(false);
			
			// turn off the fonts
			for(int i=0; i<selectFonts.Length; ++i) {
				selectFonts[i].renderer.enabled = false;
			}
		}
		else {
			selectPreview.renderer.enabled = false;
		
			
			// turn off the fonts
			if(hasFonts) {
				for(int i=0; i<selectFonts.Length; ++i) {
					selectFonts[i].renderer.enabled = false;
				}
			}
		}
		
		// turn off the full background
		fullBackgroundScript.DisableFullBackGround();
	}
	
	// hack fix - ios turns everything off, so we toggle delete
	// buttons on/off with events to turn them on/off
	void TurnOffDeleteButton(bool turnOffNotOn)
	{
		// only do this if this background is not disabled
		if(!isDeleted) {
			if(turnOffNotOn)
			{
				if(originalBackground) {
					deleteButton.collider.enabled = false;
				}

				
				if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad) {
					// The "b" clips are played while delete buttons are off and the "c" clips
					// while they are on; the names must match the mask's animation clips.
					backgroundMask.Play("ipadb"); 
				}
				else if(localDeviceManager.thisDevice ==DeviceManager.deviceTypes.iphone4) {
					backgroundMask.Play("iphone4b"); 
				}
				else { // iphone5
					backgroundMask.Play("iphone5b"); 
				}
			}
			else
			{
				if(originalBackground) {
					deleteButton.collider.enabled = true;
				}

				
				if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.ipad) {
					backgroundMask.Play("ipadc"); 
				}
				else if(localDeviceManager.thisDevice ==DeviceManager.deviceTypes.iphone4) {
					backgroundMask.Play("iphone4c"); 
				}
				else { // iphone5
					backgroundMask.Play("iphone5c"); 
				}
			}
		} // ENDIF isDeleted
	}
}
