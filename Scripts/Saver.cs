using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Holds the player's settings, unlocks and photo background IDs, loads them with Easy Save 2 at
/// start and writes them back in a throttled way.
/// </summary>
public class Saver : MonoBehaviour
{
	/// <summary>
	/// Prefix for every Easy Save key. Changing it leaves earlier saves unread, so every field
	/// falls back to its default.
	/// </summary>
	string thisSave = "";

	[System.NonSerialized] public bool saverInitialized;
	[System.NonSerialized] public bool needToRestoreIAP;
	public bool zapSaveDataAtStart = false;
	[System.NonSerialized] public bool firstTimeLaunching = true;

	//The save data that we actually use in the game
	[System.NonSerialized] public string currLanguageCode;
	[System.NonSerialized] public int numberOfSpiders;
	[System.NonSerialized] public int timerSeconds; // 0 means off.
	[System.NonSerialized] public bool menuSoundOn = true;
	[System.NonSerialized] public int maxNumPhotoBgs = 5;  //THIS SETS THE NUMBER OF PHOTO BACKGROUNDS WE'LL KEEP ON FILE AT A TIME- a total of 8 including the 3 originals
	[System.NonSerialized] public int currNumPhotoBgs;
	[System.NonSerialized] public float photoQuality = 0.5f;
	[System.NonSerialized] public bool flyToggleOn;
	[System.NonSerialized] public int currentSpeciesEnum;
	[System.NonSerialized] public bool unlockedBlackWidow;
	[System.NonSerialized] public bool unlockedTarantula;
	[System.NonSerialized] public bool unlockedBrownRecluse;
	[System.NonSerialized] public bool unlockedWolfSpider;
	[System.NonSerialized] public bool startTimerAfterPress;
	[System.NonSerialized] public bool useMultiSpecies;
	[System.NonSerialized] public bool spiderSoundsScary;
	[System.NonSerialized] public int spiderSizeIndex;
	[System.NonSerialized] public int flySizeIndex;
	[System.NonSerialized] public bool hdQualBgs;
	[System.NonSerialized] public bool hasWarnedHdQual;
	[System.NonSerialized] public bool hasWarnedGiantSpiders;
	[System.NonSerialized] public int currPhotoBgSaveID;
	[System.NonSerialized] public List<int> listActiveSaveIDs;
	[System.NonSerialized] public bool[] arrayOriginalBackgroundsActive;
	[System.NonSerialized] public int numActiveOriginalBackgrounds;

	//===== Generally Internal Memebers, could be needed if they are pulled anywhere===
	public LoaderScript01 loaderScript;
	float timeLastSave;
	float minSecondsBetweenSaves = 3.0f;

	void Start()
	{
		if(zapSaveDataAtStart)
		{
			Debug.Log ("**************** ZAP SAVE DATA AT START *****************");
		}

		// PlayerPrefs returns 0 for a missing key, so a fresh install and a cleared PlayerPrefs
		// both count as a first run.
		int checkFirstRun = PlayerPrefs.GetInt("FirstRun");
		if(checkFirstRun == 0 || zapSaveDataAtStart == true)
		{
			Debug.Log("PlayerPrefs is 0 or null OR ZapSaveDataAtStart set in Saver: : first run!");
			// The flag is written before the defaults are built, so a crash during initialization
			// still counts as a launch next time.
			PlayerPrefs.SetInt("FirstRun", 1);
			PlayerPrefs.Save();
			firstTimeLaunching = true;
			ZapSaveData();
		}
		else
		{
			Debug.Log("PlayerPrefs is 1: not first run");
			firstTimeLaunching = false;

			//NOT FIRST TIME LAUNCING-- LOAD SAVE DATA
			Debug.Log("Not first run and there is save data to load");
			Load ();
		}
	}

	public void ZapSaveData()
	{
		Debug.Log ("Zapping Save Data");
		firstTimeLaunching = true;
		InitializeSavedPrefs();
	}

