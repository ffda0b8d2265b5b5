using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Background picker panel; its page dot grows and brightens while active, and a first run overlay
/// shows only on the first launch.
/// </summary>
public class PanelBGPick : MonoBehaviour, IPanelInterface{//@this script was called "panelspider"
	
	[NonSerialized]
	public int thisPanelNum = 2;

	[NonSerialized]
	public bool isHomeScreenMode = true;
	
	[NonSerialized]
	public bool firstTimeInitialized = false;
	
	[NonSerialized]
	public bool panelIsActive = false;
	
	public Animation currentWalkAnimation = null;
	
	public GameObject firstRunSetBg = null;
	
	public tk2dSprite dotSprite;
	private Vector3 dotSmallPos;
	private Vector3 dotLargePos;
	private Vector3 dotSmallSize;
	private Vector3 dotLargeSize;
	
	private Color dotOffColor;
	private Color dotOnColor;
	private float yAdjustForLargePos = 0.013f;
	private float xAdjustForLargePos = 0.008f;
	
	private Saver localSaver;
	
	public Background[] originalBackgrounds;
	
	public void Start() 
    {
		InitializePanel();
	}
	//-----------------------------------------------------------------
	public void InitializePanel(){//@at the start of the game, we need to manually reset all the other menus.  This is the most reliable way to do this
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		
		//local scale
		dotSmallPos = this.dotSprite.gameObject.transform.localPosition;
		
		// The dot moves down and left as it grows so it stays visually centered: 0.008 in x and
		// 0.013 in y.
		dotLargePos = new Vector3( dotSmallPos.x - xAdjustForLargePos, dotSmallPos.y - yAdjustForLargePos, dotSmallPos.z);
		
		dotSmallSize = new Vector3(0.06f, 0.06f, 0.06f);
		dotLargeSize = new Vector3(0.1f, 0.1f, 0.1f);
		
		dotOnColor = new Color (1f, 1f, 1f, 1f);//@All new so don't need originalFontColor; 
		dotOffColor = new Color (1f, 1f, 1f, 0.5f);
		
		dotSprite.color = dotOffColor;
		
		if(localSaver.firstTimeLaunching){
			firstRunSetBg.SetActiveRecursively(true);
		}else{
			firstRunSetBg.SetActiveRecursively(false);
		}
		
	}
	
    public void ActivatePanel() {   
    	
    	dotSprite.gameObject.transform.localPosition = dotLargePos;
		dotSprite.scale = dotLargeSize;
		dotSprite.color = dotOnColor;
    
        Debug.Log( "BRING IN: BG Pick" );
    	
        StartWalkingSpider();
    }

    public void DeactivatePanel() {
		
        Debug.Log( "DISMISS: BG Pick" );	
        
    	dotSprite.gameObject.transform.localPosition = dotSmallPos;
		dotSprite.scale = dotSmallSize;
		dotSprite.color = dotOffColor;
		
		StopWalkingSpider();
    }
    
    public void StartWalkingSpider(){
		Debug.Log("START SPIDER WALK");
		// a delayed stop left from a dismissal within the last second would halt this walk
		StopAllCoroutines();
		//@this check is very important to all the corountines because they need an animation.  If we start another animation too early it can set this to null
		if(currentWalkAnimation != null){
			currentWalkAnimation.Play();
		}else{
			Debug.Log("WALK ANIMATION IS NULL");
		}
    }
    
    public void StopWalkingSpider(){
		Debug.Log("STOP SPIDER WALK");
		
		//@this check is very important to all the corountines because they need an animation.  If we start another animation too early it can set this to null
		if(currentWalkAnimation != null){
			// The walk stops one second later, leaving the spider moving while the panel slides
			// away.
			StartCoroutine(WaitThenStopSpiderWalk());
		}else{
			Debug.Log("WALK ANIMATION IS NULL");
		}
    }
    
    IEnumerator WaitThenStopSpiderWalk(){
    	yield return new WaitForSeconds(1.0f);
    	
        // Not null checked again; if currentWalkAnimation becomes null during the one second wait
        // this throws.
        currentWalkAnimation.Stop();
    }
    
    public void GoPlayLevelMode(){
    }
    
    public void GoHomeScreenMode(){
    }
    
    public void EndFirstRunSetBg(){
    	firstRunSetBg.SetActiveRecursively(false);
    }
}
