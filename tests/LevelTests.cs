// The prank level: one test a job, played from the home screen through the frame step and
// the device's input, then the rules they rest on: the corner count and the end-once guard, the
// screen points and walls, the spawn from unlocked species, the gravity reading and the shake test.
using System;
using System.Collections.Generic;
using System.Linq;
using Host;
using U3DXT.iOS.IAP;
using UnityEngine;
using Xunit;

/// <summary>
/// Prank-level checks: most facts go through Play, then step frames with WaitUntil and Watch and
/// read spider, fly and gravity state. NoLevelExceptions filters the engine's exceptions down to
/// the level's own types.
/// </summary>
public class LevelTests
{
	static LevelManager Level { get { return Harness.Find<LevelManager>("LevelManager"); } }
	static Saver Saver { get { return Harness.Find<Saver>("Saver"); } }

	/// <summary>Launches as a player past the first-run tour, with these settings as the settings
	/// panel saves them, and taps Play; returns once the scene has come in.</summary>
	static LevelManager Play(int spiders = 1, int timer = 2, bool afterTap = false, bool multi = false, string device = "iphone5", Action before = null)
	{
		// The saver fields are set after the launch has loaded its save, so they win.
		// firstTimeLaunching false skips the first-run tour. The before action runs after these
		// settings and before the tap.
		Harness.Launch(device);
		Saver saver = Saver;
		saver.firstTimeLaunching = false;
		saver.numberOfSpiders = spiders;
		saver.timerSeconds = timer;
		saver.startTimerAfterPress = afterTap;
		saver.useMultiSpecies = multi;
		if (before != null) before();
		// World.Tap returns whether the tap was taken. Half a second later the level must already
		// be active.
		Assert.True(World.Tap("PlayButton"));
		World.Wait(0.5f);
		Assert.True(Level.levelCurrActive);
		return Level;
	}

	/// <summary>Runs frames until the condition holds (false if it never did within the time).</summary>
	static bool WaitUntil(Func<bool> condition, float seconds)
	{
		// The condition is checked before each step, so a condition that already holds returns
		// true without stepping. A final check after the loop covers the last frame.
		for (float t = 0f; t < seconds; t += Engine.FrameLength)
		{
			if (condition()) return true;
			Engine.Step();
		}
		return condition();
	}

	/// <summary>Runs frames and gathers what the reading gave on each.</summary>
	static HashSet<string> Watch(float seconds, Func<string> reading)
	{
		HashSet<string> seen = new HashSet<string>();
		// Each step comes before its reading, so the starting state is not recorded. The set keeps
		// which values appeared, not their order or how often.
		for (float t = 0f; t < seconds; t += Engine.FrameLength)
		{
			Engine.Step();
			seen.Add(reading());
		}
		return seen;
	}

	/// <summary>
	/// Returns an empty string when no animation is current.
	/// </summary>
	static string Anim(Spider s) { AnimationState a = s.spiderAnim.Current; return a == null ? "" : a.name; }

	/// <summary>
	/// The screen point of the spider's root as the coordinate camera sees it; taps and drags are
	/// aimed with this point.
	/// </summary>
	static Vector3 ScreenOf(Spider s) { return Level.coordinateCam.WorldToScreenPoint(s.transform.position); }

	/// <summary>
	/// Asserts that World.Pointer reported the event as taken, so a press aimed at nothing fails at
	/// the call.
	/// </summary>
	static void Pointer(string name, POINTER_INFO.INPUT_EVENT evt, Vector3 at) { Assert.True(World.Pointer(name, evt, at.x, at.y)); }

	/// <summary>The hero has entered, is on its feet and out of its jump attack.</summary>
	static bool Settled(Spider s)
	{
		// Each fact waits for all of these before sending input, so the input reaches a spider run
		// by its brain, not one that is entering, falling, dead or held.
		return s.hasEntered && !s.currGravity && !s.currDead && !s.midEntryAttack && s.lastAction != "Jump Attacking" && !s.localSpiderbutton.isBeingDragged;
	}

	/// <summary>
	/// Actions the spider's brain picks when left alone; seeing them shows that the spider went
	/// back to normal wandering.
	/// </summary>
	static readonly string[] BrainActions = { "Walk To RanSpot", "Walk to Ran Backwards", "Rotate to Ran Spot", "Idle" };

	static void NoLevelExceptions()
	{
		// Only exceptions whose stack trace names one of these level types count, so exceptions
		// from home or loader code do not fail level facts. A null trace is read as empty.
		string[] ours = { "LevelManager", "Spider", "ScreenButton", "CornerButton", "GravityManager", "Fly", "TriggerDetection", "AlterWalkPitch", "HookUpHeroSpider", "SmallerSpider" };
		Assert.Empty(Engine.Exceptions.Where(e => ours.Any(o => (e.StackTrace ?? "").Contains(o))).Select(e => e.Message + e.StackTrace));
	}

	// ------------------------------------------------------------------ the jobs

