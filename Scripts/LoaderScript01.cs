using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives the startup screen: waits for the saver, shows the localized logo, fills the load bar
/// over a timed span, loads the home scene additively, then hands over once it exists and a minimum
/// time has passed.
/// </summary>
public class LoaderScript01 : MonoBehaviour {

	public bool thisIsLiteVersion = true;
	
    [System.NonSerialized]
    public bool fullLoaded = false;

	public Saver localSaver = null;
	
	//variables for MainLogoAnim
	public tk2dSprite logoSprite = null;
	public GameObject logoGameObject = null;
	public AudioSource bgAudioSource = null;
	private Vector3 fullScaleTopLoadBar;
	public tk2dSprite loadbarTopSprite = null;
	public tk2dSprite loadbarBottomSprite = null;
	public tk2dAnimatedSprite mainLogoAnim01;
	public tk2dAnimatedSprite mainLogoAnim02;
	public tk2dSprite blackBG;
	
	//adjust timing
    private float timeForFullLoadBar = 11f;
    /// <summary>
    /// Added both to the bar's fill time and as a wait in StartHome when qualityLevel is above 1,
    /// so the bar and the hand-over stay in step. With 11 and 15 the bar fills over 26 seconds.
    /// </summary>
    private float additionalTimeToChangeQual = 15f;

    /// <summary>
    /// FullyLoaded keeps polling until at least this many seconds have passed since Initialize,
    /// even if the home scene is ready sooner.
    /// </summary>
    private float waitAtLeastSecBeforeHome = 11f;
    
	private float startTime = 0f;
	
	private DeviceManager localDeviceManager;
	
	public GodRay[] fuzzDotsArray;
	public GodRay fuzzDot01;
	public GodRay fuzzDot02;
	public GodRay fuzzDot03;
	public GodRay fuzzDot04;
	public GodRay fuzzDot05;
	
	private float adjustFuzzDotSize = 1f;
	
	public GameObject[] godRays;
	public GameObject[] godRaysNull01;
	public GameObject[] godRaysNull02;
	public GameObject[] godRaysNull03;
	public GameObject[] godRaysNull04;
	public GameObject[] godRaysNull05;
	public GameObject[] godRaysNull06;
	public GameObject[] godRaysNull07;
	public GameObject[] godRaysNull08;
	public GameObject[] godRaysNull09;
	public GameObject[] godRaysNull10;
	public GameObject[] godRaysNull11;

	private Tk2DHelper localTk2DHelper = null;
	
	private Color originalFontColor;
	private Color zeroAlphaFontColor;
	
	private Vector3 finalLogoSize;
	private Vector3 finalLogoPos;
	
	// Use this for initialization
	void Start () {
		Initialize();
	}
	
	void Initialize(){
		
		Debug.Log("****** IS THIS LITE VERSION? "+thisIsLiteVersion+" *******");
		
		localTk2DHelper = GetComponent(typeof(Tk2DHelper)) as Tk2DHelper;
		
		startTime = Time.time;
		
		fullScaleTopLoadBar = new Vector3(1.6f, 0.03f, 1f);

		//@adjust other things
		finalLogoSize = new Vector3(0.6f, 0.6f, 0.6f);
		finalLogoPos = new Vector3(-0.065f, 0.24f, -0.08f);
		
		// The alpha here is 100, not 1; it sits above the usual 0 to 1 range of a Color component.
		originalFontColor = new Color (0.545f, 0.545f, 0.545f, 100f);
		zeroAlphaFontColor = new Color (0.545f, 0.545f, 0.545f, 0f);
		
		FadeInLogo();
	}
	
	void FadeInLogo(){
	
		// ChangeLogoLang needs currLanguageCode from the saver, so this retries every half second
		// until the saver reports it is initialized.
		if(localSaver.saverInitialized){
			
			ChangeLogoLang(localSaver.currLanguageCode);
	
	        localTk2DHelper.fadeTk2DSprite(logoSprite, 2f, true, 1f, 1f, 0f);
	        localTk2DHelper.fadeTk2DSprite(loadbarBottomSprite, 2f, true, 2f, 1f, 0f);
	
	        localTk2DHelper.fadeTk2DSprite(loadbarTopSprite, 2f, true, 2f, 1f, 0f);
	    
	        StartCoroutine(StartPreLoad());
	
		}else{
			StartCoroutine(WaitThenFadeInLogoAgain());
		}

	}
	
