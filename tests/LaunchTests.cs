// The launch to the home screen, and the saver and device rules it rests on.
using System.IO;
using Host;
using UnityEngine;
using Xunit;

/// <summary>
/// Launch and save checks: each fact starts worlds on new or reused data folders and asserts on log
/// lines and on the fields of the Saver and DeviceManager objects.
/// </summary>
public class LaunchTests
{
	static Saver Saver { get { return Harness.Find<Saver>("Saver"); } }

	[Fact]
	public void FirstLaunchSavesDefaultsAndSecondLaunchLoadsThem()
	{
		// On an empty folder the iphone5 runs as lite at quality level 1, loads the regular home,
		// and writes the save exactly once.
		string data = Harness.Launch();
		Assert.True(Harness.Logged("IS THIS LITE VERSION? True"));
		Assert.True(Harness.Logged("first run!"));
		Assert.True(Harness.Logged("QUALITYLEVEL 1"));
		Assert.True(Harness.Logged("LOADING REGULAR REZ HOME"));
		Assert.True(Harness.Logged("FULLY LOADED"));
		Assert.Equal(1, Harness.CountLogged("ACTUALLY SAVING"));
		Assert.True(Harness.Find<LevelManager>("LevelManager").firstTimeInitialized);
		HomeManager home = Harness.Find<HomeManager>("HomeManager");
		Assert.True(home.leftArrow.collider.enabled && home.rightArrow.collider.enabled && home.playButton.collider.enabled);
		Assert.True(Saver.firstTimeLaunching);
		Harness.NoExceptions();

		// The relaunch on the same folder finds the first-run marker and the saved keys and loads
		// the defaults written above: 1 spider, a 10 s timer and EN.
		Harness.Launch(data: data);
		Assert.True(Harness.Logged("PlayerPrefs is 1: not first run"));
		Assert.True(Harness.Logged("listActiveSaveIDs EXISTS as a save!  So load everything"));
		Assert.True(Saver.saverInitialized);
		Assert.Equal(1, Saver.numberOfSpiders);
		Assert.Equal(10, Saver.timerSeconds);
		Assert.Equal("EN", Saver.currLanguageCode);
		Harness.NoExceptions();

		// the DeviceManager object comes into the scene after the loader starts: the loader waits
		// for it and loads Home once
		Engine.EchoLog = false;
		World.Start(Device.Named("iphone5"), data, null);
		GameObject deviceManager = GameObject.Find("DeviceManager");
		// The device manager is switched off right after start and back on 4 s later. The single
		// "LOADING" and "FULLY LOADED" lines show that the loader waited instead of loading twice.
		deviceManager.SetActiveRecursively(false);
		World.Wait(4f);
		deviceManager.SetActiveRecursively(true);
		World.Wait(40f);
		Assert.Equal(1, Harness.CountLogged("LOADING REGULAR REZ HOME"));
		Assert.Equal(1, Harness.CountLogged("FULLY LOADED"));
		Harness.NoExceptions();
	}

	[Fact]
	public void QualityLevelThreeLoadsTheLowRezHome()
	{
		Harness.Launch("ipodtouch4");
		Assert.True(Harness.Logged("LOADING LOW REZ HOME"));
		Assert.True(Harness.Logged("FULLY LOADED"));
		Harness.NoExceptions();
	}

	/// <summary>
	/// Each row gives the device name, the expected class, the quality level, the spider cap and
	/// the photo cap. For example, ipodtouch4 falls in the iphone4 class at quality 3, with 4
	/// spiders and 4 photos.
	/// </summary>
	[Theory]
	[InlineData("iphone5", DeviceManager.deviceTypes.iphone5, 1, 6, 7)]
	[InlineData("ipad3", DeviceManager.deviceTypes.ipad, 1, 5, 7)]
	[InlineData("iphone4", DeviceManager.deviceTypes.iphone4, 2, 4, 5)]
	[InlineData("iphone4s", DeviceManager.deviceTypes.iphone4, 2, 5, 5)]
	[InlineData("ipodtouch4", DeviceManager.deviceTypes.iphone4, 3, 4, 4)]
	[InlineData("ipad2", DeviceManager.deviceTypes.ipad, 3, 4, 5)]
	public void DeviceManagerSortsDevicesIntoClasses(string device, DeviceManager.deviceTypes type, int quality, int maxSpiders, int maxPhotos)
	{
		Engine.EchoLog = false;
		World.Start(Device.Named(device), Harness.NewDataFolder(), null);
		// A tenth of a second is enough for the device manager to classify the device and for the
		// saver to take its photo cap.
		World.Wait(0.1f);
		DeviceManager manager = Harness.Find<DeviceManager>("DeviceManager");
		Assert.True(manager.initialized);
		Assert.Equal(type, manager.thisDevice);
		Assert.Equal(quality, manager.qualityLevel);
		Assert.Equal(maxSpiders, manager.maxNumSpidersForDevice);
		Assert.Equal(maxPhotos, Saver.maxNumPhotoBgs);
	}

	[Fact]
	public void FirstRunFlagWithoutSaveDataStartsOver()
	{
		string data = Harness.NewDataFolder();
		// A prefs file that holds only the first-run marker, with no save keys behind it, is
		// treated as no save data: defaults are set and written once.
		File.WriteAllText(Path.Combine(data, "PlayerPrefs.txt"), "FirstRun=1\n");
		Harness.Launch(data: data);
		Assert.True(Harness.Logged("NO SAVE DATA-- initialize for the first time"));
		Assert.True(Saver.firstTimeLaunching);
		Assert.False(Saver.unlockedTarantula);
		Assert.Equal(1, Harness.CountLogged("ACTUALLY SAVING"));
	}

	[Fact]
	public void MissingPhotoKeysResetAllButTheUnlocks()
	{
		string data = Harness.Launch();
		// The tarantula unlock and a spider count are saved, then the photo key file is deleted.
		// The next launch resets everything except the unlocks: the tarantula stays unlocked, the
		// count goes back to 1, and the photo key is written again.
		ES2.Save(true, "unlockedTarantula");
		ES2.Save(5, "numberOfSpiders");
		File.Delete(ES2.PathOf("currPhotoBgSaveID"));

		Harness.Launch(data: data);
		Assert.True(Saver.unlockedTarantula);
		Assert.Equal(1, Saver.numberOfSpiders);
		Assert.True(Saver.firstTimeLaunching);
		Assert.True(ES2.Exists("currPhotoBgSaveID"));
	}

	[Fact]
	public void MissingUnlockKeyKeepsTheLiteSpeciesLockedAndAsksForARestore()
	{
		string data = Harness.Launch();
		// When one unlock key is missing, that species stays locked and the saver flags that
		// purchases need restoring.
		File.Delete(ES2.PathOf("unlockedWolfSpider"));
		Harness.Launch(data: data);
		Assert.False(Saver.unlockedWolfSpider);
		Assert.True(Saver.needToRestoreIAP);
	}

	[Fact]
	public void ABurstOfSavesWritesOnceThreeSecondsAfterTheLast()
	{
		Harness.Launch();
		int before = Harness.CountLogged("ACTUALLY SAVING");
		// Saves at t = 0 and t = 1 give no write at t = 3.5 (2.5 s after the last save) and one
		// write at t = 4.5. The write waits 3 s after the last call, here at t = 4.
		Saver.Save();
		World.Wait(1f);
		Saver.Save();
		World.Wait(2.5f);
		Assert.Equal(before, Harness.CountLogged("ACTUALLY SAVING"));
		World.Wait(1f);
		Assert.Equal(before + 1, Harness.CountLogged("ACTUALLY SAVING"));
	}
}
