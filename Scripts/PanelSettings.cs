/*
 * Drives a settings panel of six two-position switches: fly, spider sounds, wait timer, menu
 * sounds, multi-species and background quality. A tap or a horizontal drag flips each switch.
 * Start finds the Saver, AudioManager, DeviceManager and EventManager objects by name. After a
 * one-second delay it paints five of the switches and their label pairs from the Saver's flags,
 * and only then attaches the input delegates. Each input handler turns raw pointer events into at
 * most one flip per half second and passes it to a Press method, which checks the shared
 * HomeManager.midGuiProcess lock, plays a click, updates the switch and labels, and for most
 * switches saves. The warning methods set and clear that lock, and ActivatePanel and
 * DeactivatePanel grow and shrink the page dot.
 */
using UnityEngine;
using System.Collections;

public class PanelSettings : MonoBehaviour, IPanelInterface
{

	/// <summary>
	/// These scene singletons are resolved by GameObject name in Start, so every method below that
	/// uses them assumes Start has already run.
	/// </summary>
	private Saver localSaver;
	private DeviceManager localDeviceManager;
	private AudioManager localAudioManager;
	private EventManager localEventManager;

	/// <summary>
	/// Must be assigned before the fly switch can change anything; PressFlyOnToggle only logs when
	/// it is null.
	/// </summary>
	public FlyAlive localFlyAlive;

	public GameObject firstRunSettings;

	/// <summary>
	/// This is the page-indicator dot for this panel. Its inspector position becomes the small
	/// resting position in InitializePanel.
	/// </summary>
	public tk2dSprite dotSprite;
	public tk2dAnimatedSprite flagIcon_anim;
	
	private Vector3 dotSmallPos;
	private Vector3 dotLargePos; //detail circle that represents which menu is selected on the bottom of the home screen
	/// <summary>
	/// These offsets are subtracted from the small position to get the large one. For example, a
	/// small position of (0.5, 0.2) gives a large one of (0.492, 0.187).
	/// </summary>
	private float yAdjustForLargePos = 0.013f;
	private float xAdjustForLargePos = 0.008f;
	
	private Vector3 dotSmallSize;
	private Vector3 dotLargeSize;
	private Color dotOffColor;
	private Color dotOnColor;
	
	public GameObject longButtonBackFromExpert;
	
	public SysFontText qualityAppliesNotice;
	
	public SysFontText warning01;
	public SysFontText warning0K01;
	public SysFontText warning02;
	public SysFontText warning0K02;
	public GameObject longButtonWarning01; // long button for warning (used to click through & lock other buttons)
	public GameObject longButtonWarning02; // long button for warning (used to click through & lock other buttons)

	public GameObject warningBox01;
	public GameObject warningBox02;
	
	/// <summary>
	/// The whole parent is hidden when the device quality level is above 1, and the background
	/// switch is then never painted.
	/// </summary>
	public GameObject hdQualToggleParent;
	
	public UIButton toggleFlyOn_UIButton;
	public UIButton toggleSpiderSounds_UIButton;
	public UIButton toggleWaitTimer_UIBUtton;
	public UIButton toggleMenuSounds_UIButton;
	public UIButton toggleMultiSpeciesUIButton;
	public UIButton toggleBgQualityUIButton;
	
	public tk2dAnimatedSprite flyOnToggle_anim;
	public tk2dAnimatedSprite spiderSoundsToggle_anim;
	public tk2dAnimatedSprite waitTimer_anim;
	public tk2dAnimatedSprite menuSoundsToggle_anim;
	public tk2dAnimatedSprite multiSpeciesToggle_anim;
	public tk2dAnimatedSprite bgQualityToggle_anim;
	
	/// <summary>
	/// Per-switch input state, kept in pairs. JustHit blocks further flips until
	/// WaitThenResetJustHitFlag clears it half a second later. BeingTouched records that the
	/// current drag has already stored its anchor point; a release or a tap clears it.
	/// </summary>
	private bool toggleFlyJustHit = false;
	private bool toggleFlyBeingTouched = false;
	
	private bool toggleSpiderSoundsJustHit = false;
	private bool toggleSpiderSoundsBeingTouched = false;
	
	private bool toggleWaitTimerJustHit = false;
	private bool toggleWaitTimerBeingTouched = false;
	
	private bool toggleMenuSoundJustHit = false;
	private bool toggleMenuSoundBeingTouched = false;
	
	private bool toggleMultiSpeciesJustHit = false;
	private bool toggleMultiSpeciesBeingTouched = false;
	
	private bool toggleBgQualityJustHit = false;
	private bool toggleBgQualityBeingTouched = false;

