// The backgrounds: pick one, add a photo (sized, textured, saved, rotated), too many
// backgrounds, delete a photo and a built-in one, restored at launch; then the rules they rest on:
// the size limit and resize passes, the orientation and squarish cases, unique save IDs, and the
// count of backgrounds that decides the delete buttons and the warning.
using System.IO;
using System.Linq;
using Host;
using SkiaSharp;
using UnityEngine;
using Xunit;

public class BackgroundTests
{
	static Saver Saver { get { return Harness.Find<Saver>("Saver"); } }
	static Background Bg(string name) { return Harness.Find<Background>(name); }
	static PhotoBackground Photo { get { return Harness.Find<PhotoBackground>("PhotoBackground(Clone)"); } }
	/// <summary>The photo background of the latest import.</summary>
	static PhotoBackground Imported { get { return Harness.Find<SetBackground>("PANEL_BGPICK").photoBackgroundScript; } }
	static bool Enabled(string name) { return GameObject.Find(name).collider.enabled; }
	static bool Shown(string name) { return GameObject.Find(name).renderer.enabled; }

	/// <summary>A picture of that size, made for the test (the camera's picture).</summary>
	static string Picture(int width, int height, SKEncodedImageFormat format = SKEncodedImageFormat.Png)
	{
		string path = Path.Combine(Harness.NewDataFolder(), "picture_" + width + "x" + height + "." + format.ToString().ToLowerInvariant());
		using (SKBitmap bitmap = new SKBitmap(width, height))
		{
			bitmap.Erase(new SKColor(90, 140, 200));
			using (SKData data = SKImage.FromBitmap(bitmap).Encode(format, 90)) File.WriteAllBytes(path, data.ToArray());
		}
		return path;
	}

	/// <summary>Launches and pages from Home to the background panel.</summary>
	static string LaunchToBackgrounds(string device = "iphone5", string data = null, string photo = null)
	{
		data = Harness.Launch(device, data, photo);
		World.Tap("ArrowRight");
		World.Wait(0.5f);
		World.Tap("ArrowRight");
		World.Wait(0.5f);
		Assert.True(Harness.Logged("BRING IN: BG Pick"));
		return data;
	}

	/// <summary>Plus, then the import runs until the rotation prompt is up.</summary>
	static void ImportUpToRotation(string picture = null)
	{
		if (picture != null) World.Command("photo " + picture);
		World.Tap("PlusButton");
		World.Wait(20f);
		Assert.True(Enabled("RotateButton") && Shown("RotateOkButton"));
	}

	static void EndImport()
	{
		World.Tap("RotateOkButton");
		World.Wait(2f);
		Assert.False(HomeManager.midGuiProcess);
	}

	/// <summary>The background is the active one: flag, thumb (lit: not half faded, no black over it),
	/// preview and full background, and the flag is saved.</summary>
	static void AssertActive(Background bg, string key)
	{
		Assert.True(bg.thisIsTheCurrBackground);
		if (bg.isReplaceBg) Assert.True(!bg.blackFade.active && bg.selectCheckBg.renderer.enabled && bg.fullBackgroundScript.checkerBG.renderer.enabled);
		else Assert.True(bg.selectPreview.renderer.enabled && bg.fullBackgroundScript.fullBackGroundSprite.active);
		if (!bg.originalBackground) Assert.Equal(1f, bg.thumbnail.renderer.material.color.a);
		else if (!bg.isReplaceBg) Assert.Equal(1f, bg.thumbnail.GetComponent<tk2dSprite>().color.a);
		Assert.True(ES2.Load<bool>(key + "thisIsTheCurrBackground"));
		foreach (GameObject other in GameObject.FindGameObjectsWithTag("background"))
		{
			if (other != bg.gameObject) Assert.False(other.GetComponent<Background>().thisIsTheCurrBackground, other.name);
		}
	}