	[Fact]
	public void PlayALevel()
	{
		// The defaults are one spider and a 2 s timer, so the hero enters within 2.5 s and its
		// entry jump attack ends at the middle of the screen.
		LevelManager level = Play();
		Assert.True(level.sceneCamera.enabled && level.keyLight.enabled && level.scene.transform.position.y > -1f);
		Spider hero = level.heroSpider;
		Assert.Same(level.heroSpiderDefault, hero);
		Assert.True(WaitUntil(() => Harness.Logged("HERO SPIDER ENTERING"), 2.5f));
		Assert.True(WaitUntil(() => hero.lastAction == "Jump Attacking", 3f));
		Assert.True((hero.transform.position - level.middleScreenV3).magnitude < 0.01f);
		// Over 25 s the hero must flail and flip back, and must show at least two brain actions.
		HashSet<string> seen = Watch(25f, () => hero.lastAction);
		Assert.Contains("Flailing", seen);
		Assert.Contains("Flip From Flail", seen);
		Assert.True(seen.Intersect(BrainActions).Count() >= 2, string.Join(", ", seen));
		Assert.False(Harness.Find<tk2dSprite>("BlackTransition").renderer.enabled);
		NoLevelExceptions();
	}

	[Fact]
	public void SeveralSpidersComeFromThePoolAFewFramesApart()
	{
		// Four spiders are the hero plus three small ones from the pool. The three spawn log lines
		// must come 0.13 to 0.17 s apart.
		LevelManager level = Play(spiders: 4);
		List<float> spawnTimes = new List<float>();
		for (int frame = 0; frame < 30; frame++)
		{
			int before = Harness.CountLogged("SPAWN SMALL SPIDER");
			Engine.Step();
			if (Harness.CountLogged("SPAWN SMALL SPIDER") > before) spawnTimes.Add(Time.time);
		}
		Assert.Equal(3, spawnTimes.Count);
		for (int i = 1; i < 3; i++) Assert.InRange(spawnTimes[i] - spawnTimes[i - 1], 0.13f, 0.17f);
		// Pool slot i holds small spider i, which is also arrayAllSpiders[i + 1], since slot 0 of
		// that array is the hero. Its script and animation come from the pooled object.
		for (int i = 0; i < 3; i++)
		{
			Spider small = level.smallSpiderArray[i];
			Assert.Same(level.immortalSmallSpiderArray[i].localSpider, small);
			Assert.Same(small, level.arrayAllSpiders[i + 1]);
			Assert.Same(level.immortalSmallSpiderArray[i], small.smallSpiderScript);
			Assert.Same(level.immortalSmallSpiderArray[i].animDefaultSpider, small.spiderAnim);
		}
		Assert.True(WaitUntil(() => level.smallSpiderArray.All(s => s.hasFirstTimeEntered), 8f));
		NoLevelExceptions();
	}

	[Fact]
	public void TouchASpiderQuicklyOrPickItUp()
	{
		LevelManager level = Play();
		Spider hero = level.heroSpider;
		// The hero is settled, then three more seconds pass and it must be settled again, so the
		// tap lands well after the entry and not in the first frame the flags clear.
		Assert.True(WaitUntil(() => Settled(hero), 15f));
		World.Wait(3f);
		Assert.True(WaitUntil(() => Settled(hero), 10f));
		// A quick tap counts as a click: the hero dies at once and within 2 s jumps or tries to
		// escape.
		Assert.True(World.Tap("SpiderButton_default", ScreenOf(hero).x, ScreenOf(hero).y));
		Assert.True(Harness.Logged("SPIDER CLICK"));
		Assert.True(hero.currDead);
		HashSet<string> seen = Watch(2f, () => hero.lastAction);
		Assert.True(seen.Contains("Jump Attacking") || seen.Contains("TryToEscape02"), string.Join(", ", seen));

		Assert.True(WaitUntil(() => Settled(hero), 15f));
		Vector3 at = ScreenOf(hero);
		// A press held for 0.4 s becomes a pickup. Dragging then keeps the spider under the finger
		// and plays "topflail", and the release lets it try to escape within half a second.
		Pointer("SpiderButton_default", POINTER_INFO.INPUT_EVENT.PRESS, at);
		World.Wait(0.4f);
		Assert.True(hero.localSpiderbutton.isBeingDragged);
		Vector3 to = at + new Vector3(120f, 200f, 0f);
		Pointer("SpiderButton_default", POINTER_INFO.INPUT_EVENT.DRAG, to);
		World.Wait(0.1f);
		Assert.Equal("topflail", Anim(hero));
		// The finger point is taken at depth 10, the z of the screen plane (middleScreenV3 is at z
		// 10).
		Vector3 underFinger = level.coordinateCam.ScreenToWorldPoint(new Vector3(to.x, to.y, 10f));
		Assert.True((hero.transform.position - underFinger).magnitude < 0.05f, hero.transform.position + " " + underFinger);
		Pointer("SpiderButton_default", POINTER_INFO.INPUT_EVENT.RELEASE, to);
		Assert.False(hero.localSpiderbutton.isBeingDragged);
		Assert.True(WaitUntil(() => hero.lastAction == "TryToEscape02", 0.5f));
		NoLevelExceptions();
	}