	IEnumerator WaitThenFadeInLogoAgain(){
		
		yield return new WaitForSeconds(0.5f);
		
		FadeInLogo();
	
	}
	
	/// <summary>
	/// Loops every 0.25 seconds until DeviceManager is found, because the bar's fill time depends
	/// on its quality level.
	/// </summary>
	IEnumerator StartPreLoad() {//@this is just to make sure the devicemanager is finished before getting the correct quality so that we can modify the timing for the loadbar.
		
		// A DeviceManager object that is not in the scene yet leaves the manager null for the
		// null check below.
		localDeviceManager = GameObject.Find("DeviceManager") == null ? null : GameObject.Find("DeviceManager").GetComponent(typeof(DeviceManager)) as DeviceManager;
		if(localDeviceManager != null){
			if(localDeviceManager.qualityLevel > 1){//Two is Regular IPhone/Android
				timeForFullLoadBar = timeForFullLoadBar + additionalTimeToChangeQual;//if we have to change the quality level then it will add time to the load (since that takes 5 or so seconds)
			}
		}else{
			yield return new WaitForSeconds(0.25f);
			
			// The retry starts a new coroutine, and this failed pass ends here, so loading begins
			// only from the pass that found the manager.
			LoopStartPreLoad();
			yield break;
		}

		yield return null;
		
		StartLoading01();
	}
	
	void LoopStartPreLoad(){
		StartCoroutine(StartPreLoad());
	}

	void StartLoading01() {
	
    	loadbarTopSprite.renderer.enabled = true;
    	loadbarBottomSprite.renderer.enabled = true;
    	// The bar starts at zero width and is scaled to fullScaleTopLoadBar, so the x of 1.6 is
    	// its full length.
    	loadbarTopSprite.scale = new Vector3(0f, 0.03f, 1f);
    	
		localTk2DHelper.scaleTk2DSprite(loadbarTopSprite, fullScaleTopLoadBar, timeForFullLoadBar, true, 1f, Tk2DHelper.EaseType.LINEAR, 1f);
	
		StartCoroutine(AsynchLoad());
	}
	
    private AsyncOperation async = null;
	IEnumerator AsynchLoad() {
		
		yield return new WaitForSeconds(1f);

		//@we can check the device manager now to see if it's low end so that we can choose the lower rez version of the HOME scene
		if(localDeviceManager.qualityLevel == 3){
			Debug.Log("LOADING LOW REZ HOME");
			async = Application.LoadLevelAdditiveAsync("HOMELOWREZ");
		}else{
			Debug.Log("LOADING REGULAR REZ HOME");
			async = Application.LoadLevelAdditiveAsync("HOME");
		}
		
		yield return async;

		Debug.Log("finished loading ");
		
		Debug.Log("UNLOAD UNUSED ASSETS");
		// Run right after the additive load finishes so assets from the startup scene that are no
		// longer referenced can be freed.
		Resources.UnloadUnusedAssets();

    	FullyLoaded();
	}
         
    /// <summary>
    /// Hands over only when HomeManager exists and waitAtLeastSecBeforeHome has passed; otherwise
    /// it polls again every half second.
    /// </summary>
    void FullyLoaded() {//@This will run once every loop (eventually will pick up on the loadedLevel)
    
    	if(GameObject.Find("HomeManager") == null){//@This is to double check and make sure that the homescreen scene is already loaded (since we can tell the scene is done loading though sometimes it doesn't come back yet from "Awake")
    		Debug.Log("HomeManager is Null");
    		StartCoroutine(WaitAndFullyLoadedLoop());
    	}else if((Time.time - startTime) < waitAtLeastSecBeforeHome){//@(Time.time - startTime) is how long since we started loading.
    		StartCoroutine(WaitAndFullyLoadedLoop());
    	}else{
			
        	Debug.Log("FULLY LOADED");
       		fullLoaded = true;
			
        	StartCoroutine(StartHome());
        }
        
    }
	
