/*
 * Fills a SysFontText with the localized string for localizationCode and refills it whenever a
 * language switch event arrives while enabled. An object named Title_font is hidden at start and
 * shown only for languages other than EN.
 */
using UnityEngine;
using System.Collections;

public class SeedFontWithLocalization : MonoBehaviour {

	public string localizationCode;
	public SysFontText theSysFont;

	void OnEnable()
    {
        EventManager.SwitchLanguageEvt += SwitchLanguageFired;
    }
    void OnDisable()
    {
        EventManager.SwitchLanguageEvt -= SwitchLanguageFired;
    }

	// Use this for initialization
	void Start () 
	{
		if(gameObject.name == "Title_font")
		{
			gameObject.renderer.enabled = false;
		}

		SeedFont();
	}
	
	void SeedFont()
	{
		if(localizationCode != null)
		{
			theSysFont.Text = Language.Get(localizationCode);

		}
	}

	void SwitchLanguageFired(string langCode)
	{
		// The refill waits 0.1 seconds so Language.Get returns strings for the newly selected
		// language.
		StartCoroutine(WaitThenSeedFontAfterSwitchLanguage());

		if(gameObject.name == "Title_font")
		{
			if(langCode != "EN")
			{
				gameObject.renderer.enabled = true;
			}
			else
			{
				gameObject.renderer.enabled = false;
			}
		}

	}

	IEnumerator WaitThenSeedFontAfterSwitchLanguage()
	{
		//Need to wait to make sure strings are populated
		yield return new WaitForSeconds(.1f);
		SeedFont();

	}
}
