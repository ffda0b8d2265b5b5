// The settings panel: toggles by tap and by swipe, the four sliders, the two warnings, the
// settings kept across launches and read by the level; then the rules they rest on.
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

public class SettingsTests
{
	static PanelSettings Settings { get { return Harness.Find<PanelSettings>("PANEL_SETTINGS"); } }
	static Saver Saver { get { return Harness.Find<Saver>("Saver"); } }

	/// <summary>Launches and pages from Home to the settings panel.</summary>
	static string LaunchToSettings(string device = "iphone5", string data = null)
	{
		data = Harness.Launch(device, data);
		World.Tap("ArrowRight");
		World.Wait(0.5f);
		Assert.True(Settings.panelIsActive);
		return data;
	}

	static void Expert()
	{
		World.Tap("ExpertSettingsButton");
		World.Wait(1.5f);
	}

	/// <summary>One finger along the control: press, drags, release, at screen x positions given as
	/// fractions of the screen's width.</summary>
	static void Slide(string name, params float[] xs)
	{
		float w = Engine.ScreenWidth, y = Engine.ScreenHeight * 0.5f;
		World.Pointer(name, POINTER_INFO.INPUT_EVENT.PRESS, xs[0] * w, y);
		foreach (float x in xs) World.Pointer(name, POINTER_INFO.INPUT_EVENT.DRAG, x * w, y);
		World.Pointer(name, POINTER_INFO.INPUT_EVENT.RELEASE, xs[xs.Length - 1] * w, y);
		Engine.Step();
	}

	/// <summary>A swipe over a toggle by dx screen points.</summary>
	static void Swipe(string toggle, float dx) { Slide(toggle, 0.5f, 0.5f + dx / Engine.ScreenWidth); }

	static string Label(string name) { return Harness.Find<SysFontText>(name).Text; }

	static bool Shown(SysFontText text) { return text.FontColor.a == 1f; }

	static bool WarningUp(GameObject box, GameObject button)
	{
		return HomeManager.midGuiProcess && box.renderer.enabled && button.collider.enabled;
	}

	[Fact]
	public void TogglesFlipByTapAndBySwipe()
	{
		LaunchToSettings();
		PanelSettings s = Settings;
		Saver saver = Saver;

		World.Tap("Toggle_WaitTimer");
		Assert.True(saver.startTimerAfterPress);
		Assert.Equal("toggle02", s.waitTimer_anim.CurrentClip);
		Assert.True(Shown(s.StartTimerAfterTap_txt) && !Shown(s.StartTimerImmediately_txt));
		World.Wait(0.6f);
		Swipe("Toggle_WaitTimer", -60f);
		Assert.False(saver.startTimerAfterPress);
		Assert.True(Shown(s.StartTimerImmediately_txt));

		// menu sounds: a swipe to the right mutes through AudioManager, 0.5 s later
		AudioManager audio = Harness.Find<AudioManager>("AudioManager");
		Swipe("Toggle_MenuSounds", 60f);
		Assert.Equal("toggle02", s.menuSoundsToggle_anim.CurrentClip);
		World.Wait(0.6f);
		Assert.False(saver.menuSoundOn);
		Assert.All(audio.menuAudioSources, a => Assert.Equal(0f, a.volume));
		Swipe("Toggle_MenuSounds", -60f);
		Assert.True(saver.menuSoundOn && Shown(s.menuSoundOn_txt));
		Assert.Contains(audio.menuAudioSources, a => a.volume > 0f);

		Expert();
		World.Tap("Toggle_SpiderSounds");
		Assert.False(saver.spiderSoundsScary);
		Assert.True(Shown(s.spiderSoundReal_txt));
		World.Tap("Toggle_MultiSpecies");
		Assert.False(saver.useMultiSpecies);
		Assert.Equal("toggle02", s.multiSpeciesToggle_anim.CurrentClip);

		// the fly: the saver and the live fly of the level
		Assert.NotNull(s.localFlyAlive);
		World.Tap("Toggle_Fly");
		Assert.False(saver.flyToggleOn);
		Assert.False(s.localFlyAlive.flyToggleOn);
		Assert.True(Shown(s.flyDisabled_txt));

		// HD backgrounds: the first switch shows warning 1, its long button dismisses it
		World.Tap("Toggle_BgQuality");
		Assert.True(saver.hdQualBgs && saver.hasWarnedHdQual);
		Assert.True(WarningUp(s.warningBox01, s.longButtonWarning01));
		Assert.True(Shown(s.qualityAppliesNotice));
		World.Tap("LongButtonWarning01");
		Assert.False(WarningUp(s.warningBox01, s.longButtonWarning01));

		World.Wait(3.5f);
		Assert.True(ES2.Load<bool>("hdQualBgs"));
		Assert.False(ES2.Load<bool>("flyToggleOn"));
		Harness.NoExceptions();
	}

