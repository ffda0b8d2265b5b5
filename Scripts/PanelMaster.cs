/*
 * Coordinates the carousel of panels. It keeps the index of the shown panel, wraps it when moving
 * forward or back, and tells each panel through IPanelInterface to activate or deactivate while
 * UIPanelManager slides them. A move is refused while HomeManager.midGuiProcess or
 * currTransitioning is set, or when HomeManager reports the home screen is not showing.
 * WaitThenAllowAdvance ends each move after a short delay: it records the new panel as the
 * previous one, clears both flags and re-enables HomeManager's main buttons, and can also save a
 * screenshot for testing.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class PanelMaster : MonoBehaviour {
	
	//============================================================================================
	// VARIABLES OF PUBLIC INTEREST:
	//============================================================================================
	
	float lengthOfTimeOfPanelTransition = 0.1f;
	
	/// <summary>
	/// Number of entries in panelGOArray, fixed in Initialize.
	/// </summary>
	int totalNumPanels;
	
	public TestManager testManager;
	
	UIPanelManager localPanelManager;
	
	/// <summary>
	/// Index of the panel being shown; previouslyActivePanel lags behind it until
	/// WaitThenAllowAdvance catches up.
	/// </summary>
	public int currentlyActivePanel = 0;
	public int previouslyActivePanel = 0;
	
	/// <summary>
	/// True from the start of a move until WaitThenAllowAdvance runs, and blocks further moves.
	/// </summary>
	[System.NonSerialized] public bool currTransitioning = false;
	
	HomeManager localHomeManager;
	
	//============================================================================================
	// PUBLIC VARIABLES (NOT EDITABLE IN INSPECTOR):
	//============================================================================================
	
	public GameObject[] panelGOArray;
	
	/// <summary>
	/// Both arrays run parallel to panelGOArray, so index n means the same panel in all three.
	/// </summary>
	UIPanel[] uiPanelArray;
	
	IPanelInterface[] iPanelInterfaceArray;
	
	//============================================================================================
	// FUNCTIONS:
	//============================================================================================
	
	//--------------------------------------------------------------------------------------------
	void Start ()
	{
		Initialize ();
	}
	
	
	//--------------------------------------------------------------------------------------------
	void Initialize ()
	{
		// The order of panelGOArray is the carousel order, and index 0 is the panel
		// GoDirectlyToHome brings in.
		totalNumPanels = panelGOArray.Length;
		
		localPanelManager = GetComponent<UIPanelManager> ();
		
		localHomeManager = GameObject.Find ("HomeManager").GetComponent<HomeManager> ();
		
		uiPanelArray = new UIPanel[totalNumPanels];
		for (int i = 0; i < totalNumPanels; i++) {
			uiPanelArray [i] = panelGOArray [i].GetComponent<UIPanel> ();
		}
		
		iPanelInterfaceArray = new IPanelInterface[totalNumPanels];
		for (int i = 0; i < totalNumPanels; i++) {
			// Looked up by type name; the as cast gives null for a panel with no component
			// implementing IPanelInterface.
			iPanelInterfaceArray [i] = panelGOArray [i].GetComponent ("IPanelInterface") as IPanelInterface;
		}
	}
	
	//--------------------------------------------------------------------------------------------
	public void AdvanceForward ()
	{
		// If mid action, dont allow entry to this method!
		if (HomeManager.midGuiProcess) {
			Debug.Log ("Ignore input because we're already midGuiProcess");
			return;
		}
		
		
		if (!currTransitioning) {
			if (localHomeManager.isOnHomeScreen) {
				
				// OK, not mid process... set to TRUE
				HomeManager.midGuiProcess = true;
				currTransitioning = true;
				
				// Wraps past the end: with 5 panels, moving forward from 4 goes to 0.
				currentlyActivePanel++;
				
				if (currentlyActivePanel >= totalNumPanels) {
					currentlyActivePanel = 0;
				}
				
				// previouslyActivePanel still holds the panel being left, because it is only
				// updated after the delay.
				iPanelInterfaceArray [currentlyActivePanel].ActivatePanel ();
				iPanelInterfaceArray [previouslyActivePanel].DeactivatePanel ();

				localPanelManager.MoveForward ();

				StartCoroutine (WaitThenAllowAdvance ());
			}
		}
	}

	//--------------------------------------------------------------------------------------------
	public void AdvanceBackwards ()
	{
		// If mid action, dont allow entry to this method!
		if (HomeManager.midGuiProcess) {
			Debug.Log ("Ignore input because we're already midGuiProcess");
			return;
		}
		
		
		if (!currTransitioning) {
			if (localHomeManager.isOnHomeScreen) {
				
				// OK, not mid process... set to TRUE
				HomeManager.midGuiProcess = true;
				currTransitioning = true;
				
				currentlyActivePanel--;
				
				// Wraps below zero: with 5 panels, moving back from 0 goes to 4.
				if (currentlyActivePanel < 0) {
					currentlyActivePanel = totalNumPanels - 1;
				}
				
				iPanelInterfaceArray [currentlyActivePanel].ActivatePanel ();
				iPanelInterfaceArray [previouslyActivePanel].DeactivatePanel ();

				localPanelManager.MoveBack ();
				StartCoroutine (WaitThenAllowAdvance ());
			}
		}
	}
	
	//--------------------------------------------------------------------------------------------
	public void GoDirectlyToHome ()
	{
		// This method should only be called when its on the Home Screen and ready to go to level screen
		// So-- could just check if Home is active but instead are checking if its on Home screen and NOT transitioning.
		
		if (!currTransitioning) {
			if (localHomeManager.isOnHomeScreen) {
				
				// Unlike the advance methods, this one neither checks nor sets midGuiProcess.
				// PanelHome.PressPlayButton sets it before calling here, and WaitThenAllowAdvance
				// clears it.
				currTransitioning = true;
				
				currentlyActivePanel = 0;
				iPanelInterfaceArray [currentlyActivePanel].ActivatePanel ();
				// Home already showing is not dismissed right after being brought in.
				if (previouslyActivePanel != currentlyActivePanel) {
					iPanelInterfaceArray [previouslyActivePanel].DeactivatePanel ();
				}

				// Brings panel 0 in directly instead of stepping through the panels in between.
				localPanelManager.BringIn (0);
				
				StartCoroutine (WaitThenAllowAdvance ());
			
			}
		}
	}
	
	//--------------------------------------------------------------------------------------------
	IEnumerator WaitThenAllowAdvance ()
	{ 
		yield return new WaitForSeconds (lengthOfTimeOfPanelTransition);
		
		// The move is complete here, so the next move will deactivate this panel.
		previouslyActivePanel = currentlyActivePanel;
		currTransitioning = false;

		localHomeManager.ActivateMainButtons ();
		HomeManager.midGuiProcess = false;
		
        // Testing aid: 1.5 s after the move, saves a screenshot at four times the screen
        // resolution.
        if (testManager.takeScreengrab)
        {
        	yield return new WaitForSeconds(1.5f);
        	Debug.Log ("***** TESTING-- TAKING SCREENGRAB and saving as SpiderPrankScreenshot.png stored in root of Unity/SpiderPrank *****");
			Application.CaptureScreenshot("SpiderPrankScreenshot.png", 4);
		}
		
		
	}

}
