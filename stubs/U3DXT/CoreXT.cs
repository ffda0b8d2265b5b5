// Stand-in for U3DXT's core (U3DXT.Core): CoreXT.IsDevice, true because the host plays a device,
// and the error event arguments the store's failure events carry.
using System;

namespace U3DXT.Core
{
	public static class CoreXT
	{
		public static bool IsDevice { get { return true; } }
	}

	/// <summary>What a failure event carries; the stand-in store never fails a restore.</summary>
	public class U3DXTErrorEventArgs : EventArgs
	{
	}
}