	/// <summary>No exception came from the background objects.</summary>
	static void NoBgExceptions()
	{
		string[] ours = { "Background", "SaveBg", "PhotoLoadScreen", "PhotoSizer", "DeleteSure", "PanelBGPick" };
		Assert.Empty(Engine.Exceptions.Where(e => ours.Any(o => (e.StackTrace ?? "").Contains(o))).Select(e => e.Message + e.StackTrace));
	}

	[Fact]
	public void PickABuiltInBackground()
	{
		Harness.Launch();
		AssertActive(Bg("BACKGROUND01"), "BACKGROUND01");
		World.Tap("BACKGROUND03");
		AssertActive(Bg("BACKGROUND03"), "BACKGROUND03");
		// the replace background: the level fades in its word and phrase
		Assert.True(Harness.Find<HomeManager>("HomeManager").usingReplaceBg);
		Assert.False(Bg("BACKGROUND01").fullBackgroundScript.fullBackGroundSprite.active);
		World.Tap("BACKGROUND02");
		AssertActive(Bg("BACKGROUND02"), "BACKGROUND02");
		Assert.False(Harness.Find<HomeManager>("HomeManager").usingReplaceBg);
		Assert.False(Bg("BACKGROUND03").fullBackgroundScript.checkerBG.renderer.enabled);
		// the level: the home screen goes, the full background stays
		World.Tap("PlayButton");
		World.Wait(2f);
		Assert.False(Harness.Find<HomeManager>("HomeManager").isOnHomeScreen);
		AssertActive(Bg("BACKGROUND02"), "BACKGROUND02");
		NoBgExceptions();
	}

	[Fact]
	public void AddAPhotoBackground()
	{
		LaunchToBackgrounds("iphone5", null, Picture(60, 80));
		World.Tap("PlusButton");
		World.Wait(6f);
		// the import screen: black, load bar, texts; the buttons are held
		Assert.True(Shown("photoload_blackbg") && Shown("photoload_loadbar_top") && Shown("photoload_font01"));
		Assert.False(Enabled("PlusButton") || Enabled("ArrowRight"));
		World.Wait(14f);
		Assert.True(Enabled("RotateButton"));

		PhotoBackground photo = Photo;
		Assert.Equal(0, photo.saveID);
		// the picker gives it at the iPhone 5's photo quality, 0.8
		Assert.Equal(48, photo.fullPhotoBG.renderer.material.mainTexture.width);
		Assert.Equal(0.75f * 1.5f, photo.fullPhotoBG.transform.localScale.x, 4);
		Assert.Equal(180f, photo.photoPlaneThumb.transform.localEulerAngles.y, 3);
		AssertActive(photo.thisBackground, "saveID0");
		foreach (string key in new[] { "theTexture", "thumbSizeV3", "selectSizeV3", "fullSizeV3", "bgRotationV3" }) Assert.True(ES2.Exists("saveID0" + key));

		World.Tap("RotateButton");
		Assert.True(Harness.Logged("Curr N Rotation"));
		Assert.Equal(0f, photo.photoPlaneSelect.transform.localEulerAngles.y, 3);
		Assert.Equal(photo.photoPlaneSelect.transform.localRotation, photo.fullPhotoBG.transform.localRotation);
		EndImport();
		Assert.Equal(photo.photoPlaneThumb.transform.localEulerAngles, ES2.Load<Vector3>("saveID0bgRotationV3"));
		Assert.True(Enabled("PlusButton") && Enabled("ArrowRight") && Enabled("PhotoDeleteButton"));
		Assert.False(Shown("RotateButton"));
		Assert.Equal(1, Saver.currNumPhotoBgs);
		Assert.Equal(new[] { 0 }, Saver.listActiveSaveIDs);

		// the picture is gone when its texture is loaded: the import is cancelled while its texts
		// show, and neither the later texts nor the rotation prompt come after it
		int prompts = Harness.CountLogged("Rotation Prompt");
		World.Tap("PlusButton");
		for (int i = 0; i < 100 && Harness.CountLogged("NEW SIZE PNG") < 2; i++) World.Wait(0.1f);
		File.Delete(Directory.GetFiles(Engine.DataPath, "picked_*.png").OrderBy(f => f).Last());
		World.Wait(4f);
		Assert.True(Harness.Logged("textureLoadFailed"));
		for (int i = 0; i < 150; i++)
		{
			World.Wait(0.1f);
			Assert.False(Shown("photoload_font02") || Shown("photoload_font03") || Shown("RotateButton") || Shown("photoload_loadbar_top"));
		}
		Assert.Equal(prompts, Harness.CountLogged("Rotation Prompt"));
		Assert.True(Enabled("PlusButton") && !HomeManager.midGuiProcess);
		Assert.Equal(1, Saver.currNumPhotoBgs);
		NoBgExceptions();
	}

