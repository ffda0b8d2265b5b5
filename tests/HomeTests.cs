// The home screen's panels, play/home button, language, slide-ins, instructions, credits,
// home spider, god rays and flare.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Home-screen checks: each fact launches a fresh world, drives it with taps, pointer events and
/// waits through World, and then reads the state from scene objects looked up by name and from log
/// lines.
/// </summary>
public class HomeTests
{
	/// <summary>
	/// Each access calls Harness.Find again instead of keeping a reference, so after any Launch
	/// these properties read the objects of the world that is running now.
	/// </summary>
	static PanelMaster Master { get { return Harness.Find<PanelMaster>("PANELMASTER"); } }
	static HomeManager Home { get { return Harness.Find<HomeManager>("HomeManager"); } }
	static LanguageManager Lang { get { return Harness.Find<LanguageManager>("LanguageManager"); } }

	/// <summary>
	/// Half a second after each tap lets the panel transition finish; a tap made during a
	/// transition is refused while HomeManager.midGuiProcess is set.
	/// </summary>
	static void Page(string arrow, int times)
	{
		for (int i = 0; i < times; i++) { World.Tap(arrow); World.Wait(0.5f); }
	}

	[Fact]
	public void ArrowsPageTheSixPanelsInARing()
	{
		Harness.Launch();
		UIPanelManager manager = Master.GetComponent<UIPanelManager>();
		// The panels form a ring of six. Starting on panel 0, six right taps visit 1 through 5 and
		// then wrap: from 5, one more gives (5 + 1) % 6 = 0.
		int[] expected = { 1, 2, 3, 4, 5, 0 };
		foreach (int panel in expected)
		{
			Page("ArrowRight", 1);
			Assert.Equal(panel, Master.currentlyActivePanel);
			Assert.Equal(panel, manager.CurrentIndex);
		}
		// From panel 0 a left tap wraps back to 5. The panel master's index and the
		// UIPanelManager's CurrentIndex are both checked because they must agree.
		Page("ArrowLeft", 1);
		Assert.Equal(5, Master.currentlyActivePanel);
		Assert.True(Harness.Logged("BRING IN: Instructions") && Harness.Logged("DISMISS: BG Pick"));
		Harness.NoExceptions();
	}

	[Fact]
	public void PagingIsRefusedDuringATransitionAndAllowedAfterIt()
	{
		Harness.Launch();
		// Two taps are sent in the same frame with no wait between them. The first starts the move
		// to panel 1. The second arrives while midGuiProcess is set, so it is dropped and logged.
		World.Pointer("ArrowRight", POINTER_INFO.INPUT_EVENT.TAP, 320, 500);
		World.Pointer("ArrowRight", POINTER_INFO.INPUT_EVENT.TAP, 320, 500);
		Assert.Equal(1, Master.currentlyActivePanel);
		Assert.True(Harness.Logged("Ignore input because we're already midGuiProcess"));
		// Setting the static flag by hand shows that the game clears it again within 0.2 s. It
		// does not stay stuck, and the next tap pages normally.
		HomeManager.midGuiProcess = true;
		World.Wait(0.2f);
		Assert.False(HomeManager.midGuiProcess);
		World.Pointer("ArrowRight", POINTER_INFO.INPUT_EVENT.TAP, 320, 500);
		Assert.Equal(2, Master.currentlyActivePanel);
	}

	[Fact]
	public void PlayButtonPlaysOnHomeAndGoesHomeElsewhere()
	{
		// A second launch on the same data folder is a returning run, because the first launch
		// saved its defaults there.
		string data = Harness.Launch();
		Harness.Launch(data: data);
		PanelHome panelHome = Harness.Find<PanelHome>("PANEL_HOME");
		// Two right taps leave the home panel. There the play button is not set to play: a tap
		// plays the wind-up sound and returns to panel 0, which sets it to play.
		Page("ArrowRight", 2);
		Assert.False(panelHome.PlayButtonSetToPlay);
		World.Tap("PlayButton");
		Assert.True(panelHome.playbuttonWindUpAudio01.isPlaying);
		World.Wait(0.5f);
		Assert.Equal(0, Master.currentlyActivePanel);
		Assert.True(panelHome.PlayButtonSetToPlay);

		// On panel 0 the same button starts the level, and the home screen reports that it is no
		// longer shown.
		World.Tap("PlayButton");
		World.Wait(2f);
		LevelManager level = Harness.Find<LevelManager>("LevelManager");
		Assert.True(level.levelCurrActive);
		Assert.False(Home.isOnHomeScreen);
		// Ending the scene directly must bring home back within 3 s, with the button's clip reset
		// to "play01" and the GUI guard released.
		level.EndScene();
		World.Wait(3f);
		Assert.True(Home.isOnHomeScreen);
		Assert.Equal("play01", panelHome.playButtonAnim.CurrentClip);
		Assert.False(HomeManager.midGuiProcess);
		Harness.NoExceptions();
	}