	[Fact]
	public void FlickASpiderAwayFromThePress()
	{
		LevelManager level = Play();
		Spider hero = level.heroSpider;
		// The hero must stand between 200 and 440 px across, so a press 150 px to its left is
		// still on the screen.
		Assert.True(WaitUntil(() => Settled(hero) && ScreenOf(hero).x > 200f && ScreenOf(hero).x < 440f, 40f));
		Vector3 at = ScreenOf(hero);
		float x = hero.transform.position.x;
		// The press point is found along the camera ray, at a distance equal to the hero's z.
		Vector3 pressed = level.coordinateCam.ScreenPointToRay(at - new Vector3(150f, 0f, 0f)).GetPoint(hero.transform.position.z);
		// The screen is pressed left of the hero, then the drag arrives on the spider. After one
		// step this reads as a single flick away from the press.
		Pointer("ScreenButton", POINTER_INFO.INPUT_EVENT.PRESS, at - new Vector3(150f, 0f, 0f));
		Pointer("SpiderButton_default", POINTER_INFO.INPUT_EVENT.DRAG, at);
		Engine.Step();
		Assert.True(Harness.Logged("SPIDER FLICKED"));
		Pointer("SpiderButton_default", POINTER_INFO.INPUT_EVENT.RELEASE, at);
		Pointer("ScreenButton", POINTER_INFO.INPUT_EVENT.RELEASE, at);
		World.Wait(0.6f);
		Assert.True(hero.transform.position.x > x + 0.2f, x + " -> " + hero.transform.position.x);
		// a quick flick pressed a little beyond the shortest flick distance (1) throws the spider
		// about 0.6 of the press-to-spider distance, near the 0.6 at that distance itself
		Assert.InRange(x - pressed.x, 1.2f, 2f);
		// For example, with the press 1.5 units left of the spider, the spider must end 0.825 to
		// 1.05 units to the right of where it stood.
		Assert.InRange((hero.transform.position.x - x) / (x - pressed.x), 0.55f, 0.7f);
		Assert.Equal(1, Harness.CountLogged("SPIDER FLICKED"));
		Assert.False(hero.localSpiderbutton.isBeingDragged);
		NoLevelExceptions();
	}

	[Fact]
	public void TapTheScreenToScareTheFlyAndTheSpiders()
	{
		// With a 6 s timer the fly is active at 2 s, before the hero enters, and a screen tap sets
		// its mood to 3.
		LevelManager level = Play(spiders: 2, timer: 6);
		World.Wait(2f);
		Assert.True(level.flyAliveScript.flyActive);
		Assert.True(World.Tap("ScreenButton"));
		Assert.True(Harness.Logged("CLICKED SCREEN"));
		Assert.Equal(3, level.flyAliveScript.flyMood);

		Spider hero = level.heroSpider, small = null;
		// The first small spider is captured inside the condition once it exists. A later screen
		// tap makes both spiders try to escape within one step.
		Assert.True(WaitUntil(() => (small = level.smallSpiderArray[0]) != null && Settled(hero) && Settled(small), 30f));
		Assert.True(World.Tap("ScreenButton"));
		Engine.Step();
		Assert.Equal("TryToEscape02", hero.lastAction);
		Assert.Equal("TryToEscape02", small.lastAction);
		NoLevelExceptions();
	}

	[Fact]
	public void WithStartAfterTapNothingEntersUntilTheStartButton()
	{
		// With the start-after-tap setting, nothing enters for 8 s and the screen button refuses
		// presses. The start button turns itself off and turns the screen button on.
		LevelManager level = Play(spiders: 2, afterTap: true);
		World.Wait(8f);
		Assert.False(Harness.Logged("HERO SPIDER ENTERING"));
		Assert.False(Harness.Logged("SPAWN SMALL SPIDER"));
		Assert.False(World.Pointer("ScreenButton", POINTER_INFO.INPUT_EVENT.PRESS, 320f, 568f));
		Assert.True(World.Tap("ButtonStartTimer"));
		Assert.False(level.buttonStartTimer.collider.enabled);
		Assert.True(level.localScreenButton.collider.enabled);
		Assert.True(WaitUntil(() => Harness.Logged("HERO SPIDER ENTERING"), 3f));
		Assert.Equal(1, Harness.CountLogged("SPAWN SMALL SPIDER"));
		NoLevelExceptions();
	}

	[Fact]
	public void TiltAndShakeMakeTheFlyStruggleAndTheSpidersFall()
	{
		LevelManager level = Play(spiders: 2, timer: 6);
		FlyAlive fly = level.flyAliveScript;
		World.Wait(2f);
		// A sideways tilt makes the fly struggle against gravity; lying flat again (0, 0, -1) ends
		// that within 3 s.
		World.Tilt(1f, 0f, 0f);
		Assert.True(WaitUntil(() => fly.localFlyMood.isReactingToGravity, 1f));
		Assert.Equal("struggle", fly.flyAnim.Current.name);
		World.Tilt(0f, 0f, -1f);
		Assert.True(WaitUntil(() => !fly.localFlyMood.isReactingToGravity, 3f));

		Spider hero = level.heroSpider;
		Assert.True(WaitUntil(() => level.localGravityManager.spiderGravityActive && Settled(hero) && Settled(level.smallSpiderArray[0]), 30f));
		// A strong tilt held for 0.6 s makes every spider fall into the flip or flail, and all of
		// them recover within 7 s.
		World.Tilt(2f, 2f, -1f);
		World.Wait(0.6f);
		World.Tilt(0f, 0f, -1f);
		foreach (Spider s in level.arrayAllSpiders)
		{
			Assert.True(s.currGravity);
			Assert.Contains(Anim(s), new[] { "fliptoflail", "flail" });
		}
		Assert.True(WaitUntil(() => level.arrayAllSpiders.All(s => !s.currGravity && s.lastAction != "Flip From Flail"), 7f));
		NoLevelExceptions();
	}

