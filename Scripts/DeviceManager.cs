using UnityEngine;
using System.Collections;


/// <summary>
/// Sorts the device by screen aspect ratio and iOS generation. It then sets the photo limit and
/// photo quality on Saver, the spider count, and the QualitySettings level. Other scripts should
/// wait for initialized before reading these fields.
/// </summary>
public class DeviceManager : MonoBehaviour {
	
	/// <summary>
	/// Named by aspect ratio class. Tall phones fall into iphone5, and 4:3 screens, including iPod
	/// models, fall into ipad.
	/// </summary>
	public enum deviceTypes{ipad, iphone5, iphone4};
	
	[System.NonSerialized]
	public bool isOldIpadMini;
	[System.NonSerialized]
	public deviceTypes thisDevice;
	[System.NonSerialized]
	public bool isIpod4;
	
	//index #'s of anti-aliasing settings in the "Graphics" tab of the QualitySettings.
	//used to control AA per device.
	[System.NonSerialized]
	public int noAAIndex;
	[System.NonSerialized]
	public int yesAAIndex;
	[System.NonSerialized]
	public int lowestAAIndex;
	
	private Saver localSaver;
	
	[System.NonSerialized]
	public bool initialized = false;
	
	[System.NonSerialized]
	public int qualityLevel = 3;
	

	
	[System.NonSerialized]
	public int maxNumSpidersForDevice = 6;
	
	
	//CONSTANTS
	//hardcoded constants
	private int maxTotalPhotosLow = 4;
	private int maxTotalPhotosMed = 5;
	private int maxTotalPhotosHigh = 7;
	
	
	
	// Use this for initialization
	void Start () {
		// Saver must already exist when this runs, because DetermineDevice writes to it.
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		DetermineDevice();
	}
	
	
	void DetermineDevice(){
		// Width divided by height, which assumes portrait. For example, 768/1024 gives 0.75
		// (iPad), 640/960 gives 0.667 (iphone4), and 640/1136 gives 0.563 (iphone5).
		float screenRatio = (float)Screen.width/(float)Screen.height;
		Debug.Log ("screen width: "+Screen.width+" screen height: "+Screen.height+" calculated screen ratio (w/h): "+screenRatio);
		
		//this value should be ~.75
		if(screenRatio >= 0.7f){
			Debug.Log ("RUNNING ON IPAD SCREEN RATIO");
			thisDevice = DeviceManager.deviceTypes.ipad;
			
			//***OLDER IPADS
			if(iPhone.generation == iPhoneGeneration.iPad1Gen 
				|| iPhone.generation == iPhoneGeneration.iPad2Gen
				|| iPhone.generation == iPhoneGeneration.iPadMini1Gen){
				
				localSaver.maxNumPhotoBgs = maxTotalPhotosMed;
				localSaver.photoQuality = .3f;
				maxNumSpidersForDevice = 4;
				Debug.Log ("QUALITYLEVEL 3: LOW REZ HOME AND NO FUR SPIDERS");

				qualityLevel = 3;
				
			}else{
				//*** IPAD MINI or AIR with width 1024 or less
				if(Screen.width <= 1030){
					isOldIpadMini = true;
					
					localSaver.maxNumPhotoBgs = maxTotalPhotosHigh;
					localSaver.photoQuality = .8f;
					qualityLevel = 1;
				}else{
					//*** NEWER IPADS WITH HIGHER RESOLUTION
					Debug.Log ("NEWER IPAD with screen rez of 2048");
					
					if(iPhone.generation == iPhoneGeneration.iPad3Gen){
						maxNumSpidersForDevice = 5;
					}else{
						maxNumSpidersForDevice = 6;
					}
					localSaver.maxNumPhotoBgs = maxTotalPhotosHigh;
					localSaver.photoQuality = .8f;
					qualityLevel = 1;
				}
				
			}
		}else if(screenRatio < 0.7f && screenRatio > 0.6f){
			Debug.Log ("RUNNING ON IPHONE4 SCREEN RATIO");
			thisDevice = DeviceManager.deviceTypes.iphone4;
			
			//LEVEL 3 OF GRAPHICS-- very low res home in original square aspect ratio and no fur spiders
			if(iPhone.generation == iPhoneGeneration.iPhone3G ||
				iPhone.generation == iPhoneGeneration.iPhone3GS ||
				iPhone.generation == iPhoneGeneration.iPodTouch1Gen ||
				iPhone.generation == iPhoneGeneration.iPodTouch2Gen ||
				iPhone.generation == iPhoneGeneration.iPodTouch3Gen ||
					iPhone.generation == iPhoneGeneration.iPhone ||
					iPhone.generation == iPhoneGeneration.iPodTouch4Gen){
				
				localSaver.maxNumPhotoBgs = maxTotalPhotosLow;
				localSaver.photoQuality = .3f;
				
				maxNumSpidersForDevice = 4;
				Debug.Log ("QUALITYLEVEL 3: LOW REZ HOME AND NO FUR SPIDERS");
				
				qualityLevel = 3;
				isIpod4 = true;
			}else{
				if(iPhone.generation == iPhoneGeneration.iPhone4){
					maxNumSpidersForDevice = 4;
				}else{
					maxNumSpidersForDevice = 5;
				}
				
				localSaver.maxNumPhotoBgs = maxTotalPhotosMed;
				localSaver.photoQuality = .4f;
				//NO FUR ON SPIDERS BUT FULL REZ HOME
				Debug.Log ("QUALITYLEVEL 2: FULL REZ HOME BUT NO FUR SPIDERS");
				
				qualityLevel = 2;
			}
		}else{
			Debug.Log ("RUNNING ON TALL IPHONE5 SCREEN RATIO");
			thisDevice = DeviceManager.deviceTypes.iphone5;
			
			maxNumSpidersForDevice = 6;
			
			localSaver.maxNumPhotoBgs = maxTotalPhotosHigh;
			localSaver.photoQuality = .8f;
			
			Debug.Log ("QUALITYLEVEL 1: FULL REZ HOME AND FUR SPIDERS");

			qualityLevel = 1;
		}
		
		// Any qualityLevel that is not 2 or 3 uses the high setting.
		if(qualityLevel == 3){
			SetLowestQualIndex();
		}else if(qualityLevel == 2){
			SetLowQualIndex();
		}else{
			SetHighQualIndex();
		}
		
		initialized = true;
	}
	
	
	/// <summary>
	/// If no entry matches the name, the index stays 0 and the first quality level is applied. If
	/// several entries match, the last one wins.
	/// </summary>
	void SetLowestQualIndex(){
		//LOOPING CODE
		//*SET LOWEST QUALITY SETTINGS FOR: iphone4G and below
		for(int i = 0; i < QualitySettings.names.Length; i++){
			if(QualitySettings.names[i] == "LowestAA"){
				lowestAAIndex = i;
			}
		}
		QualitySettings.SetQualityLevel(lowestAAIndex);
		Debug.Log ("SETTING QUALITY LEVEL TO LowestAA (ipod4G and older)");
	}
	