	[Fact]
	public void AFlagSwitchesTheLanguageEverywhereAndTheNextLaunchKeepsIt()
	{
		string data = Harness.Launch();
		// Panel 1 is the settings panel, which holds the flag icon that slides the language
		// chooser in.
		Page("ArrowRight", 1);
		World.Tap("SettingsFlagIcon");
		World.Wait(1.6f);
		// The LanguageManager is moved between fixed local positions that differ only in y:
		// 0.2888206 with the flag chooser shown, 1.7 when it is put away, and 3.12 for species
		// info and expert settings.
		Assert.Equal(new Vector3(.5212485f, 0.2888206f, -12.95f), Lang.transform.localPosition);
		// One flag tap must reach every consumer: the current language, the saver's code, the
		// settings flag clip, the logo clip (the code plus "01"), the fuzz dot size, and the
		// header, which swaps its graphic for font text.
		World.Tap("Flag_DE");
		World.Wait(0.5f);
		Assert.Equal("DE", Language.CurrentLanguage().ToString());
		Assert.Equal("DE", Harness.Find<Saver>("Saver").currLanguageCode);
		Assert.Equal("DE", Harness.Find<PanelSettings>("PANEL_SETTINGS").flagIcon_anim.CurrentClip);
		Assert.Equal("DE01", Harness.Find<LoaderScript01>("LoaderScript01").mainLogoAnim01.CurrentClip);
		Assert.All(Harness.Find<LoaderScript01>("LoaderScript01").fuzzDotsArray, dot => Assert.Equal(0.2f, dot.adjustFuzzDotSize));
		Header header = Harness.Find<Header>("Header_settings");
		Assert.False(header.headerGfx.active);
		Assert.True(header.headerFont.renderer.enabled);
		Assert.Equal(Language.Get("HEADER_SETTINGS"), header.headerFont.GetComponent<SysFontText>().Text);
		Assert.True(Harness.Find<SysFontText>("Title_font").renderer.enabled);
		// The chosen flag is drawn fully opaque and the others at 0.6 alpha.
		Assert.Equal(1f, Harness.Find<tk2dSprite>("Flag_DE").color.a);
		Assert.Equal(0.6f, Harness.Find<tk2dSprite>("Flag_EN").color.a);
		World.Tap("LangBackButton");
		World.Wait(1.5f);
		Assert.Equal(new Vector3(.5212485f, 1.7f, -12.95f), Lang.transform.localPosition);
		World.Wait(3f);

		// The relaunch reads the saved code, so German must come back without another tap.
		Harness.Launch(data: data);
		Assert.Equal("DE", Language.CurrentLanguage().ToString());
		Assert.Equal("DE01", Harness.Find<LoaderScript01>("LoaderScript01").mainLogoAnim01.CurrentClip);
		Harness.NoExceptions();
	}

	[Fact]
	public void AnUnknownLanguageCodeFallsBackToEnglish()
	{
		Harness.Launch();
		// "XX" is not a known code, so both the language and the saver fall back to EN, and the
		// logo uses the "EN01" clip with a log line.
		Lang.SwitchLanguage("XX");
		World.Wait(0.5f);
		Assert.Equal("EN", Language.CurrentLanguage().ToString());
		Assert.Equal("EN", Harness.Find<Saver>("Saver").currLanguageCode);
		Assert.True(Harness.Logged("LANG NOT FOUND.  USING EN TITLE GFX"));
		Assert.Equal("EN01", Harness.Find<LoaderScript01>("LoaderScript01").mainLogoAnim01.CurrentClip);
	}

