// The devices the host can play: a screen size in portrait and the generation the engine reports.
// DeviceManager sorts them by aspect ratio and generation into its quality levels 1, 2 and 3.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	sealed class Device
	{
		internal readonly string Name;
		internal readonly int Width, Height;
		internal readonly iPhoneGeneration Generation;
		internal readonly int QualityLevel;

		Device(string name, int width, int height, iPhoneGeneration generation, int qualityLevel)
		{
			Name = name; Width = width; Height = height; Generation = generation; QualityLevel = qualityLevel;
		}

		internal static readonly List<Device> All = new List<Device>
		{
			new Device("iphone5", 640, 1136, iPhoneGeneration.iPhone5, 1),
			new Device("ipad3", 1536, 2048, iPhoneGeneration.iPad3Gen, 1),
			new Device("ipad4", 1536, 2048, iPhoneGeneration.iPad4Gen, 1),
			new Device("iphone4s", 640, 960, iPhoneGeneration.iPhone4S, 2),
			new Device("iphone4", 640, 960, iPhoneGeneration.iPhone4, 2),
			new Device("ipodtouch4", 640, 960, iPhoneGeneration.iPodTouch4Gen, 3),
			new Device("iphone3gs", 320, 480, iPhoneGeneration.iPhone3GS, 3),
			new Device("ipad2", 768, 1024, iPhoneGeneration.iPad2Gen, 3),
		};

		internal static Device Named(string name)
		{
			foreach (Device d in All) if (d.Name == name) return d;
			return null;
		}
	}
}