	[Fact]
	public void ATiltTumblesTheHeroWithinTheWallsAndItCarriesOn()
	{
		LevelManager level = Play(timer: 2);
		Spider hero = level.heroSpider;
		Assert.True(WaitUntil(() => level.localGravityManager.spiderGravityActive && Settled(hero), 30f));
		// Every frame's screen point during the recovery is recorded. All must stay inside the
		// screen, and the furthest must pass 75% of the width, so the walls stop a real tumble to
		// the right.
		World.Tilt(0.8f, -0.4f, -0.4f);
		HashSet<string> seen = Watch(2f, () => hero.lastAction);
		World.Tilt(0f, 0f, -1f);
		Assert.Contains("Flailing", seen);
		List<Vector3> points = new List<Vector3>();
		Assert.True(WaitUntil(() => { points.Add(ScreenOf(hero)); return Settled(hero) && BrainActions.Contains(hero.lastAction); }, 20f));
		Assert.All(points, p => Assert.True(p.x > 0f && p.x < Screen.width && p.y > 0f && p.y < Screen.height, p.ToString()));
		Assert.True(points.Max(p => p.x) > 0.75f * Screen.width);
		NoLevelExceptions();
	}

	[Fact]
	public void TheFlyLivesByItsMoodsAndLeavesWhenTheHeroEnters()
	{
		LevelManager level = Play(timer: 10);
		FlyAlive fly = level.flyAliveScript;
		Assert.True(fly.fly3DGO.active);
		// Each reading joins the action and the animation. At least three different actions in 8 s
		// show the fly's moods changing; with a 10 s timer it then leaves as the hero enters.
		HashSet<string> seen = Watch(8f, () => fly.lastAction + "/" + (fly.flyAnim.Current == null ? "" : fly.flyAnim.Current.name));
		Assert.True(seen.Select(s => s.Split('/')[0]).Distinct().Count() >= 3, string.Join(", ", seen));
		Assert.True(WaitUntil(() => Harness.Logged("FLY EXITING"), 3f));
		Assert.True(Harness.Logged("HERO SPIDER ENTERING"));
		Assert.True(WaitUntil(() => !fly.fly3DGO.active, 6f));
		Assert.False(fly.flyActive);
		NoLevelExceptions();
	}

	[Fact]
	public void WithTheFlyOffItNeverShows()
	{
		// Right to panel 1, the expert settings toggle turns the fly off in the saver, and one
		// left tap returns to home. The play after that is started by hand, without Play.
		Harness.Launch();
		World.Tap("ArrowRight");
		World.Wait(0.5f);
		World.Tap("ExpertSettingsButton");
		World.Wait(1.5f);
		Assert.True(World.Tap("Toggle_Fly"));
		Assert.False(Saver.flyToggleOn);
		World.Tap("ExpertBackButton");
		World.Wait(1.5f);
		World.Tap("ArrowLeft");
		World.Wait(1f);
		Saver.firstTimeLaunching = false;
		Saver.timerSeconds = 2;
		Assert.True(World.Tap("PlayButton"));
		FlyAlive fly = Level.flyAliveScript;
		// The readings are parsed back to bools, so the fly must be inactive on every one of the
		// 12 s of frames.
		Assert.DoesNotContain(true, Watch(12f, () => fly.fly3DGO.active.ToString()).Select(bool.Parse));
		Assert.True(Harness.Logged("HERO SPIDER ENTERING"));
		Assert.False(Harness.Logged("WAIT THEN ACTIVATE FLY"));
		Assert.False(Harness.Logged("FLY EXITING"));
		NoLevelExceptions();
	}

	[Fact]
	public void TwoCornersLeaveTheLevelAndTheSmallSpidersReturnToThePool()
	{
		LevelManager level = Play(spiders: 3);
		Assert.True(WaitUntil(() => level.smallSpiderArray[1] != null && level.smallSpiderArray[1].hasFirstTimeEntered, 10f));
		// Corners by screen position: 01 top-left (10, 1126), 02 top-right, 03 bottom-right (630,
		// 10), 04 bottom-left. Two corners held at once end the scene.
		Assert.True(World.Pointer("CornerButton01", POINTER_INFO.INPUT_EVENT.PRESS, 10f, 1126f));
		Assert.True(World.Pointer("CornerButton03", POINTER_INFO.INPUT_EVENT.PRESS, 630f, 10f));
		Assert.Equal(2, Harness.CountLogged("CORNER CLICK"));
		Assert.True(Harness.Logged("ENDING SCENE"));
		World.Wait(2f);
		HomeManager home = Harness.Find<HomeManager>("HomeManager");
		Assert.False(level.levelCurrActive);
		Assert.True(home.isOnHomeScreen && home.homeCamera.enabled && home.playButton.collider.enabled);
		Assert.True(level.scene.transform.position.y < -40f);
		// Each used small spider goes back to its pool spot (5.2, -21.1, 10) with its collider
		// off, and its slot in arrayAllSpiders is cleared.
		for (int i = 0; i < 2; i++)
		{
			Spider small = level.immortalSmallSpiderArray[i].localSpider;
			Assert.Equal(new Vector3(5.2f, -21.1f, 10f), small.transform.localPosition);
			Assert.False(small.spiderCollider.enabled || small.hasEntered);
			Assert.Null(level.arrayAllSpiders[i + 1]);
		}
		Assert.False(level.heroSpider.hasEntered);

		Assert.True(World.Tap("PlayButton"));
		World.Wait(1.5f);
		Assert.True(level.levelCurrActive);
		// The replay spawns two more small spiders, so the log holds 2 + 2 = 4 spawn lines.
		Assert.Equal(4, Harness.CountLogged("SPAWN SMALL SPIDER"));
		NoLevelExceptions();
	}