	public void Load()
	{
		// listActiveSaveIDs is the sentinel key. If it is missing, every other key is ignored and
		// all defaults, including unlocks, are reset.
		if(!ES2.Exists(thisSave + "listActiveSaveIDs"))
		{
			Debug.Log("NO SAVE DATA-- initialize for the first time");
			firstTimeLaunching = true;
			InitializeSavedPrefs();
		}
		else
		{
			Debug.Log("listActiveSaveIDs EXISTS as a save!  So load everything");

			if(ES2.Exists(thisSave + "firstTimeLaunching"))
			{
				firstTimeLaunching = ES2.Load<bool>(thisSave + "firstTimeLaunching");
			}
			else
			{
				firstTimeLaunching = true;
			}

			// ----------SAVE DATA----------
			if(ES2.Exists(thisSave + "numberOfSpiders"))
			{
				numberOfSpiders = ES2.Load<int>(thisSave + "numberOfSpiders");
			}
			else
			{
				numberOfSpiders = 1;
			}

			if(ES2.Exists(thisSave + "timerSeconds"))
			{
				timerSeconds = ES2.Load<int>(thisSave + "timerSeconds");
			}
			else
			{
				timerSeconds = 10;
			}

			if(ES2.Exists(thisSave + "menuSoundOn"))
			{
				menuSoundOn = ES2.Load<bool>(thisSave + "menuSoundOn");
			}
			else
			{
				menuSoundOn = true;
			}

			if(ES2.Exists(thisSave + "currLanguageCode"))
			{
				currLanguageCode = ES2.Load<string>(thisSave + "currLanguageCode");
			}
			else
			{
				// Falls back to the device's current language when no code was stored.
				currLanguageCode = Language.CurrentLanguage().ToString();
			}

			if(ES2.Exists(thisSave + "flyToggleOn"))
			{
				flyToggleOn = ES2.Load<bool>(thisSave + "flyToggleOn");
			}
			else
			{
				flyToggleOn = true;
			}

			if(ES2.Exists(thisSave + "startTimerAfterPress"))
			{
				startTimerAfterPress = ES2.Load<bool>(thisSave + "startTimerAfterPress");
			}
			else
			{
				startTimerAfterPress = false;
			}

			if(ES2.Exists(thisSave + "useMultiSpecies"))
			{
				useMultiSpecies = ES2.Load<bool>(thisSave + "useMultiSpecies");
			}
			else
			{
				useMultiSpecies = true;
			}

			if(ES2.Exists(thisSave + "spiderSoundsScary"))
			{
				spiderSoundsScary = ES2.Load<bool>(thisSave + "spiderSoundsScary");
			}
			else
			{
				spiderSoundsScary = true;//USE SCARY SOUNDS BY DEFAULT-- JUST IN CASE IT DOESN'T GET INITIALIZE FOR SOME REASON
			}

			if(ES2.Exists(thisSave + "spiderSizeIndex"))
			{
				spiderSizeIndex =ES2.Load<int>(thisSave + "spiderSizeIndex");
			}
			else
			{
				spiderSizeIndex = 3;
			}

			if(ES2.Exists(thisSave + "flySizeIndex"))
			{
				flySizeIndex = ES2.Load<int>(thisSave + "flySizeIndex");
			}
			else
			{
				flySizeIndex = 3;
			}

			if(ES2.Exists(thisSave + "hdQualBgs"))
			{
				hdQualBgs = ES2.Load<bool>(thisSave + "hdQualBgs");
			}
			else
			{
				hdQualBgs = false;
			}

			// Each warning shows once across launches; a missing key means it has not shown yet.
			hasWarnedHdQual = ES2.Exists(thisSave + "hasWarnedHdQual") && ES2.Load<bool>(thisSave + "hasWarnedHdQual");
			hasWarnedGiantSpiders = ES2.Exists(thisSave + "hasWarnedGiantSpiders") && ES2.Load<bool>(thisSave + "hasWarnedGiantSpiders");

			if(ES2.Exists(thisSave + "unlockedBlackWidow"))
			{
				unlockedBlackWidow = ES2.Load<bool>(thisSave + "unlockedBlackWidow");
			}
			else
			{
				// A missing unlock key means the purchase state is unknown. Lite builds default to
				// locked and premium builds to unlocked, and needToRestoreIAP asks for a store
				// restore.
				if(loaderScript.thisIsLiteVersion)
				unlockedBlackWidow = false;
				else
				unlockedBlackWidow = true;

				needToRestoreIAP = true;
			}

			if(ES2.Exists(thisSave + "unlockedTarantula"))
			{
				unlockedTarantula = ES2.Load<bool>(thisSave + "unlockedTarantula");
			}
			else
			{
				if(loaderScript.thisIsLiteVersion)
				unlockedTarantula = false;
				else
				unlockedTarantula = true;

				needToRestoreIAP = true;
			}

			if(ES2.Exists(thisSave + "unlockedBrownRecluse"))
			{
				unlockedBrownRecluse = ES2.Load<bool>(thisSave + "unlockedBrownRecluse");
			}
			else
			{
				if(loaderScript.thisIsLiteVersion)
				unlockedBrownRecluse = false;
				else
				unlockedBrownRecluse = true;

				needToRestoreIAP = true;
			}

			if(ES2.Exists(thisSave + "unlockedWolfSpider"))
			{
				unlockedWolfSpider = ES2.Load<bool>(thisSave + "unlockedWolfSpider");
			}
			else
			{
				if(loaderScript.thisIsLiteVersion)
				unlockedWolfSpider = false;
				else
				unlockedWolfSpider = true;

				needToRestoreIAP = true;
			}

			if(ES2.Exists(thisSave + "currentSpeciesEnum"))
			{
				currentSpeciesEnum = ES2.Load<int>(thisSave + "currentSpeciesEnum");
			}
			else
			{
				if(loaderScript.thisIsLiteVersion)
				currentSpeciesEnum = 0;
				else
				currentSpeciesEnum = 0;
			}


			// The count of active originals is rebuilt from the loaded array rather than stored,
			// so it always matches the array length and contents.
			if(ES2.Exists(thisSave + "originalBgArray"))
			{
				arrayOriginalBackgroundsActive = ES2.LoadArray<bool>(thisSave + "originalBgArray");

				// CALCULATE NUM OF ORIGINALS THAT ARE ACTIVE BASED ON THIS LOADED ARRAY
				numActiveOriginalBackgrounds = 0;
				for(int i = 0; i < arrayOriginalBackgroundsActive.Length; i++)
				{
					if(arrayOriginalBackgroundsActive[i] == true)
					{
						numActiveOriginalBackgrounds++;
					}
				}
			}
			else
			{
				InitializeOriginalBgs();
			}


			// If any of the three photo background keys is missing, everything but the unlocks is
			// reset, so the restored purchases above are kept.
			if(ES2.Exists(thisSave + "currNumPhotoBgs") && ES2.Exists(thisSave + "currPhotoBgSaveID") && ES2.Exists(thisSave + "listActiveSaveIDs"))
			{
				currNumPhotoBgs = ES2.Load<int>(thisSave + "currNumPhotoBgs");
				currPhotoBgSaveID = ES2.Load<int>(thisSave + "currPhotoBgSaveID");
				listActiveSaveIDs = ES2.LoadList<int>(thisSave + "listActiveSaveIDs");

				// The language only switches on a full load. The reset paths keep the device
				// language without calling SwitchLanguage.
				Language.SwitchLanguage(currLanguageCode);

				// FINISHED WITH LOADING
				saverInitialized = true;
			}
			else
			{
				firstTimeLaunching = true;
				InitializeEverythingButUnlocks();
			}
		}
	}

