// Choosing a species, its info, buying a locked one from the unpaid store, restoring.
using Host;
using U3DXT.iOS.IAP;
using UnityEngine;
using Xunit;

public class SelectTests
{
	const string TarantulaID = "com.telvefen.spiderpranklite.tarantula";
	const string WolfSpiderID = "com.telvefen.spiderpranklite.wolfspider";

	static SpiderSwitcher Switcher { get { return Harness.Find<SpiderSwitcher>("SPIDERSWITCHER"); } }
	static Saver Saver { get { return Harness.Find<Saver>("Saver"); } }
	/// <summary>
	/// Indexes match the saved flags the tests check: 1 goes with unlockedBlackWidow, 2 with
	/// unlockedTarantula, 3 with unlockedBrownRecluse and 4 with unlockedWolfSpider, while 0 is
	/// never locked.
	/// </summary>
	static SpiderSpecies Species(int i) { return Switcher.spiderSpeciesScriptArray[i]; }

	/// <summary>
	/// Two left-arrow pages from Home reach the species panel, with a half-second pause after each
	/// tap.
	/// </summary>
	static void OpenSelectPanel()
	{
		World.Tap("ArrowLeft"); World.Wait(0.5f);
		World.Tap("ArrowLeft"); World.Wait(0.5f);
	}

	/// <summary>
	/// The first tap on a locked species buys it. A second tap, more than a second later, makes it
	/// the hero and saves the choice.
	/// </summary>
	[Fact]
	public void ABoughtSpeciesIsChosenForTheLevelAndTheNextLaunch()
	{
		string data = Harness.Launch();
		// A recorded purchase lets the store succeed. Without it the purchase fails, as in
		// TheUnpaidStoreLeavesALockedSpeciesLocked.
		IAPXT.RecordPurchaseForTest(TarantulaID);
		OpenSelectPanel();
		World.Tap("SpeciesButton_tarantula");
		Assert.True(Harness.Logged("SUCCESSFULLY PURCHASED TARANTULA"));
		Assert.True(Species(2).unlocked && Saver.unlockedTarantula);
		// Taps within a second of the last are ignored, so the selecting tap must wait past that
		// window.
		World.Wait(1.1f);
		World.Tap("SpeciesButton_tarantula");
		LevelManager level = Harness.Find<LevelManager>("LevelManager");
		Assert.Same(level.spiderIndexArray[2], level.heroSpider);
		Assert.True(level.heroSpider.gameObject.active);
		Assert.False(level.spiderIndexArray[0].gameObject.active);
		Assert.Equal(2, Saver.currentSpeciesEnum);
		// The chosen species' button is fully opaque and the others drop to 0.6 alpha.
		Assert.Equal(1f, Species(2).buttonSprite.color.a);
		Assert.Equal(0.6f, Species(0).buttonSprite.color.a);
		World.Wait(4f);

		Harness.Launch(data: data);
		level = Harness.Find<LevelManager>("LevelManager");
		Assert.Same(level.spiderIndexArray[2], level.heroSpider);
		Assert.Equal(2, Switcher.currentlySelectedSpecies);
		Assert.True(Species(2).unlocked);
		Harness.NoExceptions();
	}

	[Fact]
	public void AnInfoButtonShowsOnlyThatSpeciesInfo()
	{
		Harness.Launch();
		OpenSelectPanel();
		World.Tap("InfoButton_tarantula");
		// Waits past the one-second tap window so the second info tap counts.
		World.Wait(1.1f);
		World.Tap("InfoButton_wolfspider");
		Assert.True(Species(4).speciesInfo.active);
		Assert.False(Species(2).speciesInfo.active);
	}

	/// <summary>
	/// Nothing is recorded for this product, so the store reports failure and the flags and current
	/// species stay at their defaults.
	/// </summary>
	[Fact]
	public void TheUnpaidStoreLeavesALockedSpeciesLocked()
	{
		Harness.Launch();
		OpenSelectPanel();
		World.Tap("SpeciesButton_blackwidow");
		Assert.True(Harness.Logged("START PURCHASE BLACK WIDOW"));
		Assert.True(Harness.Logged("IAP: Tranasaction Failed"));
		Assert.False(Species(1).unlocked || Saver.unlockedBlackWidow);
		Assert.Equal(0, Saver.currentSpeciesEnum);
	}

	[Fact]
	public void RestoreUnlocksOnlyWhatWasBought()
	{
		Harness.Launch();
		// Unlocks locally with no store record; the first restore locks it again, so restore sets
		// every flag from the store's records.
		Species(2).UnlockSpecies();
		OpenSelectPanel();
		World.Tap("RestoreButton");
		Assert.True(Harness.Logged("IAP: Restoration Completed"));
		// Index 0 is left out because it cannot be locked.
		for (int i = 1; i <= 4; i++) Assert.False(Species(i).unlocked);
		Assert.False(Saver.unlockedTarantula);

		IAPXT.RecordPurchaseForTest(WolfSpiderID);
		World.Wait(1.1f);
		World.Tap("RestoreButton");
		Assert.True(Species(4).unlocked && Saver.unlockedWolfSpider);
		Assert.False(Species(1).unlocked || Species(2).unlocked || Species(3).unlocked);
		Assert.True(Switcher.unlockedSpeciesIndexArray[4]);
	}

