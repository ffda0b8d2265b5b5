/*
 * A language-flag button: clicking it asks the LanguageManager to switch to its languageCode, and
 * each switch announced through EventManager dims buttons with another code and restores full
 * color on the matching one.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour {

	public string languageCode;
	public tk2dSprite thisSprite;

	private Color fullAlpha;
	private Color lowAlpha;

	private LanguageManager localLangManager;

	void Start() {
		fullAlpha = new Color(1,1,1,1);
		lowAlpha = new Color(0.7f, 0.7f, 0.7f, 0.6f);
		localLangManager = GameObject.Find("LanguageManager").GetComponent<LanguageManager>();
	}

	/// <summary>
	/// Subscribed only while enabled, so a disabled button misses switches and keeps its old tint.
	/// </summary>
	void OnEnable() {
		EventManager.SwitchLanguageEvt += FireWhenWeHearSwitchLanguage;
	}
	void OnDisable() {
		EventManager.SwitchLanguageEvt -= FireWhenWeHearSwitchLanguage;
	}

	public void ClickedThisButton() {
		localLangManager.SwitchLanguage(languageCode);
	}

	void FireWhenWeHearSwitchLanguage(string langCode) {
		if (langCode==null) {
			Debug.Log("ERROR-- no lang code found on this button");
		} else if (langCode != languageCode) {
			thisSprite.color = lowAlpha;
		} else {
			thisSprite.color = fullAlpha;
		}
	}
}
