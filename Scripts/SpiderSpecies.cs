using UnityEngine;
using System.Collections;

/// <summary>
/// One species in the select list: its lock state (kept in the saver's unlocked flags and in
/// SpiderSwitcher.unlockedSpeciesIndexArray), its button's look, its info window and, once the
/// level has loaded, its hero spider.
/// </summary>
public class SpiderSpecies : MonoBehaviour {
	
	// index as IAPManager numbers them: 0 default, 1 black widow, 2 tarantula, 3 brown recluse, 4 wolf spider
	public int thisSpeciesIndex;
	public SpiderSwitcher.SpeciesEnum thisSpeciesEnum;
	
	[System.NonSerialized]
	public bool unlocked = false;
	
	// set by the hero spider's HookUpHeroSpider when the level loads
	[System.NonSerialized]
	public GameObject heroSpider;
	[System.NonSerialized]
	public Spider heroSpiderScript;
	[System.NonSerialized]
	public LevelManager localLevelManager;
	
	public tk2dSprite buttonSprite;
	public GameObject lockIcon;
	public GameObject speciesInfo;
	
	private Color activeColor = new Color(1f, 1f, 1f, 1f);
	private Color inactiveColor = new Color(0.7f, 0.7f, 0.7f, 0.6f);
	
	private Saver localSaver;
	private SpiderSwitcher localSpiderSwitcher;
	private EventManager localEventManager;
	
	void OnEnable () {
		EventManager.MakeAllSpeciesButtonsInactiveEvt += MakeButtonInactiveUnlessThisOne;
		EventManager.MakeAllSpeciesInfoInactiveEvt += MakeInfoInactiveUnlessThisOne;
	}
	
	void OnDisable () {
		EventManager.MakeAllSpeciesButtonsInactiveEvt -= MakeButtonInactiveUnlessThisOne;
		EventManager.MakeAllSpeciesInfoInactiveEvt -= MakeInfoInactiveUnlessThisOne;
	}
	
	void Start () {
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localSpiderSwitcher = GameObject.Find("SPIDERSWITCHER").GetComponent<SpiderSwitcher>();
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
		
		speciesInfo.SetActiveRecursively(false);
		StartCoroutine(WaitThenLoadLockState());
	}
	
	/// <summary>
	/// The saver's flags are only known once it is initialized, so this polls every half second.
	/// </summary>
	IEnumerator WaitThenLoadLockState () {
		while(!localSaver.saverInitialized){
			yield return new WaitForSeconds(0.5f);
		}
		SetLockState(ReadSavedUnlock());
		MakeButtonInactiveUnlessThisOne(localSaver.currentSpeciesEnum);
	}
	
	bool ReadSavedUnlock () {
		switch(thisSpeciesIndex){
			case 1: return localSaver.unlockedBlackWidow;
			case 2: return localSaver.unlockedTarantula;
			case 3: return localSaver.unlockedBrownRecluse;
			case 4: return localSaver.unlockedWolfSpider;
			default: return true;
		}
	}
	
	void WriteSavedUnlock (bool isUnlocked) {
		switch(thisSpeciesIndex){
			case 1: localSaver.unlockedBlackWidow = isUnlocked; break;
			case 2: localSaver.unlockedTarantula = isUnlocked; break;
			case 3: localSaver.unlockedBrownRecluse = isUnlocked; break;
			case 4: localSaver.unlockedWolfSpider = isUnlocked; break;
		}
		localSaver.Save();
	}
	
	void SetLockState (bool isUnlocked) {
		unlocked = isUnlocked;
		localSpiderSwitcher.unlockedSpeciesIndexArray[thisSpeciesIndex] = isUnlocked;
		lockIcon.renderer.enabled = !isUnlocked;
	}
	
	public void UnlockSpecies () {
		Debug.Log("UNLOCK SPECIES " + thisSpeciesIndex);
		SetLockState(true);
		WriteSavedUnlock(true);
	}
	
	/// <summary>
	/// The default spider is free and never locks.
	/// </summary>
	public void LockSpecies () {
		if(thisSpeciesIndex == 0){
			return;
		}
		Debug.Log("LOCK SPECIES " + thisSpeciesIndex);
		SetLockState(false);
		WriteSavedUnlock(false);
	}
	
	public void MakeInfoActive () {
		speciesInfo.SetActiveRecursively(true);
		localEventManager.FireMakeAllSpeciesInfoInactiveEvt(thisSpeciesIndex);
	}
	
	void MakeButtonInactiveUnlessThisOne (int exceptThisOne) {
		if(exceptThisOne == thisSpeciesIndex){
			buttonSprite.color = activeColor;
		}else{
			buttonSprite.color = inactiveColor;
		}
	}
	
	void MakeInfoInactiveUnlessThisOne (int exceptThisOne) {
		if(exceptThisOne != thisSpeciesIndex){
			speciesInfo.SetActiveRecursively(false);
		}
	}
}