	/// <summary>
	/// Last pointer position of the ongoing drag on each switch. The sign of the x change against
	/// it gives the drag direction.
	/// </summary>
	private Vector3 toggleFlyPrevPtrV3;
	private Vector3 toggleSpiderSoundsPrevPtrV3;
	private Vector3 toggleWaitTimerPrevPtrV3;
	private Vector3 toggleMenuSoundPrevPtrV3;
	private Vector3  toggleMultiSpeciesPrevPtrV3;
	private Vector3  toggleBgQualityPrevPtrV3;
	
	public AudioSource toggleFlyAudioSource;
	public AudioSource toggleSpiderSoundsAudioSource;
	public AudioSource toggleWaitAudioSource;
	public AudioSource toggleMenuAudioSource;
	public AudioSource toggleMultiSpeciesAudioSource;
	public AudioSource toggleBgQualAudioSource;
	
	public SysFontText flyToggleOn_txt;
	public SysFontText flyDisabled_txt;
	public SysFontText spiderSoundScare_txt;
	public SysFontText spiderSoundReal_txt;
	public SysFontText StartTimerAfterTap_txt;
	public SysFontText StartTimerImmediately_txt;
	public SysFontText menuSoundOn_txt;
	public SysFontText stealthMode_txt;
	public SysFontText useMultiSpecies_txt;
	public SysFontText useOneSpecies_txt;
	public SysFontText bgDefaultQuality_txt;
	public SysFontText bgHDQuality_txt;

	[System.NonSerialized]
	public bool firstTimeInitialized = false;

	[System.NonSerialized]
	public bool panelIsActive = false;
	[System.NonSerialized]
	public bool isHomeScreenMode = true;
	[System.NonSerialized]
	public int thisPanelNum = 1;
	
	/// <summary>
	/// Both colours are the same grey, but the off colour has zero alpha. An off label is therefore
	/// fully invisible, and each label pair shows one word at a time.
	/// </summary>
	private Color fontOnColor;
	private Color fontOffColor;
	
	public void Start()
	{
		// Dot on Bottom of Screen Prep
		
		fontOnColor = new Color(0.545f, 0.545f, 0.545f, 1.0f);
		fontOffColor = new Color(0.545f, 0.545f, 0.545f, 0.0f);
		// These four named objects must exist in the scene. GameObject.Find returns null for a
		// missing name, and calling GetComponent on that null would throw.
		localSaver = GameObject.Find("Saver").GetComponent<Saver>();
		localAudioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
		localDeviceManager = GameObject.Find("DeviceManager").GetComponent<DeviceManager>();
		localEventManager = GameObject.Find("EventManager").GetComponent<EventManager>();
		InitializePanel();
	}
	
	public void InitializePanel()
	{
		// Set global vars (arranged by size)

		dotSmallPos =  dotSprite.gameObject.transform.localPosition;
		dotLargePos = new Vector3(dotSmallPos.x - xAdjustForLargePos, dotSmallPos.y - yAdjustForLargePos, dotSmallPos.z);
		// Scale of the dot while resting and while its panel is active.
		dotSmallSize = new Vector3(0.06f,0.06f,0.06f);
		dotLargeSize = new Vector3(0.1f,0.1f,0.1f);
		dotOnColor = new Color(1.0f,1.0f,1.0f,1.0f);
		// Half-transparent white marks an inactive panel; ActivatePanel switches the dot to opaque
		// white.
		dotOffColor = new Color(1.0f,1.0f,1.0f,0.5f);
		dotSprite.color = dotOffColor;

		// The rest of setup runs in a coroutine. Until it finishes no input delegates are
		// attached, so the switches ignore touches during the first second.
		StartCoroutine(WaitThenInitialize());
	}
	
