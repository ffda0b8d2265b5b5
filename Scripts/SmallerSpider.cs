/*
 * Turns this spider into a smaller companion of a hero spider. On Start, one of five random size
 * tiers is picked, the object is scaled from the hero's scale, and the hero's cushion, depth,
 * flick, collider and walk-speed values are copied with that tier's factors. The furred or furless
 * tarantula is chosen by device quality. Three parallel species arrays indexed 0 to 4 are then
 * built, which SwitchSmallSpiderSpecies reads, so Initialize must run before any species switch.
 * DestroySmallSpider resets the Spider component rather than removing the GameObject.
 */
using UnityEngine;
using System.Collections;

public class SmallerSpider : MonoBehaviour 
{
	/// <summary>
	/// Filled in Initialize from the Spider component on this same GameObject.
	/// </summary>
	[System.NonSerialized]
	public Spider localSpider;
	
	private DeviceManager localDeviceManager;
	
	// Use to resize our small spiders
	public GameObject heroSpider;
	public Spider heroSpiderScript;
	
	
	// Fur
	public Animation animTarantulaFur;
	public GameObject spider_tarantulaFur;
	public tk2dSprite[] shadows_tarantulaFur;
	
	// No fur
	public Animation animTarantulaNoFur;
	public GameObject spider_tarantulaNoFur;
	public tk2dSprite[] shadows_tarantulaNoFur;
	
	
	private Animation[] arrayAnims;
	public Animation animDefaultSpider;
	public Animation animBlackWidow;
	public Animation animTarantula;
	public Animation animBrownRecluse;
	public Animation animWolfSpider;
	
	private GameObject[] arraySpiderMeshes;
	public GameObject spider_default;
	public GameObject spider_blackwidow;
	public GameObject spider_tarantula;
	public GameObject spider_brownrecluse;
	public GameObject spider_wolfspider;
	
	/// <summary>
	/// One shadow set per species, indexed the same way as arraySpiderMeshes and arrayAnims.
	/// </summary>
	private tk2dSprite[][] arrayOfShadows;
	public tk2dSprite[] shadows_default;
	public tk2dSprite[] shadows_blackwidow;
	public tk2dSprite[] shadows_tarantula;
	public tk2dSprite[] shadows_brownrecluse;
	public tk2dSprite[] shadows_wolfspider;

	
	// Our adjustments
	float scaleAdjust;	
	float offScreenCushionAdjust;
	float onScreenCushionAdjust;
	float zDeltaTopLevel3DSpiderAdjust;
	float colliderOffset;
	float extraSmallSpiderFlickAdjust;
	float speedAdjust;
	
	
	
