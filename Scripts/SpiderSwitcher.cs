using UnityEngine;

/// <summary>
/// Knows the five species (0 default, 1 black widow, 2 tarantula, 3 brown recluse, 4 wolf spider),
/// which of them are unlocked, and which one is the level's hero. Lives on "SPIDERSWITCHER".
/// </summary>
public class SpiderSwitcher : MonoBehaviour {
	
	public enum SpeciesEnum{DefaultSpider, BlackWidow, Tarantula, BrownRecluse, WolfSpider};
	
	// one per species, in species index order
	public SpiderSpecies[] spiderSpeciesScriptArray;
	
	// the species for each value saved in Saver.currentSpeciesEnum
	[System.NonSerialized]
	public SpeciesEnum[] speciesIndexArray = new SpeciesEnum[]{SpeciesEnum.DefaultSpider,
																SpeciesEnum.BlackWidow,
																SpeciesEnum.Tarantula,
																SpeciesEnum.BrownRecluse,
																SpeciesEnum.WolfSpider};
	
	// kept in step by each SpiderSpecies; the default spider is always unlocked
	[System.NonSerialized]
	public bool[] unlockedSpeciesIndexArray = new bool[]{true, false, false, false, false};
	
	[System.NonSerialized]
	public int currentlySelectedSpecies = 0;
	
	[System.NonSerialized]
	public LevelManager localLevelManager;
	
	private Saver localSaver;
	private EventManager localEventManager;
	
	void Start () {
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
	}
	
	/// <summary>
	/// Selects the species, saves the choice, makes its hero spider the level's hero and dims the
	/// other species' buttons.
	/// </summary>
	public void SwitchMainSpider(SpeciesEnum species){
		Debug.Log("SWITCH MAIN SPIDER TO " + species);
		
		currentlySelectedSpecies = (int)species;
		localSaver.currentSpeciesEnum = (int)species;
		localSaver.Save();
		
		if(localLevelManager != null){
			localLevelManager.SetHeroSpider(spiderSpeciesScriptArray[currentlySelectedSpecies].heroSpiderScript);
		}
		
		localEventManager.FireMakeAllSpeciesButtonsInactiveEvt(currentlySelectedSpecies);
	}
}
