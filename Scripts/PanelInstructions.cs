/*
 * Runs the instructions panel: a scroll list that starts scrolling itself a few seconds after the
 * panel is shown, plus a page-indicator dot and two blinking elements. ActivatePanel enlarges and
 * brightens the dot, starts the blinks and schedules auto-scroll after delayBeforeAutoScroll if
 * the panel is still active. A press or tap on the list stops scrolling through OnInput.
 * AutoScrollLoop advances ScrollPosition by a fixed step every updateAutoScrollInterval,
 * restarting itself until it reaches 1 or isAutoScrolling is cleared. DeactivatePanel shrinks the
 * dot at once and, a second later if still inactive, stops the blinks and scrolls back to the top.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class PanelInstructions : MonoBehaviour, IPanelInterface {
	
	//============================================================================================
	// VARIABLES OF PUBLIC INTEREST:
	//============================================================================================
	public UIScrollList thisScrollList;
	/// <summary>
	/// Items whose heights are summed to size the auto-scroll; a null entry ends the sum.
	/// </summary>
	public UIListItem[] allListItemsArray;
	
	/// <summary>
	/// Prevents a second scroll loop, and is how StopAutoScroll and WaitThenResetPanel halt the
	/// running one.
	/// </summary>
	bool isAutoScrolling;
	float updateAutoScrollInterval = 0.025f;
	float delayBeforeAutoScroll = 4.0f;
	float heightOfAllListItems;
	float timeOfWholeMove;
	float totalNumOfMoves;
	/// <summary>
	/// Fraction of the list to move per step, set in StartAutoScroll.
	/// </summary>
	float incrementToMove;
	float speedOfScroll = 0.10f;
	
	public tk2dSprite dotSprite;
	
	Vector3 dotSmallPos;
	Vector3 dotLargePos;
	Vector3 dotSmallSize;
	Vector3 dotLargeSize;
	
	Color dotOffColor;
	Color dotOnColor;
	
	/// <summary>
	/// Offsets subtracted from the dot's starting position to get its large position; a dot
	/// starting at (0.5, 0.2) moves to (0.492, 0.187).
	/// </summary>
	float yAdjustForLargePos = 0.013f;
	float xAdjustForLargePos = 0.008f;
	//============================================================================================
	// PUBLIC VARIABLES (NOT EDITABLE IN INSPECTOR):
	//============================================================================================
	
	[System.NonSerialized] public bool firstTimeInitialized = false;
	[System.NonSerialized] public bool panelIsActive = false;
	[System.NonSerialized] public bool isHomeScreenMode = true;
	[System.NonSerialized] public int thisPanelNum = 3;
	
	//============================================================================================
	// PRIVATE VARIABLES:
	//============================================================================================
	
	public Blink blinkScript01;
	public Blink blinkScript02;
	
	//============================================================================================
	// FUNCTIONS:
	//============================================================================================
	
	//--------------------------------------------------------------------------------------------
	public void Start () 
	{
		InitializePanel ();
	}
	
	//--------------------------------------------------------------------------------------------
	public void InitializePanel ()
	{
		thisScrollList.AddInputDelegate (OnInput);
		// The dot's editor position is taken as its small, inactive position, and the large one is
		// derived from it.
		dotSmallPos = dotSprite.gameObject.transform.localPosition;
		dotLargePos = new Vector3 (dotSmallPos.x - xAdjustForLargePos, dotSmallPos.y - yAdjustForLargePos, dotSmallPos.z);
		
		dotSmallSize = new Vector3 (.06f, .06f, .06f);
		dotLargeSize = new Vector3 (.10f, .10f, .10f);
		
		dotOnColor = new Color (1f, 1f, 1f, 1f);
		dotOffColor = new Color (1f, 1f, 1f, .5f);
		// The dot stays dim until the panel is activated.
		dotSprite.color = dotOffColor;
		
		// Heights are read once here, so items added later are not counted.
		GrabHeightAllListItems ();
	}
	
	//--------------------------------------------------------------------------------------------
	public void GrabHeightAllListItems ()
	{
		float currHeight = 0f;
		// Stops at the first null slot, so items after a gap are ignored; an empty array gives 0.
		for (int i = 0; i < allListItemsArray.Length; i++) {
			
			if (allListItemsArray [i] == null) {
				break;
			}
			currHeight += allListItemsArray [i].height;
			
		}
		heightOfAllListItems = currHeight;
	}
	
	//--------------------------------------------------------------------------------------------
	public void OnInput (ref POINTER_INFO ptr)
	{
		// Any press or tap hands scrolling back to the user; auto-scroll is not started again
		// until the panel is next activated and its delay passes.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			StopAutoScroll ();
		}
	}
	
	//--------------------------------------------------------------------------------------------
	public void ActivatePanel ()
	{
		
		Debug.Log ("BRING IN: Instructions");
		panelIsActive = true;
		
		blinkScript01.DoBlink ();
		blinkScript02.DoBlink ();
		
		dotSprite.gameObject.transform.localPosition = dotLargePos;
		dotSprite.scale = dotLargeSize;
		dotSprite.color = dotOnColor;
		
		StartCoroutine (WaitThenAutoScroll ());
		
	}
	
	//--------------------------------------------------------------------------------------------
	IEnumerator WaitThenAutoScroll ()
	{ 
		yield return new WaitForSeconds (delayBeforeAutoScroll);
		// Skips the start if the panel was dismissed during the four-second wait.
		if (panelIsActive) {
			StartAutoScroll ();
		}
	}
	
	//--------------------------------------------------------------------------------------------
	public void DeactivatePanel ()
	{
		panelIsActive = false;
		Debug.Log ("DISMISS: Instructions");
		dotSprite.gameObject.transform.localPosition = dotSmallPos;
		dotSprite.scale = dotSmallSize;
		dotSprite.color = dotOffColor;

		StartCoroutine (WaitThenResetPanel ());
		
	}
	
	//--------------------------------------------------------------------------------------------
	IEnumerator WaitThenResetPanel ()
	{ 
		yield return new WaitForSeconds (1.0f);
		// Skipped if the panel was shown again within the second, so its blinks and scroll
		// position are kept.
		if (!panelIsActive) {
			blinkScript01.StopBlink ();
			blinkScript02.StopBlink ();
			
			isAutoScrolling = false;
			// Returns the list to its top so the next visit starts from the beginning.
			thisScrollList.ScrollPosition = 0f;
		}
	}
	
	//--------------------------------------------------------------------------------------------
	public void GoPlayLevelMode ()
	{

	}
	
	//--------------------------------------------------------------------------------------------
	public void GoHomeScreenMode ()
	{

	}
	
	//--------------------------------------------------------------------------------------------
	void StartAutoScroll ()
	{
		// Only one loop may run; a call while scrolling does nothing.
		if (!isAutoScrolling) {
			isAutoScrolling = true;
			
			// Turns list height and speed into a total duration, then into steps of
			// updateAutoScrollInterval; a 10 s duration would give 400 steps of 0.0025 each.
			timeOfWholeMove = MathHelpers.ReturnTime (heightOfAllListItems, speedOfScroll);
			totalNumOfMoves = timeOfWholeMove / updateAutoScrollInterval;
			incrementToMove = 1f / totalNumOfMoves;
			
			StartCoroutine (AutoScrollLoop ());	
		}
	}
	
	//--------------------------------------------------------------------------------------------
	IEnumerator AutoScrollLoop ()
	{
		// Each pass moves one step, waits, then starts a fresh copy of itself rather than looping.
		// The chain ends when isAutoScrolling is false on entry or the position reaches 1.
		if (isAutoScrolling) {
			float currPos = thisScrollList.ScrollPosition;
			float nextPos = currPos + incrementToMove;
			
			thisScrollList.ScrollPosition = nextPos;
			
			yield return new WaitForSeconds (updateAutoScrollInterval);
			
			// A stop requested during the wait is seen by the next pass, which then moves nothing.
			if (nextPos < 1f) {
				StartCoroutine (AutoScrollLoop ());
			}
		} else {
			yield return null;
		}
	}
	
	//--------------------------------------------------------------------------------------------
	void StopAutoScroll ()
	{
		isAutoScrolling = false;
		
	}
	
}