	[Fact]
	public void TooManyBackgroundsWarnsAndOkDismisses()
	{
		// an iPod touch 4 keeps 4 backgrounds: the 3 built-in ones and one photo
		LaunchToBackgrounds("ipodtouch4", null, Picture(60, 80));
		ImportUpToRotation();
		EndImport();
		World.Tap("PlusButton");
		World.Wait(1f);
		Assert.True(Harness.Logged("TOTAL num active backgrounds (original AND photobgs): 4 and max num is: 4"));
		Assert.True(Shown("deletesure_font_toomany") && Enabled("OkButton") && HomeManager.midGuiProcess);
		Assert.Single(GameObject.FindGameObjectsWithTag("background"), g => g.GetComponent<PhotoBackground>() != null);
		World.Tap("OkButton");
		Assert.False(Shown("deletesure_font_toomany") || Enabled("OkButton") || HomeManager.midGuiProcess);
		Assert.True(Enabled("PlusButton") && Enabled("ArrowRight"));
		NoBgExceptions();
	}

	[Fact]
	public void DeleteAPhotoBackground()
	{
		LaunchToBackgrounds("iphone5", null, Picture(60, 80));
		ImportUpToRotation();
		EndImport();
		PhotoBackground photo = Photo;
		Vector3 previewScale = photo.photoPlaneSelect.transform.localScale;

		World.Tap("PhotoDeleteButton");
		World.Wait(1.5f);
		Assert.True(Enabled("YesButton") && Enabled("NoButton") && Shown("deletesure_font_delete"));
		Assert.Equal(previewScale * 0.5f, photo.photoPlaneSelect.transform.localScale);
		World.Tap("NoButton");
		Assert.Equal(previewScale, photo.photoPlaneSelect.transform.localScale);
		Assert.False(Enabled("YesButton") || HomeManager.midGuiProcess);
		Assert.True(photo.thisBackground.thisIsTheCurrBackground);

		World.Tap("PhotoDeleteButton");
		World.Wait(1.5f);
		World.Tap("YesButton");
		World.Wait(1f);
		Assert.Null(GameObject.Find("PhotoBackground(Clone)"));
		Assert.Equal(0, Saver.currNumPhotoBgs);
		Assert.Empty(Saver.listActiveSaveIDs);
		// it was the active one: the first built-in background takes over
		AssertActive(Bg("BACKGROUND01"), "BACKGROUND01");
		Assert.False(HomeManager.midGuiProcess);
		NoBgExceptions();
	}

