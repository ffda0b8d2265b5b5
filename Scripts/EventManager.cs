using UnityEngine;

/// <summary>
/// Static events let any script subscribe without a reference; the Fire methods need an instance so
/// scene objects can call them.
/// </summary>
public class EventManager : MonoBehaviour
{
	private Saver localSaver;

	public delegate void	SwitchLanguageDelegate(string langCode);						// Declare functionality
	public static event		SwitchLanguageDelegate	SwitchLanguageEvt;						// Create instance

	public delegate void	ResetBackgroundFlags();											// Declare functionality
	public static event		ResetBackgroundFlags	ResetBackgroundFlagsEvt;				// Create instance

	public delegate void	ActivateNewBackground();										// Declare functionality
	public static event		ActivateNewBackground	ActivateNewBackgroundEvt;				// Create instance

	public delegate void	ActivatePhotoBackground();										// Declare functionality
	public static event		ActivatePhotoBackground	ActivatePhotoBgEvt;						// Create instance

	public delegate void	DeactivateBgButtons();											// Declare functionality
	public static event		DeactivateBgButtons		DeactivateBgButtonsEvt;					// Create instance

	public delegate void	ActivateBgButtons();											// Declare functionality
	public static event		ActivateBgButtons		ActivateBgButtonsEvt;					// Create instance

	public delegate void	TurnOffDeleteButtons(bool turnOffNotOn);						// Declare functionality
	public static event		TurnOffDeleteButtons	TurnOffDeleteButtonsEvt;				// Create instance

	public delegate void	MakeAllSpeciesButtonsInactive(int exceptThisOne);				// Declare functionality
	public static event		MakeAllSpeciesButtonsInactive	MakeAllSpeciesButtonsInactiveEvt;	// Create instance

	public delegate void	MakeAllSpeciesInfoInactive(int exceptThisOne);					// Declare functionality
	public static event		MakeAllSpeciesInfoInactive	MakeAllSpeciesInfoInactiveEvt;		// Create instance

	void Start()
	{
		// Needs an active object named "Saver" with a Saver component when Start runs; a Fire call
		// before Start leaves the saver null.
		localSaver	= GameObject.Find("Saver").GetComponent<Saver>();
	}

	// -----------------------------------------------------------
	// Switch language

	public void FireSwitchLanguage(string langCode)
	{
		// With no subscribers nothing is broadcast and nothing is saved, so the chosen language is
		// only persisted while a listener exists.
		if (SwitchLanguageEvt != null)
		{
			SwitchLanguageEvt(langCode);
			
			// Saves the code read back from Language after the handlers ran, not the langCode
			// argument, so the handlers must have switched the language first.
			localSaver.currLanguageCode = Language.CurrentLanguage().ToString();
			localSaver.Save();
		}
	}

	// -----------------------------------------------------------
	// Switch language WITHOUT saving it

	public void FireSwitchLanguageDontSave(string langCode)
	{
		// Used where the language must change for the session without overwriting the stored
		// choice.
		if (SwitchLanguageEvt != null)
		{
			SwitchLanguageEvt(langCode);
		}
	}

	// -----------------------------------------------------------
	// Reset Background flags

	public void FireResetBackgroundFlags()
	{
		if (ResetBackgroundFlagsEvt != null)
		{
			ResetBackgroundFlagsEvt();
		}
	}

	// -----------------------------------------------------------
	// Deactivate Background buttons

	public void FireDeactivateBgButtons()
	{
		if (DeactivateBgButtonsEvt != null)
		{
			DeactivateBgButtonsEvt();
		}
	}

	// -----------------------------------------------------------
	// Activate Background buttons

	public void FireActivateBgButtons()
	{
		if (ActivateBgButtonsEvt != null)
		{
			ActivateBgButtonsEvt();
		}
	}

	// -----------------------------------------------------------
	// Become new Background

	public void FireActivateNewBackground()
	{
		if (ActivateNewBackgroundEvt != null)
		{
			ActivateNewBackgroundEvt();
		}
	}

	// -----------------------------------------------------------
	// Become photo Background

	public void FireActivatePhotoBackground()
	{
		if (ActivatePhotoBgEvt != null)
		{
			ActivatePhotoBgEvt();
		}
	}

	// -----------------------------------------------------------
	// Back to normal when you leave the Edit Mode

	public void FireTurnOffDeleteButtonsEvt(bool turnOffNotOn)
	{
		// Logs on every call, even when no handler is subscribed.
		Debug.Log("FIRE TURN OFF DELETE BUTTONS EVT");
		if (TurnOffDeleteButtonsEvt != null)
		{
			TurnOffDeleteButtonsEvt(turnOffNotOn);
		}
	}

	// -----------------------------------------------------------
	// Turn off all the potential species except the chosen one

	public void FireMakeAllSpeciesButtonsInactiveEvt(int exceptThisOne)
	{
		// Each handler compares its own index with exceptThisOne; an index matching no button
		// turns all of them off.
		if (MakeAllSpeciesButtonsInactiveEvt != null)
		{
			MakeAllSpeciesButtonsInactiveEvt(exceptThisOne);
		}
	}

	// -----------------------------------------------------------
	// Turn off all the species info windows except the chosen one

	public void FireMakeAllSpeciesInfoInactiveEvt(int exceptThisOne)
	{
		if (MakeAllSpeciesInfoInactiveEvt != null)
		{
			MakeAllSpeciesInfoInactiveEvt(exceptThisOne);
		}
	}
}
