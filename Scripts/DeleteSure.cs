using UnityEngine;
using System.Collections;

/// <summary>
/// Confirmation overlay for deleting a photo background or a built-in background, plus the "too
/// many backgrounds" notice. Only one target is held at a time; deletingOriginalBgNotPhotoBg says
/// which field is live.
/// </summary>
public class DeleteSure : MonoBehaviour {
	
	/// <summary>
	/// Guards ActuallyDelete against a second press while a delete is running. The CheckDeleteSure
	/// methods reset it to false when a new prompt opens.
	/// </summary>
	private bool currentlyDeleting;
	
	private bool deletingOriginalBgNotPhotoBg;
	
	public GameObject fontDeleteThisBackground;
	public GameObject fontTooMayBgs;
	
	public GameObject fontYes;
	public GameObject fontNo;
	public GameObject fontOk;
	public GameObject buttonOk;
	
	public GameObject buttonYes;
	public GameObject buttonNo;
	
	private Background screenShotBackground;
	private tk2dSprite blackBGSprite;
	
	private Background deleteThisOriginalBg; 
	private PhotoBackground deleteThisPhotoBackground;
	
	private Tk2DHelper localTk2DHelper;
	private Saver localSaver;
	private HomeManager localHomeManager;
	private EventManager localEventManager;
	private SaveBg localSaveBg;
	private DeviceManager localDeviceManager;
	
	/// <summary>
	/// Position given to the select preview while the prompt is up. It is set once in Initialize
	/// from the device class, so DeviceManager must have set thisDevice before this Start runs.
	/// </summary>
	private Vector3 newSelectPosV3;
	
	/// <summary>
	/// Saved preview position and scale, restored on cancel. Each new prompt overwrites them, so
	/// only the most recent target can be restored.
	/// </summary>
	private Vector3 origSelectPosV3;
	private Vector3 newSelectScaleV3;
	private Vector3 origSelectScaleV3;
	
	// Use this for initialization
	void Start () {
		Initialize();
	}
	
	/// <summary>
	/// Looks up scene objects by name, so every named object must exist when Start runs or the
	/// GetComponent calls fail. All prompt text and buttons start hidden, with colliders off, so
	/// nothing can be pressed before a prompt opens.
	/// </summary>
	void Initialize(){
		localTk2DHelper = GameObject.Find("HomeManager").GetComponent<Tk2DHelper>();
		screenShotBackground = GameObject.Find("BACKGROUND01").GetComponent<Background>();
		blackBGSprite = gameObject.GetComponent<tk2dSprite>();
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localHomeManager = GameObject.Find("HomeManager").GetComponent<HomeManager>();
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
		localSaveBg = GameObject.Find("SAVEBG").GetComponent<SaveBg>();
		localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
		
		fontDeleteThisBackground.renderer.enabled = false;
		fontTooMayBgs.renderer.enabled = false;
		buttonYes.collider.enabled = false;
		buttonYes.renderer.enabled = false;
		buttonNo.collider.enabled = false;
		buttonNo.renderer.enabled = false;
		
		buttonOk.renderer.enabled = false;
		buttonOk.collider.enabled = false;
		fontYes.renderer.enabled = false;
		fontNo.renderer.enabled = false;
		fontOk.renderer.enabled = false;
		blackBGSprite.gameObject.renderer.enabled = false;		
		//DEVICE SPECIFIC CODE
		if(localDeviceManager.thisDevice == DeviceManager.deviceTypes.iphone5){
			newSelectPosV3 = new Vector3(1.4f, 1.045915f, -9.290567f);
		}else{
			newSelectPosV3 = new Vector3(1.42856f, 1.045915f, -9.290567f);
		}
		
	}
	
	/// <summary>
	/// Opens the prompt for a photo background. Background buttons are deactivated first so no
	/// other selection can change the target while the prompt is open.
	/// </summary>
	public void CheckDeleteSure(PhotoBackground photoBG){
		deletingOriginalBgNotPhotoBg = false;
		localEventManager.FireDeactivateBgButtons();
		deleteThisPhotoBackground = photoBG;
		blackBGSprite.gameObject.renderer.enabled = true;
		
		//this works because there's a collider on the blackbgsprite
		localTk2DHelper.fadeTk2DSprite(blackBGSprite,.5f, true, 0f, 1f, 0f);
		currentlyDeleting = false;
		StartCoroutine(WaitThenOnFontsButtons());
		
		
	}
	
