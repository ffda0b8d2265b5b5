// The background panel of HOME (PANEL_BGPICK with PanelBGPick and SetBackground): the thumb list
// with the plus button and the three built-in backgrounds (BACKGROUND01 the screenshot, BACKGROUND02
// a picture, BACKGROUND03 the replace background: black with a word and a phrase), their select
// previews under SELECTPREVIEWS and their full backgrounds under FULLBACKGROUNDS (outside the home
// screen, so the level shows the active one), the walking preview spider, the first-run overlay,
// SAVEBG, DeleteSure, PhotoLoadScreen, PhotoSizer, and the photo-background prefab that SetBackground
// and SaveBg instantiate.
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		static readonly string[] BgDeviceNames = { "ipad", "iphone", "iphone5" };

		/// <summary>
		/// Both BgOriginal loops and its dash assignments read this by index: 0 goes to the Ipad
		/// fields, 1 to Iphone and 2 to Iphone5. Its length must stay 3 to match the loop there.
		/// </summary>
		static void BuildBgPickPanel(GameObject panel, tk2dSprite dot)
		{
			// PanelBGPick and SetBackground both sit on the panel object. Every part built below
			// is handed to one of them, or to home, through a field rather than found by name.
			PanelBGPick pick = Kit.Add<PanelBGPick>(panel);
			SetBackground setBg = Kit.Add<SetBackground>(panel);
			pick.dotSprite = dot;

			UIScrollList thumbs = ScrollList("THUMBSCROLLLIST", panel);
			thumbs.transform.localPosition = new Vector3(-0.28f, -0.05f, -0.02f);
			setBg.thumbScrollList = thumbs;
			GameObject previews = Kit.Obj("SELECTPREVIEWS", panel, 0.18f, 0f, -0.02f);
			setBg.selectPreviews = previews;
			// Its parent is null, so this object sits at the root and does not move with the
			// panel.
			GameObject fulls = Kit.Obj("FULLBACKGROUNDS", null, 0f, 0f, 6f);
			setBg.fullBackgrounds = fulls;
			// The select mask is a child of SELECTPREVIEWS, at z -0.01, just in front of the
			// previews.
			setBg.selectMask = Kit.AnimSprite("selectmask", previews, 0f, 0f, -0.01f);

			// the plus button heads the list; a new photo goes in after it
			UIListButton plus = Kit.Button<UIListButton>("PlusButton", thumbs.gameObject, setBg, "PressBGButtonPhoto", 0f, 0.2f);
			plus.soundOnClick = longButtonClickSound;
			Kit.Add<PlusButton>(plus.gameObject);
			thumbs.AddItem(plus);
			setBg.plusButton = plus;

			// The three thumbs step down by 0.2 below the plus button at y 0.2: the screenshot at
			// 0, the picture at -0.2 and the replace background at -0.4.
			Background screenshot = BgOriginal("BACKGROUND01", thumbs, previews, fulls, 0f, false);
			// Only the screenshot is marked as the current background at build time.
			screenshot.thisIsTheCurrBackground = true;
			setBg.screenshotBgScript = screenshot;
			// This works only for BACKGROUND01, because BgOriginal gives just that name a
			// tk2dAnimatedSprite. The others get a plain tk2dSprite, and GetComponent would return
			// null for them.
			setBg.largeScreenshot = screenshot.fullBackgroundScript.fullBackGroundSprite.GetComponent<tk2dAnimatedSprite>();
			Background picture = BgOriginal("BACKGROUND02", thumbs, previews, fulls, -0.2f, false);
			Background replace = BgOriginal("BACKGROUND03", thumbs, previews, fulls, -0.4f, true);
			pick.originalBackgrounds = new Background[] { screenshot, picture, replace };
			home.replaceBg = replace;
			// The array is sized from the replace background's full fonts, which BgOriginal sets
			// to two, for the word and the phrase. Only the replace branch fills
			// fullBackGroundFont.
			home.replaceBgFonts = new SysFontText[replace.fullBackgroundScript.fullBackGroundFont.Length];
			for (int i = 0; i < home.replaceBgFonts.Length; i++) home.replaceBgFonts[i] = replace.fullBackgroundScript.fullBackGroundFont[i].GetComponent<SysFontText>();

			// the spider that walks over the select preview while the panel is in
			GameObject spider = Kit.Obj("PickBgPreviewSpider", previews, 0.05f, -0.1f, -0.05f);
			Kit.Look(spider, "pickbg_spider_diff");
			// Kit.Anim reuses an Animation already on the object, or adds one. The walk clip lasts
			// 1 second and loops.
			Animation walk = Kit.Anim(spider);
			Kit.Clip(walk, "walk", 1f, WrapMode.Loop);
			home.pickBgPreviewSpider = spider;
			home.pickBgPreviewSpiderAnimation = walk;
			pick.currentWalkAnimation = walk;

			// The first-run overlay hangs under the panel. Its button calls EndFirstRunSetBg on
			// the same PanelBGPick.
			pick.firstRunSetBg = Kit.Obj("FIRSTRUNSETBG", panel, 0f, 0f, -0.1f);
			Kit.Sprite("firstrun_setbg_arrow", pick.firstRunSetBg, -0.1f, 0.1f);
			Kit.Text("firstrun_setbg_font", pick.firstRunSetBg, "Pick a background, or add a photo with +");
			Kit.Button("FirstRunSetBgButton", pick.firstRunSetBg, pick, "EndFirstRunSetBg").soundOnClick = longButtonClickSound;

			GameObject saveBgGO = Kit.Obj("SAVEBG", panel);
			// The SaveBg component lives on its own SAVEBG child of the panel.
			SaveBg saveBg = Kit.Add<SaveBg>(saveBgGO);
			BuildDeleteSure(panel);
			BuildPhotoLoadScreen(panel);
			GameObject sizerGO = Kit.Obj("PhotoSizer", panel);
			// The sizer's plane keeps unit scale and no rotation, unlike the prefab's planes,
			// which are turned by (90, 180, 0).
			Kit.Add<PhotoSizer>(sizerGO).photoPlane = BgPlane("photosizer_plane", sizerGO, Vector3.one, Vector3.zero);

			// One prefab object is shared: SetBackground and SaveBg hold the same reference.
			GameObject prefab = BgPhotoPrefab();
			setBg.photoBackgroundGO = prefab;
			saveBg.photoBackgroundGO = prefab;
		}

		/// <summary>A built-in background: its thumb button in the list (a tap calls ClickThumb), its
		/// select preview and its full background; the replace background has a checker, dashes for
		/// each device, a black fade and a word and a phrase.</summary>
		static Background BgOriginal(string name, UIScrollList thumbs, GameObject previews, GameObject fulls, float y, bool isReplace)
		{
			// No target can be given here, because the Background component is added to this same
			// object only after the button exists. The target is set a few lines down.
			UIListButton button = Kit.Button<UIListButton>(name, thumbs.gameObject, null, "ClickThumb", 0f, y);
			button.soundOnClick = flagClickSound;
			// The built-in thumbs and the photo prefab all carry the tag "background".
			button.gameObject.tag = "background";
			thumbs.AddItem(button);
			GameObject g = button.gameObject;
			Background bg = Kit.Add<Background>(g);
			button.scriptWithMethodToInvoke = bg;
			bg.originalBackground = true;
			bg.isReplaceBg = isReplace;
			// The cast holds because Kit.Button always adds a BoxCollider to the button object.
			bg.thumbCollider = (BoxCollider)g.collider;
			bg.contentParent = Kit.Obj(name + "_content", g);
			bg.thumbnail = Kit.Sprite(name + "_thumb", bg.contentParent, 0f, 0f, -0.01f).gameObject;
			bg.backgroundMask = Kit.AnimSprite(name + "_mask", g, 0f, 0f, -0.012f);
			// The delete button's tap calls PressDelete on this thumb's own Background.
			bg.deleteButton = Kit.Button(name + "_delete", g, bg, "PressDelete", 0.09f, 0.14f, -0.013f).gameObject;
			bg.fontColorOn = new Color(0.4f, 0.26f, 0.13f, 1f);
			bg.fontColorOff = new Color(0.5f, 0.5f, 0.5f, 1f);

			GameObject fullGO = Kit.Obj(name + "_full", fulls);
			FullBackground full = Kit.Add<FullBackground>(fullGO);
			full.isReplaceBg = isReplace;
			bg.fullSize = fullGO;
			bg.fullBackgroundScript = full;
			// A built-in picture keeps its select sprite's renderer off and its full sprite
			// inactive until chosen. It returns early, without fonts, checker or dashes.
			if (!isReplace)
			{
				bg.selectPreview = Kit.Sprite(name + "_select", previews).gameObject;
				bg.selectPreview.renderer.enabled = false;
				full.fullBackGroundSprite = (name == "BACKGROUND01" ? Kit.AnimSprite(name + "_fullsprite", fullGO) : Kit.Sprite(name + "_fullsprite", fullGO)).gameObject;
				full.fullBackGroundSprite.active = false;
				return bg;
			}

			// Only the replace background reaches this point. It gets a checker under the thumb,
			// select and full views, and a black fade over the thumb.
			bg.hasFonts = true;
			bg.thumbCheckBg = Kit.Sprite(name + "_thumbcheck", bg.contentParent, 0f, 0f, -0.005f).gameObject;
			bg.blackFade = Kit.Sprite(name + "_blackfade", g, 0f, 0f, -0.011f).gameObject;
			// Here the select preview is a plain object rather than a sprite, so the checker,
			// dashes and fonts can hang under it.
			bg.selectPreview = Kit.Obj(name + "_select", previews);
			bg.selectCheckBg = Kit.Sprite(name + "_selectcheck", bg.selectPreview).gameObject;
			bg.selectCheckBg.renderer.enabled = false;
			full.checkerBG = Kit.Sprite(name + "_fullcheck", fullGO).gameObject;
			full.checkerBG.renderer.enabled = false;
			// dashes[i] holds the thumb, select and full dash sprites for device i. For example,
			// dashes[2][1] is "BACKGROUND03_selectdashes_iphone5".
			GameObject[][] dashes = new GameObject[3][];
			for (int i = 0; i < 3; i++)
			{
				dashes[i] = new GameObject[]
				{
					Kit.Sprite(name + "_thumbdashes_" + BgDeviceNames[i], bg.contentParent, 0f, 0f, -0.006f).gameObject,
					Kit.Sprite(name + "_selectdashes_" + BgDeviceNames[i], bg.selectPreview, 0f, 0f, -0.001f).gameObject,
					Kit.Sprite(name + "_fulldashes_" + BgDeviceNames[i], fullGO, 0f, 0f, -0.001f).gameObject,
				};
			}
			bg.thumbDashesIpad = dashes[0][0]; bg.selectDashesIpad = dashes[0][1]; bg.fullDashesIpad = dashes[0][2];
			bg.thumbDashesIphone = dashes[1][0]; bg.selectDashesIphone = dashes[1][1]; bg.fullDashesIphone = dashes[1][2];
			bg.thumbDashesIphone5 = dashes[2][0]; bg.selectDashesIphone5 = dashes[2][1]; bg.fullDashesIphone5 = dashes[2][2];

			// words only builds the object names, such as "BACKGROUND03_thumbword", while texts
			// holds what is shown.
			string[] words = { "word", "phrase" };
			string[] texts = { "SPIDER!", "Look what is crawling on your screen" };
			bg.thumbnailFonts = new SysFontText[2];
			bg.selectFonts = new SysFontText[2];
			full.hasFont = true;
			full.fullBackGroundFont = new GameObject[2];
			for (int i = 0; i < 2; i++)
			{
				bg.thumbnailFonts[i] = Kit.Text(name + "_thumb" + words[i], bg.contentParent, texts[i]);
				bg.selectFonts[i] = Kit.Text(name + "_select" + words[i], bg.selectPreview, texts[i]);
				// The select fonts start white at alpha 0, and the full fonts start with their
				// renderer off. Only the thumb fonts show at build.
				bg.selectFonts[i].FontColor = new Color(1f, 1f, 1f, 0f);
				SysFontText fullFont = Kit.Text(name + "_full" + words[i], fullGO, texts[i]);
				fullFont.renderer.enabled = false;
				full.fullBackGroundFont[i] = fullFont.gameObject;
			}
			return bg;
		}

		/// <summary>The prefab of a photo background: its thumb button (a tap calls ClickThumb), the
		/// thumb, select and full planes (a vertical photo keeps their rotation), the mask and the delete
		/// button. Out of the world: only Instantiate copies it.</summary>
		static GameObject BgPhotoPrefab()
		{
			// The root has a null parent and is registered with Engine.MakePrefab before it
			// returns.
			GameObject root = Kit.Obj("PhotoBackground", null);
			root.tag = "background";
			Kit.Look(root, "photobg_button");
			Kit.Box(root, 1f, 1f, 0.1f);
			PhotoBackground photo = Kit.Add<PhotoBackground>(root);
			Background bg = Kit.Add<Background>(root);
			UIListButton button = Kit.Add<UIListButton>(root);
			// Here the Background already exists, so the button's target and ClickThumb are set
			// directly on the same root.
			button.scriptWithMethodToInvoke = bg;
			button.methodToInvoke = "ClickThumb";
			bg.thumbCollider = (BoxCollider)root.collider;
			bg.fontColorOn = new Color(0.4f, 0.26f, 0.13f, 1f);
			bg.fontColorOff = new Color(0.5f, 0.5f, 0.5f, 1f);

			// All three photo planes share this rotation. Their x:z scale is 3:4 for the thumb
			// (0.03 by 0.04) and the select (0.09 by 0.12), and 2:3 for the full plane (1 by 1.5).
			Vector3 vertical = new Vector3(90f, 180f, 0f);
			photo.photoPlaneThumb = BgPlane("PhotoPlaneThumb", root, new Vector3(0.03f, 1f, 0.04f), vertical);
			photo.photoPlaneSelect = BgPlane("PhotoPlaneSelect", root, new Vector3(0.09f, 1f, 0.12f), vertical);
			photo.fullPhotoBGParent = Kit.Obj("PhotoFullParent", root);
			photo.fullPhotoBG = BgPlane("PhotoPlaneFull", photo.fullPhotoBGParent, new Vector3(1f, 1f, 1.5f), vertical);
			// The full plane is deactivated outright. The thumb and select planes are only hidden
			// through BgPlane's disabled renderer.
			photo.fullPhotoBG.active = false;
			// This delete button has no target or method. PhotoBackground and Background both
			// point at the same object.
			photo.deleteButton = Kit.Button("PhotoDeleteButton", root, null, null, 0.07f, 0.11f, -0.065f).gameObject;
			// The FullBackground sits on the parent, but its sprite field is the child plane.
			// hasFont is left unset, as for the non-replace built-in backgrounds.
			FullBackground full = Kit.Add<FullBackground>(photo.fullPhotoBGParent);
			full.fullBackGroundSprite = photo.fullPhotoBG;

			bg.thumbnail = photo.photoPlaneThumb;
			bg.selectPreview = photo.photoPlaneSelect;
			bg.fullSize = photo.fullPhotoBG;
			bg.fullBackgroundScript = full;
			bg.deleteButton = photo.deleteButton;
			// The mask uses the same local z, -0.012, as the built-in thumbs' masks.
			bg.backgroundMask = Kit.AnimSprite("PhotoBgMask", root, 0f, 0f, -0.012f);

			Engine.MakePrefab(root);
			return root;
		}

		/// <summary>A plane lying in its x-z, hidden until its texture is on.</summary>
		static GameObject BgPlane(string name, GameObject parent, Vector3 scale, Vector3 euler)
		{
			GameObject g = Kit.Obj(name, parent);
			// The material name is the lowercased name plus "_mat"; for example, "PhotoPlaneThumb"
			// becomes "photoplanethumb_mat".
			Kit.Look(g, name.ToLower() + "_mat");
			g.renderer.enabled = false;
			g.transform.localScale = scale;
			g.transform.localEulerAngles = euler;
			return g;
		}

		/// <summary>The prompt over a black sprite (its collider holds off touches): delete yes/no, and
		/// the too-many-backgrounds warning with OK.</summary>
		static void BuildDeleteSure(GameObject panel)
		{
			tk2dSprite black = Kit.Sprite("DeleteSure", panel, 0f, 0f, -0.2f);
			// The sprite starts fully transparent. Its 3 by 3 collider spans the panel, so touches
			// land on it instead of on the thumbs behind.
			black.color = new Color(0f, 0f, 0f, 0f);
			Kit.Box(black.gameObject, 3f, 3f, 0.01f);
			DeleteSure sure = Kit.Add<DeleteSure>(black.gameObject);
			GameObject g = black.gameObject;
			sure.fontDeleteThisBackground = Kit.Text("deletesure_font_delete", g, "Delete this background?").gameObject;
			sure.fontTooMayBgs = Kit.Text("deletesure_font_toomany", g, "Too many backgrounds! Delete one to add a photo.").gameObject;
			// Yes and No sit at x -0.15 and 0.15, and OK is centred at 0, all at y -0.2, with each
			// label a child of its button.
			sure.buttonYes = Kit.Button("YesButton", g, sure, "ActuallyDelete", -0.15f, -0.2f, -0.01f).gameObject;
			sure.buttonNo = Kit.Button("NoButton", g, sure, "CancelDelete", 0.15f, -0.2f, -0.01f).gameObject;
			sure.buttonOk = Kit.Button("OkButton", g, sure, "PressOk", 0f, -0.2f, -0.01f).gameObject;
			// Yes plays the delete click, while No and OK use the long-button click.
			sure.buttonYes.GetComponent<UIButton>().soundOnClick = deleteClickSound;
			sure.buttonNo.GetComponent<UIButton>().soundOnClick = longButtonClickSound;
			sure.buttonOk.GetComponent<UIButton>().soundOnClick = longButtonClickSound;
			sure.fontYes = Kit.Text("deletesure_font_yes", sure.buttonYes, "Yes").gameObject;
			sure.fontNo = Kit.Text("deletesure_font_no", sure.buttonNo, "No").gameObject;
			sure.fontOk = Kit.Text("deletesure_font_ok", sure.buttonOk, "OK").gameObject;
		}

		/// <summary>The photo import screen: black sprite, load bar, four texts in turn, then the
		/// rotate and OK buttons.</summary>
		static void BuildPhotoLoadScreen(GameObject panel)
		{
			// At z -0.25 the load screen sits in front of DeleteSure at -0.2.
			GameObject g = Kit.Obj("PhotoLoadScreen", panel, 0f, 0f, -0.25f);
			PhotoLoadScreen load = Kit.Add<PhotoLoadScreen>(g);
			tk2dSprite black = Kit.Sprite("photoload_blackbg", g);
			// Like DeleteSure, the black sprite starts at alpha 0.
			black.color = new Color(0f, 0f, 0f, 0f);
			load.blackBG = black.gameObject;
			load.loadbarBottomSprite = Kit.Sprite("photoload_loadbar_bottom", g, 0f, -0.3f, -0.01f);
			load.loadbarTopSprite = Kit.Sprite("photoload_loadbar_top", g, 0f, -0.3f, -0.02f);
			string[] texts = { "Importing your photo", "Reading the picture", "Sizing the picture", "Almost there" };
			GameObject[] fonts = new GameObject[4];
			// The fonts are named photoload_font00 to photoload_font03, in the order their texts
			// appear.
			for (int i = 0; i < 4; i++) fonts[i] = Kit.Text("photoload_font0" + i, g, texts[i]).gameObject;
			load.font00 = fonts[0]; load.font01 = fonts[1]; load.font02 = fonts[2]; load.font03 = fonts[3];
			// Rotate sits left at x -0.15 and OK right at 0.15. They call RotatePhoto and
			// EndRotationPrompt on the same PhotoLoadScreen.
			UIButton rotate = Kit.Button("RotateButton", g, load, "RotatePhoto", -0.15f, -0.35f, -0.01f);
			UIButton ok = Kit.Button("RotateOkButton", g, load, "EndRotationPrompt", 0.15f, -0.35f, -0.01f);
			rotate.soundOnClick = longButtonClickSound;
			ok.soundOnClick = longButtonClickSound;
			load.rotateButton = rotate.gameObject;
			load.rotateOkButton = ok.gameObject;
			load.rotateFont = Kit.Text("photoload_font_rotate", rotate.gameObject, "Rotate").gameObject;
			load.rotateOkFont = Kit.Text("photoload_font_ok", ok.gameObject, "OK").gameObject;
		}
	}
}
