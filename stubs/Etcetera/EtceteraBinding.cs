// Stand-in for Prime31 Etcetera's EtceteraBinding: the photo picker is the device's camera and
// album and gives the picture the host was handed (--photo FILE or the photo FILE command);
// resizeImageAtPath resizes the file in place through SkiaSharp; the alert and the mail composer
// print what they show.
using System;
using System.Globalization;
using System.IO;
using SkiaSharp;
using UnityEngine;

public static class EtceteraBinding
{
	/// <summary>The picture the camera or album gives when the game prompts for a photo; null: the
	/// user cancels the picker. Set by the host; kept after a pick, so each prompt gives it again.</summary>
	internal static string PendingPhoto;

	static int pickCount;

	/// <summary>Forgets the pending photo and the picker's subscribers (host and tests, between runs).</summary>
	internal static void Reset()
	{
		PendingPhoto = null;
		pickCount = 0;
		EtceteraManager.Reset();
	}

	/// <summary>Copies the pending picture into the data folder as picked_N with its extension, as a
	/// picker does, and raises imagePickerChoseImage with that copy's path, at once.</summary>
	public static void promptForPhoto(float scaledToSize, PhotoPromptType promptType)
	{
		Debug.Log("PHOTO PICKER (" + promptType + ", scaled to " + scaledToSize.ToString(CultureInfo.InvariantCulture) + ")");
		if (string.IsNullOrEmpty(PendingPhoto))
		{
			Debug.Log("PHOTO PICKER: no picture given; the picker was cancelled");
			return;
		}
		if (!File.Exists(PendingPhoto))
		{
			Debug.Log("PHOTO PICKER: no file at " + PendingPhoto + "; the picker was cancelled");
			return;
		}
		Directory.CreateDirectory(Engine.DataPath);
		string extension = Path.GetExtension(PendingPhoto);
		string copy;
		do
		{
			pickCount++;
			copy = Path.Combine(Engine.DataPath, "picked_" + pickCount.ToString(CultureInfo.InvariantCulture) + extension);
		} while (File.Exists(copy));
		File.Copy(PendingPhoto, copy);
		Debug.Log("PHOTO PICKER: chose " + PendingPhoto + " (copied to " + copy + ")");
		EtceteraManager.RaiseImagePickerChoseImage(copy);
	}

	/// <summary>Resizes the picture file in place to width x height pixels (truncated, at least 1),
	/// written again as JPEG or PNG, whichever it was.</summary>
	public static void resizeImageAtPath(string filePath, float width, float height)
	{
		int w = Math.Max(1, (int)width);
		int h = Math.Max(1, (int)height);
		if (filePath == null || !File.Exists(filePath))
		{
			Debug.Log("resizeImageAtPath: no file at " + filePath);
			return;
		}
		byte[] bytes = File.ReadAllBytes(filePath);
		SKEncodedImageFormat format;
		using (SKData data = SKData.CreateCopy(bytes))
		using (SKCodec codec = SKCodec.Create(data))
		{
			if (codec == null)
			{
				Debug.Log("resizeImageAtPath: " + filePath + " is not an image that can be decoded");
				return;
			}
			format = codec.EncodedFormat == SKEncodedImageFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg;
		}
		using (SKBitmap source = SKBitmap.Decode(bytes))
		{
			if (source == null)
			{
				Debug.Log("resizeImageAtPath: " + filePath + " is not an image that can be decoded");
				return;
			}
			SKImageInfo info = new SKImageInfo(w, h, source.ColorType, source.AlphaType);
			using (SKBitmap resized = source.Resize(info, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear)))
			{
				if (resized == null)
				{
					Debug.Log("resizeImageAtPath: could not resize " + filePath);
					return;
				}
				using (SKData encoded = resized.Encode(format, format == SKEncodedImageFormat.Jpeg ? 90 : 100))
				{
					if (encoded == null)
					{
						Debug.Log("resizeImageAtPath: could not encode " + filePath + " as " + format);
						return;
					}
					File.WriteAllBytes(filePath, encoded.ToArray());
				}
			}
		}
		Debug.Log("resizeImageAtPath: " + filePath + " is now " + w + " x " + h + " (" + format + ")");
	}

	public static bool isEmailAvailable()
	{
		return true;
	}

	public static void showMailComposer(string toAddress, string subject, string body, bool isHTML)
	{
		Debug.Log("MAIL COMPOSER: to " + toAddress + ", subject \"" + subject + "\", body \"" + body + "\"" + (isHTML ? " (HTML)" : ""));
	}

	public static void showAlertWithTitleMessageAndButtons(string title, string message, string[] buttons)
	{
		Debug.Log("ALERT: " + title + " | " + message + " | buttons: " + (buttons == null ? "" : string.Join(", ", buttons)));
	}
}
