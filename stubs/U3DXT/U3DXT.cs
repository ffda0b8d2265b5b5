// Stand-in for the U3DXT plug-in's root namespace: the game has a using line for it but calls
// nothing in it; a namespace with no type in it does not exist to the compiler.
namespace U3DXT
{
	/// <summary>Empty: it only makes the namespace U3DXT exist for IAPManager's using line.</summary>
	internal static class U3DXTNamespace
	{
	}
}