	void Start ()
	{
		Initialize();
	}	
	
	
	private void Initialize() {
		
		// Get reference
		localSpider = gameObject.GetComponent<Spider>();
		
		// Set our type
		localSpider.isSmallSpider = true;
		
		localDeviceManager = GameObject.Find ("DeviceManager").GetComponent<DeviceManager>();
		
		// Set our spider adjustments
		// 0.95, 0.9, 0.85, 0.8, 0.75				
		int adjustNum = Random.Range(0, 5);
		// Random.Range with int arguments excludes the maximum, so adjustNum is 0 to 4, and the
		// final else branch is tier 4, the 0.75 scale.
		if (adjustNum == 0) {
			// 0.95
			scaleAdjust = 0.95f;			
			offScreenCushionAdjust = 0.95f;
			zDeltaTopLevel3DSpiderAdjust = 0.95f;
			extraSmallSpiderFlickAdjust = 1.05f;
			colliderOffset = 0.5f;
			onScreenCushionAdjust = 0.25f;
			speedAdjust = 0.95f;
			
		} else if (adjustNum == 1) {
			// 0.9
			scaleAdjust = 0.9f;
			offScreenCushionAdjust = 0.9f;
			zDeltaTopLevel3DSpiderAdjust = 0.9f;
			extraSmallSpiderFlickAdjust = 1.1f;
			colliderOffset = 1f;
			onScreenCushionAdjust = 0.5f;
			speedAdjust = 0.9f;
			
		} else if (adjustNum == 2) {
			// 0.85
			scaleAdjust = 0.85f;
			offScreenCushionAdjust = 0.85f;
			zDeltaTopLevel3DSpiderAdjust = 0.85f;
			extraSmallSpiderFlickAdjust = 1.3f;
			colliderOffset = 1.5f;
			onScreenCushionAdjust = 0.75f;
			speedAdjust = 0.85f;
			
		} else if (adjustNum == 3) {
			// 0.8
			scaleAdjust = 0.8f;
			offScreenCushionAdjust = 0.8f;
			zDeltaTopLevel3DSpiderAdjust = 0.8f;
			extraSmallSpiderFlickAdjust = 1.5f;
			colliderOffset = 2f;
			onScreenCushionAdjust = 1f;
			speedAdjust = 0.8f;
			
		} else {
			// 0.75
			scaleAdjust = 0.75f;
			offScreenCushionAdjust = 0.75f;
			zDeltaTopLevel3DSpiderAdjust = 0.75f;
			extraSmallSpiderFlickAdjust = 1.75f;
			colliderOffset = 1f;
			onScreenCushionAdjust = 1.25f;
			speedAdjust = 0.75f;
			
		}
		
		
		// Swap out furry tarantula for non furry tarantula depending on quality level
		if (localDeviceManager.qualityLevel > 1) {
			// A quality level above 1 passes true, which keeps the furless tarantula and destroys
			// the furred one.
			SwapTarantulaFur(true);
		} else {
			SwapTarantulaFur(false);
		}
		
		
		// Scale ourselves based on previously determined scaleAdjust
		Vector3 newScale = new Vector3( heroSpider.gameObject.transform.localScale.x * scaleAdjust, heroSpider.gameObject.transform.localScale.y * scaleAdjust, heroSpider.gameObject.transform.localScale.z * scaleAdjust);
		// The same factor is applied to every axis: for example, a hero scale of 2 with the 0.75
		// tier gives 1.5.
		gameObject.transform.localScale = newScale;
		
		
		// Have to duplicate these values because Spider doesn't update them at runtime, only onLevelWasLoaded()
		
		// offscreencushion
		localSpider.EdgeCushionOffScreen = heroSpiderScript.EdgeCushionOffScreen * offScreenCushionAdjust;		
		
		// onscreencushion
		localSpider.EdgeCushionOnScreen = heroSpiderScript.EdgeCushionOnScreen * onScreenCushionAdjust;
		
		// zdepthdiffospider3dspider
		localSpider.localSpiderbutton.zDepthDiffTopLevelSpiderThreeDSpider = heroSpiderScript.localSpiderbutton.zDepthDiffTopLevelSpiderThreeDSpider * zDeltaTopLevel3DSpiderAdjust;		
		
		// extraSmallSpiderFlickAdjust
		localSpider.localSpiderbutton.extraSmallSpiderFlickAdjust = extraSmallSpiderFlickAdjust;
		
		
		// Change collider offset
		BoxCollider spriteCollider = (BoxCollider) gameObject.collider;     
		// Pushes the box collider's center back along z by the tier's colliderOffset: for example,
		// tier 3 moves it by 2 units while scale stays at 0.8.
		Vector3 oldCenter = spriteCollider.center;        
		Vector3 newCenter = new Vector3(oldCenter.x, oldCenter.y, oldCenter.z - colliderOffset);
		spriteCollider.center = newCenter;
		
		
		// Changes in walk speed
		float fastHolder = heroSpiderScript.walkSpeedFast * speedAdjust;
		// Each scaled speed has a floor of 1.5 fast, 1.0 medium and 0.5 slow: for example, a hero
		// fast speed of 1.8 times 0.75 gives 1.35, which is raised to 1.5.
		if (fastHolder <= 1.5f) {
			fastHolder = 1.5f;
		}
		localSpider.walkSpeedFast = fastHolder;
		float medHolder = heroSpiderScript.walkSpeedMed * speedAdjust;
		if (medHolder <= 1.0f) {
			medHolder = 1.0f;
		}
		localSpider.walkSpeedMed = medHolder;
		float slowHolder = heroSpiderScript.walkSpeedSlow * speedAdjust;
		if (slowHolder <= 0.5f) {
			slowHolder = 0.5f;
		}
		localSpider.walkSpeedSlow = slowHolder;
		
		
		// Built after SwapTarantulaFur has rebound the tarantula fields, so index 2 holds
		// whichever tarantula variant survived; the order of species must match across all three
		// arrays.
		arraySpiderMeshes = new GameObject[]{spider_default,
											 spider_blackwidow,
											 spider_tarantula,
											 spider_brownrecluse,
											 spider_wolfspider};
		
		arrayAnims = new Animation[] {animDefaultSpider,
									  animBlackWidow,
									  animTarantula,
									  animBrownRecluse,
									  animWolfSpider};
		
		
		arrayOfShadows = new tk2dSprite[][]{shadows_default,
											shadows_blackwidow,
											shadows_tarantula,
											shadows_brownrecluse,
											shadows_wolfspider};
	}
	
	/// <summary>
	/// Rebinds the tarantula animation, mesh and shadow fields to one variant and destroys the
	/// other variant's GameObject. Calling it after Initialize would not change the species arrays,
	/// which already hold the earlier references.
	/// </summary>
	public void SwapTarantulaFur(bool killFur) {

		if (killFur) {
			animTarantula = animTarantulaNoFur;
			spider_tarantula = spider_tarantulaNoFur;
			shadows_tarantula = shadows_tarantulaNoFur;
			Destroy(spider_tarantulaFur);
		} else {
			animTarantula = animTarantulaFur;
			spider_tarantula = spider_tarantulaFur;
			shadows_tarantula = shadows_tarantulaFur;
			Destroy(spider_tarantulaNoFur);
		}
		
	}

	
	
	public void SwitchSmallSpiderSpecies (int speciesToSwitchTo) {
			
			// speciesToSwitchTo must be 0 to 4; any other value throws an index exception here
			// before any mesh changes.
			localSpider.spiderAnim = arrayAnims[speciesToSwitchTo];	
			localSpider.shadowArray = arrayOfShadows[speciesToSwitchTo];
			
			// Exactly the chosen species mesh stays active, with its children, and every other
			// mesh is deactivated.
			for (int i = 0; i < arraySpiderMeshes.Length; i++) {
				if (i == speciesToSwitchTo) {
					arraySpiderMeshes[i].SetActiveRecursively(true);
					
				} else {
					arraySpiderMeshes[i].SetActiveRecursively(false);
				}
			}
	}


	public void DestroySmallSpider()
	{
		// Animation events are ignored and coroutines stopped before ResetSpider runs, so the
		// spider is returned to its reset state instead of being destroyed.
		localSpider.ignoreAnimEvents = true;
		localSpider.StopAllCoroutines();
		localSpider.ResetSpider ();
	}
	
	
	IEnumerator WaitThenDestroy ()
	{
		yield return new WaitForSeconds (2f);
		Destroy (gameObject);
	}

}