	[Fact]
	public void LeavingBeforeTheStartTapEndsTheLevelAndHomeComesBack()
	{
		LevelManager level = Play(spiders: 3, afterTap: true);
		World.Wait(1f);
		// The corners work before the start tap as well, and the home screen comes back with the
		// GUI guard released.
		Assert.True(World.Pointer("CornerButton03", POINTER_INFO.INPUT_EVENT.PRESS, 630f, 10f));
		Assert.True(World.Pointer("CornerButton04", POINTER_INFO.INPUT_EVENT.PRESS, 10f, 10f));
		World.Wait(3f);
		HomeManager home = Harness.Find<HomeManager>("HomeManager");
		Assert.False(level.levelCurrActive || HomeManager.midGuiProcess);
		Assert.True(home.isOnHomeScreen && home.homeCamera.enabled);
		Assert.True(World.Tap("PlayButton"));
		World.Wait(0.5f);
		Assert.True(level.levelCurrActive);
		NoLevelExceptions();
	}

	[Fact]
	public void FirstRunTourEndsWithTheCongratulationsThatStartAPlay()
	{
		Harness.Launch();
		LevelManager level = Level;
		Assert.True(World.Tap("PlayButton"));
		World.Wait(0.5f);
		// Without Play, the first-run flag is still set, so the tour runs: the corners blink (seen
		// both shown and hidden), the first-run text is shown, and neither the hero nor the fly
		// appears.
		Assert.True(level.levelCurrActive && level.blinkCorners);
		Assert.NotNull(GameObject.Find("firstrun_font"));
		HashSet<string> shown = Watch(12f, () => level.cornerButton01.renderer.enabled.ToString());
		Assert.Contains("True", shown);
		Assert.Contains("False", shown);
		Assert.False(Harness.Logged("HERO SPIDER ENTERING"));
		Assert.False(level.flyAliveScript.fly3DGO.active);

		// In the tour, two corners leave the level without the "ENDING SCENE" path and show the
		// congratulations prompt, with Play disabled.
		Assert.True(World.Pointer("CornerButton02", POINTER_INFO.INPUT_EVENT.PRESS, 630f, 1126f));
		Assert.True(World.Pointer("CornerButton04", POINTER_INFO.INPUT_EVENT.PRESS, 10f, 10f));
		World.Wait(1.5f);
		HomeManager home = Harness.Find<HomeManager>("HomeManager");
		Assert.False(level.levelCurrActive);
		Assert.False(Harness.Logged("ENDING SCENE"));
		Assert.True(home.congratsPromptLongButton.collider.enabled);
		Assert.False(home.playButton.collider.enabled);

		// The prompt clears the flag at once. The save write follows after the 3 s delay, and a
		// play starts in which the hero enters.
		Assert.True(World.Tap("CongratsLongButton"));
		Assert.False(Saver.firstTimeLaunching);
		World.Wait(3.5f);
		Assert.False(ES2.Load<bool>("firstTimeLaunching"));
		Assert.True(level.levelCurrActive);
		Assert.Null(GameObject.Find("firstrun_font"));
		Assert.True(WaitUntil(() => Harness.Logged("HERO SPIDER ENTERING"), 10f));
		NoLevelExceptions();
	}

	// ------------------------------------------------------------------ the rules

	[Fact]
	public void CornersCountWhileHeldAndTheSceneEndsOnce()
	{
		LevelManager level = Play(timer: 30);
		// A corner that was pressed and released no longer counts, so 01 then 02 does not end the
		// scene. The unknown name is only logged. Once 04 ends the scene, the other corners are
		// switched off and a direct call is refused, leaving one "ENDING SCENE".
		Assert.True(World.Pointer("CornerButton01", POINTER_INFO.INPUT_EVENT.PRESS, 10f, 1126f));
		Assert.True(World.Pointer("CornerButton01", POINTER_INFO.INPUT_EVENT.RELEASE, 10f, 1126f));
		Assert.True(World.Pointer("CornerButton02", POINTER_INFO.INPUT_EVENT.PRESS, 630f, 1126f));
		Assert.False(Harness.Logged("ENDING SCENE"));
		level.CornerButtonPressed("CornerButton05", true);
		Assert.True(Harness.Logged("ERROR!  CornerButton not recognized"));
		Assert.True(World.Pointer("CornerButton04", POINTER_INFO.INPUT_EVENT.PRESS, 10f, 10f));
		Assert.True(level.currentlyEndingScene);
		Assert.False(level.cornerButton03.collider.enabled);
		level.CornerButtonPressed("CornerButton03", true);
		Assert.Equal(1, Harness.CountLogged("ENDING SCENE"));
		Assert.True(Harness.Logged("Don't end the scene more than once at a time"));
		World.Wait(1f);
		Assert.False(level.currentlyEndingScene || level.levelCurrActive);
		Assert.False(World.Pointer("CornerButton01", POINTER_INFO.INPUT_EVENT.PRESS, 10f, 1126f));
	}

