// What every test uses: a new world on a device with a fresh data folder, run through the host's
// frame step and input, then read through the game's own objects and its log.
using System;
using System.IO;
using System.Linq;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class Harness
{
	/// <summary>A new, empty data folder: a device that never ran the game.</summary>
	internal static string NewDataFolder()
	{
		string dir = Path.Combine(Path.GetTempPath(), "spiderprank-tests", Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		return dir;
	}

	/// <summary>Launches the game and waits until the home screen is up and the level is loaded.</summary>
	internal static string Launch(string device = "iphone5", string data = null, string photo = null)
	{
		data = data ?? NewDataFolder();
		Engine.EchoLog = false;
		UnityEngine.Random.seed = 7;
		World.Start(Device.Named(device), data, photo);
		World.Wait(40f);
		return data;
	}

	internal static T Find<T>(string name) where T : Component
	{
		GameObject g = GameObject.Find(name);
		Assert.True(g != null, "no active object " + name);
		return g.GetComponent<T>();
	}

	internal static bool Logged(string line) { return Engine.Log.Any(l => l.Contains(line)); }

	internal static int CountLogged(string line) { return Engine.Log.Count(l => l.Contains(line)); }

	internal static void NoExceptions()
	{
		Assert.True(Engine.Exceptions.Count == 0, "exceptions: " + string.Join("\n", Engine.Exceptions.Select(e => e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace)));
	}
}
