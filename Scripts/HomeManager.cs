/*
 * Runs the home screen. On the first Initialize it finds its helpers by name, swaps in fur
 * materials on lower quality levels and starts loading the LEVEL scene additively in the
 * background. PlayLevel only proceeds once FullyLoaded has found an initialised LevelManager.
 * DeactivateHome then fades the black overlay in, stops the home animations (flare, god rays,
 * spider) and calls FirstRun or StartScene. ActivateHome and ActivateHomeAfterFirstRun handle the
 * return, the latter showing the congrats prompt; pressing it clears the saved first-launch flag
 * and plays the level. isOnHomeScreen tells HomeSpider whether to accept input.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HomeManager : MonoBehaviour {


	public bool useFlare = true;
	
	/// <summary>
	/// Static, so it is shared by every HomeManager and reachable without a reference; Initialize
	/// resets it to false on its first run.
	/// </summary>
	[System.NonSerialized]
	public static bool midGuiProcess;

	/// <summary>
	/// Each fade of blackTransition uses half of this value, so with 1 s the overlay fades over 0.5
	/// s.
	/// </summary>
	[System.NonSerialized]
	public float blackTransitionTime = 1.0f;

	//optimization for low end devices: sets fur recluse wolf objs game to high def fur duplicates
	public GameObject[] furRecluseWolfObjsGame;
	public Material furRecluseMaterial;
	public Material furWolfMaterial;

public GameObject homeSpider;
    public HomeSpider homeSpiderScript;
    public Animation pickBgPreviewSpiderAnimation;
	public GameObject pickBgPreviewSpider;
    public GameObject sGamesLogo;
	
	public HomeFlare thisFlare;

	[System.NonSerialized]
	public bool isOnHomeScreen = true;

	public Camera homeCamera;
	public Camera guiCamera;
	public UIPanelManager panelManager;


	[System.NonSerialized]
	public bool usingReplaceBg;
	public SysFontText[] replaceBgFonts;
	Vector3 moveHomeSpiderFirstRun;
	Vector3 startHomeSpiderLocalPos;
	public Background replaceBg;
	private bool fadingReplaceBgFonts;



	public GameObject[] congratsPromptElements;
	public GameObject[] headerGfx;

	private AsyncOperation async;
	private float loadPercent;
	private bool levelIsLoaded;
	
	public GameObject playButton;
	public tk2dAnimatedSprite playButtonSprite;
	public GameObject leftArrow;
	public GameObject rightArrow;
	
	private Saver localSaver;
	
	public Vector3 activeV3;
	public Vector3 inactiveV3;
	Color fullAlpha;
	Color fullGreyAlpha;
	Color zeroAlpha;
	
	private LevelManager localLevelManager;
	[System.NonSerialized]
	private bool FirstTimeInitialized;
	
	public GameObject congratsPrompt;
	public GameObject congratsPromptLongButton;
	
	float extraIphone5Cushion = 10;
	
	private PanelHome localPanelHome;
	private Tk2DHelper localTK2DHelper;
	private GodRayTrigger localGodRayTrigger;
	private AudioManager localAudioManager;
	
	
	public tk2dSprite blackTransition;
	
	DeviceManager localDeviceManager;
	

	GameObject menuLight;


	void Start(){
		
		Initialize();
		
	}
    public void Initialize() {
		// Everything inside runs once; later calls only reset the black overlay, the walk
		// animation and the congrats prompt below.
		if( !FirstTimeInitialized ){

			localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();

			// On lower quality levels each renderer's material list is rebuilt, with the two named
			// materials replaced by the fur materials and the rest kept. Reading
			// renderer.materials yields per-renderer instances, hence the " (Instance)" suffix,
			// and the whole array must be assigned back for the change to take effect.
			if( localDeviceManager.qualityLevel < 2 ){

				int gameAssetCount = furRecluseWolfObjsGame.Length;
				for( int i = 0; i < gameAssetCount; i++ ){

					Material[] mats = new Material[ furRecluseWolfObjsGame[i].renderer.materials.Length ];

					for( int j = 0; j < furRecluseWolfObjsGame[i].renderer.materials.Length; j++ ){

						string materialName = furRecluseWolfObjsGame[i].renderer.materials[j].name;

						if( materialName == "recl_map (Instance)" ){
							Debug.Log( "SWAP MENU RECLUSE TO FUR" );
							mats[j] = furRecluseMaterial;
						} else if( materialName == "lycosa_tarantula_diff (Instance)" ){
							Debug.Log( "SWAP MENU WOLF SPIDER TO FUR" );
							mats[j] = furWolfMaterial;
						} else {
							mats[j] = furRecluseWolfObjsGame[i].renderer.materials[j];
						}
					}
					furRecluseWolfObjsGame[i].renderer.materials = mats;
				}

				// Frees the replaced material instances now that no renderer references them.
				Resources.UnloadUnusedAssets();
			}



			homeCamera.enabled = true;

			
			// Overwrites any Inspector values; activeV3 is applied to this transform further down.
			inactiveV3 = new Vector3( -.5153833f, -50f, 3.79248f );
			activeV3 = new Vector3( -.5153833f, .6491772f, 3.79248f );
		
			fullAlpha = new Color( 1, 1, 1, 1 );
			fullGreyAlpha = new Color( .5f, .5f, .5f, 1 );
			zeroAlpha = new Color( 0, 0, 0, 0 );
			
			midGuiProcess = false;
	
			// Each lookup needs an object with exactly this name in the scene; GameObject.Find
			// returns null otherwise and the GetComponent call then throws.
			menuLight = GameObject.Find("MenuLight");

			localGodRayTrigger = GameObject.Find("godraytrigger").GetComponent<GodRayTrigger>();
			
			localAudioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
				
			localTK2DHelper = GameObject.Find("HomeManager").GetComponent<Tk2DHelper>();
			
			localSaver = GameObject.Find("Saver").GetComponent<Saver>();
			localPanelHome = GameObject.Find("PANEL_HOME").GetComponent<PanelHome>();
			
			
			localDeviceManager.RepositionHomeForDevice();

			
			
			startHomeSpiderLocalPos = homeSpider.transform.localPosition;
			// 100 units below the start in local y: ActivateHomeAfterFirstRun moves the spider
			// here and ActivateHome moves it back.
			moveHomeSpiderFirstRun = new Vector3( startHomeSpiderLocalPos.x, startHomeSpiderLocalPos.y - 100f, startHomeSpiderLocalPos.z );
	
			transform.position = activeV3;
			
			StartLoading();
			FirstTimeInitialized = true;
		}
		
		blackTransition.color = zeroAlpha;
		

		pickBgPreviewSpiderAnimation.Play( "walk" );
		
		
		// On first launch the prompt object stays active with its renderers and button collider
		// off, so UnhideCongratsPrompt can show it later; otherwise the whole object is
		// deactivated.
		if( localSaver.firstTimeLaunching ){
			HideCongratsPrompt();
		}
		else {
			congratsPrompt.SetActiveRecursively( false );
		}
		
		
	}
	
	public void StartLoading(){
		StartCoroutine( AsynchLoad() );
	}
	
	IEnumerator AsynchLoad(){
		// Waits 3 s on the home screen, then loads the LEVEL scene additively and resumes only
		// when that operation completes.
		yield return new WaitForSeconds( 3f );
		async = Application.LoadLevelAdditiveAsync("LEVEL");
		yield return async;
		Debug.Log("finished loading ");
		//when it's done...
		FullyLoaded();
	}
	
	private void FullyLoaded(){
		// Polls once a second until a LevelManager exists and reports firstTimeInitialized; only
		// then is localLevelManager cached and levelIsLoaded set.
		if( GameObject.Find( "LevelManager" ) == null ){
			StartCoroutine( WaitAndFullyLoadedLoop() );
		} else {
			localLevelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
			if( !localLevelManager.firstTimeInitialized ){
				StartCoroutine( WaitAndFullyLoadedLoop() );
			}
			else {
				levelIsLoaded = true;
			}
		}
	}
	
	private IEnumerator WaitAndFullyLoadedLoop(){
		yield return new WaitForSeconds( 1f );
		FullyLoaded();
	}
	
	public void PlayLevel(){
		Debug.Log( "PlayLevel" );
		// Play does nothing until FullyLoaded has found an initialised LevelManager.
		if( levelIsLoaded ){
			StartCoroutine( DeactivateHome() );
		}
	}

	/// <summary>
	/// Fades blackTransition over half of blackTransitionTime and waits that long before stopping
	/// the home animations and handing over to the LevelManager, so the swap happens behind the
	/// overlay.
	/// </summary>
	public IEnumerator DeactivateHome(){
		
		isOnHomeScreen = false;
		
		blackTransition.renderer.enabled = true;
		localTK2DHelper.fadeTk2DSprite( blackTransition, blackTransitionTime * .5f, true, 0f, 1f, 0 );
		
		menuLight.SetActiveRecursively( false );
		
		yield return new WaitForSeconds( blackTransitionTime * .5f );
	
		localAudioManager.SetAudioStartLevel();

		localGodRayTrigger.StopMoveBackAndForth();
		homeSpiderScript.StopRotating();
		if( useFlare ){
			thisFlare.StopFlare();
		}
		
		pickBgPreviewSpiderAnimation.Stop();
		
		// On first launch the fonts are hidden and FirstRun runs; otherwise StartScene runs, with
		// the fonts either faded in or cleared to zero alpha depending on usingReplaceBg.
		if( localSaver.firstTimeLaunching ){
			for( int i = 0; i < replaceBgFonts.Length; i++ ){
				if( replaceBgFonts[i] != null )replaceBgFonts[i].renderer.enabled = false;
			}
			localLevelManager.FirstRun();
		}
		else {
		
			
			if( usingReplaceBg ){
				StartCoroutine( FadeInReplaceBgFonts() );
			} else {
				for( int i = 0; i < replaceBgFonts.Length; i++ ){
					if( replaceBgFonts[i] != null ){
						replaceBgFonts[i].FontColor = zeroAlpha;
						replaceBgFonts[i].renderer.enabled = false;
					}
				}
			}
			
			// Reached through PlayLevel, localLevelManager is set, since levelIsLoaded becomes
			// true only after it is cached.
			localLevelManager.StartScene();
		}
		
	}
	
	public void ResetFadeBgFonts(){
		// Clearing fadingReplaceBgFonts ends the FadeInReplaceBgFonts loop at its next check,
		// leaving the fonts at zero alpha.
		if( replaceBg.thisIsTheCurrBackground ){
			fadingReplaceBgFonts = false;
			
			
			for( int i = 0; i < replaceBgFonts.Length; i++ ){
				replaceBgFonts[i].FontColor = zeroAlpha;
				replaceBgFonts[i].FontColor = zeroAlpha;
			}
		}
	}
	
	IEnumerator FadeInReplaceBgFonts(){
		fadingReplaceBgFonts = true;
		for( int i = 0; i < replaceBgFonts.Length; i++ ){
			replaceBgFonts[i].FontColor = zeroAlpha;
			replaceBgFonts[i].renderer.enabled = true;
			replaceBgFonts[i].FontColor = zeroAlpha;
		}
		yield return new WaitForSeconds( 1.5f );
		
		
		// Alpha rises by .025 every 0.1 s in 50% grey: about 40 steps, roughly 4 s after the 1.5 s
		// delay, unless fadingReplaceBgFonts is cleared first.
		float aIncrement = .025f;
		float currAlpha = 0f;
		while( currAlpha < 1f && fadingReplaceBgFonts ){
			
			currAlpha += aIncrement;
			Color fadeColor = new Color( fullGreyAlpha.r, fullGreyAlpha.g, fullGreyAlpha.b, currAlpha );
			for( int i = 0; i < replaceBgFonts.Length; i++ ){
				replaceBgFonts[i].FontColor = fadeColor;
			}
			
			yield return new WaitForSeconds( .1f );
		}
		
	}
	
	/// <summary>
	/// Undoes DeactivateHome: it restarts the home animations, restores the spider position and
	/// main buttons, and fades blackTransition with the flag flipped, disabling its renderer after
	/// the same half-time.
	/// </summary>
	public void ActivateHome(){
		isOnHomeScreen = true;
		
		menuLight.SetActiveRecursively( true );
		localPanelHome.ResetPlayButton();
		
		localGodRayTrigger.StartMoveBackAndForth();
		if( useFlare ){
			thisFlare.StartFlare();
		}
		
		//launch level from select level page
		homeSpider.transform.localPosition = startHomeSpiderLocalPos;
		ActivateMainButtons();
		
		localTK2DHelper.fadeTk2DSprite( blackTransition, blackTransitionTime * .5f, false, 0f, 1f, 0 );
		
		
		homeSpiderScript.StartRotating();
		pickBgPreviewSpiderAnimation.Play( "walk" );
		StartCoroutine( WaitThenTurnOffBlackTransition() );
	}
	
	private IEnumerator WaitThenTurnOffBlackTransition(){
		yield return new WaitForSeconds( blackTransitionTime * .5f );
		localAudioManager.SetAudioEndLevel();
		blackTransition.renderer.enabled = false;
	}
	
	
	//coming out of the firstRun
	public void ActivateHomeAfterFirstRun(){
		isOnHomeScreen = true;
		
		menuLight.SetActiveRecursively( true );
		
		localPanelHome.ResetPlayButton();
		
		localGodRayTrigger.StartMoveBackAndForth();
		
        //activate congrats
		UnhideCongratsPrompt();
		// Moves the spider 100 units down and disables the main buttons, leaving the congrats
		// prompt as the way on; flare and spider rotation are not restarted here.
		homeSpider.transform.localPosition = moveHomeSpiderFirstRun;
		DeactivateMainButtons();
		
		localTK2DHelper.fadeTk2DSprite( blackTransition, blackTransitionTime * .5f, false, 0f, 1f, 0 );
		
		for( int i = 0; i < replaceBgFonts.Length; i++ ){
			if( replaceBgFonts[i] != null )replaceBgFonts[i].renderer.enabled = true;
		}
		
		StartCoroutine( WaitThenTurnOffBlackTransition() );
		
	}
	
	public void PressCongratsPrompt(){
		Debug.Log( "Press Congrats Prompt: no longer first run" );
		// The flag is cleared and saved before PlayLevel, so DeactivateHome takes the StartScene
		// branch; PlayLevel does nothing if the level is not loaded yet.
		localSaver.firstTimeLaunching = false;
		localSaver.Save();
		PlayLevel();
		StartCoroutine( WaitThenTurnOffCongratsPrompt() );
	}
	private IEnumerator WaitThenTurnOffCongratsPrompt(){
		// With blackTransitionTime at 1 the black fade takes 0.5 s, so the prompt is switched off
		// after it.
		yield return new WaitForSeconds( 1.5f );
		congratsPrompt.SetActiveRecursively( false );
	}
	
	public void DeactivateMainButtons(){
		playButton.collider.enabled = false;
		rightArrow.collider.enabled = false;
		leftArrow.collider.enabled = false;
	}
	public void ActivateMainButtons(){
		playButton.collider.enabled = true;
		rightArrow.collider.enabled = true;
		leftArrow.collider.enabled = true;
	}
	
	/// <summary>
	/// Unlike ActivateMainButtons, this leaves the play button's collider as it is.
	/// </summary>
	public void ActivateArrowButtons(){
		rightArrow.collider.enabled = true;
		leftArrow.collider.enabled = true;		
	}
	
	public void ActivateAndFadeInPlayButton(){
		playButton.collider.enabled = true;
		localTK2DHelper.fadeTk2DSprite( playButtonSprite, 1f, true, 0f, 1f, .34f );
	}
	
	
	
	public void HideCongratsPrompt(){
		
		for( int i = 0; i < congratsPromptElements.Length; i++ ){
			congratsPromptElements[i].renderer.enabled = false;
		}
		congratsPromptLongButton.collider.enabled = false;
	}
	public void UnhideCongratsPrompt(){
		
		
		for( int i = 0; i < congratsPromptElements.Length; i++ ){
			congratsPromptElements[i].renderer.enabled = true;
		}
		congratsPromptLongButton.collider.enabled = true;
	}
	
	
}