	[Fact]
	public void ScreenPointsCornersAndWallsAgree()
	{
		LevelManager level = Play();
		Camera cam = level.coordinateCam;
		// The corner points are the coordinate camera's screen corners at depth 10, and the screen
		// centre is the origin at z 10. There are 12 edge points and 9 inner points.
		Assert.Equal(cam.ScreenToWorldPoint(new Vector3(0f, Screen.height, 10f)), level.topLeftCornerV3);
		Assert.Equal(cam.ScreenToWorldPoint(new Vector3(Screen.width, 0f, 10f)), level.bottomRightCornerV3);
		Assert.Equal(new Vector3(0f, 0f, 10f), level.middleScreenV3);
		Assert.Equal(12, level.screenEdgeV3Array.Length);
		Assert.Equal(9, level.screenInnerV3Array.Length);
		// Walls sit on the screen edges to 3 decimals. Corner button 04 sits at the bottom-left
		// corner, pushed back to z 12.
		Assert.Equal(level.topLeftCornerV3.x, level.wallLeft.transform.position.x, 3);
		Assert.Equal(level.topRightCornerV3.x, level.wallRight.transform.position.x, 3);
		Assert.Equal(level.topLeftCornerV3.y, level.wallTop.transform.position.y, 3);
		Assert.Equal(level.bottomLeftCornerV3.y, level.wallBottom.transform.position.y, 3);
		Assert.Equal(new Vector3(level.bottomLeftCornerV3.x, level.bottomLeftCornerV3.y, 12f), level.cornerButton04.transform.position);
		// the 3D Scene Cam shows a spider's body where the coordinate camera's point lies
		Spider hero = level.heroSpider;
		// The scene camera shows the body and the coordinate camera shows the root at the same
		// screen point, within half a pixel.
		Vector3 seen = level.sceneCamera.WorldToScreenPoint(hero.threeDSpider.transform.position);
		Vector3 point = cam.WorldToScreenPoint(hero.transform.position);
		Assert.True(Math.Abs(seen.x - point.x) < 0.5f && Math.Abs(seen.y - point.y) < 0.5f);
		NoLevelExceptions();
	}

	/// <summary>A seed whose next Random.Range(0, count) is that index.</summary>
	static int SeedFor(int index, int count)
	{
		// Tries seeds 1, 2, 3… until the first Range(0, count) equals index. The generator has
		// moved past that draw when the seed is returned.
		for (int seed = 1; ; seed++)
		{
			UnityEngine.Random.seed = seed;
			if (UnityEngine.Random.Range(0, count) == index) return seed;
		}
	}

	[Fact]
	public void RandomScreenPointsSkipThreeSlotsAndWrapPastTheEnd()
	{
		Harness.Launch();
		LevelManager level = Level;
		Vector3[] edge = level.screenEdgeV3Array, inner = level.screenInnerV3Array;
		for (int r = 0; r < edge.Length; r++)
		{
			// The seed is set again because SeedFor has already used up the draw it found.
			UnityEngine.Random.seed = SeedFor(r, edge.Length);
			// When the draw lands on the slot of the current point, the point three slots on is
			// returned, wrapping. For example, with 12 edge points a draw of 10 gives (10 + 3) %
			// 12 = 1.
			Assert.Equal(edge[(r + 3) % edge.Length], level.ReturnRanEdgePos(edge[r]));
		}
		for (int r = 0; r < inner.Length; r++)
		{
			UnityEngine.Random.seed = SeedFor(r, inner.Length);
			// Inner points follow the same rule: with 9 points a draw of 7 gives (7 + 3) % 9 = 1.
			Assert.Equal(inner[(r + 3) % inner.Length], level.ReturnRanInnerPos(inner[r]));
		}
		UnityEngine.Random.seed = SeedFor(4, edge.Length);
		// A point that is not in the array never matches a slot, so draw 4 returns edge[4]
		// unchanged.
		Assert.Equal(edge[4], level.ReturnRanEdgePos(new Vector3(-30f, 0f, 10f)));
	}