	[Fact]
	public void ATapCountsOnlyIfShortStillAndNotWithinASecondOfTheLast()
	{
		Harness.Launch();
		IAPXT.RecordPurchaseForTest(TarantulaID);
		Species(2).UnlockSpecies();
		OpenSelectPanel();

		// A press held 0.6 s before the tap is too long to count.
		World.Pointer("SpeciesButton_tarantula", POINTER_INFO.INPUT_EVENT.PRESS, 300, 500);
		World.Wait(0.6f);
		World.Pointer("SpeciesButton_tarantula", POINTER_INFO.INPUT_EVENT.TAP, 300, 500);
		Assert.Equal(0, Saver.currentSpeciesEnum);

		// A 30-point drag between press and tap means the finger was not still, so this tap is
		// ignored too.
		World.Pointer("SpeciesButton_tarantula", POINTER_INFO.INPUT_EVENT.PRESS, 300, 500);
		World.Pointer("SpeciesButton_tarantula", POINTER_INFO.INPUT_EVENT.DRAG, 300, 530);
		World.Pointer("SpeciesButton_tarantula", POINTER_INFO.INPUT_EVENT.TAP, 300, 530);
		Assert.Equal(0, Saver.currentSpeciesEnum);

		World.Tap("SpeciesButton_tarantula");
		Assert.Equal(2, Saver.currentSpeciesEnum);
		// Comes right after the previous tap, inside one second, so no second switch is logged.
		World.Tap("SpeciesButton_tarantula");
		Assert.Equal(1, Harness.CountLogged("SWITCH MAIN SPIDER TO Tarantula"));
		World.Wait(1f);
		World.Tap("SpeciesButton_tarantula");
		Assert.Equal(2, Harness.CountLogged("SWITCH MAIN SPIDER TO Tarantula"));
	}

	[Fact]
	public void SpeciesIndexesMapToTheStoreProductsAndTheSavedFlags()
	{
		Harness.Launch();
		// Each species enum value equals its array index, 0 to 4.
		for (int i = 0; i < 5; i++) Assert.Equal(i, (int)Switcher.speciesIndexArray[i]);
		IAPManager iap = Harness.Find<IAPManager>("IAPManager");
		iap.BuySpider(3);
		Assert.True(Harness.Logged("START PURCHASE BROWN RECLUSE"));
		// Index 7 is past the five species and only logs an error.
		iap.BuySpider(7);
		Assert.True(Harness.Logged("ERROR!  NO SUCH SPIDER TO BUY!"));

		// Locking species 0 leaves it unlocked.
		Species(0).LockSpecies();
		Assert.True(Species(0).unlocked);
		Species(3).UnlockSpecies();
		Assert.True(Saver.unlockedBrownRecluse && Switcher.unlockedSpeciesIndexArray[3]);
		Species(3).LockSpecies();
		Assert.False(Saver.unlockedBrownRecluse || Switcher.unlockedSpeciesIndexArray[3]);
	}

	[Fact]
	public void ASavedUnlockIsReadOnceTheSaverIsReady()
	{
		string data = Harness.Launch();
		// The flag is written straight to storage between launches; the relaunch must load it once
		// the Saver is ready.
		ES2.Save(true, "unlockedBlackWidow");
		Harness.Launch(data: data);
		Assert.True(Species(1).unlocked);
		Assert.True(Switcher.unlockedSpeciesIndexArray[1]);
		Assert.False(Species(2).unlocked);
	}
}

public class MultiSpeciesTests
{
	[Fact]
	public void SmallSpidersComeOnlyFromUnlockedSpecies()
	{
		string data = Harness.Launch();
		// Six spiders with only the tarantula bought, and the first-run flow turned off so Play
		// starts the level directly.
		ES2.Save(6, "numberOfSpiders");
		ES2.Save(true, "unlockedTarantula");
		ES2.Save(false, "firstTimeLaunching");
		Harness.Launch(data: data);
		World.Tap("PlayButton");
		World.Wait(3f);
		// Counts the default species plus the tarantula.
		Assert.True(Harness.Logged("2 unlocked spiders to choose from"));
		LevelManager level = Harness.Find<LevelManager>("LevelManager");
		// With six spiders saved, the level holds five small spider objects.
		Assert.Equal(5, level.smallSpiderObjArray.Length);
		foreach (GameObject spider in level.smallSpiderObjArray)
		{
			SmallerSpider small = spider.GetComponent<SmallerSpider>();
			Assert.True(small.spider_default.active || small.spider_tarantula.active);
			Assert.False(small.spider_blackwidow.active || small.spider_brownrecluse.active || small.spider_wolfspider.active);
		}
		Harness.NoExceptions();
	}
}
