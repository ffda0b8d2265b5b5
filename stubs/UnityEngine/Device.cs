// Stand-in for the engine's static services (UnityEngine): Debug, Time, Screen, the device's
// accelerometer and generation, Application, PlayerPrefs (a file in the data folder),
// QualitySettings, Resources, the immediate-mode GUI (nothing is drawn) and the attributes.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Engine.WriteLog(message == null ? "Null" : message.ToString()); }
	}

	public static class Time
	{
		public static float time { get { return (float)Engine.time; } }
		public static float deltaTime { get { return Engine.deltaTime; } }
		public static int frameCount { get { return Engine.frameCount; } }
	}

	public static class Screen
	{
		public static int width { get { return Engine.ScreenWidth; } }
		public static int height { get { return Engine.ScreenHeight; } }
	}

	public static class Input
	{
		public static Vector3 acceleration { get { return Engine.Acceleration; } }
	}

	public static class iPhoneInput
	{
		public static Vector3 acceleration { get { return Engine.Acceleration; } }
	}

	public enum iPhoneGeneration
	{
		Unknown, iPhone, iPhone3G, iPhone3GS, iPodTouch1Gen, iPodTouch2Gen, iPodTouch3Gen, iPad1Gen,
		iPhone4, iPodTouch4Gen, iPad2Gen, iPhone4S, iPad3Gen, iPhone5, iPodTouch5Gen, iPadMini1Gen, iPad4Gen
	}

	public static class iPhone
	{
		public static iPhoneGeneration generation { get { return Engine.Generation; } }
	}

	public static class Application
	{
		/// <summary>Runs the scene builder registered under that name at the start of the next frame.</summary>
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName) { return Engine.LoadAsync(levelName); }

		public static void OpenURL(string url) { Debug.Log("OPEN URL: " + url); }

		public static void CaptureScreenshot(string filename, int superSize)
		{
			Debug.Log("CAPTURE SCREENSHOT: " + filename + " at " + superSize + "x (nothing is drawn here)");
		}
	}

	/// <summary>Kept in the file PlayerPrefs.txt in the data folder; Save writes it.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, int> ints;
		static string loadedFrom;

		static string FilePath { get { return Path.Combine(Engine.DataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, int> Ints
		{
			get
			{
				if (ints == null || loadedFrom != FilePath)
				{
					ints = new Dictionary<string, int>();
					loadedFrom = FilePath;
					if (File.Exists(FilePath))
					{
						foreach (string line in File.ReadAllLines(FilePath))
						{
							int eq = line.LastIndexOf('=');
							int value;
							if (eq > 0 && int.TryParse(line.Substring(eq + 1), out value)) ints[line.Substring(0, eq)] = value;
						}
					}
				}
				return ints;
			}
		}

		public static int GetInt(string key)
		{
			int value;
			return Ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) { Ints[key] = value; }

		public static void Save()
		{
			Directory.CreateDirectory(Engine.DataPath);
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, int> pair in Ints) lines.Add(pair.Key + "=" + pair.Value);
			File.WriteAllLines(FilePath, lines);
		}

		/// <summary>Forgets what is held in memory, so the next read comes from the file.</summary>
		internal static void Forget() { ints = null; }
	}

	public static class QualitySettings
	{
		static readonly string[] levelNames = { "LowestAA", "NoAA", "YesAA" };
		internal static int level = 2;

		public static string[] names { get { return (string[])levelNames.Clone(); } }

		public static void SetQualityLevel(int index) { level = index; }
	}

	public static class Resources
	{
		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation op = new AsyncOperation();
			op.done = true;
			return op;
		}
	}

	/// <summary>The immediate-mode GUI: headless, so nothing is laid out or drawn.</summary>
	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginVertical() { }
		public static void EndVertical() { }
		public static void Label(string text) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}
}
