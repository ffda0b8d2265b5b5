// Stand-in for Prime31 Etcetera's EtceteraBinding: the photo picker is the device's camera and
// album and gives the picture the host was handed (--photo FILE or the photo FILE command), scaled
// by the photo quality the game asks for and written as PNG (the format PhotoSizer reads);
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

	/// <summary>Hands over the pending picture as the picker does: scaled by scaledToSize (each side
	/// times it, truncated, at least 1 pixel) and written as PNG to picked_N.png in the data folder;
	/// then raises imagePickerChoseImage with that file's path, at once. A missing file or one that
	/// cannot be decoded is a cancelled pick.</summary>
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
		byte[] png;
		using (SKBitmap source = Decode(File.ReadAllBytes(PendingPhoto), out _))
		{
			png = source == null ? null : Encode(source, (int)(source.Width * scaledToSize), (int)(source.Height * scaledToSize), SKEncodedImageFormat.Png);
		}
		if (png == null)
		{
			Debug.Log("PHOTO PICKER: " + PendingPhoto + " is not an image that can be decoded; the picker was cancelled");
			return;
		}
		Directory.CreateDirectory(Engine.DataPath);
		string copy;
		do
		{
			pickCount++;
			copy = Path.Combine(Engine.DataPath, "picked_" + pickCount.ToString(CultureInfo.InvariantCulture) + ".png");
		} while (File.Exists(copy));
		File.WriteAllBytes(copy, png);
		Debug.Log("PHOTO PICKER: chose " + PendingPhoto + " (written to " + copy + ")");
		EtceteraManager.RaiseImagePickerChoseImage(copy);
	}

	/// <summary>Resizes the picture file in place to width x height pixels (truncated, at least 1),
	/// written again as JPEG or PNG, whichever it was.</summary>
	public static void resizeImageAtPath(string filePath, float width, float height)
	{
		if (filePath == null || !File.Exists(filePath))
		{
			Debug.Log("resizeImageAtPath: no file at " + filePath);
			return;
		}
		byte[] encoded;
		SKEncodedImageFormat format;
		using (SKBitmap source = Decode(File.ReadAllBytes(filePath), out format))
		{
			if (format != SKEncodedImageFormat.Png) format = SKEncodedImageFormat.Jpeg;
			encoded = source == null ? null : Encode(source, (int)width, (int)height, format);
		}
		if (encoded == null)
		{
			Debug.Log("resizeImageAtPath: could not decode or resize " + filePath);
			return;
		}
		File.WriteAllBytes(filePath, encoded);
		Debug.Log("resizeImageAtPath: " + filePath + " is now " + Math.Max(1, (int)width) + " x " + Math.Max(1, (int)height) + " (" + format + ")");
	}

	/// <summary>The decoded picture and the format it was in; null if no codec reads it.</summary>
	static SKBitmap Decode(byte[] bytes, out SKEncodedImageFormat format)
	{
		format = SKEncodedImageFormat.Png;
		using (SKData data = SKData.CreateCopy(bytes))
		using (SKCodec codec = SKCodec.Create(data))
		{
			if (codec == null) return null;
			format = codec.EncodedFormat;
			return SKBitmap.Decode(codec);
		}
	}

	/// <summary>The picture at w x h pixels (each at least 1) in the format given; null if it fails.</summary>
	static byte[] Encode(SKBitmap source, int w, int h, SKEncodedImageFormat format)
	{
		SKImageInfo info = new SKImageInfo(Math.Max(1, w), Math.Max(1, h), source.ColorType, source.AlphaType);
		using (SKBitmap resized = source.Resize(info, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear)))
		{
			if (resized == null) return null;
			using (SKData encoded = resized.Encode(format, format == SKEncodedImageFormat.Jpeg ? 90 : 100))
			{
				return encoded == null ? null : encoded.ToArray();
			}
		}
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
