// The settings panel of HOME (PANEL_SETTINGS). On the panel: the spider-count slider
// (SLIDER_numspiders, which LevelManager finds by name), the timer slider, the start-after-tap and
// menu-sound toggles, the flag icon (brings in the languages), the first-run hint and the button to
// the expert settings. In the language sheet's expert section: the fly, spider-sound, species and
// HD toggles, the spider and fly size sliders, the two warnings with their long buttons, and the
// back button. A toggle is a button without methodToInvoke: PanelSettings adds its input delegate,
// which flips on a tap or a drag; a slider invokes its script's IncrementSlider on each change.
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		static readonly string[] SizeNames = { "Tiny", "Smaller", "Small", "Normal", "Big", "Bigger", "Giant" };

		static void BuildSettingsPanel(GameObject panel, tk2dSprite dot)
		{
			PanelSettings settings = Kit.Add<PanelSettings>(panel);
			settings.dotSprite = dot;

			UIButton flag = Kit.Button("SettingsFlagIcon", panel, languageManager, "BringInLangMaster", 0.35f, 0.32f, -0.02f);
			flag.soundOnClick = flagClickSound;
			settings.flagIcon_anim = Kit.Add<tk2dAnimatedSprite>(flag.gameObject);
			Kit.Button("ExpertSettingsButton", panel, languageManager, "BringInExpertSettings", 0f, -0.36f, -0.02f).soundOnClick = longButtonClickSound;
			settings.longButtonBackFromExpert = Kit.Button("ExpertBackButton", expertSection, languageManager, "ClickBackFromExpertSettings", 0f, -0.5f, -0.02f).gameObject;
			settings.longButtonBackFromExpert.GetComponent<UIButton>().soundOnClick = longButtonClickSound;

			// the first-run hint, shown on the first launch until it is tapped
			settings.firstRunSettings = Kit.Obj("firstrun_settings", panel, 0f, 0.05f, -0.1f);
			Kit.Sprite("firstrun_settings_box", settings.firstRunSettings);
			Kit.Text("firstrun_settings_font", settings.firstRunSettings, "Slide the toggles and sliders to set up your prank.");
			Kit.Button("FirstRunSettingsButton", settings.firstRunSettings, settings, "EndFirstRunSettings").soundOnClick = longButtonClickSound;

			// the sliders: the value's font (count, m:ss) or one font a size step
			SliderNumSpiders numSpiders = Slider<SliderNumSpiders>("SLIDER_numspiders", "Number of spiders", panel, 0.2f);
			numSpiders.localUISlider = numSpiders.GetComponent<UISlider>();
			numSpiders.sliderAudio = MenuSound("slidersound_numspiders", numSpiders.gameObject);
			numSpiders.dynamicFont = ValueFont("numspiders_value_font", numSpiders.gameObject, "1");
			SliderTimer timer = Slider<SliderTimer>("SLIDER_timer", "Timer", panel, 0.05f);
			timer.localUISlider = timer.GetComponent<UISlider>();
			timer.sliderAudio = MenuSound("slidersound_timer", timer.gameObject);
			timer.dynamicFont = ValueFont("timer_value_font", timer.gameObject, "0:10");
			SliderSpiderSize spiderSize = Slider<SliderSpiderSize>("SLIDER_spidersize", "Spider size", expertSection, 0.3f);
			spiderSize.localUISlider = spiderSize.GetComponent<UISlider>();
			spiderSize.sliderAudio = MenuSound("slidersound_spidersize", spiderSize.gameObject);
			spiderSize.sizeFontsByIndex = SizeFonts("spidersize", spiderSize.gameObject);
			SliderFlySize flySize = Slider<SliderFlySize>("SLIDER_flysize", "Fly size", expertSection, 0.18f);
			flySize.localUISlider = flySize.GetComponent<UISlider>();
			flySize.sliderAudio = MenuSound("slidersound_flysize", flySize.gameObject);
			flySize.sizeFontsByIndex = SizeFonts("flysize", flySize.gameObject);

			// the toggles: the sprite's clip toggle01 is the left stop, toggle02 the right one
			settings.toggleWaitTimer_UIBUtton = Toggle("WaitTimer", panel, -0.1f, out settings.waitTimer_anim, out settings.toggleWaitAudioSource);
			settings.StartTimerImmediately_txt = ToggleFont("waittimer_immediately_font", settings.waitTimer_anim, "Start timer immediately");
			settings.StartTimerAfterTap_txt = ToggleFont("waittimer_aftertap_font", settings.waitTimer_anim, "Start timer after a tap");
			settings.toggleMenuSounds_UIButton = Toggle("MenuSounds", panel, -0.22f, out settings.menuSoundsToggle_anim, out settings.toggleMenuAudioSource);
			settings.menuSoundOn_txt = ToggleFont("menusounds_on_font", settings.menuSoundsToggle_anim, "Menu sounds on");
			settings.stealthMode_txt = ToggleFont("menusounds_stealth_font", settings.menuSoundsToggle_anim, "Stealth mode");
			settings.toggleFlyOn_UIButton = Toggle("Fly", expertSection, 0.06f, out settings.flyOnToggle_anim, out settings.toggleFlyAudioSource);
			settings.flyToggleOn_txt = ToggleFont("fly_on_font", settings.flyOnToggle_anim, "Fly on");
			settings.flyDisabled_txt = ToggleFont("fly_disabled_font", settings.flyOnToggle_anim, "Fly disabled");
			settings.toggleSpiderSounds_UIButton = Toggle("SpiderSounds", expertSection, -0.04f, out settings.spiderSoundsToggle_anim, out settings.toggleSpiderSoundsAudioSource);
			settings.spiderSoundScare_txt = ToggleFont("spidersounds_scary_font", settings.spiderSoundsToggle_anim, "Scary spider sounds");
			settings.spiderSoundReal_txt = ToggleFont("spidersounds_real_font", settings.spiderSoundsToggle_anim, "Realistic spider sounds");
			settings.toggleMultiSpeciesUIButton = Toggle("MultiSpecies", expertSection, -0.14f, out settings.multiSpeciesToggle_anim, out settings.toggleMultiSpeciesAudioSource);
			settings.useMultiSpecies_txt = ToggleFont("multispecies_many_font", settings.multiSpeciesToggle_anim, "Several species");
			settings.useOneSpecies_txt = ToggleFont("multispecies_one_font", settings.multiSpeciesToggle_anim, "One species");
			// the HD choice, hidden on devices above quality level 1
			settings.hdQualToggleParent = Kit.Obj("HDQUALITY", expertSection, 0f, -0.26f, 0f);
			settings.toggleBgQualityUIButton = Toggle("BgQuality", settings.hdQualToggleParent, 0f, out settings.bgQualityToggle_anim, out settings.toggleBgQualAudioSource);
			settings.bgDefaultQuality_txt = ToggleFont("bgquality_default_font", settings.bgQualityToggle_anim, "Default backgrounds");
			settings.bgHDQuality_txt = ToggleFont("bgquality_hd_font", settings.bgQualityToggle_anim, "HD backgrounds");
			settings.qualityAppliesNotice = Kit.Text("bgquality_applies_font", settings.hdQualToggleParent, "Applies to the next background you set.");
			settings.qualityAppliesNotice.transform.localPosition = new Vector3(0f, -0.06f, -0.01f);

			// the warnings over the expert settings, each dismissed by its long button
			GameObject warning = Kit.Obj("WARNING01", expertSection, 0f, 0f, -0.2f);
			settings.warningBox01 = Kit.Sprite("warning_box01", warning).gameObject;
			settings.warning01 = Kit.Text("warning_font01", warning, "HD backgrounds take more memory and may load slowly.");
			settings.warning0K01 = Kit.Text("warning_ok_font01", warning, "OK");
			settings.longButtonWarning01 = Kit.Button("LongButtonWarning01", warning, settings, "DeactivateWarning01", 0f, -0.1f, -0.01f).gameObject;
			settings.longButtonWarning01.GetComponent<UIButton>().soundOnClick = longButtonClickSound;
			warning = Kit.Obj("WARNING02", expertSection, 0f, 0f, -0.21f);
			settings.warningBox02 = Kit.Sprite("warning_box02", warning).gameObject;
			settings.warning02 = Kit.Text("warning_font02", warning, "Giant spiders are very scary. Use them with care.");
			settings.warning0K02 = Kit.Text("warning_ok_font02", warning, "OK");
			settings.longButtonWarning02 = Kit.Button("LongButtonWarning02", warning, settings, "DeactivateWarning02", 0f, -0.1f, -0.01f).gameObject;
			settings.longButtonWarning02.GetComponent<UIButton>().soundOnClick = longButtonClickSound;
		}

		/// <summary>A slider object holding its script and its UISlider (a change invokes the script's
		/// IncrementSlider), a caption, and the knob on a child: local x -0.3 at 0 up to 0.3 at 1.</summary>
		static T Slider<T>(string name, string caption, GameObject parent, float y) where T : MonoBehaviour, new()
		{
			GameObject g = Kit.Obj(name, parent, 0f, y, -0.01f);
			Kit.Look(g, name + "_bar");
			Kit.Box(g, 0.7f, 0.08f, 0.1f);
			T script = Kit.Add<T>(g);
			UISlider slider = Kit.Add<UISlider>(g);
			slider.scriptWithMethodToInvoke = script;
			slider.methodToInvoke = "IncrementSlider";
			GameObject knob = Kit.Obj(name + "_knob", g, -0.3f, 0f, -0.01f);
			Kit.Look(knob, name + "_knob");
			Kit.Box(knob, 0.08f, 0.08f, 0.1f);
			slider.SetKnob(Kit.Add<UIScrollKnob>(knob), -0.3f, 0.3f);
			Kit.Text(name + "_caption", g, caption).transform.localPosition = new Vector3(-0.3f, 0.05f, 0f);
			return script;
		}

		static SysFontText ValueFont(string name, GameObject slider, string text)
		{
			SysFontText font = Kit.Text(name, slider, text);
			font.transform.localPosition = new Vector3(0.3f, 0.05f, 0f);
			return font;
		}

		/// <summary>One font a size step, in slider order; the script lights the chosen one.</summary>
		static SysFontText[] SizeFonts(string prefix, GameObject slider)
		{
			SysFontText[] fonts = new SysFontText[SizeNames.Length];
			for (int i = 0; i < fonts.Length; i++) fonts[i] = ValueFont(prefix + "_font0" + i, slider, SizeNames[i]);
			return fonts;
		}

		/// <summary>A toggle named "Toggle_" + name under its own group: the button with its animated
		/// sprite, and its click sound (a menu sound).</summary>
		static UIButton Toggle(string name, GameObject parent, float y, out tk2dAnimatedSprite anim, out AudioSource sound)
		{
			GameObject group = Kit.Obj(name.ToUpper(), parent, 0f, y, -0.01f);
			UIButton button = Kit.Button("Toggle_" + name, group, null, null, 0.28f, 0f);
			anim = Kit.Add<tk2dAnimatedSprite>(button.gameObject);
			sound = MenuSound("togglesound_" + name, group);
			return button;
		}

		/// <summary>One of a toggle's two labels: both sit left of the toggle and the shown one is opaque.</summary>
		static SysFontText ToggleFont(string name, tk2dAnimatedSprite toggle, string text)
		{
			SysFontText font = Kit.Text(name, toggle.transform.parent.gameObject, text);
			font.transform.localPosition = new Vector3(-0.1f, 0f, 0f);
			return font;
		}
	}
}