	/// <summary>
	/// Same defaults as InitializeSavedPrefs but leaves the unlock flags as loaded. If
	/// firstTimeLaunching is false, it only logs, yet it still saves and marks the saver
	/// initialized.
	/// </summary>
	void InitializeEverythingButUnlocks()
	{
		if(firstTimeLaunching)
		{

			InitializeOriginalBgs();

			numberOfSpiders = 1;
			timerSeconds = 10;
			menuSoundOn = true;
			currNumPhotoBgs = 0;
			flyToggleOn = true;
			startTimerAfterPress = false;
			useMultiSpecies = true;
			spiderSoundsScary = true;
			hdQualBgs = false;
			spiderSizeIndex = 3;
			flySizeIndex = 3;
			hasWarnedHdQual = false;
			hasWarnedGiantSpiders = false;

			if(loaderScript.thisIsLiteVersion)
			currentSpeciesEnum = 0;
			else
			currentSpeciesEnum = 0;

			currLanguageCode = Language.CurrentLanguage().ToString();

			currPhotoBgSaveID = 0;
			// Starts a fresh empty ID list, so earlier photo background IDs are forgotten and
			// currPhotoBgSaveID restarts at 0.
			listActiveSaveIDs = null; listActiveSaveIDs = new List<int>();
		}
		else
		{
			Debug.Log("ERROR!  Tried to call InitializeSavedPrefs but !firstTimeLaunching-- nothing initialized!!!!!!");
		}

		//Save all of the initialized stuff
		Save();

		// INITIALIZATION COMPLETE
		saverInitialized = true;
	}

