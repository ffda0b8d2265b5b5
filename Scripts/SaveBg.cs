using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SaveBg : MonoBehaviour {

	private string backgroundSaves;
	private List<int>listOfIndexesToZap;
	
	public GameObject photoBackgroundGO;
	
	private EventManager localEventManager;
	private Saver localSaver;
	

	void Start(){
		InitializeSaveBg();
	}
	
	
	public void InitializeSaveBg(){
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
		
		if(localSaver.firstTimeLaunching){	
			ZapSaveData();
						
		}else{//not first time launching		
			LoadBackgrounds();
		}//first time launching
		
		StartCoroutine(SetDeleteButtonsOnBgs());
	}//InitializeSaveBg()


	
	//Used when we want to erase all our data because we're removing a feature or doing debug stuff or wiping the data in the catch for new players
	public void ZapSaveData(){
		Debug.Log("Zapping PhotoBg Save Data");
		
		//Loop through all the posibilities and zap each photo planes save data if it exists
		for(int i = 0; i<localSaver.maxNumPhotoBgs; i++){			
			DeleteSaveKeys("saveID"+i.ToString());
			
		}//for Loop
	}//ZapSaveData()
	
	//A photo background is saved as the six keys SaveBackground writes; each one that exists is deleted
	private void DeleteSaveKeys(string thisSaveID){
		string[] keySuffixes = {"theTexture", "thumbSizeV3", "selectSizeV3", "fullSizeV3", "bgRotationV3", "thisIsTheCurrBackground"};
		for(int k = 0; k<keySuffixes.Length; k++){
			if(ES2.Exists(thisSaveID+keySuffixes[k])){
				Debug.Log("ZAPPING SAVE DATA for "+thisSaveID+keySuffixes[k]);
				ES2.Delete(thisSaveID+keySuffixes[k]);
			}//if it exists, delete it
		}
	}//DeleteSaveKeys()
	
	
	
	public void LoadBackgrounds(){
		StartCoroutine(LoadBackgrounds02());
	}//LoadBackgrounds()
	
	
		
	
	/// <summary>
	/// Walks listActiveSaveIDs, rebuilds each valid save as a PhotoBackground and drops missing,
	/// invalid or surplus entries from the list and from storage.
	/// </summary>
	IEnumerator LoadBackgrounds02(){
		// Waits before reading so other load events have finished first.
		yield return new WaitForSeconds(1.5f);//Make sure load events are finished (includes WWW loading)
		
		//Reset the list to avoid overlap
		listOfIndexesToZap = null;
		// Holds positions in listActiveSaveIDs, not save IDs, so a second run must start from an
		// empty list.
		listOfIndexesToZap = new List<int>();
		
		if(localSaver.currNumPhotoBgs != 0){
			
			int numPhotoBgsToLoad = localSaver.currNumPhotoBgs;
			int numActiveSaveIdsToAttemptToLoad = localSaver.listActiveSaveIDs.Count;
			Debug.Log("INITIAL:  PRINT OUR LISTACTIVESAVEIDS for debugging");
			for(int s = 0; s<localSaver.listActiveSaveIDs.Count; s++){
				Debug.Log("index: "+s+" content: "+localSaver.listActiveSaveIDs[s]);
				
			}//for loop
			
			int numLoadedBgs = 0;
			// Loaded backgrounds are spawned far off screen so they are not seen before
			// InitializePhotoBg places them.
			Vector3 outerSpaceV3 = new Vector3(300.0f, 300.0f, -300.0f);
			
			//make sure listActiveSaveIds is equal to currNumPhotoBgs. If not, zap those missing saves and adjust the number
			if(localSaver.listActiveSaveIDs.Count != numPhotoBgsToLoad){
				Debug.Log("ListActiveSaveIDs.Count: "+localSaver.listActiveSaveIDs.Count+" should EQUAL currNumPhotoBgs: "+numPhotoBgsToLoad+". Since they aren't equal we'll zap some SaveIds and set the numbers equal downstream");
			}//if counts don't equal
			
			
			if(numActiveSaveIdsToAttemptToLoad > 0){
			
				for(int i = 0; i<numActiveSaveIdsToAttemptToLoad; i++){
					//Don't process any more background loads if we're already at the maximum number
					if(numLoadedBgs < localSaver.maxNumPhotoBgs){
						bool okayToMakeBackground = true;
						string thisSaveID = "saveID"+localSaver.listActiveSaveIDs[i].ToString();
						
						Debug.Log("START SAVE BG VALIDITY TEST where i is "+i+" and thisSaveID is "+thisSaveID);
						// All six keys must exist, or ES2.Load below would be reading a missing
						// key.
						if(!ES2.Exists(thisSaveID+"theTexture")){
							Debug.Log("Missing Saved Texture");
							okayToMakeBackground = false;
						}
						
						if(!ES2.Exists(thisSaveID+"thumbSizeV3")){
							Debug.Log("Missing Saved thumbSizeV3");
							okayToMakeBackground = false;
						}
						
						if(!ES2.Exists(thisSaveID+"selectSizeV3")){
							Debug.Log("Missing Saved selectSizeV3");
							okayToMakeBackground = false;
						}
						
						if(!ES2.Exists(thisSaveID+"fullSizeV3")){
							Debug.Log("Missing Saved fullSizeV3");
							okayToMakeBackground = false;
						}
						
						if(!ES2.Exists(thisSaveID+"bgRotationV3")){
							Debug.Log("Missing Saved bgRotationV3");
							okayToMakeBackground = false;
						}
						
						if(!ES2.Exists(thisSaveID+"thisIsTheCurrBackground")){
							Debug.Log("Missing Saved thisIsTheCurrBackground");
							okayToMakeBackground = false;
						}//if file doesn't exist
						
						
						
						if(!okayToMakeBackground){
							Debug.Log("Photo save is corrupt or missing.  SKIPPING FILE where i is "+i);
							// Record the list position so this ID is removed from
							// listActiveSaveIDs after the loop.
							listOfIndexesToZap.Add(i);							
							DeleteSaveKeys(thisSaveID);
						}else{
														
							Debug.Log("PhotoBg Load Step #1 OKAY TO MAKE BACKGROUND for list # "+i);
							
							
							Texture theTexture = ES2.Load<Texture2D>(thisSaveID+"theTexture");
							Vector3 thumbSizeV3 = ES2.Load<Vector3>(thisSaveID+"thumbSizeV3");
							Vector3 selectSizeV3 = ES2.Load<Vector3>(thisSaveID+"selectSizeV3");
							Vector3 fullSizeV3 = ES2.Load<Vector3>(thisSaveID+"fullSizeV3");
							Vector3 bgRotationV3 = ES2.Load<Vector3>(thisSaveID+"bgRotationV3");
							bool thisIsTheCurrBackground = ES2.Load<bool>(thisSaveID+"thisIsTheCurrBackground");
							
							yield return new WaitForSeconds(1.0f);//wait for loading
							//Make sure the data is valid
							okayToMakeBackground = true;
							// Saved data can exist and still be unusable, so the loaded values are
							// checked again.
							if(theTexture == null){
								Debug.Log("texture error");
								okayToMakeBackground = false;	
							}
							
							// A negative scale would mirror the plane, so it counts as corrupt.
							if(thumbSizeV3.x < 0 || thumbSizeV3.y < 0 || thumbSizeV3.z < 0){
								Debug.Log("thumbsizeV3 error");
								okayToMakeBackground = false;	
							}
							
							if(selectSizeV3.x < 0 || selectSizeV3.y < 0 || selectSizeV3.z < 0){
								Debug.Log("selectsizeV3 error");
								okayToMakeBackground = false;	
							}
							
							if(fullSizeV3.x < 0 || fullSizeV3.y < 0 || fullSizeV3.z < 0){
								Debug.Log("fullSizeV3 error");
								okayToMakeBackground = false;	
							}
							
							
							if(okayToMakeBackground){
								GameObject photoBackgroundGORef = null;
								
								Debug.Log("PhotoBg Load Step #2 OKAY TO MAKE BACKGROUND for list # "+i);
								Debug.Log("Instantiating new PhotoBG to make into Loaded Background");
								photoBackgroundGORef = Instantiate(photoBackgroundGO, outerSpaceV3, this.transform.rotation) as GameObject;	
																				
								yield return new WaitForSeconds(1.0f);
								
								PhotoBackground photoBackgroundScript = photoBackgroundGORef.GetComponent<PhotoBackground>();
								photoBackgroundScript.saveID = localSaver.listActiveSaveIDs[i];
								
								photoBackgroundScript.photoPlaneThumb.transform.localScale = thumbSizeV3;
								photoBackgroundScript.photoPlaneSelect.transform.localScale = selectSizeV3;
								photoBackgroundScript.fullPhotoBG.transform.localScale = fullSizeV3;
								
								photoBackgroundScript.photoPlaneThumb.transform.localEulerAngles = bgRotationV3;
								photoBackgroundScript.photoPlaneSelect.transform.localEulerAngles = bgRotationV3;
								photoBackgroundScript.fullPhotoBG.transform.localEulerAngles = bgRotationV3;
								
								photoBackgroundScript.photoPlaneThumb.renderer.material.mainTexture = theTexture;
								photoBackgroundScript.photoPlaneSelect.renderer.material.mainTexture = theTexture;
								photoBackgroundScript.fullPhotoBG.renderer.material.mainTexture = theTexture; 
								
								photoBackgroundScript.thisBackground.thisIsTheCurrBackground = thisIsTheCurrBackground;
										
								photoBackgroundScript.InitializePhotoBg(false);
								
							}else{
								Debug.Log("ERROR-- loaded bg values are invalid. SKIPPING FILE where i is "+i);
								listOfIndexesToZap.Add(i);
								DeleteSaveKeys(thisSaveID);
							}
							
							
							// Counts toward the cap even when the values were invalid and the save
							// was zapped.
							numLoadedBgs++;
							Debug.Log("SUCCESSFULLY LOADED A BACKGROUND.  Total loaded bg count is "+numLoadedBgs);
							
						}						
					
					}else{//Don't process onemore background load if we're already at the maximum number
						Debug.Log("LOADED TOO MANY BACKGROUNDS.  ZAP listActiveSaveIDs index "+i);
						string thisSaveID = "saveID"+localSaver.listActiveSaveIDs[i].ToString();
						DeleteSaveKeys(thisSaveID);
						
						listOfIndexesToZap.Add(i);
						
					}//don't process any more loads
				}//for loop
				//Load Photo backgrounds from listActiveSaveIDs
				Debug.Log("DONE LOADING PhotoBgs");
				
				Debug.Log("REMOVE UNWANTED INDEXES FROM LISTACTIVESAVEIDS");
				// Removes from the back so earlier removals don't shift positions still waiting to
				// be removed; zapped positions were added in rising order, for example [1,3]
				// removes 3 then 1.
				for(int z = (listOfIndexesToZap.Count-1); z >= 0; z--){
					Debug.Log("Removing listOfIndexesToZap index "+z+" which for listActiveSaveIDs is index "+listOfIndexesToZap[z]);
					localSaver.listActiveSaveIDs.RemoveAt(listOfIndexesToZap[z]);
				}//remove all the indexes in the zap list
				
				Debug.Log("FINAL:  PRINT OUR LISTACTIVESAVEIDS for debugging");
				for(int s = 0; s<localSaver.listActiveSaveIDs.Count; s++){
					Debug.Log("index: "+s+" content: "+localSaver.listActiveSaveIDs[s]);
					
				}//for loop
				Debug.Log("Setting currNumPhotoBgs: "+localSaver.currNumPhotoBgs+" to listActiveSaveIDs.Count: "+localSaver.listActiveSaveIDs.Count);
				// currNumPhotoBgs is brought in line with the pruned list, so a mismatch found at
				// load is gone once it is saved again.
				localSaver.currNumPhotoBgs = localSaver.listActiveSaveIDs.Count;
				localSaver.SetCorrectActiveBackground();
				
				
			}else{//Load Photo backgrounds from listActiveSaveIDs
				Debug.Log("No photos to load.  listActiveSaveIDs.Count is zero or less");
			}
		}else{
			Debug.Log("NO BGS TO LOAD since localSaver.currNumPhotoBgs is null or zero");
			// With a count of zero any leftover saveID data is orphaned, so it is wiped.
			ZapSaveData();
		}
		
		yield return null;
	
	}//LoadBackgrounds02()
	
	
	
	
	//Enable Delete Buttons if there are more than 1 active backgrounds, else disable them
	IEnumerator SetDeleteButtonsOnBgs(){
		// Waits longer than the 1.5 second load delay so the counts read here reflect the loaded
		// backgrounds.
		yield return new WaitForSeconds(5.0f);//wait for loading
		
		Debug.Log("**********NUM ORIGINAL BGS: "+localSaver.numActiveOriginalBackgrounds +" NUM PHOTOBGS: "+localSaver.currNumPhotoBgs+" *************");
		
		if(localSaver.numActiveOriginalBackgrounds + localSaver.currNumPhotoBgs > 1){
			localEventManager.FireTurnOffDeleteButtonsEvt(false);	
		}else{//If there's 1 or less bgs
			localEventManager.FireTurnOffDeleteButtonsEvt(true);	
		}
	}//SetDeleteButtonsOnBgs()
	
	
	/// <summary>
	/// Writes the same six keys that LoadBackgrounds02 requires; a save missing any of them is
	/// zapped at next launch.
	/// </summary>
	public void SaveBackground(GameObject photoBgObject, Texture2D texture2D){
		Debug.Log("About to Save PhotoBg");
		PhotoBackground photoBackgroundRef = photoBgObject.GetComponent<PhotoBackground>();
		string thisSaveID = "saveID"+photoBackgroundRef.saveID.ToString();
				
		ES2.Save(texture2D, thisSaveID+"theTexture");
		
		ES2.Save(photoBackgroundRef.photoPlaneThumb.transform.localScale, thisSaveID+"thumbSizeV3");
		ES2.Save(photoBackgroundRef.photoPlaneSelect.transform.localScale, thisSaveID+"selectSizeV3");
		ES2.Save(photoBackgroundRef.fullPhotoBG.transform.localScale, thisSaveID+"fullSizeV3");
		// Only the thumb's rotation is stored, and loading applies it to all three planes, so the
		// planes must be rotated together.
		ES2.Save(photoBackgroundRef.photoPlaneThumb.transform.localEulerAngles, thisSaveID+"bgRotationV3");
		
		ES2.Save(photoBackgroundRef.thisBackground.thisIsTheCurrBackground, thisSaveID+"thisIsTheCurrBackground");
		
		Debug.Log("PhotoBackground SAVED");
	}//SaveBackground()
	
	/// <summary>
	/// Updates only the rotation key, leaving the texture and sizes already saved under this ID.
	/// </summary>
	public void SaveRotation(PhotoBackground photoBackground){
		string thisSaveID = "saveID"+photoBackground.saveID.ToString();
		ES2.Save(photoBackground.photoPlaneThumb.transform.localEulerAngles, thisSaveID+"bgRotationV3");
	}//SaveRotation()
	
	
	//Called by PhotoBackground when delete is clicked.
	public void DeleteSavedBackground(GameObject photoBgObject){
		PhotoBackground photoBackgroundRef = photoBgObject.GetComponent<PhotoBackground>();
		int saveID = photoBackgroundRef.saveID;
		
		//Remove this ID from the listActiveSaveIDs
		localSaver.listActiveSaveIDs.Remove(saveID);
		
		string thisSaveID = "saveID"+photoBackgroundRef.saveID.ToString();
		
		//if file doesn't exist or it is already deleted show error and skip.
		if(!ES2.Exists(thisSaveID+"thumbSizeV3")){			
			Debug.Log("ERROR!  Save data not found for deleting!");		
			
		}else{//if file doesn't exist or it is already deleted show error and skip.
			DeleteSaveKeys(thisSaveID);
		}//if file does exist
		
	}//DeleteSavedBackground()

}//SaveBg