	[Fact]
	public void DeleteABuiltInBackgroundStaysDeleted()
	{
		string data = LaunchToBackgrounds();
		World.Tap("BACKGROUND02_delete");
		World.Wait(1.5f);
		World.Tap("YesButton");
		Assert.True(Harness.Logged("ACTUALLY DELETE and remove thumb: BACKGROUND02"));
		Assert.Equal(2, Saver.numActiveOriginalBackgrounds);
		Assert.True(Enabled("PlusButton"));
		World.Wait(4f);

		Harness.Launch("iphone5", data);
		Assert.Null(GameObject.Find("BACKGROUND02"));
		Assert.Equal(new[] { true, false, true }, Saver.arrayOriginalBackgroundsActive);
		Assert.Equal(2, Saver.numActiveOriginalBackgrounds);
		Assert.Equal(2, Harness.Find<SetBackground>("PANEL_BGPICK").thumbScrollList.Items.Count(i => i.gameObject.GetComponent<Background>() != null));
		AssertActive(Bg("BACKGROUND01"), "BACKGROUND01");
		NoBgExceptions();
	}

	[Fact]
	public void PhotoBackgroundsRestoredAtLaunch()
	{
		string data = LaunchToBackgrounds("iphone5", null, Picture(80, 60));
		ImportUpToRotation();
		World.Tap("RotateButton");
		Assert.True(Harness.Logged("Curr W Rotation"));
		EndImport();
		Vector3 rotation = Photo.photoPlaneThumb.transform.localEulerAngles;
		Vector3 fullScale = Photo.fullPhotoBG.transform.localScale;
		// pick a built-in one, then the photo again
		World.Tap("BACKGROUND02");
		World.Tap("PhotoBackground(Clone)");
		AssertActive(Photo.thisBackground, "saveID0");
		// the first-run tour ends at the congratulations prompt (until then a launch counts as the
		// first and keeps no photo); its button's method marks it
		Harness.Find<HomeManager>("HomeManager").PressCongratsPrompt();
		World.Wait(4f);

		Harness.Launch("iphone5", data);
		PhotoBackground photo = Photo;
		Assert.Equal(0, photo.saveID);
		Assert.Equal(rotation, photo.photoPlaneThumb.transform.localEulerAngles);
		Assert.Equal(rotation, photo.photoPlaneSelect.transform.localEulerAngles);
		Assert.Equal(rotation, photo.fullPhotoBG.transform.localEulerAngles);
		Assert.Equal(fullScale, photo.fullPhotoBG.transform.localScale);
		Assert.Equal(64, photo.photoPlaneThumb.renderer.material.mainTexture.width);
		AssertActive(photo.thisBackground, "saveID0");
		Assert.Equal(1, Saver.currNumPhotoBgs);
		Assert.True(photo.deleteButton.collider.enabled);
		NoBgExceptions();
	}

	[Fact]
	public void PhotoSizeLimitResizePassesAndOrientation()
	{
		LaunchToBackgrounds();
		// HD backgrounds on: the picker gives the picture at full size
		Saver.hdQualBgs = true;
		// a side of 1000 is within the limit: no resize; 1000/700 is horizontal, not squarish
		string fits = Picture(1000, 700);
		ImportUpToRotation(fits);
		Assert.False(Harness.Logged("Pic is too large"));
		Assert.True(Harness.Logged("HORIZONTAL PIC cuz width 1000 > height 700"));
		Assert.False(Harness.Logged("THIS IS A SQUARISH PHOTO"));
		Assert.Equal(90f, Imported.photoPlaneThumb.transform.localEulerAngles.y, 3);
		EndImport();

		// both sides over: the longer side's factor wins, one pass (800 x 600)
		ImportUpToRotation(Picture(1600, 1200));
		Assert.Equal(1, Harness.CountLogged("Running SizeThePhotoLoop"));
		Assert.True(Harness.Logged("resizeImageAtPath: ") && Harness.Logged("is now 800 x 600"));
		Assert.True(Harness.Logged("Pic size is now fine"));
		Assert.False(Harness.Logged("THIS IS A SQUARISH PHOTO"));
		string picked = Directory.GetFiles(Engine.DataPath, "picked_*.png").OrderBy(f => f).Last();
		using (SKBitmap resized = SKBitmap.Decode(picked)) Assert.Equal((800, 600), (resized.Width, resized.Height));
		EndImport();

		// 90/100 is squarish: sized and turned as a horizontal photo
		ImportUpToRotation(Picture(90, 100));
		Assert.True(Harness.Logged("VERTICAL PIC"));
		Assert.True(Harness.Logged("THIS IS A SQUARISH PHOTO"));
		Assert.Equal(90f, Imported.photoPlaneSelect.transform.localEulerAngles.y, 3);
		EndImport();
		NoBgExceptions();
	}

