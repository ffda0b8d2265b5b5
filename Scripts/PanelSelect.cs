/*
 * Runs the level-select panel: a scroll list, a page-indicator dot and a restore button kept
 * active only when LoaderScript01 reports the lite build. ActivatePanel enlarges and brightens the
 * dot and starts WaitThenAutoScroll, which waits delayBeforeAutoScroll. DeactivatePanel dims and
 * shrinks the dot and, a second later if the panel is still inactive, clears isAutoScrolling. A
 * press or tap on the list calls StopAutoScroll. StartAutoScroll and AutoScrollLoop move
 * ScrollPosition from its current value toward 1 in fixed steps, logging each derived value.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class PanelSelect : MonoBehaviour, IPanelInterface {
			
	//============================================================================================
	// VARIABLES OF PUBLIC INTEREST:
	//============================================================================================
	public UIScrollList thisScrollList;
	public UIListItem[] allListItemsArray;
	/// <summary>
	/// Found by name in InitializePanel; only its thisIsLiteVersion flag is read.
	/// </summary>
	LoaderScript01 localLoaderScript;
	public GameObject restoreButton;
	
	public tk2dSprite dotSprite;
	
	/// <summary>
	/// The dot's positions, sizes and colours match the instructions panel; its large position is
	/// the small one shifted by -0.008 in x and -0.013 in y.
	/// </summary>
	Vector3 dotSmallPos;
	Vector3 dotLargePos;
	Vector3 dotSmallSize;
	Vector3 dotLargeSize;
	
	Color dotOffColor;
	Color dotOnColor;
	
	/// <summary>
	/// Prevents a second scroll loop; cleared by a press or tap and by the delayed reset.
	/// </summary>
	bool isAutoScrolling;
	float updateAutoScrollInterval = 0.025f;
	float delayBeforeAutoScroll = 1.5f;
	float heightOfAllListItems;
	float timeOfWholeMove;
	float totalNumOfMoves;
	float incrementToMove;
	float speedOfScroll = 0.1f;
	
	float yAdjustForLargePos = 0.013f;
	float xAdjustForLargePos = 0.008f;
	
	//============================================================================================
	// PUBLIC VARIABLES (NOT EDITABLE IN INSPECTOR):
	//============================================================================================
	
	[System.NonSerialized] public bool firstTimeInitialized = false;
	[System.NonSerialized] public bool panelIsActive = false;
	[System.NonSerialized] public bool isHomeScreenMode = true;
	[System.NonSerialized] public int thisPanelNum = 4;
	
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
		localLoaderScript = GameObject.Find ("LoaderScript01").GetComponent<LoaderScript01> ();
		
		// SetActiveRecursively(false) hides the restore button and all its children, so only the
		// lite build shows it.
		if(!localLoaderScript.thisIsLiteVersion) {
			restoreButton.SetActiveRecursively(false);
		}
		
		// The dot's editor position is taken as its small, inactive position.
		dotSmallPos = dotSprite.gameObject.transform.localPosition;
		dotLargePos = new Vector3 (dotSmallPos.x - xAdjustForLargePos, dotSmallPos.y - yAdjustForLargePos, dotSmallPos.z);
		
		dotSmallSize = new Vector3 (.06f, .06f, .06f);
		dotLargeSize = new Vector3 (.10f, .10f, .10f);
		
		dotOnColor = new Color (1f, 1f, 1f, 1f);
		dotOffColor = new Color (1f, 1f, 1f, .5f);
		dotSprite.color = dotOffColor;
		
		// The list's pointer input feeds OnInput, so a touch can stop scrolling.
		thisScrollList.AddInputDelegate (OnInput);
		
		GrabHeightAllListItems ();
	}
	
	//--------------------------------------------------------------------------------------------
	public void GrabHeightAllListItems ()
	{
		float currHeight = 0f;
		// Sums heights up to the first null slot; an empty array gives 0.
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
		// A press or tap stops any running auto-scroll, and scrolling stays stopped until
		// StartAutoScroll runs again.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS || ptr.evt == POINTER_INFO.INPUT_EVENT.TAP) {
			StopAutoScroll ();
		}
	}
	
	//--------------------------------------------------------------------------------------------
	public void ActivatePanel ()
	{
		dotSprite.gameObject.transform.localPosition = dotLargePos;
		dotSprite.scale = dotLargeSize;
		dotSprite.color = dotOnColor;
		
		Debug.Log ("BRING IN: Select");
		panelIsActive = true;
		
		StartCoroutine (WaitThenAutoScroll ());
		
	}
	
	//--------------------------------------------------------------------------------------------
	IEnumerator WaitThenAutoScroll ()
	{ 
		yield return new WaitForSeconds (delayBeforeAutoScroll);
	}
	
	//--------------------------------------------------------------------------------------------
	public void DeactivatePanel ()
	{
		Debug.Log ("DISMISS: Select");
		panelIsActive = false;
		
		dotSprite.gameObject.transform.localPosition = dotSmallPos;
		dotSprite.scale = dotSmallSize;
		dotSprite.color = dotOffColor;

		// Cleanup waits a second, so a quick return to this panel keeps its state.
		StartCoroutine (WaitThenResetPanel ());
	}
	
	//--------------------------------------------------------------------------------------------
	IEnumerator WaitThenResetPanel ()
	{ 
		yield return new WaitForSeconds (1.0f);
		// Skipped if the panel was activated again during the wait.
		if (!panelIsActive) {
			isAutoScrolling = false;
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
		// A call while a loop is running does nothing.
		if (!isAutoScrolling) {
			isAutoScrolling = true;
			
			Debug.Log ("height of all list items is " + heightOfAllListItems);
			Debug.Log ("speed of Scroll is " + speedOfScroll);
			// The total duration becomes a count of 0.025 s steps and a per-step fraction; a 5 s
			// duration gives 200 steps of 0.005 each.
			timeOfWholeMove = MathHelpers.ReturnTime (heightOfAllListItems, speedOfScroll);
			Debug.Log ("timeOfWholeMove is " + timeOfWholeMove);

			totalNumOfMoves = timeOfWholeMove / updateAutoScrollInterval;
			Debug.Log ("total num moves is " + totalNumOfMoves);
			incrementToMove = 1f / totalNumOfMoves;
			Debug.Log ("increment of a move is " + incrementToMove);
			StartCoroutine (AutoScrollLoop ());	
		}
	}
	
	//--------------------------------------------------------------------------------------------
	IEnumerator AutoScrollLoop ()
	{
		// Each pass moves one step, waits, then starts a fresh copy of itself, until the position
		// reaches 1 or isAutoScrolling is false on entry.
		if (isAutoScrolling) {
			float currPos = thisScrollList.ScrollPosition;
			float nextPos = currPos + incrementToMove;
			
			thisScrollList.ScrollPosition = nextPos;
			
			yield return new WaitForSeconds (updateAutoScrollInterval);
			
			// The chain ends once the position reaches 1, the end of the range this loop assumes.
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
