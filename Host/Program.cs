// The start: picks the device, the data folder and the camera's picture from the options, launches
// the game and plays the input commands read from standard input, one a line (see README.md).
using System;
using System.IO;

namespace Host
{
	static class Program
	{
		static int Main(string[] args)
		{
			string deviceName = "iphone5", data = "data", photo = null;
			for (int i = 0; i < args.Length; i++)
			{
				string value = i + 1 < args.Length ? args[i + 1] : null;
				switch (args[i])
				{
					case "--device": deviceName = value; i++; break;
					case "--data": data = value; i++; break;
					case "--photo": photo = value == null ? null : Path.GetFullPath(value); i++; break;
					default: return Usage("unknown option " + args[i]);
				}
			}
			Device device = Device.Named(deviceName);
			if (device == null) return Usage("unknown device " + deviceName);
			if (data == null) return Usage("--data needs a folder");

			World.Start(device, data, photo);
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!World.Command(line)) break;
			}
			return 0;
		}

		static int Usage(string problem)
		{
			Console.Error.WriteLine(problem);
			Console.Error.WriteLine("usage: dotnet run --project Game.csproj -- [--device NAME] [--data DIR] [--photo FILE]");
			Console.Error.Write("devices:");
			foreach (Device d in Device.All) Console.Error.Write(" " + d.Name + " (quality " + d.QualityLevel + ")");
			Console.Error.WriteLine();
			return 2;
		}
	}
}
