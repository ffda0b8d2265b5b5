// The host's side of the engine: starts a new world on a device with a data folder, runs frames of
// simulated time and plays the device's input (touches on EZ GUI controls, tilts, the camera's
// picture). The start command and the tests both drive the game through it.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;

namespace Host
{
	static class World
	{
		/// <summary>Frames a tap holds the finger down before lifting it.</summary>
		const int TapHoldFrames = 3;

		internal static Device Device;

		/// <summary>Ends any running world and starts the game afresh: the startup scene, as the device launches the app.</summary>
		internal static void Start(Device device, string dataFolder, string photo)
		{
			Engine.Reset();
			ResetPlugIns();
			Device = device;
			Engine.ScreenWidth = device.Width;
			Engine.ScreenHeight = device.Height;
			Engine.Generation = device.Generation;
			Engine.DataPath = Path.GetFullPath(dataFolder);
			Directory.CreateDirectory(Engine.DataPath);
			EtceteraBinding.PendingPhoto = photo;
			Scenes.Register();
			Engine.LoadScene(Scenes.Startup);
		}

		static void ResetPlugIns()
		{
			PlayerPrefs.Forget();
			Language.Reset();
			U3DXT.iOS.IAP.IAPXT.Reset();
			EtceteraBinding.Reset();
			EtceteraManager.Reset();
		}

		internal static void Wait(float seconds)
		{
			int frames = (int)Math.Round(seconds / Engine.FrameLength);
			for (int i = 0; i < frames; i++) Engine.Step();
		}

		/// <summary>One pointer event on the EZ GUI control of the active object; false (and a printed reason) if refused.</summary>
		internal static bool Pointer(string name, POINTER_INFO.INPUT_EVENT evt, float x, float y, bool quiet = false)
		{
			GameObject target = GameObject.Find(name);
			string refusal;
			if (target == null) refusal = "no active object named " + name;
			else if (EZInput.Deliver(target, evt, new Vector3(x, y, 0f), out refusal)) return true;
			if (!quiet) Engine.WriteLog("INPUT REFUSED: " + evt + " on " + name + ": " + refusal);
			return false;
		}

		internal static bool Tap(string name, float x, float y)
		{
			if (!Pointer(name, POINTER_INFO.INPUT_EVENT.PRESS, x, y)) return false;
			for (int i = 0; i < TapHoldFrames; i++) Engine.Step();
			// lifting the finger over the control: the tap, then the release (the order every
			// handler of the game reads right: none takes the tap for a new press); a control the
			// tap itself switched off doesn't get the release, and that is no news
			Pointer(name, POINTER_INFO.INPUT_EVENT.TAP, x, y);
			Pointer(name, POINTER_INFO.INPUT_EVENT.RELEASE, x, y, true);
			return true;
		}

		internal static bool Tap(string name) { return Tap(name, Engine.ScreenWidth * 0.5f, Engine.ScreenHeight * 0.5f); }

		internal static void Tilt(float x, float y, float z) { Engine.Acceleration = new Vector3(x, y, z); }

		/// <summary>Runs one input command; false at quit.</summary>
		internal static bool Command(string line)
		{
			string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) return true;
			Engine.WriteLog("> " + line.Trim());
			try
			{
				switch (w[0])
				{
					case "quit": return false;
					case "wait": Wait(Num(w[1])); break;
					case "tap":
						if (w.Length >= 4) Tap(w[1], Num(w[2]), Num(w[3]));
						else Tap(w[1]);
						break;
					case "press": Pointer(w[1], POINTER_INFO.INPUT_EVENT.PRESS, Num(w[2]), Num(w[3])); break;
					case "drag": Pointer(w[1], POINTER_INFO.INPUT_EVENT.DRAG, Num(w[2]), Num(w[3])); break;
					case "release": Pointer(w[1], POINTER_INFO.INPUT_EVENT.RELEASE, Num(w[2]), Num(w[3])); break;
					case "tilt": Tilt(Num(w[1]), Num(w[2]), Num(w[3])); break;
					case "photo": EtceteraBinding.PendingPhoto = Path.GetFullPath(line.Trim().Substring(5).Trim()); break;
					default: Engine.WriteLog("UNKNOWN COMMAND: " + line.Trim()); break;
				}
			}
			catch (IndexOutOfRangeException) { Engine.WriteLog("MISSING ARGUMENT: " + line.Trim()); }
			catch (FormatException) { Engine.WriteLog("NOT A NUMBER: " + line.Trim()); }
			return true;
		}

		static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
	}
}
