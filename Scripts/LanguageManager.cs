using U3DXT.iOS.NativeCamera;
using U3DXT.Core;
using U3DXT.iOS.IAP;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class LanguageManager : MonoBehaviour {

	private EventManager localEventManager;
	public GameObject langMasterGameObject;

	private PanelSettings localPanelSettings;

	public HomeFlare infoScreenFlare;
	public HomeSpider infoRotatingSpider;
	public bool useFlare = true;

	private LoaderScript01 localLoaderScript;
	
	// move data for seting up the "bring in" motions
	private Vector3 startV3;
	private Vector3 downActiveV3;
	private Vector3 infoActiveV3;
	private Vector3 ExpertSettingsActiveV3;
	private Saver localSaver;

	private bool lastButtonBringINLangMast;
	private bool lastButtonBringInInfo;
	
	// tkText fade info
	private Color originalFontColor;
	private Color zeroAlphaFontColor;

	void Start() {
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
		localPanelSettings = GameObject.Find("PANEL_SETTINGS").GetComponent<PanelSettings>();
		localLoaderScript = GameObject.Find("LoaderScript01").GetComponent<LoaderScript01>();
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
	
		// new bring in code
		startV3 = new Vector3(.5212485f, 1.7f, -12.95f);
		downActiveV3 = new Vector3(.5212485f, 0.2888206f, -12.95f);
		infoActiveV3 = new Vector3(.5212485f, 3.12f, -12.95f);
		// Same position as infoActiveV3, so info and expert settings slide to one spot.
		ExpertSettingsActiveV3 = new Vector3(.5212485f, 3.12f, -12.95f);
		
		// for fade in, fade out
		originalFontColor = new Color(0.545f, 0.545f, 0.545f, 100f);
		zeroAlphaFontColor = new Color(0.545f, 0.545f, 0.545f, 0f);
	
		initializeLangManager();
	}

	void initializeLangManager() {
		langMasterGameObject.transform.localPosition = startV3;
		StartCoroutine(WaitThenFireSwitchLang());
	}

	IEnumerator WaitThenFireSwitchLang() {
		// Waits three seconds before reading the saved language, so the Saver has loaded it by
		// then.
		yield return new WaitForSeconds(3f);
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		string savedCurrLang=localSaver.currLanguageCode;
		// Fires the no-save event first, then SwitchLanguage below saves the same code and fires
		// the normal event again, so listeners hear the language twice at startup.
		localEventManager.FireSwitchLanguageDontSave(savedCurrLang);
		SwitchLanguage(savedCurrLang);
	}

	// if the flag is clicked at all,
	public void SwitchLanguage(string langCode) {
		// hook to other sections of the game to check the new languages status, and to update, if necessary
		Language.SwitchLanguage(langCode);

		// adjust the saved language to match the current language
		localSaver.currLanguageCode = langCode;
		localSaver.Save();
		
		localPanelSettings.SetFlagIcon();
		
		localLoaderScript.ChangeLogoLang(langCode);

		// tell this language to update
		localEventManager.FireSwitchLanguage(langCode);
	}

	public void AdjustFonts(string langCode) {
	}

	// button clicks to bring in the main language selector
	public void BringInLangMaster() {
		// midGuiProcess is a shared static lock: while true, other guarded slide buttons do
		// nothing until a coroutine clears it.
		if (!HomeManager.midGuiProcess) {
			HomeManager.midGuiProcess=true;
			lastButtonBringINLangMast = true;
			AnimatePosition.Do( gameObject, EZAnimation.ANIM_MODE.To, downActiveV3,EZAnimation.quarticOut, 1.0f, 0f );
			StartCoroutine(DoubleCheckBringIn());
		}
	}
	/// <summary>
	/// Releases the lock after the 1 s slide, then 0.5 s later snaps to the target if the tween
	/// missed it and the panel wasn't sent back meanwhile.
	/// </summary>
	IEnumerator DoubleCheckBringIn() {
		yield return new WaitForSeconds(1.0f);
		HomeManager.midGuiProcess=false;
		yield return new WaitForSeconds(0.5f);
		if (transform.localPosition != downActiveV3 && lastButtonBringINLangMast) {
			transform.localPosition = downActiveV3;
		}
	}

	// button click for the back button
	public void ClickBackButton() {
		if (!HomeManager.midGuiProcess) {
			HomeManager.midGuiProcess=true;
			lastButtonBringINLangMast = false;
			AnimatePosition.Do( langMasterGameObject, EZAnimation.ANIM_MODE.To, startV3,EZAnimation.quarticOut, 1.0f, 0f );
			StartCoroutine(WaitThenEndGuiProcess());
		}
	}

	// button click for the species info button
	public void BringInSpeciesInfo() {
		if (!HomeManager.midGuiProcess) {
			HomeManager.midGuiProcess = true;
			if (useFlare) {
				infoScreenFlare.StartFlare();
			}
			// activate the rotating spider, just for style
			infoRotatingSpider.StartRotating();

			// set the flag to keep moving it in on  a no-find state
			lastButtonBringInInfo = true;

			AnimatePosition.Do( gameObject, EZAnimation.ANIM_MODE.To, infoActiveV3,EZAnimation.quarticOut, 1.0f, 0f );

			StartCoroutine(DoubleCheckBringInInfo());
		}
	}
	IEnumerator DoubleCheckBringInInfo() {
		yield return new WaitForSeconds(1.0f);
		HomeManager.midGuiProcess=false;
		yield return new WaitForSeconds(0.25f);
		if (transform.localPosition != infoActiveV3 && lastButtonBringInInfo) {
			transform.localPosition = infoActiveV3;
		}
	}

	// button click for the info screen's back button
	public void ClickBackFromInfoButton() {
		if (!HomeManager.midGuiProcess) {
			HomeManager.midGuiProcess=true;
			lastButtonBringInInfo = false;
			// Slides langMasterGameObject while bring-ins move this object; the two are expected
			// to be the same panel.
			AnimatePosition.Do( langMasterGameObject, EZAnimation.ANIM_MODE.To, startV3,EZAnimation.quarticOut, 1.0f, 0f );
			StartCoroutine(WaitThenEndGuiProcess());
		}
	}
	
	public void BringInExpertSettings() {
		if (!HomeManager.midGuiProcess) {
			HomeManager.midGuiProcess = true;

			// set the flag to keep moving it in on  a no-find state
			lastButtonBringInInfo = true;

			AnimatePosition.Do( gameObject, EZAnimation.ANIM_MODE.To, ExpertSettingsActiveV3,EZAnimation.quarticOut, 1.0f, 0f );

			StartCoroutine(DoubleCheckBringInExpertSettings());
		}
	}
	IEnumerator DoubleCheckBringInExpertSettings() {
		yield return new WaitForSeconds(1.0f);
		HomeManager.midGuiProcess=false;
		yield return new WaitForSeconds(0.25f);
		if (transform.localPosition != ExpertSettingsActiveV3 && lastButtonBringInInfo) {
			transform.localPosition = ExpertSettingsActiveV3;
		}
	}
	
	// button click for the expert settings screen's back button
	public void ClickBackFromExpertSettings() {
		if (!HomeManager.midGuiProcess) {
			HomeManager.midGuiProcess=true;
			lastButtonBringInInfo = false;
			AnimatePosition.Do( langMasterGameObject, EZAnimation.ANIM_MODE.To, startV3,EZAnimation.quarticOut, 1.0f, 0f );
			StartCoroutine(WaitThenEndGuiProcessPlusTurnOffQualityWarning());
		}
	}

	/// <summary>
	/// Clears the quality warning, flare and spider only once the 1 s slide out ends, then releases
	/// the GUI lock.
	/// </summary>
	IEnumerator WaitThenEndGuiProcessPlusTurnOffQualityWarning() {
		yield return new WaitForSeconds(1.0f);
		localPanelSettings.ActivateQualityApplies(false);
		if (useFlare) {
			infoScreenFlare.StopFlare();
		}
		infoRotatingSpider.StopRotating();
		
		HomeManager.midGuiProcess=false;
	}

	IEnumerator WaitThenEndGuiProcess() {
		yield return new WaitForSeconds(1.0f);
		if (useFlare) {
			infoScreenFlare.StopFlare();
		}
		infoRotatingSpider.StopRotating();
		
		HomeManager.midGuiProcess=false;
	}

}