	[Fact]
	public void SlidersStepShowTheirValueAndSave()
	{
		LaunchToSettings();
		Saver saver = Saver;

		Slide("SLIDER_numspiders", 0.4f, 0.6f);
		Assert.Equal(4, saver.numberOfSpiders);
		Assert.Equal("4", Label("numspiders_value_font"));
		Slide("SLIDER_timer", 11f / 13f);
		Assert.Equal(60, saver.timerSeconds);
		Assert.Equal("1:00", Label("timer_value_font"));

		Expert();
		PanelSettings s = Settings;
		SliderSpiderSize spiderSize = Harness.Find<SliderSpiderSize>("SLIDER_spidersize");
		Slide("SLIDER_spidersize", 1f);
		Assert.Equal(6, saver.spiderSizeIndex);
		Assert.True(Shown(spiderSize.sizeFontsByIndex[6]) && !Shown(spiderSize.sizeFontsByIndex[3]));
		Assert.True(WarningUp(s.warningBox02, s.longButtonWarning02));
		World.Tap("LongButtonWarning02");
		Assert.False(WarningUp(s.warningBox02, s.longButtonWarning02));
		Slide("SLIDER_flysize", 1f / 6f);
		Assert.Equal(1, saver.flySizeIndex);
		Assert.True(Shown(Harness.Find<SliderFlySize>("SLIDER_flysize").sizeFontsByIndex[1]));

		World.Wait(3.5f);
		Assert.Equal(new[] { 4, 60, 6, 1 }, new[] { "numberOfSpiders", "timerSeconds", "spiderSizeIndex", "flySizeIndex" }.Select(k => ES2.Load<int>(k)));
		Harness.NoExceptions();
	}

	[Fact]
	public void SecondLaunchShowsTheSameSettingsAndTheLevelReadsThem()
	{
		string data = LaunchToSettings();
		World.Tap("Toggle_WaitTimer");
		Slide("SLIDER_numspiders", 0.2f);
		Slide("SLIDER_timer", 2f / 13f);
		Expert();
		World.Tap("Toggle_Fly");
		World.Tap("Toggle_SpiderSounds");
		World.Tap("Toggle_MultiSpecies");
		Slide("SLIDER_spidersize", 0f);
		Slide("SLIDER_flysize", 5f / 6f);
		World.Wait(3.5f);

		Harness.Launch("iphone5", data);
		Assert.True(Harness.Logged("not first run"));
		PanelSettings s = Settings;
		Saver saver = Saver;
		Assert.Equal(new[] { 2, 2, 0, 5 }, new[] { saver.numberOfSpiders, saver.timerSeconds, saver.spiderSizeIndex, saver.flySizeIndex });
		Assert.True(saver.startTimerAfterPress && !saver.flyToggleOn && !saver.spiderSoundsScary && !saver.useMultiSpecies);
		Assert.Equal("2", Label("numspiders_value_font"));
		Assert.Equal("0:02", Label("timer_value_font"));
		Assert.True(Shown(Harness.Find<SliderSpiderSize>("SLIDER_spidersize").sizeFontsByIndex[0]));
		Assert.True(Shown(Harness.Find<SliderFlySize>("SLIDER_flysize").sizeFontsByIndex[5]));
		Assert.True(Shown(s.StartTimerAfterTap_txt) && Shown(s.spiderSoundReal_txt) && Shown(s.useOneSpecies_txt));
		// the level's fly took the saved choice and shows it on the toggle
		Assert.False(s.localFlyAlive.flyToggleOn);
		Assert.Equal("toggle02", s.flyOnToggle_anim.CurrentClip);
		Assert.True(Shown(s.flyDisabled_txt));

		// the next level (after the first-run tour): nothing until the start tap, then one small
		// spider, the hero 2 s later, and no fly
		World.Tap("PlayButton");
		World.Wait(6f);
		World.Pointer("CornerButton01", POINTER_INFO.INPUT_EVENT.PRESS, 10f, 10f);
		World.Pointer("CornerButton02", POINTER_INFO.INPUT_EVENT.PRESS, 600f, 10f);
		World.Wait(6f);
		World.Tap("CongratsLongButton");
		World.Wait(6f);
		Assert.False(Harness.Logged("SPAWN SMALL SPIDER") || Harness.Logged("HERO SPIDER ENTERING"));
		World.Tap("ButtonStartTimer");
		World.Wait(1f);
		Assert.Equal(1, Harness.CountLogged("SPAWN SMALL SPIDER"));
		Assert.False(Harness.Logged("HERO SPIDER ENTERING"));
		World.Wait(2f);
		Assert.True(Harness.Logged("HERO SPIDER ENTERING"));
		Assert.False(Harness.Logged("WAIT THEN ACTIVATE FLY"));
		Harness.NoExceptions();
	}

