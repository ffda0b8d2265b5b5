/*
 * At start, registers this object, its Spider component and the scene's LevelManager on the
 * SpiderSpecies entry at index ourSpecies.
 */
using UnityEngine;

public class HookUpHeroSpider : MonoBehaviour {
    private LevelManager thisLocalLevelManager;

    public int ourSpecies;
    SpiderSwitcher localSpiderSwitcher;
	// Use this for initialization
	void Start () {
		


        localSpiderSwitcher = GameObject.Find("SPIDERSWITCHER").GetComponent<SpiderSwitcher>();

        thisLocalLevelManager = GameObject.Find("LevelManager").GetComponent<LevelManager>();
        // ourSpecies must be a valid index, and SPIDERSWITCHER and LevelManager must exist.
        SpiderSpecies thisSpiderSpecies = localSpiderSwitcher.spiderSpeciesScriptArray[ourSpecies];
        thisSpiderSpecies.heroSpider = gameObject;
        thisSpiderSpecies.heroSpiderScript = GetComponent<Spider>();
        thisSpiderSpecies.localLevelManager = thisLocalLevelManager;
	}

}