	[Fact]
	public void SmallSpidersTakeUnlockedSpeciesOrTheSelectedOne()
	{
		IAPManager iap = null;
		// Before the tap, a recorded purchase and BuySpider(3) unlock the brown recluse, which the
		// log confirms. Mixed species then choose between the two unlocked ones.
		LevelManager level = Play(spiders: 6, multi: true, before: () =>
		{
			iap = Harness.Find<IAPManager>("IAPManager");
			IAPXT.RecordPurchaseForTest(iap.brownrecluseID);
			iap.BuySpider(3);
		});
		Assert.True(Harness.Logged("SUCCESSFULLY PURCHASED BROWN RECLUSE"));
		World.Wait(1.2f);
		Assert.True(Harness.Logged("2 unlocked spiders to choose from"));
		HashSet<string> species = new HashSet<string>();
		foreach (SmallerSpider small in level.immortalSmallSpiderArray)
		{
			GameObject[] meshes = { small.spider_default, small.spider_blackwidow, small.spider_tarantula, small.spider_brownrecluse, small.spider_wolfspider };
			// Single requires exactly one active mesh per pooled spider. The name after its
			// underscore is the species, and both species must appear.
			GameObject shown = meshes.Single(m => m.active);
			Assert.Contains(shown, new[] { small.spider_default, small.spider_brownrecluse });
			Assert.Same(shown.GetComponent<Animation>(), small.localSpider.spiderAnim);
			species.Add(shown.name.Split('_')[1]);
		}
		Assert.Equal(2, species.Count);

		World.Pointer("CornerButton01", POINTER_INFO.INPUT_EVENT.PRESS, 10f, 1126f);
		World.Pointer("CornerButton02", POINTER_INFO.INPUT_EVENT.PRESS, 630f, 1126f);
		World.Wait(2f);
		// With mixed species off and the hero switched to the brown recluse, every pooled spider
		// takes the brown recluse instead.
		Saver.useMultiSpecies = false;
		Harness.Find<SpiderSwitcher>("SPIDERSWITCHER").SwitchMainSpider(SpiderSwitcher.SpeciesEnum.BrownRecluse);
		Assert.Same(level.heroSpiderBrownRecluse, level.heroSpider);
		Assert.False(level.heroSpiderDefault.gameObject.active);
		Assert.True(World.Tap("PlayButton"));
		World.Wait(1.7f);
		Assert.All(level.immortalSmallSpiderArray, s => Assert.True(s.spider_brownrecluse.active && !s.spider_default.active));
		NoLevelExceptions();
	}

	[Fact]
	public void TiltIsReadAsGravityAndOnlyAShakeOrARealTiltCounts()
	{
		LevelManager level = Play(timer: 2);
		GravityManager gravity = level.localGravityManager;
		Spider hero = level.heroSpider;
		// The device reading (3, 4, 0) becomes (0.6, 0.8, 0), the same direction at length 1.
		// (0.3, 0.4, -0.866) already has length 1 and keeps its x and y.
		World.Tilt(0.3f, 0.4f, -0.866f);
		World.Wait(0.1f);
		Assert.Equal(new Vector3(0.3f, 0.4f, 0f), gravity.gravityV3);
		World.Tilt(3f, 4f, 0f);
		World.Wait(0.1f);
		Assert.True((gravity.gravityV3 - new Vector3(0.6f, 0.8f, 0f)).magnitude < 1e-5f);
		World.Tilt(0f, 0f, -1f);

		// the hero ignores tilt for 3.5 s after it starts to enter
		Assert.True(WaitUntil(() => hero.lastAction == "Jump Attacking", 5f));
		// During the entry jump attack, tilt has no effect on the spider.
		Assert.False(gravity.spiderGravityActive);
		Assert.True(WaitUntil(() => gravity.spiderGravityActive && Settled(hero), 20f));
		// A slight tilt (0.2, 0.1) held for 1.2 s neither drops the hero nor stops the device
		// counting as level.
		World.Tilt(0.2f, 0.1f, -0.97f);
		World.Wait(1.2f);
		Assert.False(hero.currGravity);
		Assert.True(gravity.deviceCurrentlyLevel);
		// A hard jolt held for 0.6 s counts as a shake: the hero falls while the device still
		// counts as level.
		World.Tilt(2f, 0f, -1f);
		World.Wait(0.6f);
		Assert.True(hero.currGravity);
		Assert.True(gravity.deviceCurrentlyLevel);
		World.Tilt(0f, 0f, -1f);
		World.Wait(1.2f);
		// Held nearly upright, the device no longer counts as level.
		World.Tilt(0f, 0.9f, -0.1f);
		World.Wait(0.6f);
		Assert.False(gravity.deviceCurrentlyLevel);
		NoLevelExceptions();
	}