	IEnumerator WaitAndFullyLoadedLoop(){
		
		yield return new WaitForSeconds(0.5f);
		
		FullyLoaded();
		
	}
	
	public void FadeOutLoadingBars(){
		//@Fade Out Load Bar
        localTk2DHelper.fadeTk2DSprite(loadbarBottomSprite, 1f, false, 0f, 1f, 0f);
        localTk2DHelper.fadeTk2DSprite(loadbarTopSprite, 1f, false, 0f, 1f, 0f);

        StartCoroutine(DeactivateLoadBars());
	}
	
	IEnumerator DeactivateLoadBars(){
		
        yield return new WaitForSeconds(1.5f);
        
        // Runs 1.5 seconds after the one second fade started, so the bars are fully faded before
        // they are deactivated.
        loadbarBottomSprite.gameObject.SetActiveRecursively(false);
        loadbarTopSprite.gameObject.SetActiveRecursively(false);
	}
	
	IEnumerator StartHome() {//@Waits and then runs all the things that need to happen before the main logo disappear
	
	    //unloads unused assets like the fonts
	    Debug.Log("UNLOAD UNUSED ASSETS");
	    Resources.UnloadUnusedAssets();
		
		// Same qualityLevel test as StartPreLoad, so the extra wait matches the extra time added
		// to the bar.
		if(localDeviceManager.qualityLevel > 1){//Two is Regular IPhone/Android
	    	yield return new WaitForSeconds(additionalTimeToChangeQual);//if we have to change the quality level then it will add time to the load (since that takes 5 or so seconds)
	    }
		
		//@Fade Out Load Bar
		FadeOutLoadingBars();
		
		localTk2DHelper.fadeTk2DSprite(blackBG, 2f, false, 1f, 1f, 0f);
		
		AnimatePosition.Do (logoGameObject, EZAnimation.ANIM_MODE.To, finalLogoPos, EZAnimation.quarticOut, 1f, 1f, null, null);
		AnimateScale.Do (logoGameObject, EZAnimation.ANIM_MODE.To, finalLogoSize, EZAnimation.quarticOut, 1f, 1f, null, null);
		
		GodRayTrigger localGodRayTrigger = GameObject.Find("godraytrigger").GetComponent<GodRayTrigger>();
		localGodRayTrigger.adjustMaxXScale = 0.4f;
		localGodRayTrigger.adjustMaxYScale = 0.4f;

		yield return new WaitForSeconds(1f);
		
		// HomeManager is known to exist here because FullyLoaded only starts StartHome once it was
		// found.
		HomeManager homeManager = GameObject.Find("HomeManager").GetComponent<HomeManager>();
		homeManager.ActivateArrowButtons();
		
		yield return new WaitForSeconds(1f);

		fuzzDot01.maxAlpha = 0.3f;
		fuzzDot02.maxAlpha = 0.3f;
		fuzzDot03.maxAlpha = 0.3f;
		fuzzDot04.maxAlpha = 0.3f;
		fuzzDot05.maxAlpha = 0.3f;
		
	}