	void SetHighQualIndex(){
		//LOOPING CODE
		//*SET HIGH QUALITY SETTINGS FOR: ipad2 and newer, iphone5 and newer
		for(int i = 0; i < QualitySettings.names.Length; i++){
			if(QualitySettings.names[i] == "YesAA"){
				yesAAIndex = i;
			}
		}
		QualitySettings.SetQualityLevel(yesAAIndex);
		Debug.Log ("SETTING QUALITY LEVEL TO YesAA (ipad2, iphone5 and newer devices");
	}
	
	void SetLowQualIndex(){
		//LOOPING CODE
		//*SET LOW QUALITY SETTINGS FOR: iPhone4 and iPhone4s
		for(int i = 0; i < QualitySettings.names.Length; i++){
			if(QualitySettings.names[i] == "NoAA"){
				noAAIndex = i;
			}
		}
		QualitySettings.SetQualityLevel(noAAIndex);
		Debug.Log ("SETTING QUALITY LEVEL TO NoAA (iphone4 and 4s)");
	}
	
	
	
	/// <summary>
	/// Moves the home screen layout objects after a delay, so the home scene has time to load.
	/// </summary>
	public void RepositionHomeForDevice(){
		StartCoroutine(RepositionHomeForDevice02());
	}
	
	IEnumerator RepositionHomeForDevice02(){
		yield return new WaitForSeconds(1.5f);
		
		//this is to catch if we're debug relaunching this over level bounds.  we should just give it some extra time when debugging
		if(GameObject.Find("HomeManager") == null){
			RepositionHomeForDevice();
		}else{
		
		Camera homeCamera = GameObject.Find("Home Camera").GetComponent<Camera>();
		Camera gameUICam = GameObject.Find("GameUICamera").GetComponent<Camera>();
		HomeManager localHomemanager = GameObject.Find("HomeManager").GetComponent<HomeManager>();		
		
		if(thisDevice == DeviceManager.deviceTypes.iphone5){
			// The offsets add up, so running this twice moves these objects twice.
			OffsetLocalPosition(homeCamera.gameObject, 0f, 0f, -0.1f);
			OffsetLocalPosition(gameUICam.gameObject, 0f, 0f, -0.1f);
			//*SELECT THE HEADERS-- THIS IS TO ELIMINATE ANY POTENTIAL BLUR PLANES THAT WILL GET IN THE WAY
			GameObject header01 = GameObject.Find("Header_languages");
			GameObject header02 = GameObject.Find("Header_setbg");
			GameObject header03 = GameObject.Find("Header_credits");
			GameObject header04 = GameObject.Find("Header_instructions");
			GameObject header05 = GameObject.Find("Header_settings");
			GameObject header06 = GameObject.Find("Header_select");
			
			// Moving the headers up by 100 puts them far outside the view.
			OffsetLocalPosition(header01, 0f, 100f, 0f);
			OffsetLocalPosition(header02, 0f, 100f, 0f);
			OffsetLocalPosition(header03, 0f, 100f, 0f);
			OffsetLocalPosition(header04, 0f, 100f, 0f);
			OffsetLocalPosition(header05, 0f, 100f, 0f);
			OffsetLocalPosition(header06, 0f, 100f, 0f);
			
			for(int i = 0; i < localHomemanager.headerGfx.Length; i ++){
				OffsetLocalPosition(localHomemanager.headerGfx[i], 0f, .095f, 0f);
			}
			
			//*SELECT THE SECTIONS AND RESIZE THEM 
			GameObject mainNavButtons = GameObject.Find("MAINNAVBUTTONS");
			
			OffsetLocalPosition(mainNavButtons, 0f, -.08f, -.03f);
			
			GameObject bottomBlurMasks = GameObject.Find("blurmasks_bottom_parent");
			GameObject topBlurMasks = GameObject.Find("blurmasks_top_parent");
			
			OffsetLocalPosition(bottomBlurMasks, 0f, -.15f, 0);
			OffsetLocalPosition(topBlurMasks, 0f, .091f, 0);
			
			GameObject thumbnailScrolllist = GameObject.Find("THUMBSCROLLLIST");
			GameObject selectPreview = GameObject.Find("SELECTPREVIEWS");
			OffsetLocalPosition(thumbnailScrolllist, -.03f, 0f, 0f);
			OffsetLocalPosition(selectPreview, .03f, 0f, 0f);
			
			//move the SGAMESLOGO up a bit so it's not so squished
			localHomemanager.sGamesLogo.transform.localPosition = new Vector3(327.3521f, 347f, .1582222f);
			
		}else if(thisDevice == DeviceManager.deviceTypes.iphone4){
			
			// On iphone4 the select scroll list may be missing, so it is only moved when found.
			// The iPad branch assumes the list is present.
			if(GameObject.Find("SCROLLLISTSELECT") != null){
				GameObject selectScrollList = GameObject.Find("SCROLLLISTSELECT");
				selectScrollList.transform.localPosition = new Vector3(selectScrollList.transform.localPosition.x, -.47f, selectScrollList.transform.localPosition.z);
			}
			
			
			
		}else{
			//IPADS
			Vector3 newGalleDexLogoSize = new Vector3(.38f, .38f, .38f);
			tk2dSprite galleDexLogoSprite = localHomemanager.sGamesLogo.GetComponent<tk2dSprite>();
			galleDexLogoSprite.scale = newGalleDexLogoSize;
			
		

			
			localHomemanager.pickBgPreviewSpider.transform.localScale = new Vector3(.1f, .1f, .1f);
			
			GameObject selectScrollList = GameObject.Find("SCROLLLISTSELECT");
			Vector3 newPosV3 = new Vector3(selectScrollList.transform.localPosition.x, -.45f, selectScrollList.transform.localPosition.z);
			selectScrollList.transform.localPosition = newPosV3;
			
			
			
			GameObject langObj = GameObject.Find("LANG");
			Vector3 newLangPosV3 = new Vector3(langObj.transform.localPosition.x, -.4f, langObj.transform.localPosition.z);
			langObj.transform.localPosition = newLangPosV3;
		}
		}
		
	}
	
	public void RepositionLevelForDevice(){
		if(thisDevice == DeviceManager.deviceTypes.iphone5){
		}
	}
	
	/// <summary>
	/// Adds the offsets to the current local position.
	/// </summary>
	void OffsetLocalPosition(GameObject target, float changeX, float changeY, float changeZ){
		Vector3 oldV3 = target.transform.localPosition;
		Vector3 newV3 = new Vector3(oldV3.x + changeX, oldV3.y + changeY, oldV3.z + changeZ);
		target.transform.localPosition = newV3;
	}
	
	
}
