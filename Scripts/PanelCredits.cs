/*
 * Runs the credits panel: on start it picks the lite or premium list items based on
 * LoaderScript01's version flag, sums their heights, and keeps the scroll list's collider off
 * until the panel is activated. Activation enlarges the indicator dot and, after a delay, scrolls
 * the list toward its end in small timed steps. Any press or tap halts that scroll. Deactivation
 * shrinks the dot and, a second later, resets the list to the top if the panel is still inactive.
 * The click handlers open store, site or mail links.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PanelCredits : MonoBehaviour, IPanelInterface {

	public UIScrollList thisScrollList;
	
	private UIListItem[] allListItemsArray;
	
	public UIListItem[] allListItemsArrayPremium;

	public UIListItem[] allListItemsArrayLite;

	public GameObject tryPremiumFontGO;
	
	public GameObject tryPremiumButtonGO;
	
	private LoaderScript01 localLoaderScript;
	
	public GameObject premiumAppFont;
	public GameObject liteAppFont;
	
	[NonSerialized]
	public int thisPanelNum = 5;
	
	[NonSerialized]
	public bool isHomeScreenMode = true;
	
	public tk2dSprite dotSprite;
	private Vector3 dotSmallPos;
	private Vector3 dotLargePos;
	private Vector3 dotSmallSize;
	private Vector3 dotLargeSize;
	
	private Color dotOffColor;
	private Color dotOnColor;
	
	/// <summary>
	/// Checked at the start of each scroll step, so clearing it ends the loop at the next step and
	/// lets StartAutoScroll begin a new one.
	/// </summary>
	private bool isAutoScrolling = false;
	private float heightOfAllListItems;
	private float timeOfWholeMove;
	private float totalNumOfMoves;
	/// <summary>
	/// Fraction of the list's 0-to-1 scroll range added per step; StartAutoScroll sets it from the
	/// summed item heights.
	/// </summary>
	private float incrementToMove;
	
	//adjust this
	private float updateAutoScrollInterval = 0.025f;
	private float delayBeforeAutoScroll = 1.5f;
	
	private float speedOfScroll = 0.1f;
	
	
	
	private float yAdjustForLargePos = 0.013f;
	private float xAdjustForLargePos = 0.008f;
	
	[NonSerialized]
	public bool firstTimeInitialized = false;

	[NonSerialized]
	public bool panelIsActive = false;
	
	public void Start () {
		InitializePanel();
	}
	
	public void InitializePanel(){//@at the start of the game, we need to manually reset all the other menus.  This is the most reliable way to do this
		
		localLoaderScript = GameObject.Find("LoaderScript01").GetComponent<LoaderScript01>();
		
		//local scale
		dotSmallPos = this.dotSprite.gameObject.transform.localPosition;
		
		// The active dot is drawn 0.008 left and 0.013 down from its resting spot, at the larger
		// 0.1 scale.
		dotLargePos = new Vector3( dotSmallPos.x - xAdjustForLargePos, dotSmallPos.y - yAdjustForLargePos, dotSmallPos.z);
		
		dotSmallSize = new Vector3(0.06f, 0.06f, 0.06f);
		dotLargeSize = new Vector3(0.1f, 0.1f, 0.1f);
		
		dotOnColor = new Color (1f, 1f, 1f, 1f);//@All new so don't need originalFontColor; 
		dotOffColor = new Color (1f, 1f, 1f, 0.5f);
		
		dotSprite.color = dotOffColor;
		
		// Kept off until ActivatePanel, so the list takes no input while the panel is dismissed.
		thisScrollList.collider.enabled = false;
		
		if(localLoaderScript.thisIsLiteVersion){
			allListItemsArray = allListItemsArrayLite;
			UnityEngine.Object.Destroy(premiumAppFont);
		}else{
			allListItemsArray = allListItemsArrayPremium;
			UnityEngine.Object.Destroy(liteAppFont);
			// Premium builds also drop list entries at index 1 later on, once the rest of the
			// scene has had time to start.
			StartCoroutine(WaitThenZapScrollListItems());//Have to wait a few frames to let the spider switcher, and !everything else! initialize.
		}
		
		
		thisScrollList.AddInputDelegate(OnInput);
		
		GrabHeightAllListItems();

	}
	
	IEnumerator WaitThenZapScrollListItems(){
		yield return new WaitForSeconds(3f);
		
		Debug.Log("REMOVING NON PREMIUM STUFF FROM CREDIT SCROLLLIST");
		thisScrollList.RemoveItem(1,true);
		yield return new WaitForSeconds(1f);
		thisScrollList.RemoveItem(1,true);
	}
	
	/// <summary>
	/// Sums item heights up to the first null entry and ignores anything after it; e.g. heights 2,
	/// 3, null, 4 give 5. A null array leaves the total at 0.
	/// </summary>
	public void GrabHeightAllListItems(){
		float heightTemp = 0f;
		if(allListItemsArray != null){
			for(int i = 0; i < allListItemsArray.Length; i++){
				if(allListItemsArray[i] == null){
					break;
				}else{
					heightTemp += allListItemsArray[i].height;	
				}
				
			}
		}else{
			Debug.Log("ERROR-- allListItemsArray is null");
		}
		
		
		heightOfAllListItems = heightTemp;
	}


	 	
	//Any press or tap on the scroll list stops the auto scroll.
	public void OnInput (ref POINTER_INFO ptr)
	{
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP){
			StopAutoScroll();
		}
	}
	
    public void ActivatePanel() {
    	
		dotSprite.gameObject.transform.localPosition = dotLargePos;
		dotSprite.scale = dotLargeSize;
		dotSprite.color = dotOnColor;
    
        Debug.Log( "BRING IN: Credits" );	
        panelIsActive = true;
        thisScrollList.collider.enabled = true;
        
        // The delayed start lets the panel settle before scrolling begins.
        StartCoroutine(WaitThenAutoScroll());
        
    }
    
    IEnumerator WaitThenAutoScroll(){
    	
    	yield return new WaitForSeconds(delayBeforeAutoScroll);
    	
    	// Drops the auto-scroll if the panel was dismissed during the 1.5-second delay.
    	if(panelIsActive){
			StartAutoScroll();	
		}
    }

    public void DeactivatePanel() {
    	
    	Debug.Log( "DISMISS: Credits" );
		panelIsActive = false;
        dotSprite.gameObject.transform.localPosition = dotSmallPos;
		dotSprite.scale = dotSmallSize;
		dotSprite.color = dotOffColor;
		thisScrollList.collider.enabled = false;
		
		StartCoroutine(WaitThenResetPanel());
    }
    
	IEnumerator WaitThenResetPanel(){
    	
    	yield return new WaitForSeconds(1);	
    	
    	// Skipped if the panel came back within the second, so a quick return keeps the current
    	// scroll position; otherwise scrolling stops and the list goes back to the top.
    	if(!panelIsActive){
    		isAutoScrolling = false;
    		thisScrollList.ScrollPosition = 0;
    	}
    }
    
    public void GoPlayLevelMode(){
    }
    
    public void GoHomeScreenMode(){
    }
    
    private void StartAutoScroll(){
    	// The flag stops a second loop from running alongside one already scrolling.
    	if(!isAutoScrolling){
    		isAutoScrolling = true;
    		Debug.Log("height of all list items is "+heightOfAllListItems);
    		Debug.Log("speed of Scroll is "+speedOfScroll);
    		timeOfWholeMove = MathHelpers.ReturnTime(heightOfAllListItems, speedOfScroll);
    		Debug.Log("timeOfWholeMove is "+timeOfWholeMove);
    		// Step count is the whole move time divided by the 0.025-second interval, and each
    		// step moves the reciprocal; e.g. a 10-second move gives 400 steps of 0.0025 each.
    		totalNumOfMoves = timeOfWholeMove/updateAutoScrollInterval;
    		Debug.Log("total num moves is "+totalNumOfMoves);
    		incrementToMove = 1f/totalNumOfMoves;
    		Debug.Log("increment of a move is "+incrementToMove);
    		StartCoroutine(AutoScrollLoop());
    	}
    }
    
    
    IEnumerator AutoScrollLoop(){
    	if(isAutoScrolling){
	    	// Each step runs in its own coroutine, started by the previous one. The chain ends
	    	// once the position reaches 1 or the flag is cleared.
	    	float currPos = thisScrollList.ScrollPosition;
	    	float nextPos = currPos + incrementToMove;
	    	
	    	thisScrollList.ScrollPosition = nextPos;
	    	
	    	yield return new WaitForSeconds(updateAutoScrollInterval);
	    	
			if(nextPos < 1f){
	    		StartCoroutine(AutoScrollLoop());
	    	}
		}else{
			yield return null;
		}
    }
    
    private void StopAutoScroll(){
    	isAutoScrolling = false;
    }
    
   #region Button Click Events

   public void ClickLeaveReview(){
   		Debug.Log("CLICK leave review button");
		// The store page opened depends on the version flag read from LoaderScript01.
		if(!localLoaderScript.thisIsLiteVersion){
   			Application.OpenURL("http://itunes.com/apps/spiderprank");
		}else{
   			Application.OpenURL("http://itunes.com/apps/spiderpranklite");
   		}
   }
   
   public void ClickVisitSite(){
   		Debug.Log("CLICK visit site button");
   		Application.OpenURL("http://studio.example/blog/spider-prank-feedback/");
   }
   
   public void ClickVisitPremium(){
   		Debug.Log("CLICK visit premium");
   		Application.OpenURL("http://itunes.com/apps/spiderprank");
   }
   
   public void ClickEmail(){
   		Debug.Log("CLICK email Morgan");
   		
   	// The mail composer opens only when the device reports that mail is available; otherwise the
   	// click does nothing.
   	if( EtceteraBinding.isEmailAvailable() )
		EtceteraBinding.showMailComposer( "feedback@studio.example", "Spider Prank feedback!", " ", false );
   
   }
   
   

    #endregion
}
