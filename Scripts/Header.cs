/*
 * Swaps the header between a graphic and a font-rendered version whenever the language changes.
 */
using UnityEngine; 

public class Header : MonoBehaviour {


	public GameObject headerFont;
	public GameObject headerGfx;
	private EventManager localEventManager;
	private Saver localSaver;

	void Start () {
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
	}
	
	
	void OnEnable () {
		// Subscribing on enable and unsubscribing on disable keeps the static event from calling a
		// disabled header.
		EventManager.SwitchLanguageEvt += FireWhenWeHearSwitchLanguage;
	}
	
	void OnDisable () {
		EventManager.SwitchLanguageEvt -= FireWhenWeHearSwitchLanguage;
	}
	
	private void FireWhenWeHearSwitchLanguage (string langCode) {
		// Only English uses the graphic; every other code shows the font.
		if (langCode == "EN") {
			headerGfx.SetActiveRecursively(true);
			headerFont.renderer.enabled = false;
		} else {
			headerGfx.SetActiveRecursively(false);
			headerFont.renderer.enabled = true;
		}
	}
}