	/// <summary>
	/// The one second delay lets the dim fade in before the text and buttons show. This reads
	/// deleteThisPhotoBackground after the wait, so the target must not change during that second.
	/// </summary>
	IEnumerator WaitThenOnFontsButtons(){
		yield return new WaitForSeconds(1f);
		fontDeleteThisBackground.renderer.enabled = true;
		fontYes.renderer.enabled = true;
		fontNo.renderer.enabled = true;
		buttonYes.collider.enabled = true;
		buttonYes.renderer.enabled = true;
		buttonNo.collider.enabled = true;
		buttonNo.renderer.enabled = true;
		
		origSelectScaleV3 = deleteThisPhotoBackground.thisBackground.selectPreview.transform.localScale;
		origSelectPosV3   = deleteThisPhotoBackground.thisBackground.selectPreview.transform.localPosition;
		
		// Halves the preview. For example, a scale of (2, 2, 1) becomes (1, 1, 0.5).
		float selectScaleFactor = 0.5f;
		newSelectScaleV3 = new Vector3(origSelectScaleV3.x * selectScaleFactor, origSelectScaleV3.y * selectScaleFactor, origSelectScaleV3.z * selectScaleFactor);
		
		deleteThisPhotoBackground.thisBackground.selectPreview.transform.localScale = newSelectScaleV3;
		deleteThisPhotoBackground.thisBackground.selectPreview.transform.localPosition = newSelectPosV3;
		deleteThisPhotoBackground.thisBackground.selectPreview.renderer.enabled =true;
	}
	
	/// <summary>
	/// Undoes exactly what the matching WaitThen coroutine turned on, for whichever kind of target
	/// is live. Clears midGuiProcess so the rest of the home screen accepts input again.
	/// </summary>
	public void CancelDelete(){
		Debug.Log("CANCEL DELETE");
		fontDeleteThisBackground.renderer.enabled = false;
		buttonYes.collider.enabled = false;
		buttonYes.renderer.enabled = false;
		buttonNo.collider.enabled = false;
		buttonNo.renderer.enabled = false;
		fontYes.renderer.enabled = false;
		fontNo.renderer.enabled = false;
		
		if(!deletingOriginalBgNotPhotoBg){
			//*PHOTO BG
			deleteThisPhotoBackground.thisBackground.selectPreview.transform.localPosition = origSelectPosV3;
			deleteThisPhotoBackground.thisBackground.selectPreview.transform.localScale = origSelectScaleV3;
			//turn the select preview off once we're done if this Item is not the current background
			if(!deleteThisPhotoBackground.thisBackground.thisIsTheCurrBackground){
				deleteThisPhotoBackground.thisBackground.selectPreview.renderer.enabled =false;
			}
		}else{
			//*ORIGINAL BG, PHOTO8, SQUARE
			deleteThisOriginalBg.selectPreview.transform.localPosition = origSelectPosV3;
			deleteThisOriginalBg.selectPreview.transform.localScale = origSelectScaleV3;
			if(!deleteThisOriginalBg.thisIsTheCurrBackground){
				if(deleteThisOriginalBg.isReplaceBg){
					deleteThisOriginalBg.selectCheckBg.renderer.enabled = false;
					deleteThisOriginalBg.activeSelectDashes.SetActiveRecursively(false);
					
				}else{
					deleteThisOriginalBg.selectPreview.renderer.enabled =false;
				}
				deleteThisOriginalBg.DisableFonts();
			}
		}
		
		
		localTk2DHelper.fadeTk2DSprite(blackBGSprite,1f, false, 0f, 1f, 0f);		
		
		localEventManager.FireActivateBgButtons();
		currentlyDeleting = false;
		localHomeManager.ActivateMainButtons();
		HomeManager.midGuiProcess = false;
	}
	