	/// <summary>
	/// Shows or hides the first-run overlay and hides both warnings. It then sets the menu sound,
	/// spider sound, wait timer, multi-species and background switches from the Saver without
	/// saving or playing sounds. Last it attaches the input handlers and sets the flag icon.
	/// </summary>
	IEnumerator WaitThenInitialize() {
		yield return new WaitForSeconds(1.0f);

		//check if this is first run.
		if(localSaver.firstTimeLaunching)
		{
			firstRunSettings.SetActiveRecursively(true);
		}
		else
		{
			firstRunSettings.SetActiveRecursively(false);		
		}
		
		// Hiding the warnings also clears HomeManager.midGuiProcess and re-enables the back button
		// collider, so the panel starts unlocked.
		DeactivateWarning01();
		DeactivateWarning02();
		
		// load toggles from saver.
		if(localSaver.menuSoundOn)
		{	
			menuSoundsToggle_anim.Play("toggle01");
			stealthMode_txt.FontColor = fontOffColor;
			menuSoundOn_txt.FontColor = fontOnColor;
		}
		else
		{
			menuSoundsToggle_anim.Play("toggle02");
			menuSoundOn_txt.FontColor = fontOffColor;
			stealthMode_txt.FontColor = fontOnColor;
		}
		
		if(localSaver.spiderSoundsScary)
		{	
			spiderSoundsToggle_anim.Play("toggle01");
			spiderSoundScare_txt.FontColor = fontOnColor;
			spiderSoundReal_txt.FontColor = fontOffColor;
		}
		else
		{
			spiderSoundsToggle_anim.Play("toggle02");
			spiderSoundScare_txt.FontColor = fontOffColor;
			spiderSoundReal_txt.FontColor = fontOnColor;
		}
		
		// This switch maps the other way round from most: a saved true value shows toggle02.
		if(localSaver.startTimerAfterPress)
		{	
			
			waitTimer_anim.Play("toggle02");
			StartTimerAfterTap_txt.FontColor = fontOnColor;
			StartTimerImmediately_txt.FontColor = fontOffColor;
		}
		else
		{
			waitTimer_anim.Play("toggle01");
			StartTimerAfterTap_txt.FontColor = fontOffColor;
			StartTimerImmediately_txt.FontColor = fontOnColor;
		}
		
		if(localSaver.useMultiSpecies)
		{	
			multiSpeciesToggle_anim.Play("toggle01");
			useMultiSpecies_txt.FontColor = fontOnColor;
			useOneSpecies_txt.FontColor = fontOffColor;
		}
		else
		{
			multiSpeciesToggle_anim.Play("toggle02");
			useMultiSpecies_txt.FontColor = fontOffColor;
			useOneSpecies_txt.FontColor = fontOnColor;
		}
		
		// The quality notice starts hidden and appears only after the background switch is
		// pressed.
		ActivateQualityApplies(false);
		
		if(localDeviceManager.qualityLevel > 1)
		{
			hdQualToggleParent.SetActiveRecursively(false);
		}
		else
		{
			if(!localSaver.hdQualBgs)
			{	
				bgQualityToggle_anim.Play("toggle01");
				bgDefaultQuality_txt.FontColor = fontOnColor;
				bgHDQuality_txt.FontColor = fontOffColor;
			}
			else
			{
				bgQualityToggle_anim.Play("toggle02");
				bgDefaultQuality_txt.FontColor = fontOffColor;
				bgHDQuality_txt.FontColor = fontOnColor;
			}
		}
		
		// Input handling starts here, after the delay and after the visuals match the saved state.
		toggleFlyOn_UIButton.AddInputDelegate(this.ToggleFlyOnInput);
		toggleSpiderSounds_UIButton.AddInputDelegate(this.ToggleSpiderSoundsOnInput);
		toggleWaitTimer_UIBUtton.AddInputDelegate(this.ToggleWaitTimerOnInput);
		toggleMenuSounds_UIButton.AddInputDelegate(this.ToggleMenuSoundsOnInput);
		toggleMultiSpeciesUIButton.AddInputDelegate(this.ToggleMultiSpeciesOnInput);
		toggleBgQualityUIButton.AddInputDelegate(this.ToggleBgQualityOnInput);
		
		// Flag Icon
		SetFlagIcon();
	}
	
	/// <summary>
	/// Called when this panel becomes the selected one. It enlarges and brightens the dot and
	/// clears the listed JustHit flags, so an earlier lockout does not carry over.
	/// </summary>
	public void ActivatePanel()
	{
		// Dot on Bottom of Screen
		dotSprite.gameObject.transform.localPosition = dotLargePos;
		dotSprite.scale = dotLargeSize;
		dotSprite.color = dotOnColor;

		// Reset input flags
		toggleFlyJustHit = false;
		toggleMenuSoundJustHit = false;
		toggleWaitTimerJustHit = false;
		toggleSpiderSoundsJustHit = false;
		toggleBgQualityJustHit = false;

		panelIsActive = true;
	}
	
	public void DeactivatePanel()
	{
		// Dot on Bottom of Screen
		panelIsActive = false;
		dotSprite.gameObject.transform.localPosition = dotSmallPos;
		dotSprite.scale = dotSmallSize;
		dotSprite.color = dotOffColor;
	}
	
	/// <summary>
	/// Both mode switches leave this panel unchanged.
	/// </summary>
	public void GoPlayLevelMode()
	{
	}
	
	public void GoHomeScreenMode()
	{
	}
	
