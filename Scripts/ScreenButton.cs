/*
 * Connects a full-screen touch button to spider flicks. On each press during an active level, a
 * coroutine watches for a fixed window; every frame, it passes the press's world point to each
 * spider whose button toggle is on. If no spider toggles within the window, the press counts as a
 * plain screen press. On release, the flick flags on the hero and the small spiders are cleared.
 * Spider count comes from Saver, and the spiders themselves come from LevelManager.
 */
using UnityEngine;
using System.Collections;

public class ScreenButton : MonoBehaviour {

	public FlyMood localFlyMood;
	public bool screenButtonDown;
	private HomeManager localHomeManager;
	private LevelManager localLevelManager;
	private UIButton thisUIButton;

	[System.NonSerialized] public float startScreenPressTime;

	//---- FLICK VARIABLES-----//
	[System.NonSerialized] public float maxFlickTime = .3f;
	[System.NonSerialized] public float minFlickTime = .05f;
	[System.NonSerialized] public float maxAmountToRotateX = 90;
	[System.NonSerialized] public float maxAmountToRotateY = 200;
	[System.NonSerialized] public float flickRotationMultiplierX = 40.0f;
	[System.NonSerialized] public float flickRotationMultiplierY = 30.0f;
	[System.NonSerialized] public float flickDuration = 1.5f; //How long do we have to flick?
	[System.NonSerialized] public float minFlickDistance = 1;
	[System.NonSerialized] public float maxFlickDistance = 6;
	[System.NonSerialized] public float minAdjustFlickMagnitude = .2f;
	[System.NonSerialized] public float maxAdjustFlickMagnitude = 1f;
	//-------------------------//
	private Spider spiderWeFlicked;
	private Saver localSaver;
	// Use this for initialization
	void Start () 
	{

		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localHomeManager = GameObject.Find("HomeManager").GetComponent<HomeManager>();
		localLevelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
		thisUIButton = GetComponent<UIButton>();
		// OnInput only receives events after this delegate is registered, so Start must run before
		// touches are handled.
		thisUIButton.AddInputDelegate(OnInput);
	}
	
	public void OnInput(ref POINTER_INFO ptr)
	{
		// Input is ignored outside an active level, so a press there starts no flick window and a
		// release clears no flags.
		if(localLevelManager.levelCurrActive)
		{

			if (ptr.evt == POINTER_INFO.INPUT_EVENT.PRESS)
			{
				screenButtonDown = true;

				startScreenPressTime = Time.time;
				
				// Each press starts its own coroutine without stopping earlier ones, so quick
				// repeated presses run overlapping flick windows.
				StartCoroutine(PressScreen(ptr.devicePos));
			}
			else if(ptr.evt == POINTER_INFO.INPUT_EVENT.MOVE_OFF)
			{
				screenButtonDown = false;
			}
			else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
			{
				screenButtonDown = false;
				
				localLevelManager.heroSpider.localSpiderbutton.isBeingFlicked = false;
				
				//stop others:
				if(localSaver.numberOfSpiders > 1)
				{
					// The hero is held apart from smallSpiderArray, so only numberOfSpiders-1
					// entries are walked; with 3 spiders, indices 0 and 1 are cleared.
					for(int i = 0; i < localSaver.numberOfSpiders-1; i++)
					{
						if(localLevelManager.smallSpiderArray[i] != null)
						{
							localLevelManager.smallSpiderArray[i].localSpiderbutton.isBeingFlicked = false;
						}
					}
				}
			}

		}
	}
	
	IEnumerator PressScreen(Vector3 WhereWePressed)
	{

		// CALL THIS EVERY TIME WE PRESS IN THE MIDDLE OF CALCULATING THE BLINDISH STATE
		localFlyMood.ScreenPressed();

		// The hero's toggle must be off at the moment of the press, so a press that lands on an
		// already toggled hero opens no flick window.
		if(localLevelManager.heroSpider.hasFirstTimeEntered &&
		   localLevelManager.heroSpiderEntryStarted &&
		   localLevelManager.heroSpider.spiderButtonToggle == false)
		{

			bool weFlicked = false;

			Ray myRay = localLevelManager.coordinateCam.ScreenPointToRay(WhereWePressed);
			
			// The distance along the ray is the hero's z position, which gives the press a world
			// point near the spiders' depth.
			Vector3 worldV3OfPress = myRay.GetPoint(localLevelManager.heroSpider.transform.position.z);
			
			//--- FLICKS!-----//
			
			float t = 0f;
			// With flickDuration at 1.5, rate is about 0.667, so t reaches 1 after about 1.5
			// seconds of frames.
			float rate= 1.0f/flickDuration;
			while(t < 1.0f)
			{
				t += Time.deltaTime * rate;

				if(localLevelManager.heroSpider.spiderButtonToggle == true)
				{
					weFlicked = true;
					spiderWeFlicked = localLevelManager.heroSpider;

					// This runs every frame the toggle stays on, so the same press point is sent
					// to the spider's button repeatedly during the window.
					HandleFlick(worldV3OfPress, spiderWeFlicked);
				}

				if(localSaver.numberOfSpiders > 1)
				{
					for(int i = 0; i < localSaver.numberOfSpiders-1; i++)
					{

						if(localLevelManager.smallSpiderArray != null && localLevelManager.levelCurrActive && localLevelManager.smallSpiderArray[i] != null && localLevelManager.smallSpiderArray[i].spiderButtonToggle == true)
						{
							weFlicked = true;

							spiderWeFlicked = localLevelManager.smallSpiderArray[i];

							HandleFlick(worldV3OfPress, spiderWeFlicked);
						}
					}
				}

				yield return null;
			}
			
			if(weFlicked == false)
			{
				// This is reached only after the whole window ends, so a plain press is reported
				// about flickDuration seconds late.
				HandleScreenPress(worldV3OfPress);
			}


			
			//--- END FLICKS!-----//
		}
	}

	private void HandleFlick(Vector3 worldV3OfPress, Spider theSpider)
	{
		theSpider.localSpiderbutton.HandleFlick(worldV3OfPress);
	}
	
	private void HandleScreenPress(Vector3 worldV3OfPress)
	{
		Debug.Log ("PRESSED SCREEN");
	}

	IEnumerator LerpQuaternion(GameObject objToRotate, Quaternion fromRot, Quaternion toRot, float lerpTime)
	{
		float t = 0f;
		float rate= 1.0f/lerpTime;
		
		while(t < 1.0f)
		{
			t += Time.deltaTime * rate;
			
			// Quaternion.Lerp clamps t to 1, so a final frame where t overshoots still lands
			// exactly on toRot.
			objToRotate.transform.localRotation = Quaternion.Lerp(fromRot, toRot, t);
			
			yield return null;
		}
		
	}
	
}