	/// <summary>
	/// Performs the delete for the live target, then hides the prompt. The main buttons and
	/// midGuiProcess are restored even when a delete is skipped as a duplicate.
	/// </summary>
	public void ActuallyDelete(){
		Debug.Log ("Running Actually Delete");
		
		//sometimes we click back multiple times before the delete happens, so bounce if we're already deleting
		if(!currentlyDeleting){ 
			currentlyDeleting = true;
			if(!deletingOriginalBgNotPhotoBg){
				//*DELETE PHOTO BG
				Debug.Log ("Delete Photo Bg");
				if(deleteThisPhotoBackground != null){
					deleteThisPhotoBackground.DeleteViaButton();
				}else{
					Debug.Log ("ERROR!  The photobg we're trying to delete is null!");
				}
			}else{
				//DELETE ORIGINAL BG, SQUARE, OR PHOTO8
				//try to delete original bg
				Debug.Log ("Actually delete original bg");
				if(deleteThisOriginalBg != null){
					Debug.Log ("deleteThisOriginalBG is NOT NULL");
					// The count is lowered before the picker runs, so the fallback branch below
					// sees only the backgrounds that remain.
					localSaver.numActiveOriginalBackgrounds--;
					
					//*CHECK IF THIS IS THE CURRENT BG-- IF SO, CHOOSE A NEW BG TO BE CURRENT				
					//THIS NEXT CHUNK OF CODE FIGURES OUT WHICH BACKGROUND BECOMES THE CURRENT BACKGROUND
					if(deleteThisOriginalBg.thisIsTheCurrBackground){
						Debug.Log ("deleteThisOriginalBg IS THE CURRENT BG.  Find a different current bg");
						// Only objects tagged "background" that carry a Background component can
						// become the new current background.
						GameObject[] backgroundObjects = GameObject.FindGameObjectsWithTag("background");
						Background[] backgroundArray = new Background[backgroundObjects.Length];
						for(int i = 0; i < backgroundArray.Length; i ++){
							backgroundArray[i] = backgroundObjects[i].GetComponent<Background>();
						}
						//this tells us if we've found and activated a new current bg
						bool activeFound = false;
						
						//PHOTO BG PRIORITY
						if(localSaver.currNumPhotoBgs > 0){
							Debug.Log ("THERE IS at least one photobg to make active");
							for(int i = 0; i < backgroundArray.Length; i ++){
								if(!backgroundArray[i].originalBackground && !backgroundArray[i].isDeleted && !backgroundArray[i].thisIsTheCurrBackground){
									Debug.Log ("made it to #1");
									if(backgroundArray[i].gameObject != this){
										Debug.Log ("made it to #2");
										//HERE IS WHERE THE NEW BG GETS MADE ACTIVE
											backgroundArray[i].MakeActive();
											activeFound = true;
											break;
									}
								}
								// This log runs on every loop pass that does not break, not only
								// when the search fails.
								Debug.Log ("ERROR-- should be one photobg that could be made active-- but we couldn't find it!");
							}
						}else if(localSaver.numActiveOriginalBackgrounds > 0){
							//IF THERES NO PHOTOBGS, USE ANY ORIGINAL BG THAT ISN'T DELETED
							Debug.Log ("NO MORE photobgs to make active-- make an original bg active");
							for(int i = 0; i < backgroundArray.Length; i ++){
								//if the background is not deleted nad is an original background and it's not equal to this one
								//then make the original active 
								if(!backgroundArray[i].isDeleted && backgroundArray[i].originalBackground && backgroundArray[i] != deleteThisOriginalBg){
										backgroundArray[i].MakeActive();
										activeFound = true;
										break;
								}
							}
						}else{
							Debug.Log("ERROR!  NO OTHER BACKGROUNDS FOUND TO SET TO CURRENT BG!");
						
						}	
					}else{
						Debug.Log ("NOT the curr background.  fine to just delete and proceed without finding a new current bg");
					}
					// The isDeleted flag and the saved active array are set before the object
					// deletes itself, so Save below writes the new state.
					deleteThisOriginalBg.isDeleted = true;
					localSaver.arrayOriginalBackgroundsActive[deleteThisOriginalBg.originalBgIndex] = false;
					deleteThisOriginalBg.ActuallyDeleteThisOriginalBg();
					
					//after it's deleted, see if there's only one left, and we should turn off the nav arrows
					Debug.Log ("IS THERE ONLY ONE PHOTO LEFT?");
					//there are no photos left
					if(localSaver.currNumPhotoBgs <= 0 && localSaver.numActiveOriginalBackgrounds <= 1){
						localEventManager.FireTurnOffDeleteButtonsEvt(true);
					}else if(localSaver.currNumPhotoBgs <= 1 && localSaver.numActiveOriginalBackgrounds <= 0){
						//there are no original bgs left and 1 photobg left
						localEventManager.FireTurnOffDeleteButtonsEvt(true);
					}
					localSaver.Save ();
					
				}else{
					Debug.Log ("ERROR!  The originalBG we're trying to delete is null!");
				}
			}
				
				
			
			
			//*DISABLE FONTS AND SELECT PREVIEW
			fontDeleteThisBackground.renderer.enabled = false;
			buttonYes.collider.enabled = false;
			buttonYes.renderer.enabled = false;
			buttonNo.collider.enabled = false;
			buttonNo.renderer.enabled = false;
			fontYes.renderer.enabled = false;
			fontNo.renderer.enabled = false;
			
			localTk2DHelper.fadeTk2DSprite(blackBGSprite,1f, false, 0f, 1f, 0f);			
			
			localEventManager.FireActivateBgButtons();
			currentlyDeleting = false;			
			
				
		}else{
			Debug.Log ("skip delete because we're already currently deleting");
		}
		
		
		localHomeManager.ActivateMainButtons();
		HomeManager.midGuiProcess = false;
	}
	
	 
	