	/// <summary>
	/// Each language picks its logo clips, a set of god ray positions and a dust size; codes not
	/// listed fall back to the English logo with dust size 1.
	/// </summary>
	public void ChangeLogoLang(string LangCodeAsString){
    	
        switch(LangCodeAsString){
        	case("EN"):
        		Debug.Log("EN");
        		mainLogoAnim01.Play("EN01");
        		mainLogoAnim02.Play("EN02");
        		
        		adjustFuzzDotSize = 1.1f;
        		RemapGodRayLocalPos(godRaysNull01);
        		
        	break;
        	case("FR"):
        		Debug.Log("FR");
        		mainLogoAnim01.Play("FR01");
        		mainLogoAnim02.Play("FR02");
        		
        		adjustFuzzDotSize = 1f;
        		RemapGodRayLocalPos(godRaysNull03);
        		
        	break;
        	case("ES"):
        		Debug.Log("ES");
        		mainLogoAnim01.Play("ES01");
        		mainLogoAnim02.Play("ES02");
        		
        		adjustFuzzDotSize = 1f;
        		RemapGodRayLocalPos(godRaysNull02);
        		
        	break;
        	case("RU"):
        		Debug.Log("RU");
        		mainLogoAnim01.Play("RU01");
        		mainLogoAnim02.Play("RU02");
        		
        		adjustFuzzDotSize = 1f;
        		RemapGodRayLocalPos(godRaysNull07);
        		
        	break;
        	case("DE"):
        		Debug.Log("DE");
        		mainLogoAnim01.Play("DE01");
        		mainLogoAnim02.Play("DE02");
        		
        		// German uses a dust size of 0.2, far below the others.
        		adjustFuzzDotSize = 0.2f;
        		RemapGodRayLocalPos(godRaysNull04);

        	break;
        	case("TR"):
        		Debug.Log("TR");
        		mainLogoAnim01.Play("TR01");
        		mainLogoAnim02.Play("TR02");
        		
        		adjustFuzzDotSize = 1f;
        		RemapGodRayLocalPos(godRaysNull05);
        		
        	break;
        	case("IT"):
        		Debug.Log("IT");
        		mainLogoAnim01.Play("IT01");
        		mainLogoAnim02.Play("IT02");
        		
        		adjustFuzzDotSize = 1f;
        		RemapGodRayLocalPos(godRaysNull02);
        		
        	break;
        	case("ZH"):
        		Debug.Log("ZH");
        		mainLogoAnim01.Play("ZH01");
        		mainLogoAnim02.Play("ZH02");
        		
        		adjustFuzzDotSize = 1.4f;
        		RemapGodRayLocalPos(godRaysNull08);
        		
        	break;
        	case("QU"):
        		Debug.Log("QU");
        		mainLogoAnim01.Play("QU01");
        		mainLogoAnim02.Play("QU02");
        		
        		adjustFuzzDotSize = 1.4f;
        		RemapGodRayLocalPos(godRaysNull08);
        		
        	break;
        	case("KO"):
        		Debug.Log("KO");
        		mainLogoAnim01.Play("KO01");
        		mainLogoAnim02.Play("KO02");
        		
        		adjustFuzzDotSize = 0.7f;
        		RemapGodRayLocalPos(godRaysNull10);
        		
        	break;
        	case("PT"):
        		Debug.Log("PT");
        		mainLogoAnim01.Play("PT01");
        		mainLogoAnim02.Play("PT02");
        		
        		adjustFuzzDotSize = 1f;
        		RemapGodRayLocalPos(godRaysNull09);
        		
        	break;
        	case("JA"):
        		Debug.Log("JA");
        		mainLogoAnim01.Play("JA01");
        		mainLogoAnim02.Play("JA02");
        		
        		adjustFuzzDotSize = 1.3f;
        		RemapGodRayLocalPos(godRaysNull06);
        		
        	break;
        	case("TH"):
        		Debug.Log("TH");
        		mainLogoAnim01.Play("TH01");
        		mainLogoAnim02.Play("TH02");
        		
        		adjustFuzzDotSize = 1.2f;
        		RemapGodRayLocalPos(godRaysNull11);
        		
        	break;
        	
        	default:
        		Debug.Log("LANG NOT FOUND.  USING EN TITLE GFX");
        		mainLogoAnim01.Play("EN01");
        		mainLogoAnim02.Play("EN02");
        		
        		adjustFuzzDotSize = 1f;
        		RemapGodRayLocalPos(godRaysNull01);
        		
        	break;
        	
        }
        
    }
    
    /// <summary>
    /// nullArray must be at least as long as godRays; a null entry leaves that ray where it is.
    /// Also pushes adjustFuzzDotSize to every fuzz dot, so it must be set before this is called.
    /// </summary>
    void RemapGodRayLocalPos(GameObject[] nullArray){
    	for(int i = 0; i < godRays.Length; i++){
			if(nullArray[i] != null){
				godRays[i].transform.localPosition = nullArray[i].transform.localPosition;
			}
		}
		
		//@hackish way to adust the overall dust size
		for(int i = 0; i < fuzzDotsArray.Length; i++){
			fuzzDotsArray[i].adjustFuzzDotSize = adjustFuzzDotSize;
		}
    }
}