	/// <summary>
	/// Hides the first-run overlay that WaitThenInitialize showed when the Saver reported a first
	/// launch.
	/// </summary>
	public void EndFirstRunSettings()
	{
		firstRunSettings.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Started by PressMenuSoundsToggle just after it starts the click sound. The half-second wait
	/// lets that click start before MuteGame runs.
	/// </summary>
	IEnumerator WaitThenOffSound() {
		yield return new WaitForSeconds(0.5f);
		localAudioManager.MuteGame(); // We need to mute really quickly so we don't get the spider sound.
	}
	
	/// <summary>
	/// Sets the fly switch and labels from the given flag without touching the Saver or FlyAlive.
	/// WaitThenInitialize does not paint this switch, so the caller supplies its state.
	/// </summary>
	public void InitializeFlyToggle(bool flyIsActive)
	{
		if(flyIsActive)
		{
			flyOnToggle_anim.Play("toggle01");
			flyToggleOn_txt.FontColor = fontOnColor;
			flyDisabled_txt.FontColor = fontOffColor;
		}
		else
		{
			flyOnToggle_anim.Play("toggle02");
			flyToggleOn_txt.FontColor = fontOffColor;
			flyDisabled_txt.FontColor = fontOnColor;
		}
	}

	/// <summary>
	/// Plays the flag animation clip named by the saved language code, so a clip must exist for
	/// each code the Saver can hold.
	/// </summary>
	public void SetFlagIcon() {
		flagIcon_anim.Play(localSaver.currLanguageCode);
	}
	
	/// <summary>
	/// A tap flips the switch at once. For a drag, the first DRAG event stores an anchor. Each
	/// later event compares x with the previous position and flips only on movement toward the
	/// other side: right while on, left while off. For example, with an anchor at x 100, a next x
	/// of 112 and the fly on, xdiff is 12, the switch flips off, and further drag events are
	/// ignored for 0.5 s.
	/// </summary>
	public void ToggleFlyOnInput(ref POINTER_INFO ptr) {
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			if(!toggleFlyJustHit)
			{
				if(!toggleFlyBeingTouched)
				{
					toggleFlyPrevPtrV3 = ptr.devicePos;
					toggleFlyBeingTouched = true;
				}
				else
				{
					// Any nonzero movement counts; no minimum distance is required.
					float xdiff = ptr.devicePos.x - toggleFlyPrevPtrV3.x;
					if(xdiff > 0.0f && localSaver.flyToggleOn == true)
					{
						toggleFlyJustHit = true;
						toggleFlyPrevPtrV3 = ptr.devicePos;
						PressFlyOnToggle();
						StartCoroutine(WaitThenResetJustHitFlag(1));
					}
					else if(xdiff < 0.0f && localSaver.flyToggleOn == false)
					{
						toggleFlyJustHit = true;
						toggleFlyPrevPtrV3 = ptr.devicePos;
						PressFlyOnToggle();
						StartCoroutine(WaitThenResetJustHitFlag(1));
					}
					else
					{
						// Movement toward the side already shown, or no movement, only advances
						// the anchor.
						toggleFlyPrevPtrV3 = ptr.devicePos;
					}
				}
			}
		}
		else if (ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(!toggleFlyJustHit)
			{
				toggleFlyJustHit = true;
				// Clearing the touch flag makes the next drag take a fresh anchor.
				toggleFlyBeingTouched = false;
				
				PressFlyOnToggle();
				
				StartCoroutine(WaitThenResetJustHitFlag(1));
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			// Release ends the drag so the next DRAG stores a new anchor. JustHit is left for its
			// timer to clear.
			toggleFlyBeingTouched = false;
		}
	}
	
	/// <summary>
	/// Does nothing while a warning holds midGuiProcess. The click plays before the FlyAlive check,
	/// so with no FlyAlive assigned a press makes a sound but changes nothing. Otherwise the Saver
	/// flag, switch, labels and FlyAlive flag flip together and are saved.
	/// </summary>
	public void PressFlyOnToggle()
	{
		if(!HomeManager.midGuiProcess) // need to make sure this check is here to stop stickys!
		{
			
			toggleFlyAudioSource.Play();
			
			if(localFlyAlive != null)
			{
				if(localSaver.flyToggleOn)
				{
					localSaver.flyToggleOn = false;
					flyOnToggle_anim.Play("toggle02");
					flyToggleOn_txt.FontColor = fontOffColor;
					flyDisabled_txt.FontColor = fontOnColor;
					localFlyAlive.flyToggleOn = false;
					localSaver.Save();
				}
				else
				{
					localSaver.flyToggleOn = true;
					flyOnToggle_anim.Play("toggle01");
					flyToggleOn_txt.FontColor = fontOnColor;
					flyDisabled_txt.FontColor = fontOffColor;
					localFlyAlive.flyToggleOn = true;
					localSaver.Save();
				}
			}
			else
			{
				Debug.Log("NULL ERROR-- localFly not hooked up yet.");
			}
		}
	}

	/// <summary>
	/// Same tap and drag handling as ToggleFlyOnInput, keyed to spiderSoundsScary and reset slot 2.
	/// </summary>
	public void ToggleSpiderSoundsOnInput(ref POINTER_INFO ptr) {
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			if(!toggleSpiderSoundsJustHit)
			{
				if(!toggleSpiderSoundsBeingTouched)
				{
					toggleSpiderSoundsPrevPtrV3 = ptr.devicePos;
					toggleSpiderSoundsBeingTouched = true;
				}
				else
				{
					float xdiff = ptr.devicePos.x - toggleSpiderSoundsPrevPtrV3.x;
					if(xdiff > 0.0f && localSaver.spiderSoundsScary == true)
					{
						toggleSpiderSoundsJustHit = true;
						toggleSpiderSoundsPrevPtrV3 = ptr.devicePos;
						PressSpiderSoundsToggle();
						StartCoroutine(WaitThenResetJustHitFlag(2));
					}
					else if(xdiff < 0.0f && localSaver.spiderSoundsScary == false)
					{
						toggleSpiderSoundsJustHit = true;
						toggleSpiderSoundsPrevPtrV3 = ptr.devicePos;
						PressSpiderSoundsToggle();
						StartCoroutine(WaitThenResetJustHitFlag(2));
					}
					else
					{
						toggleSpiderSoundsPrevPtrV3 = ptr.devicePos;
					}
				}
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(!toggleSpiderSoundsJustHit)
			{
				toggleSpiderSoundsJustHit = true;
				toggleSpiderSoundsBeingTouched = false;
				
				PressSpiderSoundsToggle();
				
				StartCoroutine(WaitThenResetJustHitFlag(2));
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			toggleSpiderSoundsBeingTouched = false;
		}
	}
	
	/// <summary>
	/// Flips spiderSoundsScary between toggle01 (true) and toggle02 (false) with the matching
	/// label, then saves.
	/// </summary>
	public void PressSpiderSoundsToggle()
	{
		if(!HomeManager.midGuiProcess) // need to make sure this check is here to stop stickys!
		{
			
			toggleSpiderSoundsAudioSource.Play();
			
			if(localSaver.spiderSoundsScary)
			{
				spiderSoundReal_txt.FontColor = fontOnColor;
				spiderSoundScare_txt.FontColor = fontOffColor;
				spiderSoundsToggle_anim.Play("toggle02");
				localSaver.spiderSoundsScary = false;
				localSaver.Save();
			}
			else
			{
				spiderSoundReal_txt.FontColor = fontOffColor;
				spiderSoundScare_txt.FontColor = fontOnColor;
				spiderSoundsToggle_anim.Play("toggle01");
				localSaver.spiderSoundsScary = true;
				localSaver.Save();
			}
		}
	}
	
	/// <summary>
	/// Same pattern with reset slot 3. A rightward flip requires startTimerAfterPress to be false,
	/// because false is the toggle01 side here.
	/// </summary>
	public void ToggleWaitTimerOnInput(ref POINTER_INFO ptr) {
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			if(!toggleWaitTimerJustHit)
			{
				if(!toggleWaitTimerBeingTouched)
				{
					toggleWaitTimerPrevPtrV3 = ptr.devicePos;
					toggleWaitTimerBeingTouched = true;
				}
				else
				{
					float xdiff = ptr.devicePos.x - toggleWaitTimerPrevPtrV3.x;
					if(xdiff > 0.0f && localSaver.startTimerAfterPress == false)
					{
						toggleWaitTimerJustHit = true;
						toggleWaitTimerPrevPtrV3 = ptr.devicePos;
						PressWaitTimerToggle();
						StartCoroutine(WaitThenResetJustHitFlag(3));
					}
					else if(xdiff < 0.0f && localSaver.startTimerAfterPress == true)
					{
						toggleWaitTimerJustHit = true;
						toggleWaitTimerPrevPtrV3 = ptr.devicePos;
						PressWaitTimerToggle();
						StartCoroutine(WaitThenResetJustHitFlag(3));
					}
					else
					{
						toggleWaitTimerPrevPtrV3 = ptr.devicePos;
					}
				}
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(!toggleWaitTimerJustHit)
			{
				toggleWaitTimerJustHit = true;
				toggleWaitTimerBeingTouched = false;
				
				PressWaitTimerToggle();
				
				StartCoroutine(WaitThenResetJustHitFlag(3));
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			toggleWaitTimerBeingTouched = false;
		}
	}
	
	/// <summary>
	/// Flips startTimerAfterPress, with true showing toggle02 and the after-tap label and false
	/// showing toggle01 and the immediate label, then saves.
	/// </summary>
	public void PressWaitTimerToggle()
	{
		if(!HomeManager.midGuiProcess) // need to make sure this check is here to stop stickys!
		{
			
			toggleWaitAudioSource.Play();
			
			if(!localSaver.startTimerAfterPress)
			{
				localSaver.startTimerAfterPress = true;
				waitTimer_anim.Play("toggle02");
				StartTimerAfterTap_txt.FontColor = fontOnColor;
				StartTimerImmediately_txt.FontColor = fontOffColor;
				localSaver.Save();
			}
			else
			{
				localSaver.startTimerAfterPress = false;
				waitTimer_anim.Play("toggle01");
				StartTimerAfterTap_txt.FontColor = fontOffColor;
				StartTimerImmediately_txt.FontColor = fontOnColor;
				localSaver.Save();
			}
		}
	}
	
	/// <summary>
	/// Same pattern as the other handlers with reset slot 4, and it logs every pointer event it
	/// receives.
	/// </summary>
	public void ToggleMenuSoundsOnInput(ref POINTER_INFO ptr) {
		Debug.Log("Menu sounds toggle hit!");
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			if(!toggleMenuSoundJustHit)
			{
				if(!toggleMenuSoundBeingTouched)
				{
					toggleMenuSoundPrevPtrV3 = ptr.devicePos;
					toggleMenuSoundBeingTouched = true;
				}
				else
				{
					float xdiff = ptr.devicePos.x - toggleMenuSoundPrevPtrV3.x;
					if(xdiff > 0.0f && localSaver.menuSoundOn == true)
					{
						toggleMenuSoundJustHit = true;
						toggleMenuSoundPrevPtrV3 = ptr.devicePos;
						PressMenuSoundsToggle();
						StartCoroutine(WaitThenResetJustHitFlag(4));
					}
					else if(xdiff < 0.0f && localSaver.menuSoundOn == false)
					{
						toggleMenuSoundJustHit = true;
						toggleMenuSoundPrevPtrV3 = ptr.devicePos;
						PressMenuSoundsToggle();
						StartCoroutine(WaitThenResetJustHitFlag(4));
					}
					else
					{
						toggleMenuSoundPrevPtrV3 = ptr.devicePos;
					}
				}
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(!toggleMenuSoundJustHit)
			{
				toggleMenuSoundJustHit = true;
				toggleMenuSoundBeingTouched = false;
				PressMenuSoundsToggle();
				
				StartCoroutine(WaitThenResetJustHitFlag(4));
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			toggleMenuSoundBeingTouched = false;
		}
	}

	/// <summary>
	/// The Saver's menuSoundOn is read here to choose the direction, but this method neither writes
	/// it nor calls Save. Turning off starts a delayed mute, while turning on unmutes at once.
	/// </summary>
	public void PressMenuSoundsToggle()
	{
		if(!HomeManager.midGuiProcess) // need to make sure this check is here to stop stickys!
		{
			
			toggleMenuAudioSource.Play();
			
			if(localSaver.menuSoundOn)
			{
				stealthMode_txt.FontColor = fontOnColor;
				menuSoundOn_txt.FontColor = fontOffColor;
				menuSoundsToggle_anim.Play("toggle02");
				StartCoroutine(WaitThenOffSound()); // We need to mute really quickly so we don't get the spider sound.
			}
			else
			{
				localAudioManager.UnmuteGame();
				stealthMode_txt.FontColor = fontOffColor;
				menuSoundOn_txt.FontColor = fontOnColor;
				menuSoundsToggle_anim.Play("toggle01");
			}
		}
	}
	
	/// <summary>
	/// Same pattern keyed to useMultiSpecies, with reset slot 5.
	/// </summary>
	public void ToggleMultiSpeciesOnInput(ref POINTER_INFO ptr) {
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			if(!toggleMultiSpeciesJustHit)
			{
				if(!toggleMultiSpeciesBeingTouched)
				{
					toggleMultiSpeciesPrevPtrV3 = ptr.devicePos;
					toggleMultiSpeciesBeingTouched = true;
				}
				else
				{
					float xdiff = ptr.devicePos.x - toggleMultiSpeciesPrevPtrV3.x;
					if(xdiff > 0.0f && localSaver.useMultiSpecies == true)
					{
						toggleMultiSpeciesJustHit = true;
						toggleMultiSpeciesPrevPtrV3 = ptr.devicePos;
						PressMultiSpeciesToggle();
						StartCoroutine(WaitThenResetJustHitFlag(5));
					}
					else if(xdiff < 0.0f && localSaver.useMultiSpecies == false)
					{
						toggleMultiSpeciesJustHit = true;
						toggleMultiSpeciesPrevPtrV3 = ptr.devicePos;
						PressMultiSpeciesToggle();
						StartCoroutine(WaitThenResetJustHitFlag(5));
					}
					else
					{
						toggleMultiSpeciesPrevPtrV3 = ptr.devicePos;
					}
				}
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(!toggleMultiSpeciesJustHit)
			{
				toggleMultiSpeciesJustHit = true;
				toggleMultiSpeciesBeingTouched = false;
				PressMultiSpeciesToggle();
				
				StartCoroutine(WaitThenResetJustHitFlag(5));
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			toggleMultiSpeciesBeingTouched = false;
		}
	}
	
	/// <summary>
	/// Flips useMultiSpecies, with true showing toggle01 and the multi-species label, then saves.
	/// </summary>
	public void PressMultiSpeciesToggle()
	{
		if(!HomeManager.midGuiProcess) // need to make sure this check is here to stop stickys!
		{
			
			toggleMultiSpeciesAudioSource.Play();
			
			if(localSaver.useMultiSpecies)
			{
				localSaver.useMultiSpecies = false;
				multiSpeciesToggle_anim.Play("toggle02");
				useMultiSpecies_txt.FontColor = fontOffColor;
				useOneSpecies_txt.FontColor = fontOnColor;
				localSaver.Save();
			}
			else
			{
				localSaver.useMultiSpecies = true;
				multiSpeciesToggle_anim.Play("toggle01");
				useMultiSpecies_txt.FontColor = fontOnColor;
				useOneSpecies_txt.FontColor = fontOffColor;
				localSaver.Save();
			}
		}
	}
	
	/// <summary>
	/// Same pattern keyed to hdQualBgs, with false as the toggle01 side and reset slot 6.
	/// </summary>
	public void ToggleBgQualityOnInput(ref POINTER_INFO ptr) {
		
		if(ptr.evt == POINTER_INFO.INPUT_EVENT.DRAG)
		{
			if(!toggleBgQualityJustHit)
			{
				if(!toggleBgQualityBeingTouched)
				{
					toggleBgQualityPrevPtrV3 = ptr.devicePos;
					toggleBgQualityBeingTouched = true;
				}
				else
				{
					float xdiff = ptr.devicePos.x - toggleBgQualityPrevPtrV3.x;
					if(xdiff > 0.0f && localSaver.hdQualBgs == false)
					{
						toggleBgQualityJustHit = true;
						toggleBgQualityPrevPtrV3 = ptr.devicePos;
						PressBgQualityToggle();
						StartCoroutine(WaitThenResetJustHitFlag(6));
					}
					else if(xdiff < 0.0f && localSaver.hdQualBgs == true)
					{
						toggleBgQualityJustHit = true;
						toggleBgQualityPrevPtrV3 = ptr.devicePos;
						PressBgQualityToggle();
						StartCoroutine(WaitThenResetJustHitFlag(6));
					}
					else
					{
						toggleBgQualityPrevPtrV3 = ptr.devicePos;
					}
				}
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			if(!toggleBgQualityJustHit)
			{
				toggleBgQualityJustHit = true;
				toggleBgQualityBeingTouched = false;
				PressBgQualityToggle();
				
				StartCoroutine(WaitThenResetJustHitFlag(6));
			}
		}
		else if(ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE || ptr.evt == POINTER_INFO.INPUT_EVENT.RELEASE_OFF)
		{
			toggleBgQualityBeingTouched = false;
		}
	}
	
	public void PressBgQualityToggle()
	{
		if(!HomeManager.midGuiProcess) // need to make sure this check is here to stop stickys!
		{
			
			toggleBgQualAudioSource.Play();

			// A change in either direction reveals the quality notice, and nothing in this method
			// hides it again.
			ActivateQualityApplies(true);
				
			if(!localSaver.hdQualBgs)
			{
				// The first switch to HD opens warning01, which sets midGuiProcess and so blocks
				// every Press method until DeactivateWarning01. hasWarnedHdQual is stored by the
				// Save call below.
				if(!localSaver.hasWarnedHdQual) // First time only
				{
					ActivateWarning01();
					localSaver.hasWarnedHdQual = true;
				}
				
				localSaver.hdQualBgs = true;
				
				bgQualityToggle_anim.Play("toggle02");
				bgDefaultQuality_txt.FontColor = fontOffColor;
				bgHDQuality_txt.FontColor = fontOnColor;
				localSaver.Save();
			}
			else
			{

					localSaver.hdQualBgs = false;
					bgQualityToggle_anim.Play("toggle01");
					bgDefaultQuality_txt.FontColor = fontOnColor;
					bgHDQuality_txt.FontColor = fontOffColor;
					localSaver.Save();

			}
		}
	}
	
	/// <summary>
	/// Clears one switch's JustHit flag after 0.5 s, by slot: 1 fly, 2 spider sounds, 3 wait timer,
	/// 4 menu sounds, 5 multi-species, 6 background quality. Any other number only logs.
	/// </summary>
	IEnumerator WaitThenResetJustHitFlag(int whichToggle)
	{
		yield return new WaitForSeconds(0.5f);
		
		if(whichToggle == 1)
		{
			toggleFlyJustHit = false;
		}
		else if(whichToggle == 2)
		{
			toggleSpiderSoundsJustHit = false;
		}
		else if(whichToggle == 3)
		{
			toggleWaitTimerJustHit = false;
		}
		else if(whichToggle == 4)
		{
			toggleMenuSoundJustHit = false;
		}
		else if(whichToggle == 5)
		{
			toggleMultiSpeciesJustHit = false;
		}
		else if(whichToggle == 6)
		{
			toggleBgQualityJustHit = false;
		}
		else
		{
			Debug.Log("ERROR!  TOGGLE NOT FOUND!");
		}
	}
	
	/// <summary>
	/// Shows or hides the notice through alpha alone; the text stays in place.
	/// </summary>
	public void ActivateQualityApplies(bool activateNotDeactivate)
	{
		if(activateNotDeactivate)
			qualityAppliesNotice.FontColor = fontOnColor;
		else
			qualityAppliesNotice.FontColor = fontOffColor;		
	}
	
	/// <summary>
	/// Opens warning01 as a modal. It sets the shared lock, disables the back button's collider
	/// when one exists, and shows the text, OK label, box and long button.
	/// </summary>
	public void ActivateWarning01()
	{
		HomeManager.midGuiProcess = true;
		
		// The back button's collider is checked for null, but the warning's own long button and
		// box are used without a check for a renderer or collider.
		if(longButtonBackFromExpert.collider != null)
		{
			longButtonBackFromExpert.collider.enabled = false;
		}
		
		warning01.FontColor = fontOnColor;
		warning0K01.FontColor = fontOnColor;
		longButtonWarning01.renderer.enabled = true;
        longButtonWarning01.collider.enabled = true;
		warningBox01.renderer.enabled = true;
	}
	
	/// <summary>
	/// Reverses ActivateWarning01. It clears midGuiProcess unconditionally, so it also releases the
	/// lock if something else had set it.
	/// </summary>
	public void DeactivateWarning01()
	{
		HomeManager.midGuiProcess = false;
		
		if(longButtonBackFromExpert.collider != null)
		{
			longButtonBackFromExpert.collider.enabled = true;
		}
		
		warning01.FontColor = fontOffColor;
		warning0K01.FontColor = fontOffColor;
		longButtonWarning01.renderer.enabled = false;
        longButtonWarning01.collider.enabled = false;
		warningBox01.renderer.enabled = false;
	}
	
	/// <summary>
	/// Same as ActivateWarning01, applied to the second warning's objects.
	/// </summary>
	public void ActivateWarning02()
	{
		{
			HomeManager.midGuiProcess = true;
		
			if(longButtonBackFromExpert.collider != null)
			{
				longButtonBackFromExpert.collider.enabled = false;
			}
			
			warning02.FontColor = fontOnColor;
			warning0K02.FontColor = fontOnColor;
			longButtonWarning02.renderer.enabled = true;
	        longButtonWarning02.collider.enabled = true;
			warningBox02.renderer.enabled = true;
		}
	}
	
	/// <summary>
	/// Reverses ActivateWarning02 and clears the shared lock in the same unconditional way.
	/// </summary>
	public void DeactivateWarning02()
	{
		HomeManager.midGuiProcess = false;
		
		if(longButtonBackFromExpert.collider != null)
		{
			longButtonBackFromExpert.collider.enabled = true;
		}
		
		warning02.FontColor = fontOffColor;
		warning0K02.FontColor = fontOffColor;
		longButtonWarning02.renderer.enabled = false;
        longButtonWarning02.collider.enabled = false;
		warningBox02.renderer.enabled = false;
	}
}