	[Fact]
	public void SpeciesInfoAndExpertSettingsSlideInAndBack()
	{
		Harness.Launch();
		// From panel 0, two left taps go 0 → 5 → 4, the panel with the species info buttons.
		Page("ArrowLeft", 2);
		World.Tap("InfoButton_blackwidow");
		World.Wait(1.5f);
		Assert.Equal(new Vector3(.5212485f, 3.12f, -12.95f), Lang.transform.localPosition);
		// Only the info for the tapped species is active; the other species' info objects are not
		// found.
		Assert.True(GameObject.Find("info_blackwidow") != null);
		Assert.True(GameObject.Find("info_tarantula") == null);
		// The rotation changes over one second with no input, so the info spider turns by itself.
		Quaternion before = Lang.infoRotatingSpider.spider3DObj.transform.localRotation;
		World.Wait(1f);
		Assert.NotEqual(before, Lang.infoRotatingSpider.spider3DObj.transform.localRotation);
		World.Tap("InfoBackButton");
		World.Wait(1.5f);
		Assert.Equal(new Vector3(.5212485f, 1.7f, -12.95f), Lang.transform.localPosition);

		// From panel 4, three right taps go 4 → 5 → 0 → 1, back to settings, where the expert
		// settings button is.
		Page("ArrowRight", 3);
		World.Tap("ExpertSettingsButton");
		World.Wait(1.5f);
		Assert.Equal(new Vector3(.5212485f, 3.12f, -12.95f), Lang.transform.localPosition);
		World.Tap("ExpertBackButton");
		World.Wait(1.5f);
		Assert.Equal(new Vector3(.5212485f, 1.7f, -12.95f), Lang.transform.localPosition);
		Assert.False(HomeManager.midGuiProcess);
		Harness.NoExceptions();
	}

	[Fact]
	public void InstructionsScrollByThemselvesUntilTouchedAndResetOnLeaving()
	{
		Harness.Launch();
		UIScrollList list = Harness.Find<UIScrollList>("INSTRUCTIONSSCROLLLIST");
		// Three right taps from 0 reach panel 3, the instructions. The list holds at the top for
		// the first 3 s and has started to scroll by 5 s.
		Page("ArrowRight", 3);
		World.Wait(3f);
		Assert.Equal(0f, list.ScrollPosition);
		World.Wait(2f);
		float scrolled = list.ScrollPosition;
		Assert.True(scrolled > 0f);
		// A press on the list stops the automatic scroll. The 0.05 margin allows for the movement
		// in the frame the press arrives.
		World.Pointer("INSTRUCTIONSSCROLLLIST", POINTER_INFO.INPUT_EVENT.PRESS, 320, 500);
		World.Wait(1f);
		Assert.InRange(list.ScrollPosition, scrolled, scrolled + 0.05f);
		// Leaving the panel puts the list back at the top within 1.5 s.
		Page("ArrowRight", 1);
		World.Wait(1.5f);
		Assert.Equal(0f, list.ScrollPosition);
	}

	[Fact]
	public void InstructionsScrollToTheEndAndTheirHintsBlink()
	{
		Harness.Launch();
		Page("ArrowRight", 3);
		Blink blink = Harness.Find<Blink>("instructions_blink01");
		bool hidden = false;
		// Sixty samples 0.1 s apart cover 6 s. At least one sample must find the first hint
		// hidden, which shows that it blinks.
		for (int i = 0; i < 60; i++) { World.Wait(0.1f); hidden |= !blink.blinkObjectsArray[0].renderer.enabled; }
		Assert.True(hidden);
		World.Wait(20f);
		// ScrollPosition runs from 0 at the top to 1 at the end, and 20 more seconds of automatic
		// scrolling reach the end.
		Assert.Equal(1f, Harness.Find<UIScrollList>("INSTRUCTIONSSCROLLLIST").ScrollPosition);

		// a second after leaving, the hints stop blinking and stay shown, the group of two as well
		Blink group = Harness.Find<Blink>("instructions_blink02");
		Page("ArrowRight", 1);
		World.Wait(1.5f);
		for (int i = 0; i < 10; i++)
		{
			World.Wait(0.1f);
			// Every arrow of both groups is checked on each of the ten frames, so a single frame
			// with any arrow hidden fails.
			Assert.All(blink.blinkObjectsArray.Concat(group.blinkObjectsArray), arrow => Assert.True(arrow.renderer.enabled, arrow.name));
		}
	}