	/// <summary>
	/// Shows the "too many backgrounds" notice over the same dim sprite. Only PressOk dismisses it.
	/// </summary>
	public void TooManyBackgrounds(){
		localEventManager.FireDeactivateBgButtons();	
		blackBGSprite.gameObject.renderer.enabled = true;
		
		//this works because there's a collider on the blackbgsprite
		localTk2DHelper.fadeTk2DSprite(blackBGSprite,.5f, true, 0f, 1f, 0f);
		
		StartCoroutine(WaitThenOnTooManyBgsButtons());
		
	}
	
	IEnumerator WaitThenOnTooManyBgsButtons(){
		yield return new WaitForSeconds(.5f);
		fontTooMayBgs.renderer.enabled = true;
		fontOk.renderer.enabled = true;
		buttonOk.renderer.enabled = true;
		buttonOk.collider.enabled = true;
	}
	
	public void PressOk(){
		Debug.Log ("DELETE SURE PRESSED OK");
		localTk2DHelper.fadeTk2DSprite(blackBGSprite,1f, false, 0f, 1f, 0f);			
		
		fontTooMayBgs.renderer.enabled = false;
		fontOk.renderer.enabled = false;
		buttonOk.renderer.enabled = false;
		buttonOk.collider.enabled = false;
		
		localEventManager.FireActivateBgButtons();
		localHomeManager.ActivateMainButtons();
		HomeManager.midGuiProcess = false;
	}
	
	/// <summary>
	/// Opens the prompt for a built-in background. It shares the reset and the hiding steps with
	/// CheckDeleteSure but uses deleteThisOriginalBg.
	/// </summary>
	public void CheckDeleteSureOriginal(Background originalBg){
		deletingOriginalBgNotPhotoBg = true;
		localEventManager.FireDeactivateBgButtons();
		deleteThisOriginalBg = originalBg;
		blackBGSprite.gameObject.renderer.enabled = true;
		
		//this works because there's a collider on the blackbgsprite
		localTk2DHelper.fadeTk2DSprite(blackBGSprite,.5f, true, 0f, 1f, 0f);
		currentlyDeleting = false;
		StartCoroutine(WaitThenOnFontsButtonsOriginal());
	}
	
	IEnumerator WaitThenOnFontsButtonsOriginal(){
		yield return new WaitForSeconds(1f);
		
		fontDeleteThisBackground.renderer.enabled = true;
		fontYes.renderer.enabled = true;
		fontNo.renderer.enabled = true;
		buttonYes.collider.enabled = true;
		buttonYes.renderer.enabled = true;
		buttonNo.collider.enabled = true;
		buttonNo.renderer.enabled = true;
		
		//if this bg is a replace bg, there's a slightly different thing we have to do regarding the actual bg
		if(deleteThisOriginalBg.isReplaceBg){
			origSelectScaleV3 = deleteThisOriginalBg.selectPreview.transform.localScale;
			origSelectPosV3   = deleteThisOriginalBg.selectPreview.transform.localPosition;
			
			//so that the text on the bg itself tells you which bg is being deleted
			float selectScaleFactor = 0.5f;
			newSelectScaleV3 = new Vector3(origSelectScaleV3.x * selectScaleFactor, origSelectScaleV3.y * selectScaleFactor, origSelectScaleV3.z * selectScaleFactor);
			
			deleteThisOriginalBg.selectPreview.transform.localScale = newSelectScaleV3;
			deleteThisOriginalBg.selectPreview.transform.localPosition = newSelectPosV3;
			deleteThisOriginalBg.selectCheckBg.renderer.enabled =true;
			deleteThisOriginalBg.activeSelectDashes.SetActiveRecursively(true);
			
			//this makes the font brown next to it
			deleteThisOriginalBg.SetFontsOnColor ();
		}else{
			origSelectScaleV3 = deleteThisOriginalBg.selectPreview.transform.localScale;
			origSelectPosV3   = deleteThisOriginalBg.selectPreview.transform.localPosition;
			
			float selectScaleFactor = 0.5f;
			newSelectScaleV3 = new Vector3(origSelectScaleV3.x * selectScaleFactor, origSelectScaleV3.y * selectScaleFactor, origSelectScaleV3.z * selectScaleFactor);
			
			deleteThisOriginalBg.selectPreview.transform.localScale = newSelectScaleV3;
			deleteThisOriginalBg.selectPreview.transform.localPosition = newSelectPosV3;
			deleteThisOriginalBg.selectPreview.renderer.enabled =true;
		}
	}
	
	
}