	[Fact]
	public void SlidersMoveOneStopAChangeAndSnapToTheStopsUnderTheFinger()
	{
		LaunchToSettings();
		string[] labels = new string[14];
		int[] seconds = new int[14];
		float[] stops = Enumerable.Range(0, 14).Select(i => i / 13f).ToArray();
		for (int i = 0; i < 14; i++)
		{
			Slide("SLIDER_timer", stops[i]);
			labels[i] = Label("timer_value_font");
			seconds[i] = Saver.timerSeconds;
		}
		Assert.Equal(new[] { "0:00", "0:01", "0:02", "0:03", "0:04", "0:05", "0:10", "0:15", "0:20", "0:30", "0:45", "1:00", "1:15", "1:30" }, labels);
		Assert.Equal(new[] { 0, 1, 2, 3, 4, 5, 10, 15, 20, 30, 45, 60, 75, 90 }, seconds);

		// a jump over several stops lands on the stop under the finger, between stops on the nearer
		Slide("SLIDER_timer", 0.25f);
		Assert.Equal("0:03", Label("timer_value_font"));
		Slide("SLIDER_timer", 0.25f, 0.9f, 0.86f);
		Assert.Equal("1:00", Label("timer_value_font"));
		// past the end stays on the last stop
		Slide("SLIDER_timer", 1f, 1.3f);
		Assert.Equal(90, Saver.timerSeconds);
		Assert.False(Harness.Logged("DIDN'T FIND OUR SLIDER VALUE"));
	}

	[Fact]
	public void TheDeviceCapsTheSpiderCountAndOnlyQualityLevel1OffersHd()
	{
		string data = LaunchToSettings();
		Slide("SLIDER_numspiders", 1f);
		Assert.Equal("6", Label("numspiders_value_font"));
		World.Wait(3.5f);

		// an iPhone 4 (quality level 2) takes at most 4 spiders: a saved 6 shows as 4, and the
		// slider ends at 4; its HD choice is hidden
		LaunchToSettings("iphone4", data);
		Assert.True(Harness.Logged("INTIALIZING MAX NUM SPIDERS TO : 4"));
		Assert.Equal("4", Label("numspiders_value_font"));
		Slide("SLIDER_numspiders", 0f, 1f / 3f);
		Assert.Equal(2, Saver.numberOfSpiders);
		Slide("SLIDER_numspiders", 1f);
		Assert.Equal(4, Saver.numberOfSpiders);
		Expert();
		Assert.Null(GameObject.Find("HDQUALITY"));
		Assert.False(World.Pointer("Toggle_BgQuality", POINTER_INFO.INPUT_EVENT.TAP, 100f, 100f));
		Assert.False(Saver.hdQualBgs);
	}

	[Fact]
	public void EachWarningShowsOnceAcrossLaunches()
	{
		string data = LaunchToSettings();
		Expert();
		PanelSettings s = Settings;
		Slide("SLIDER_spidersize", 1f);
		Assert.True(WarningUp(s.warningBox02, s.longButtonWarning02));
		// while it is up the other controls are refused
		Slide("SLIDER_flysize", 0f);
		Assert.Equal(3, Saver.flySizeIndex);
		World.Tap("LongButtonWarning02");
		World.Tap("Toggle_BgQuality");
		Assert.True(WarningUp(s.warningBox01, s.longButtonWarning01));
		World.Tap("LongButtonWarning01");
		World.Wait(0.6f);
		World.Tap("Toggle_BgQuality");
		World.Wait(0.6f);
		World.Tap("Toggle_BgQuality");
		Slide("SLIDER_spidersize", 0.5f, 1f);
		Assert.True(Saver.hdQualBgs);
		Assert.Equal(6, Saver.spiderSizeIndex);
		Assert.False(HomeManager.midGuiProcess);
		World.Wait(0.6f);
		World.Tap("Toggle_BgQuality");
		World.Wait(3.5f);

		LaunchToSettings("iphone5", data);
		Expert();
		s = Settings;
		Slide("SLIDER_spidersize", 0.5f, 1f);
		World.Tap("Toggle_BgQuality");
		Assert.True(Saver.hdQualBgs);
		Assert.False(HomeManager.midGuiProcess || s.warningBox01.renderer.enabled || s.warningBox02.renderer.enabled);
	}

	[Fact]
	public void ATogglePausesHalfASecondAfterEachFlipAndWhileTheGuiIsBusy()
	{
		LaunchToSettings();
		Saver saver = Saver;
		// the first swipe records where it starts: one to the side already shown changes nothing
		Swipe("Toggle_WaitTimer", -60f);
		Assert.False(saver.startTimerAfterPress);
		World.Tap("Toggle_WaitTimer");
		World.Tap("Toggle_WaitTimer");
		Swipe("Toggle_WaitTimer", -60f);
		Assert.True(saver.startTimerAfterPress);
		World.Wait(0.5f);
		World.Tap("Toggle_WaitTimer");
		Assert.False(saver.startTimerAfterPress);

		// a swipe back and forth flips once
		World.Wait(0.5f);
		Slide("Toggle_WaitTimer", 0.5f, 0.5f, 0.6f, 0.4f, 0.6f);
		Assert.True(saver.startTimerAfterPress);

		// while the language sheet slides in, a toggle does nothing
		World.Wait(0.5f);
		World.Tap("SettingsFlagIcon");
		Assert.True(HomeManager.midGuiProcess);
		World.Tap("Toggle_WaitTimer");
		Assert.True(saver.startTimerAfterPress);
		World.Wait(1.5f);
		Assert.False(HomeManager.midGuiProcess);
	}
}
