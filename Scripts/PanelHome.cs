/*
 * Drives the home panel of a panel carousel and the shared play/home button on it. PanelMaster
 * calls ActivatePanel and DeactivatePanel through IPanelInterface as panels change. Activation
 * starts the spider, god-ray and optional flare effects and turns the button into its play form.
 * Deactivation turns the button into its home form and stops the effects two seconds later if the
 * panel has not come back. PressPlayButton reads PlayButtonSetToPlay to either start a level
 * through HomeManager or return to panel 0 through PanelMaster, guarded by the static
 * HomeManager.midGuiProcess flag.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class PanelHome : MonoBehaviour, IPanelInterface {
	
	//============================================================================================
	// VARIABLES OF PUBLIC INTEREST:
	//============================================================================================
	
	public bool useFlare = true;
	
	/// <summary>
	/// Wind-up sounds: 01 plays when the button turns to its play form, 02 when it turns to its
	/// home form.
	/// </summary>
	public AudioSource playbuttonWindUpAudio01;
	public AudioSource playbuttonWindUpAudio02;
	
	
	//============================================================================================
	// PUBLIC VARIABLES (NOT EDITABLE IN INSPECTOR):
	//============================================================================================
	
	[System.NonSerialized] public bool firstTimeInitialized = false;
	/// <summary>
	/// Set by ActivatePanel and cleared by DeactivatePanel; WaitThenStopThePanel checks it again
	/// after its delay.
	/// </summary>
	[System.NonSerialized] public bool panelIsActive = false;
	[System.NonSerialized] public bool isHomeScreenMode = true;
	[System.NonSerialized] public int thisPanelNum = 0;
	
	/// <summary>
	/// Started and stopped only while useFlare is true.
	/// </summary>
	public HomeFlare thisFlare;
	
	public GameObject playButtonGO;
	public UIButton playUIButton;
	public tk2dAnimatedSprite playButtonAnim;
	/// <summary>
	/// Target scales filled in by InitializePanel: full size for the play form, half size for the
	/// home form.
	/// </summary>
	Vector3 playButtonScale01;
	Vector3 playButtonScale02;
	
	/// <summary>
	/// Target rotations: upright for the play form, turned 90 degrees about z for the home form.
	/// </summary>
	Vector3 playButtonRot01;
	Vector3 playButtonRot02;
	
	Color fullAlpha;
	Color zeroAlpha;
	
	/// <summary>
	/// Base tween length in seconds; the play form adds to it, the home form uses it as is.
	/// </summary>
	float timeOfButtonTransition = 0.5f;
	
	/// <summary>
	/// True while the button is in play form; it picks both the pressed sprite clip and the action
	/// PressPlayButton takes.
	/// </summary>
	public bool PlayButtonSetToPlay = true;
	
	
	//============================================================================================
	// PRIVATE VARIABLES:
	//============================================================================================
	
	// External Scripts
	HomeManager localHomeManager;
	PanelMaster localPanelMaster;
	
	GameObject logoWithGodRays;
	GodRayTrigger localGodRayTrigger;
	
	HomeSpider localHomeSpider;
	
	/// <summary>
	/// Tweens currently running on the button, kept so the next transition can stop them before
	/// starting its own.
	/// </summary>
	AnimateScale ezAnimScale;
	AnimateRotation ezAnimRot;
	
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
		// Scene objects are looked up by name, so each must exist and be active when Start runs,
		// or the lines below throw a NullReferenceException. The logo is reparented under this
		// panel so it moves with it.
		logoWithGodRays = GameObject.Find ("logo_withgodrays");
		logoWithGodRays.transform.parent = gameObject.transform;
		
		localGodRayTrigger = GameObject.Find ("godraytrigger").GetComponent<GodRayTrigger> ();
		
		localHomeSpider = GameObject.Find ("HomeSpider").GetComponent<HomeSpider> ();
		
		localHomeManager = GameObject.Find ("HomeManager").GetComponent<HomeManager> ();
		localPanelMaster = GameObject.Find ("PANELMASTER").GetComponent<PanelMaster> ();	
		
		fullAlpha = new Color (1f, 1f, 1f, 1f);
		zeroAlpha = new Color (1f, 1f, 1f, 0f);
		
		playButtonScale01 = new Vector3 (1f, 1f, 1f);
		playButtonScale02 = new Vector3 (.5f, .5f, .5f);
		
		playButtonRot01 = new Vector3 (0f, 0f, 0f);
		playButtonRot02 = new Vector3 (0f, 0f, 90f);
		
		// OnInput only swaps the sprite to its pressed clip; it does not call PressPlayButton.
		playUIButton.AddInputDelegate (OnInput);
		
	}
	
	//--------------------------------------------------------------------------------------------
	public void ActivatePanel ()
	{
		Debug.Log ("BRING IN: Home");
		panelIsActive = true;
		
		// The effects start at once on activation, while DeactivatePanel delays their stop.
		localHomeSpider.StartRotating ();
		localGodRayTrigger.StartMoveBackAndForth ();
		
		// Whenever home is shown, the shared button returns to its play form.
		SetHomeButtonTo01 ();

		localGodRayTrigger.homePanelActive = true;
		
		if (useFlare) {
		thisFlare.StartFlare ();
		}
	}

	//--------------------------------------------------------------------------------------------
	public void DeactivatePanel ()
	{
		panelIsActive = false;
		SetHomeButtonTo02 ();
		// The effects keep running while the panel slides out and stop two seconds later.
		StartCoroutine (WaitThenStopThePanel ());
		
	}
	
	//--------------------------------------------------------------------------------------------
	IEnumerator WaitThenStopThePanel ()
	{ 
		yield return new WaitForSeconds (2.0f);
		// If ActivatePanel ran again within the two seconds, panelIsActive is true and the effects
		// are left running, so a quick return does not interrupt them.
		if (!panelIsActive) {
			

			localHomeSpider.StopRotating ();
			localGodRayTrigger.StopMoveBackAndForth ();
			
			localGodRayTrigger.homePanelActive = false;
			
			if (useFlare) {
			thisFlare.StopFlare ();
			}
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
	public void OnInput (ref POINTER_INFO ptr)
	{
		// Only PRESS is handled; the clip chosen matches the button's current form.
		if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS) {
			if (PlayButtonSetToPlay) {
				playButtonAnim.Play ("play02");
			} else {
				playButtonAnim.Play ("home02");
			}
		}
	}
	
	//--------------------------------------------------------------------------------------------
	public void ResetPlayButton ()
	{
		// Restores the play clip and releases HomeManager.midGuiProcess, which PressPlayButton
		// sets, so further GUI input is accepted again.
		localHomeManager.ActivateMainButtons ();
		
		PlayButtonSetToPlay = true;
		playButtonAnim.Play ("play01");
		
		localHomeManager.ActivateMainButtons ();
		HomeManager.midGuiProcess = false;
		
	}
	

	//--------------------------------------------------------------------------------------------
	public void PressPlayButton ()
	{
		// If mid action, dont allow entry to this method!
		// This is done here rather than within HomeManager because this method can be called from
		// somewhere else.  So better to use it here in the actual Game Object being pressed.

		if (!HomeManager.midGuiProcess) {
			// OK, not mid process... set to TRUE
			HomeManager.midGuiProcess = true;
		} else {
			Debug.Log ("Ignore input because we're already midGuiProcess");
			return;
		}
		
		
		// In play form a level starts; in home form PanelMaster brings panel 0 back. Either way
		// midGuiProcess stays set here and is released elsewhere, on the home path by
		// PanelMaster.WaitThenAllowAdvance.
		if (PlayButtonSetToPlay) {
			playButtonAnim.Play ("play02");
			localHomeManager.PlayLevel ();
		} else {
			playButtonAnim.Play ("home02");
			
			// Go Directly To Home via PanelMaster so that it will move panels back
			localPanelMaster.GoDirectlyToHome ();
		}

	}
	
	//--------------------------------------------------------------------------------------------
	public void SetHomeButtonTo01 ()
	{
		PlayButtonSetToPlay = true;
		playbuttonWindUpAudio01.Play ();
				
		// ez animation part
		if (ezAnimRot != null) {
			ezAnimRot.Stop ();
		}
		if (ezAnimScale != null) {
			ezAnimScale.Stop ();
		}
		
		// With the 0.5 s base, the rotation back to 0 takes 1.5 s and the scale back to 1 takes
		// 1.0 s.
		ezAnimRot = AnimateRotation.Do (playButtonGO, EZAnimation.ANIM_MODE.To, playButtonRot01,
				new EZAnimation.Interpolator (EZAnimation.quarticOut), timeOfButtonTransition + 1.0f, 0f, null, null);
		
		ezAnimScale = AnimateScale.Do (playButtonGO, EZAnimation.ANIM_MODE.To, playButtonScale01,
				new EZAnimation.Interpolator (EZAnimation.quarticOut), timeOfButtonTransition + 0.5f, 0f, null, null);
				
		// animation part
		playButtonAnim.Play ("transitiontoplay");
		
		
	}
	
	//--------------------------------------------------------------------------------------------
	public void SetHomeButtonTo02 ()
	{
		// Mirror of SetHomeButtonTo01, but both tweens, to half scale and 90 degrees, run for just
		// the 0.5 s base, so this is faster than the return to play form.
		PlayButtonSetToPlay = false;
		
		playbuttonWindUpAudio02.Play ();
		// ez animation part
		if (ezAnimRot != null) {
			ezAnimRot.Stop ();
		}
		if (ezAnimScale != null) {
			ezAnimScale.Stop ();
		}
		
		ezAnimRot = AnimateRotation.Do (playButtonGO, EZAnimation.ANIM_MODE.To, playButtonRot02,
				new EZAnimation.Interpolator (EZAnimation.quarticOut), timeOfButtonTransition, 0f, null, null);
		
		ezAnimScale = AnimateScale.Do (playButtonGO, EZAnimation.ANIM_MODE.To, playButtonScale02,
				new EZAnimation.Interpolator (EZAnimation.quarticOut), timeOfButtonTransition, 0f, null, null);
				
		// animation part		
		playButtonAnim.Play ("transitiontohome");
		
		
	}
	

	
}