	[Fact]
	public void CreditsScrollAndTheirButtonsOpenTheirAddresses()
	{
		Harness.Launch();
		// One left tap from 0 wraps to panel 5, the credits.
		Page("ArrowLeft", 1);
		PanelCredits credits = Harness.Find<PanelCredits>("PANEL_CREDITS");
		// The credits list has seven items here, and the premium app-name item is not active.
		Assert.Equal(7, credits.thisScrollList.Count);
		Assert.Null(GameObject.Find("credits_appname_premium"));
		World.Wait(2f);
		Assert.True(credits.thisScrollList.ScrollPosition > 0f);
		// The four buttons are tapped with no waits between them. Each one opens its target at
		// once, which is seen as an "OPEN URL" log line or as the mail address in the log.
		World.Tap("credits_review_button");
		World.Tap("credits_site_button");
		World.Tap("credits_trypremium_button");
		World.Tap("credits_email_button");
		Assert.True(Harness.Logged("OPEN URL: http://itunes.com/apps/spiderpranklite"));
		Assert.True(Harness.Logged("OPEN URL: http://studio.example/blog/spider-prank-feedback/"));
		Assert.True(Harness.Logged("OPEN URL: http://itunes.com/apps/spiderprank"));
		Assert.True(Harness.Logged("feedback@studio.example"));
		Harness.NoExceptions();
	}

	[Fact]
	public void HomeSpiderTurnsUnderASwipeSpinsOnAndStopsForALevel()
	{
		string data = Harness.Launch();
		Harness.Launch(data: data);
		HomeSpider spider = Home.homeSpiderScript;
		Transform model = spider.spider3DObj.transform;
		// The press at x 200 is followed by drags in 30-pixel steps to 400 (220, 250 … 400, seven
		// events), 0.05 s apart, which turns the model.
		World.Pointer("HomeSpider", POINTER_INFO.INPUT_EVENT.PRESS, 200, 500);
		Quaternion before = model.localRotation;
		for (int x = 220; x <= 400; x += 30) { World.Pointer("HomeSpider", POINTER_INFO.INPUT_EVENT.DRAG, x, 500); World.Wait(0.05f); }
		Assert.NotEqual(before, model.localRotation);
		World.Pointer("HomeSpider", POINTER_INFO.INPUT_EVENT.RELEASE, 400, 500);
		// After the release the rotation still changes between the first and second second, so the
		// swipe leaves it spinning.
		World.Wait(1f);
		Quaternion spinning = model.localRotation;
		World.Wait(1f);
		Assert.NotEqual(spinning, model.localRotation);

		// By 8 s after Play the home spider has stopped; it is unchanged over a further second.
		// Once the scene ends and home is back, it turns again.
		World.Tap("PlayButton");
		World.Wait(8f);
		Quaternion stopped = model.localRotation;
		World.Wait(1f);
		Assert.Equal(stopped, model.localRotation);
		Harness.Find<LevelManager>("LevelManager").EndScene();
		World.Wait(10f);
		Assert.NotEqual(stopped, model.localRotation);
	}

	[Fact]
	public void GodRaysBrightenUnderTheSweepAndStopTwoSecondsAfterHomeLeaves()
	{
		Harness.Launch();
		LoaderScript01 loader = Harness.Find<LoaderScript01>("LoaderScript01");
		GameObject trigger = GameObject.Find("godraytrigger");
		// Right after launch, at least one god ray has brightened (percentCounter above 0) under
		// the trigger's sweep.
		Assert.Contains(loader.godRays, r => r.GetComponent<GodRay>().percentCounter > 0f);
		tk2dSprite flare = Home.thisFlare.flareGO_00.GetComponent<tk2dSprite>();
		Color flareBefore = flare.color;
		// The flare's colour changes over half a second while the home panel is shown.
		World.Wait(0.5f);
		Assert.NotEqual(flareBefore, flare.color);

		// the fades already handed to the helper run to their end (at most 6 s)
		Page("ArrowRight", 1);
		// Waiting 8 s is longer than the 6 s that the started fades can take. The 30 s after that
		// must then show the trigger and flare frozen, with homePanelActive false.
		World.Wait(8f);
		Vector3 stopped = trigger.transform.localPosition;
		Color flareStopped = flare.color;
		World.Wait(30f);
		Assert.Equal(stopped, trigger.transform.localPosition);
		Assert.Equal(flareStopped, flare.color);
		Assert.False(trigger.GetComponent<GodRayTrigger>().homePanelActive);
	}
}
