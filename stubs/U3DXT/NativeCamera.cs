// Stand-in for U3DXT's native camera namespace (U3DXT.iOS.NativeCamera): LanguageManager has a
// using line for it but calls nothing in it; a namespace with no type in it does not exist to the
// compiler.
namespace U3DXT.iOS.NativeCamera
{
	/// <summary>Empty: it only makes the namespace exist for LanguageManager's using line.</summary>
	internal static class NativeCameraNamespace
	{
	}
}