	[Fact]
	public void AJpegIsImportedAtThePhotoQualityOrInHd()
	{
		LaunchToBackgrounds("iphone5", null, Picture(1200, 800, SKEncodedImageFormat.Jpeg));
		// HD off: 0.8 of each side, within the limit
		ImportUpToRotation();
		Assert.Equal(1.5f, Imported.fullPhotoBG.transform.localScale.x / Imported.fullPhotoBG.transform.localScale.z, 2);
		EndImport();
		Texture2D texture = ES2.Load<Texture2D>("saveID0theTexture");
		Assert.Equal((960, 640), (texture.width, texture.height));
		// HD on: the full size, then the resize pass below 1000
		Saver.hdQualBgs = true;
		ImportUpToRotation();
		Assert.Equal(1.5f, Imported.fullPhotoBG.transform.localScale.x / Imported.fullPhotoBG.transform.localScale.z, 2);
		EndImport();
		texture = ES2.Load<Texture2D>("saveID1theTexture");
		Assert.Equal((800, 533), (texture.width, texture.height));
		NoBgExceptions();
	}

	[Fact]
	public void SaveIdsAreUnique()
	{
		Harness.Launch();
		Saver saver = Saver;
		saver.listActiveSaveIDs = new System.Collections.Generic.List<int> { 4, 5 };
		saver.currPhotoBgSaveID = 4;
		Assert.Equal(6, saver.ReturnNewSaveID());
		Assert.Equal(7, saver.currPhotoBgSaveID);
		Assert.Equal(7, saver.ReturnNewSaveID());
		Assert.Equal(new[] { 4, 5, 6, 7 }, saver.listActiveSaveIDs);
	}

	[Fact]
	public void BackgroundCountDecidesDeleteButtonsAndWarning()
	{
		LaunchToBackgrounds();
		Assert.True(Enabled("BACKGROUND01_delete"));
		foreach (string name in new[] { "BACKGROUND02", "BACKGROUND03" })
		{
			World.Tap(name + "_delete");
			World.Wait(1.5f);
			World.Tap("YesButton");
			World.Wait(0.5f);
		}
		// one background left in all: its delete button is off
		Assert.Equal(1, Saver.numActiveOriginalBackgrounds);
		Assert.False(Enabled("BACKGROUND01_delete"));

		// at launch, one built-in and one photo make two in all: delete buttons on
		SaveBg saveBg = Harness.Find<SaveBg>("SAVEBG");
		Saver.currNumPhotoBgs = 1;
		saveBg.InitializeSaveBg();
		World.Wait(5.5f);
		Assert.True(Enabled("BACKGROUND01_delete"));
		Saver.currNumPhotoBgs = 0;
		saveBg.InitializeSaveBg();
		World.Wait(5.5f);
		Assert.False(Enabled("BACKGROUND01_delete"));

		// the limit (7 on an iPhone 5) counts built-in and photo backgrounds together
		Saver.currNumPhotoBgs = 6;
		World.Tap("PlusButton");
		World.Wait(1f);
		Assert.True(Enabled("OkButton"));
		World.Tap("OkButton");
		Saver.currNumPhotoBgs = 5;
		World.Tap("PlusButton");
		World.Wait(1f);
		Assert.False(Enabled("OkButton"));
		Assert.Equal(1, Harness.CountLogged("TOTAL num active backgrounds"));
		Assert.True(Shown("photoload_blackbg"));
		NoBgExceptions();
	}
}