	[Fact]
	public void GrabbingOrFlickingDuringTheJumpAttackTakesTheJumpAttackBranch()
	{
		LevelManager level = Play();
		Spider hero = level.heroSpider;
		Assert.True(WaitUntil(() => hero.lastAction == "Jump Attacking", 5f));
		// A press during the jump attack starts no drag and turns gravity on instead. After the
		// release the brain takes over again within 12 s.
		Pointer("SpiderButton_default", POINTER_INFO.INPUT_EVENT.PRESS, ScreenOf(hero));
		Assert.False(hero.localSpiderbutton.isBeingDragged);
		Assert.True(hero.currGravity);
		Pointer("SpiderButton_default", POINTER_INFO.INPUT_EVENT.RELEASE, ScreenOf(hero));
		Assert.True(Watch(12f, () => hero.lastAction).Overlaps(BrainActions));

		// a flick in the next jump attack falls straight into the flail, without the flip
		Assert.True(WaitUntil(() => Settled(hero), 15f));
		World.Wait(3f);
		Assert.True(WaitUntil(() => Settled(hero), 15f));
		// A tap on the settled hero starts a jump attack, which gives the window for the flick.
		World.Tap("SpiderButton_default", ScreenOf(hero).x, ScreenOf(hero).y);
		Assert.True(WaitUntil(() => hero.lastAction == "Jump Attacking", 5f));
		Vector3 at = ScreenOf(hero);
		// The press goes 60 px below and to the left of the hero, and the drag arrives on the
		// spider in the same frame.
		Pointer("ScreenButton", POINTER_INFO.INPUT_EVENT.PRESS, at - new Vector3(60f, 60f, 0f));
		Pointer("SpiderButton_default", POINTER_INFO.INPUT_EVENT.DRAG, at);
		Engine.Step();
		Pointer("SpiderButton_default", POINTER_INFO.INPUT_EVENT.RELEASE, at);
		Pointer("ScreenButton", POINTER_INFO.INPUT_EVENT.RELEASE, at);
		Assert.True(Harness.Logged("activating gravity after jump attack"));
		HashSet<string> anims = Watch(1f, () => Anim(hero));
		Assert.Contains("flail", anims);
		Assert.DoesNotContain("fliptoflail", anims);
		NoLevelExceptions();
	}

	[Fact]
	public void AHeroScaredOutOfItsEntryJumpAttackGoesOnByItsBrain()
	{
		LevelManager level = Play();
		Spider hero = level.heroSpider;
		Assert.True(WaitUntil(() => hero.lastAction == "Jump Attacking", 5f));
		// A screen tap during the entry attack sends the hero into its escape at once and ends the
		// entry attack.
		Assert.True(World.Tap("ScreenButton"));
		Assert.Equal("TryToEscape02", hero.lastAction);
		Assert.False(hero.midEntryAttack);
		Assert.True(Watch(40f, () => hero.lastAction).Overlaps(BrainActions));
		NoLevelExceptions();
	}

	[Fact]
	public void AfterADriftWallHitTheFlyMostlyFliesBackIn()
	{
		// The 30 s timer keeps the hero out, so only the fly acts.
		LevelManager level = Play(timer: 30);
		FlyAlive fly = level.flyAliveScript;
		World.Wait(1.5f);
		int flew = 0, flewPlain = 0;
		for (int i = 0; i < 40; i++)
		{
			foreach (bool wallHit in new[] { true, false })
			{
				// Each round resets the fly to the same state (mood 1, at the midpoint, still) so
				// that only lastAction differs between the two cases.
				fly.localFlyMood.EndMood();
				fly.StopEverything();
				fly.transform.position = fly.flyScreenMidpoint.transform.position;
				fly.FlyAnim3D("still01", 1f, false);
				fly.flyMood = 1;
				fly.lastAction = wallHit ? "driftwallhit" : "jitter";
				fly.FlyBrain();
				// A round counts when FlyBrain starts the "fly" animation at once.
				if (fly.flyAnim.Current.name == "fly") { if (wallHit) flew++; else flewPlain++; }
			}
		}
		// After a drift wall hit the fly flies at least 28 times in 40 (70%); after a plain jitter
		// at most 24 (60%).
		Assert.True(flew >= 28, flew + " of 40");
		Assert.True(flewPlain <= 24, flewPlain + " of 40");
		NoLevelExceptions();
	}

	[Fact]
	public void ShadowsFadeAsTheBodyMovesInDepth()
	{
		Harness.Launch();
		Spider hero = Level.heroSpider;
		// The shadow's alpha is 0.62 at rest. Moving the body 0.5 in negative z halves it to 0.31,
		// and a further 2 units take it to 0, not below.
		tk2dSprite shadow = hero.shadowArray[0];
		Assert.Equal(0.62f, shadow.color.a, 4);
		hero.threeDSpider.transform.localPosition += new Vector3(0f, 0f, -0.5f);
		Engine.Step();
		Assert.Equal(0.31f, shadow.color.a, 3);
		hero.threeDSpider.transform.localPosition += new Vector3(0f, 0f, -2f);
		Engine.Step();
		Assert.Equal(0f, shadow.color.a, 4);
	}

	[Theory]
	[InlineData("iphone5")]
	[InlineData("iphone4")]
	public void TheTarantulaHeroIsTheVariantTheQualityKeeps(string device)
	{
		LevelManager level = Play(device: device, before: () =>
		{
			IAPManager iap = Harness.Find<IAPManager>("IAPManager");
			IAPXT.RecordPurchaseForTest(iap.tarantulaID);
			iap.BuySpider(2);
			Harness.Find<SpiderSwitcher>("SPIDERSWITCHER").SwitchMainSpider(SpiderSwitcher.SpeciesEnum.Tarantula);
		});
		Assert.True(level.heroSpider != null && level.heroSpider.gameObject.active);
		Assert.Same(level.heroSpiderTarantula, level.heroSpider);
		Assert.True(WaitUntil(() => Harness.Logged("HERO SPIDER ENTERING"), 3f));
		NoLevelExceptions();
	}
}
