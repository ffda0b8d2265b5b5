// Stand-in for Prime31 Etcetera's EtceteraManager: the photo picker's event and the loading of a
// picture file into a Texture2D over a coroutine.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class EtceteraManager
{
	/// <summary>Raised with the path of the picture the picker chose (a copy in the data folder).</summary>
	public static event Action<string> imagePickerChoseImage;

	internal static void RaiseImagePickerChoseImage(string imagePath)
	{
		Action<string> handlers = imagePickerChoseImage;
		if (handlers != null) handlers(imagePath);
	}

	/// <summary>Drops every subscriber (host and tests, between runs).</summary>
	internal static void Reset()
	{
		imagePickerChoseImage = null;
	}

	/// <summary>Waits a frame, then loads the file (a leading "file://" is dropped) into a new
	/// Texture2D and hands it to onLoaded, or tells onFailed why it could not.</summary>
	public static IEnumerator textureFromFileAtPath(string url, Action<Texture2D> onLoaded, Action<string> onFailed)
	{
		yield return null;

		string path = url == null ? "" : url;
		if (path.StartsWith("file://")) path = path.Substring("file://".Length);

		Texture2D texture = null;
		string error = null;
		if (!File.Exists(path)) error = "no file at " + path;
		else
		{
			try
			{
				byte[] bytes = File.ReadAllBytes(path);
				texture = new Texture2D(1, 1);
				if (!texture.LoadImage(bytes))
				{
					texture = null;
					error = "the file at " + path + " is not an image that can be decoded";
				}
				else texture.name = Path.GetFileName(path);
			}
			catch (IOException e) { error = "could not read " + path + ": " + e.Message; }
			catch (UnauthorizedAccessException e) { error = "could not read " + path + ": " + e.Message; }
			catch (ArgumentException)
			{
				// SkiaSharp finds no codec for the bytes
				texture = null;
				error = "the file at " + path + " is not an image that can be decoded";
			}
		}

		if (texture != null)
		{
			if (onLoaded != null) onLoaded(texture);
		}
		else
		{
			Debug.Log("EtceteraManager.textureFromFileAtPath failed: " + error);
			if (onFailed != null) onFailed(error);
		}
	}
}