	//This is only for the very first time launching.  We'll set all default values.
	void InitializeSavedPrefs()
	{
		if(firstTimeLaunching)
		{

			InitializeOriginalBgs();

			numberOfSpiders = 1;
			timerSeconds = 10;
			menuSoundOn = true;
			currNumPhotoBgs = 0;
			flyToggleOn = true;
			startTimerAfterPress = false;
			useMultiSpecies = true;
			spiderSoundsScary = true;
			hdQualBgs = false;
			spiderSizeIndex = 3;
			flySizeIndex = 3;
			hasWarnedHdQual = false;
			hasWarnedGiantSpiders = false;

			if(loaderScript.thisIsLiteVersion)
			currentSpeciesEnum = 0;
			else
			currentSpeciesEnum = 0;

			if(loaderScript.thisIsLiteVersion)
			{
				//FIRST TIME INITIALIZATION (i.e. either first download OR after zapping data) LITE MODE
				Debug.Log("FIRST TIME INITIALIZE LITE SPIDERS: LOCKING BLACK WIDOW, TARANTULA, BROWN RECLUSE, WOLF SPIDER");
				unlockedBlackWidow = false;
				unlockedTarantula = false;
				unlockedBrownRecluse = false;
				unlockedWolfSpider = false;

			}
			else
			{
				//FIRST TIME INITIALIZATION (i.e. either first download OR after zapping data) PREMIUM MODE
				Debug.Log("FIRST TIME INITIALIZE PREMIUM SPIDRS:  UNLOCKING BLACK WIDOW, TARANTULA, BROWN RECLUSE, WOLF SPIDER");
				unlockedBlackWidow = true;
				unlockedTarantula = true;
				unlockedBrownRecluse = true;
				unlockedWolfSpider = true;
			}

			currLanguageCode = Language.CurrentLanguage().ToString();

			currPhotoBgSaveID = 0;
			listActiveSaveIDs = null; listActiveSaveIDs = new List<int>();
		}
		else
		{
			Debug.Log("ERROR!  Tried to call InitializeSavedPrefs but !firstTimeLaunching-- nothing initialized!!!!!!");
		}


		//Save all of the initialized stuff
		Save();

		// INITIALIZATION COMPLETE
		saverInitialized = true;
	}

	/// <summary>
	/// Resets the 3 built-in backgrounds to active. numActiveOriginalBackgrounds must stay equal to
	/// the number of true entries.
	/// </summary>
	void InitializeOriginalBgs()
	{
		arrayOriginalBackgroundsActive = new bool[3];
		arrayOriginalBackgroundsActive[0] = true;
		arrayOriginalBackgroundsActive[1] = true;
		arrayOriginalBackgroundsActive[2] = true;

		numActiveOriginalBackgrounds = arrayOriginalBackgroundsActive.Length;
	}

	//============================== Saving below ========================--
	public void Save()
	{
		// Stopping all coroutines cancels any pending save, so a burst of calls produces one
		// write about 3 seconds after the last call. A save requested before the loader reports
		// fullLoaded (such as the initializers' during Start) waits in SaveLoop02 until it does.
		StopAllCoroutines(); // THIS WILL STOP COROUTINES THAT WON'T BE NEEDED INSTEAD OF RE-STARTING COROUTINE
		StartCoroutine(SaveLoop01());
	}

	// MAKES SURE AT LEAST minSecondsBetweenSaves HAVE PASSED BETWEEN SAVES TO MAIN TAIN SPEED
	public IEnumerator SaveLoop01()
	{
	
		yield return new WaitForSeconds(minSecondsBetweenSaves);
		SaveLoop02();
	}
	
	public void SaveLoop02()
	{
		
		// Writes only once the loader is fully loaded and more than minSecondsBetweenSaves passed
		// since the last write. Otherwise it waits another full interval and checks again.
		if(loaderScript.fullLoaded && Time.time - timeLastSave > minSecondsBetweenSaves)
		{
			StopAllCoroutines();
			ActuallySave();
			
		}
		else
		{
			StopAllCoroutines();
			StartCoroutine(SaveLoop01());
		}
	}
	
