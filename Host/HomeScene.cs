// The HOME scene: HomeManager with the home screen under it, the six panels that PanelMaster pages
// (home, settings, background pick, instructions, select, credits), the navigation buttons, the
// language sheet that slides in from the top (flags, species info, expert settings), the home
// spider and flares, the headers, and the managers found by name. The settings, background and
// select panels have builders of their own (HomeSettings.cs, HomeBackgrounds.cs, HomeSelect.cs).
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		/// <summary>
		/// The thirteen codes become the flag buttons of BuildLanguageSheet, in this order: flag i
		/// goes to column i % 7 and row i / 7. For example, index 9 ("KO") lands at x = -0.3 + 0.1
		/// * 2 = -0.1 on the second row, y = -0.1.
		/// </summary>
		internal static readonly string[] LanguageCodes = { "EN", "FR", "ES", "RU", "DE", "TR", "IT", "ZH", "QU", "KO", "PT", "JA", "TH" };

		// what the panel builders share while HOME is built
		static HomeManager home;
		/// <summary>
		/// Set on the HomeManager object before any panel is built, because Flare hands it to every
		/// flare as its localTk2dHelper.
		/// </summary>
		static Tk2DHelper homeTk2d;
		static TestManager testManager;
		/// <summary>
		/// Assigned only in BuildLanguageSheet, then used as a button target by the settings and
		/// select builders, so the language sheet has to be built before them.
		/// </summary>
		static LanguageManager languageManager;
		/// <summary>
		/// BuildLanguageSheet fills all three: the header loop parents the languages header to
		/// langSheet, species info goes under infoSection, and the expert settings go under
		/// expertSection.
		/// </summary>
		static GameObject langSheet, infoSection, expertSection;
		/// <summary>
		/// Filled before the sheet and panels are built, because each button copies the value into
		/// soundOnClick at the moment it is made.
		/// </summary>
		static AudioSource flagClickSound, deleteClickSound, longButtonClickSound;
		/// <summary>
		/// Gathers every source made through MenuSound. BuildHome copies it into AudioManager at
		/// its end, so a source added after that copy would not be in the array.
		/// </summary>
		static readonly List<AudioSource> menuSounds = new List<AudioSource>();

		/// <summary>
		/// The order of the steps matters here: later builders read the static fields that earlier
		/// steps set, and the audio array is handed over last.
		/// </summary>
		static void BuildHome()
		{
			// The list is static, so without this a second build of HOME would put the first
			// build's sources into the new AudioManager as well.
			menuSounds.Clear();
			// Kept in a field so that PanelMaster gets this instance below.
			testManager = Kit.Add<TestManager>(Kit.Obj("TestManager", null));

			// This object carries both the HomeManager and the Tk2DHelper, and most of the home
			// screen hangs under it.
			GameObject homeGO = Kit.Obj("HomeManager", null, -0.5153833f, 0.6491772f, 3.79248f);
			home = Kit.Add<HomeManager>(homeGO);
			homeTk2d = Kit.Add<Tk2DHelper>(homeGO);

			home.homeCamera = Kit.Add<Camera>(Kit.Obj("Home Camera", null, 0f, 0.35f, -1f));
			// The home camera is created switched off; only the GUI camera, set far off at x =
			// 1000, starts enabled.
			home.homeCamera.enabled = false;
			home.guiCamera = Kit.Add<Camera>(Kit.Obj("GameUICamera", null, 1000f, 0.3508224f, 2f));
			Kit.Add<Light>(Kit.Obj("MenuLight", homeGO));
			home.blackTransition = Kit.Sprite("BlackTransition", null, 0f, 0.35f, 0.5f);
			// The black transition starts fully transparent with its renderer off, so nothing
			// covers the menu until it is used.
			home.blackTransition.color = new Color(0f, 0f, 0f, 0f);
			home.blackTransition.renderer.enabled = false;

			// the sounds of the menu, muted together by AudioManager
			GameObject audioGO = Kit.Obj("AudioManager", null);
			AudioManager audioManager = Kit.Add<AudioManager>(audioGO);
			flagClickSound = MenuSound("clicksound_flagbuttons", audioGO);
			deleteClickSound = MenuSound("clicksound_deletebuttons", audioGO);
			longButtonClickSound = MenuSound("clicksound_longbutton", audioGO);
			// The two loops are made with Kit.Sound rather than MenuSound, so they get 60-second
			// clips and stay out of menuAudioSources.
			audioManager.menuLoopAudio = Kit.Sound("menu_loop", audioGO, 60f);
			audioManager.menuLoopAudio.loop = true;
			audioManager.levelLoopAudio = Kit.Sound("level_loop", audioGO, 60f);
			audioManager.levelLoopAudio.loop = true;

			home.sGamesLogo = Kit.Sprite("SGAMESLOGO", homeGO, 0.3f, 0.35f, 0.1f).gameObject;
			Kit.Obj("blurmasks_top_parent", homeGO, 0f, 0.5f, -0.2f);
			Kit.Obj("blurmasks_bottom_parent", homeGO, 0f, -0.5f, -0.2f);

			// the navigation: arrows and the play/home button, off until loading has finished
			GameObject nav = Kit.Obj("MAINNAVBUTTONS", homeGO, 0f, -0.45f, -0.1f);
			GameObject masterGO = Kit.Obj("PANELMASTER", homeGO);
			// PanelMaster and UIPanelManager share one object: the master pages the panels, and
			// the manager gets the same panels as UIPanels.
			PanelMaster master = Kit.Add<PanelMaster>(masterGO);
			UIPanelManager panelManager = Kit.Add<UIPanelManager>(masterGO);
			master.testManager = testManager;
			home.panelManager = panelManager;
			home.leftArrow = Kit.Button("ArrowLeft", nav, master, "AdvanceBackwards", -0.4f, 0f).gameObject;
			home.rightArrow = Kit.Button("ArrowRight", nav, master, "AdvanceForward", 0.4f, 0f).gameObject;
			// The arrows call AdvanceBackwards and AdvanceForward on the master, but their
			// colliders are off, so taps do nothing until they are switched on again.
			home.leftArrow.collider.enabled = false;
			home.rightArrow.collider.enabled = false;

			string[] panelNames = { "PANEL_HOME", "PANEL_SETTINGS", "PANEL_BGPICK", "PANEL_INSTRUCTIONS", "PANEL_SELECT", "PANEL_CREDITS" };
			GameObject[] panels = new GameObject[panelNames.Length];
			UIPanel[] uiPanels = new UIPanel[panelNames.Length];
			for (int i = 0; i < panels.Length; i++)
			{
				// Panels lie side by side two units apart: panel i sits at x = 2 * i, so
				// PANEL_SELECT (i = 4) is at x = 8. panels and uiPanels share the index order.
				panels[i] = Kit.Obj(panelNames[i], masterGO, 2f * i, 0f, 0f);
				uiPanels[i] = Kit.Add<UIPanel>(panels[i]);
			}
			master.panelGOArray = panels;
			panelManager.SetPanels(uiPanels);

			// the page dots along the bottom, one a panel
			GameObject dots = Kit.Obj("pagedots", nav, 0f, -0.05f, 0f);
			tk2dSprite[] dotSprites = new tk2dSprite[panels.Length];
			for (int i = 0; i < panels.Length; i++)
			{
				// Dot i sits at x = -0.1 + 0.04 * i, so dot01 is at -0.1 and dot06 at 0.1. Dots 2
				// to 6 go to their panel builders; dot01 is not passed to any of them.
				dotSprites[i] = Kit.Sprite("dot0" + (i + 1), dots, -0.1f + 0.04f * i, 0f, 0f);
				dotSprites[i].scale = new Vector3(0.06f, 0.06f, 0.06f);
			}

			// Runs before the other builders because it sets languageManager, infoSection and
			// expertSection, which the settings and select builders use.
			BuildLanguageSheet(homeGO);
			BuildHomePanel(panels[0], nav);
			BuildSettingsPanel(panels[1], dotSprites[1]);
			BuildBgPickPanel(panels[2], dotSprites[2]);
			BuildInstructionsPanel(panels[3], dotSprites[3]);
			BuildSelectPanel(panels[4], dotSprites[4]);
			BuildCreditsPanel(panels[5], dotSprites[5]);

			// the headers: the graphic title in English, the localized font title otherwise
			GameObject[] headerParents = { langSheet, panels[2], panels[5], panels[3], panels[1], panels[4] };
			// The three arrays are parallel by index with headerParents, whose order differs from
			// the panel order; for example "setbg" is index 1 and goes on panels[2], PANEL_BGPICK.
			string[] headerNames = { "languages", "setbg", "credits", "instructions", "settings", "select" };
			string[] headerKeys = { "HEADER_LANGUAGES", "HEADER_SETBG", "HEADER_CREDITS", "HEADER_INSTRUCTIONS", "HEADER_SETTINGS", "HEADER_SELECT" };
			home.headerGfx = new GameObject[headerNames.Length];
			for (int i = 0; i < headerNames.Length; i++)
			{
				GameObject headerGO = Kit.Obj("Header_" + headerNames[i], headerParents[i], 0f, 0.42f, -0.05f);
				Header header = Kit.Add<Header>(headerGO);
				header.headerGfx = Kit.Sprite("header_gfx_" + headerNames[i], headerGO).gameObject;
				header.headerFont = LocalizedText("header_font_" + headerNames[i], headerGO, headerKeys[i]).gameObject;
				// The localized font starts hidden, so the graphic title is what shows at first.
				header.headerFont.renderer.enabled = false;
				home.headerGfx[i] = header.headerGfx;
			}

			// the congratulations prompt that ends the first-run tour
			home.congratsPrompt = Kit.Obj("CongratsPrompt", homeGO, 0f, 0.1f, -0.3f);
			home.congratsPromptElements = new GameObject[]
			{
				Kit.Sprite("congrats_box", home.congratsPrompt).gameObject,
				Kit.Text("congrats_font", home.congratsPrompt, "Congratulations! Tap to play.").gameObject,
			};
			// The long button calls PressCongratsPrompt on the HomeManager itself.
			home.congratsPromptLongButton = Kit.Button("CongratsLongButton", home.congratsPrompt, home, "PressCongratsPrompt").gameObject;

			// Last step, so every MenuSound made by the panel builders is included.
			audioManager.menuAudioSources = menuSounds.ToArray();
		}

		static AudioSource MenuSound(string name, GameObject parent)
		{
			// Kit.Sound's third argument is the placeholder clip's length, so each menu sound gets
			// a 0.3-second clip.
			AudioSource a = Kit.Sound(name, parent, 0.3f);
			menuSounds.Add(a);
			return a;
		}

		/// <summary>A font text whose string comes from the localization file under that key.</summary>
		static SysFontText LocalizedText(string name, GameObject parent, string key)
		{
			SysFontText text = Kit.Text(name, parent);
			// The seed component carries the localization key and a reference back to the text it
			// fills.
			SeedFontWithLocalization seed = Kit.Add<SeedFontWithLocalization>(text.gameObject);
			seed.localizationCode = key;
			seed.theSysFont = text;
			return text;
		}

		/// <summary>A rotating spider with its idle clips, swiped through its EZ GUI button.</summary>
		static HomeSpider RotatingSpider(string name, GameObject parent, bool autoRotate)
		{
			GameObject g = Kit.Obj(name, parent, 0f, -0.1f, -0.2f);
			// The box collider and UIButton on the outer object are what the swipe goes through,
			// while the model child holds the renderer and animation.
			Kit.Box(g, 0.5f, 0.5f, 0.1f);
			Kit.Add<UIButton>(g);
			HomeSpider spider = Kit.Add<HomeSpider>(g);
			spider.autoRotateAtStart = autoRotate;
			GameObject model = Kit.Obj(name + "_3d", g);
			Kit.Look(model, "spider_default_diff");
			spider.spider3DObj = model;
			spider.spiderAnim = Kit.Anim(model);
			foreach (string clip in new[] { "idle01", "idle02", "idle03", "checkahead" })
			{
				// Each of the four clips is 2 seconds long and plays once, with a
				// PlayAnotherAnimation event at 2 seconds, its very end.
				Kit.Clip(spider.spiderAnim, clip, 2f, WrapMode.Once, Kit.Event("PlayAnotherAnimation", 2f));
			}
			// The events component lives on the model because that is where the Animation fires,
			// and it points back to the spider script on the parent.
			Kit.Add<HomeSpiderAnimEvents>(model).localHomeSpiderScript = spider;
			return spider;
		}

		/// <summary>A flare of five sprites that fade, turn and scale by themselves.</summary>
		static HomeFlare Flare(string name, GameObject parent, bool startOn)
		{
			GameObject g = Kit.Obj(name, parent, 0f, 0.2f, -0.1f);
			HomeFlare flare = Kit.Add<HomeFlare>(g);
			flare.startOn = startOn;
			// Every flare shares the one helper from the HomeManager object, so homeTk2d must
			// already be set.
			flare.localTk2dHelper = homeTk2d;
			flare.flareGO_00 = Kit.Sprite(name + "_00", g).gameObject;
			flare.flareGO_01 = Kit.Sprite(name + "_01", g).gameObject;
			flare.flareGO_02 = Kit.Sprite(name + "_02", g).gameObject;
			flare.flareGO_03 = Kit.Sprite(name + "_03", g).gameObject;
			flare.flareGO_04 = Kit.Sprite(name + "_04", g).gameObject;
			return flare;
		}

		static void BuildHomePanel(GameObject panel, GameObject nav)
		{
			PanelHome panelHome = Kit.Add<PanelHome>(panel);
			home.thisFlare = Flare("HomeFlare", panel, true);
			panelHome.thisFlare = home.thisFlare;
			panelHome.playbuttonWindUpAudio01 = MenuSound("playbutton_windup01", panel);
			panelHome.playbuttonWindUpAudio02 = MenuSound("playbutton_windup02", panel);

			// The play button is parented to the navigation, not to the home panel, so it stays
			// put while the panels page; its collider starts off.
			UIButton play = Kit.Button("PlayButton", nav, panelHome, "PressPlayButton");
			play.gameObject.collider.enabled = false;
			tk2dAnimatedSprite playAnim = play.gameObject.AddComponent<tk2dAnimatedSprite>();
			// The sprite starts at alpha 0.34, dimmed.
			playAnim.color = new Color(1f, 1f, 1f, 0.34f);
			panelHome.playButtonGO = play.gameObject;
			panelHome.playUIButton = play;
			panelHome.playButtonAnim = playAnim;
			home.playButton = play.gameObject;
			home.playButtonSprite = playAnim;

			home.homeSpiderScript = RotatingSpider("HomeSpider", panel, true);
			home.homeSpider = home.homeSpiderScript.gameObject;

			SysFontText title = LocalizedText("Title_font", panel, "HEADER_HOME");
		}

		/// <summary>The sheet LanguageManager slides down: the flags, and at the other stop the species
		/// info and the expert settings. The bring-ins and the backs move this one object.</summary>
		static void BuildLanguageSheet(GameObject homeGO)
		{
			// The sheet starts well above the screen (y 1.7) and far forward (z -12.95), and the
			// bring-ins move this one object.
			langSheet = Kit.Obj("LanguageManager", homeGO, 0.5212485f, 1.7f, -12.95f);
			languageManager = Kit.Add<LanguageManager>(langSheet);
			languageManager.langMasterGameObject = langSheet;
			languageManager.infoScreenFlare = Flare("InfoFlare", langSheet, false);
			languageManager.infoRotatingSpider = RotatingSpider("InfoSpider", langSheet, false);

			GameObject flags = Kit.Obj("LANG", langSheet, 0f, -0.3f, 0f);
			for (int i = 0; i < LanguageCodes.Length; i++)
			{
				// The target is null here and is set to the LanguageButton two lines below, once
				// that component exists.
				UIButton flag = Kit.Button("Flag_" + LanguageCodes[i], flags, null, "ClickedThisButton", -0.3f + 0.1f * (i % 7), -0.1f * (i / 7));
				LanguageButton button = Kit.Add<LanguageButton>(flag.gameObject);
				button.languageCode = LanguageCodes[i];
				button.thisSprite = Kit.Add<tk2dSprite>(flag.gameObject);
				flag.scriptWithMethodToInvoke = button;
				flag.soundOnClick = flagClickSound;
			}
			Kit.Button("LangBackButton", langSheet, languageManager, "ClickBackButton", 0f, -0.5f).soundOnClick = longButtonClickSound;

			// The info and expert sections both sit 2.8 below the flags; the expert section is
			// 0.01 nearer in z.
			infoSection = Kit.Obj("SPECIESINFO", langSheet, 0f, -2.8f, 0f);
			Kit.Button("InfoBackButton", infoSection, languageManager, "ClickBackFromInfoButton", 0f, -0.5f).soundOnClick = longButtonClickSound;
			expertSection = Kit.Obj("EXPERTSETTINGS", langSheet, 0f, -2.8f, -0.01f);
		}

		/// <summary>A list that scrolls by itself: items of a set height, one text a key.</summary>
		static UIListItem ListItem(string name, UIScrollList list, float height, float y)
		{
			GameObject g = Kit.Obj(name, list.gameObject, 0f, y, 0f);
			Kit.Look(g, name);
			UIListItem item = Kit.Add<UIListItem>(g);
			// Items are one unit wide and height tall, and are added to the list in the order they
			// are made.
			item.SetSize(1f, height);
			list.AddItem(item);
			return item;
		}

		static UIScrollList ScrollList(string name, GameObject parent)
		{
			GameObject g = Kit.Obj(name, parent, 0f, -0.05f, -0.02f);
			// Every scroll list gets the same 1 by 0.7 box as its touch area.
			Kit.Box(g, 1f, 0.7f, 0.1f);
			return Kit.Add<UIScrollList>(g);
		}

		static void BuildInstructionsPanel(GameObject panel, tk2dSprite dot)
		{
			PanelInstructions instructions = Kit.Add<PanelInstructions>(panel);
			instructions.dotSprite = dot;
			instructions.thisScrollList = ScrollList("INSTRUCTIONSSCROLLLIST", panel);
			List<UIListItem> items = new List<UIListItem>();
			for (int i = 0; i < 4; i++)
			{
				// Four items 0.3 apart; each gets its own font, but all of them use the same
				// INSTRUCTIONS_TEXT key.
				UIListItem item = ListItem("instructions_item0" + (i + 1), instructions.thisScrollList, 0.3f, -0.3f * i);
				LocalizedText("instructions_font0" + (i + 1), item.gameObject, "INSTRUCTIONS_TEXT");
				items.Add(item);
			}
			instructions.allListItemsArray = items.ToArray();

			instructions.blinkScript01 = BlinkingHint("instructions_blink01", panel, 0.5f, 1, 2);
			// The second hint blinks faster (0.3 against 0.5), with two of its four arrows lit at
			// once.
			instructions.blinkScript02 = BlinkingHint("instructions_blink02", panel, 0.3f, 2, 4);
		}

		static Blink BlinkingHint(string name, GameObject parent, float interval, int together, int count)
		{
			GameObject g = Kit.Obj(name, parent, 0f, 0.3f, -0.03f);
			Blink blink = Kit.Add<Blink>(g);
			blink.blinkInterval = interval;
			blink.howManyBlinkSimultaneously = together;
			blink.blinkObjectsArray = new GameObject[count];
			// The arrows step 0.05 to the right: arrow01 at 0, arrow04 at 0.15.
			for (int i = 0; i < count; i++) blink.blinkObjectsArray[i] = Kit.Sprite(name + "_arrow0" + (i + 1), g, 0.05f * i, 0f).gameObject;
			return blink;
		}

		static void BuildCreditsPanel(GameObject panel, tk2dSprite dot)
		{
			PanelCredits credits = Kit.Add<PanelCredits>(panel);
			credits.dotSprite = dot;
			UIScrollList list = ScrollList("CREDITSSCROLLLIST", panel);
			credits.thisScrollList = list;

			UIListItem title = ListItem("credits_title", list, 0.3f, 0f);
			credits.liteAppFont = Kit.Text("credits_appname_lite", title.gameObject, "Spider Prank Lite").gameObject;
			credits.premiumAppFont = Kit.Text("credits_appname_premium", title.gameObject, "Spider Prank").gameObject;
			UIListItem tryFont = ListItem("credits_trypremium_font", list, 0.2f, -0.3f);
			credits.tryPremiumFontGO = Kit.Text("credits_trypremium_text", tryFont.gameObject, "Try the full version").gameObject;
			UIListItem tryButton = CreditsButton("credits_trypremium", list, credits, "ClickVisitPremium", -0.5f);
			// The button made by CreditsButton is the item's only child, so children[0] is that
			// button's object.
			credits.tryPremiumButtonGO = tryButton.transform.children[0].gameObject;
			UIListItem review = CreditsButton("credits_review", list, credits, "ClickLeaveReview", -0.7f);
			UIListItem site = CreditsButton("credits_site", list, credits, "ClickVisitSite", -0.9f);
			UIListItem email = CreditsButton("credits_email", list, credits, "ClickEmail", -1.1f);
			UIListItem thanks = ListItem("credits_thanks", list, 0.4f, -1.3f);
			LocalizedText("credits_thanks_font", thanks.gameObject, "CREDITS_TEXT");

			// The lite list has all seven items; the premium list drops the try-premium text and
			// button, leaving five.
			credits.allListItemsArrayLite = new UIListItem[] { title, tryFont, tryButton, review, site, email, thanks };
			credits.allListItemsArrayPremium = new UIListItem[] { title, review, site, email, thanks };
		}

		/// <summary>A list item holding a button named name + "_button".</summary>
		static UIListItem CreditsButton(string name, UIScrollList list, PanelCredits credits, string method, float y)
		{
			UIListItem item = ListItem(name, list, 0.2f, y);
			// The button is a child of the item and calls method on the credits panel when tapped.
			Kit.Button(name + "_button", item.gameObject, credits, method).soundOnClick = longButtonClickSound;
			return item;
		}
	}
}
