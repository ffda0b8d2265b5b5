/*
 * Disables this object's collider when EventManager raises its deactivate event and re-enables it
 * on the activate event, listening only while enabled.
 */
using UnityEngine;

public class PlusButton : MonoBehaviour {

	void OnEnable(){
		EventManager.DeactivateBgButtonsEvt += DeactivateButton;
		EventManager.ActivateBgButtonsEvt += ActivateButton;
	}
	
	/// <summary>
	/// Unsubscribing here stops the static events from calling handlers on a disabled or destroyed
	/// object.
	/// </summary>
	void OnDisable(){
		EventManager.DeactivateBgButtonsEvt -= DeactivateButton;
		EventManager.ActivateBgButtonsEvt -= ActivateButton;
	}
	
	public void DeactivateButton(){
		collider.enabled = false;
	}
	
	public void ActivateButton(){
		collider.enabled = true;
	}

}