	public void ActuallySave()
	{
		Debug.Log ("ACTUALLY SAVING");

		ES2.Save(firstTimeLaunching, thisSave + "firstTimeLaunching");

		ES2.Save(numberOfSpiders, thisSave + "numberOfSpiders");
		ES2.Save(timerSeconds, thisSave + "timerSeconds");
		ES2.Save(menuSoundOn, thisSave + "menuSoundOn");
		ES2.Save(currNumPhotoBgs, thisSave + "currNumPhotoBgs");
		ES2.Save(currLanguageCode, thisSave + "currLanguageCode");
		
		ES2.Save (currPhotoBgSaveID, thisSave + "currPhotoBgSaveID");
		ES2.Save<int>(listActiveSaveIDs, thisSave + "listActiveSaveIDs");
	
		ES2.Save(flyToggleOn, thisSave + "flyToggleOn");
		ES2.Save(startTimerAfterPress, thisSave + "startTimerAfterPress");
		// Stored under "originalBgArray", not the field name; Load must use the same key.
		ES2.Save(arrayOriginalBackgroundsActive, thisSave + "originalBgArray");
		ES2.Save(useMultiSpecies, thisSave + "useMultiSpecies");
		ES2.Save(unlockedBlackWidow, thisSave + "unlockedBlackWidow");
		ES2.Save(unlockedTarantula, thisSave + "unlockedTarantula");
		ES2.Save(unlockedBrownRecluse, thisSave + "unlockedBrownRecluse");
		ES2.Save(unlockedWolfSpider, thisSave + "unlockedWolfSpider");
		ES2.Save(currentSpeciesEnum, thisSave + "currentSpeciesEnum");
		ES2.Save(spiderSoundsScary, thisSave + "spiderSoundsScary");
		ES2.Save(hdQualBgs, thisSave + "hdQualBgs");
		ES2.Save (spiderSizeIndex, thisSave + "spiderSizeIndex");
		ES2.Save (flySizeIndex, thisSave + "flySizeIndex");
		ES2.Save (hasWarnedHdQual, thisSave + "hasWarnedHdQual");
		ES2.Save (hasWarnedGiantSpiders, thisSave + "hasWarnedGiantSpiders");


		timeLastSave = Time.time;
	}
	
	public void SetCorrectActiveBackground()
	{
		Debug.Log("Setting Correct Active Background based on Save data");
		GameObject.Find("EventManager").GetComponent<EventManager>().FireActivateNewBackground();

	}

	/// <summary>
	/// Reserves the ID by adding it to listActiveSaveIDs. Call Save afterwards to persist the list.
	/// </summary>
	public int ReturnNewSaveID()
	{
		int foundSaveId = ReturnUniqueSaveID();
		listActiveSaveIDs.Add(foundSaveId);
		return foundSaveId;
	}
	
	/// <summary>
	/// Tries up to 20 consecutive IDs from currPhotoBgSaveID and advances that counter past the one
	/// chosen. Example: counter 4 with 4 and 5 taken returns 6 and sets the counter to 7.
	/// </summary>
	int ReturnUniqueSaveID()
	{

		// START Num and move up since we won't remove anythign from this list-- so remove 1 from count to STOP.
		// Slow, but this is a checked list of MAX 10 elements, so we don't care.
		int numToTry = currPhotoBgSaveID;
		for(int i = 0; i < 20; i++)
		{
			if(NewSaveIDIsOkay(numToTry))
			{
				currPhotoBgSaveID = numToTry + 1;
				Debug.Log("UNIQUE SAVE ID OF " + numToTry + " FOUND AND ASSIGNED");
				return numToTry;
			}
			else
			{
				Debug.Log ("SaveID of " + numToTry + "wasn't unique-- looping to find another one");
				numToTry ++;
			}
		}

		// After 20 collisions a random ID from 10000 to 99999 is returned unchecked for
		// uniqueness.
		return Random.Range(10000, 100000);
	}
	
	bool NewSaveIDIsOkay(int numToTry)
	{
		
		for(int i = 0; i < listActiveSaveIDs.Count; i ++)
		{
			if(numToTry == listActiveSaveIDs[i])
			return false;
		}
		return true;
	}
}
