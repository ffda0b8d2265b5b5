using UnityEngine;
using System.Collections;

//This scrolllist button handles taps that shouldn't actually be taps because the user is trying to scroll the menu and thus is detected as a press and release.  Normally a press and release is what would make EZ Gui register a tapped button.  So instead we use the pointer position and start press time to determine the difference.  If the time is too long the "tap" is disqualified.
//We also disqualify the button by default when it scroll list is first touched down (so the first thing a user does is start to scroll the list, they can't also "tap" a button)
//We also set a minimum time from each tap of a button so users don't accidentally double tap and switch too quickly

public class MyScrollListButton : MonoBehaviour {
	
	/// <summary>
	/// A button in the scroll list that only counts as a tap if the press lasts at most
	/// maxTimeForTap and moves at most maxDistForTap.
	/// </summary>
	private IAPManager localIAPManager = null;
	
	private float maxTimeForTap = 0.5f;//If Time.time is > than maxTimeForTap + StartTime, the button won't fire even when tapped
	
	private float maxDistForTap = 25f;//pixels
	
	private SpiderSwitcher localSpiderSwitcher = null;
	
	private LoaderScript01 localLoaderScript = null;
	
	public SpiderSpecies thisSpiderSpeciesScript = null;
	public bool thisIsInfoButton = false;

	public bool thisIsRestoreButton = false;

	
	private AudioSource longButtonAudioSource = null;
	
	public UIScrollList theScrollList = null;
	public SpiderSwitcher spiderSwitcher = null;
	private UIButton thisUIButton = null;
	
	private Vector3 currPtrPos;
	private Vector3 startPtrPos;
	private float startTouchTime;
	private bool buttonBeingPressed = false;
	private bool tapDisqualified = false;
	private bool justTappedButton = false;

	void Start () {
		thisUIButton = GetComponent(typeof(UIButton)) as UIButton;
		thisUIButton.AddInputDelegate(OnInput);
		

		longButtonAudioSource = GameObject.Find("clicksound_longbutton").GetComponent("AudioSource") as AudioSource;
		localSpiderSwitcher = GameObject.Find("SPIDERSWITCHER").GetComponent(typeof(SpiderSwitcher)) as SpiderSwitcher;
		localIAPManager = GameObject.Find("IAPManager").GetComponent(typeof(IAPManager)) as IAPManager;
		
		localLoaderScript = GameObject.Find("LoaderScript01").GetComponent(typeof(LoaderScript01)) as LoaderScript01;
		
	}

	//Here we keep track of where a touch and drag of the scroll list happens on this button so we can know if it is an actual "tap" or not.
	public void OnInput (ref POINTER_INFO ptr)
	{
		//Just pass the OnInput to the wrapper scroll list so that we can also drag our scroll list when our finger is on a button
		theScrollList.OnInput(ptr);

		if(buttonBeingPressed == false){
			
			if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){
				
				buttonBeingPressed = true;
				startTouchTime = Time.time;
				tapDisqualified = false;//The first time we touch the button, we set it to not disqualified so if the user taps fast and doesn't move their finger, it will still count as a button tap.
				
				startPtrPos = ptr.devicePos;
			}
		}else{
			
			currPtrPos = ptr.devicePos;
			// Measured in device pixels from the press position; more than 25 means the user was
			// dragging the list.
			if(Vector3.Distance(currPtrPos, startPtrPos) > maxDistForTap){//If we move the ptr too far from the starting position, it can't possibly be a tap and should actual bedisqualified since obviously a user was trying to drag the menu, not tap a button.
				tapDisqualified = true;
			}
			
			if(Time.time - startTouchTime > maxTimeForTap){
				tapDisqualified = true;
			}
			
			//@note that EVERY time we press down on ANY button (not just this one) we set the startTouchTime = to that particular Time.time.  This is because we can switch fingers and the time reference for each press needs to be localized at the time it is pressed.
			if(
				ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE ||
				ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF ||
				ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF ||
				ptr.evt == POINTER_INFO.INPUT_EVENT.TAP
			){
				
				if(!tapDisqualified){
					FireFunctionWeTapped();
				}
				
				// Cleared on any release, move off or tap, so the next press starts a fresh
				// measurement.
				buttonBeingPressed = false;
			}
		}//if button being pressed
	}//on input

	private void FireFunctionWeTapped(){
		// Locks all taps on this button for one second after a fire so a double tap can't switch
		// spiders twice.
		if(!justTappedButton){
			justTappedButton = true;
			
			longButtonAudioSource.Play();
			
			if(!thisIsInfoButton && !thisIsRestoreButton){
			
				if(thisSpiderSpeciesScript.unlocked){
					localSpiderSwitcher.SwitchMainSpider(thisSpiderSpeciesScript.thisSpeciesEnum);
					
				}else{//This bit of code is called if we touch a Spider button. 
					
					// In the premium build a locked spider is unlocked here instead of going to
					// purchase.
					if(!localLoaderScript.thisIsLiteVersion){//Premium versions should never have to use this code.  This would only happen if we accidentally failed to set unlock state to true.  Lets assume there might be a glitch with the saved values and unlock this one here if that happens
						
						Debug.Log("ERROR!  WE ARE THE PREMIUM VERSION SO NOTHING SHOULD BE LOCKED.  UNLOCKING NOW");
						
						//@there is a slight chance that the premium can get to here because INITIALIZE saver sets all unlock to false, and then in "SAVER INITIALIZE - we add a little bonus script that will unlock all the spiders (this saves us a tiny bit of loading time)
						//CAREFULL THAT WE DON'T HIT THIS BY ACCIDENT
						thisSpiderSpeciesScript.UnlockSpecies();
						
					}else{
						localIAPManager.BuySpider(thisSpiderSpeciesScript.thisSpeciesIndex);
					}
					
				}
			}else{
				
				if(thisIsInfoButton){
					thisSpiderSpeciesScript.MakeInfoActive();
				}else{
					
					Debug.Log("RESTORE PURCHASES");
					
					localIAPManager.RestorePurchases();
					
				}
			}
			
			
			StartCoroutine(WaitThenAllowButtonPress());
			
		}
	}
	
	IEnumerator WaitThenAllowButtonPress(){
		yield return new WaitForSeconds(1f);
		
		justTappedButton = false;
	}
}
