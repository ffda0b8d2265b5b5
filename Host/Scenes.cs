// The scene builders, registered with the engine under the names the game loads: the startup scene
// (built at launch), "HOME" (also "HOMELOWREZ") and "LEVEL". Each builds objects as a scene file
// would hold them: named as the code finds them, public fields wired, art a blank placeholder.
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		internal const string Startup = "STARTUP";

		internal static void Register()
		{
			Engine.RegisterScene(Startup, BuildStartup);
			Engine.RegisterScene("HOME", BuildHome);
			Engine.RegisterScene("HOMELOWREZ", BuildHome);
			Engine.RegisterScene("LEVEL", BuildLevel);
		}

		/// <summary>The loader, the managers it needs, and the logo with its god rays and dust.</summary>
		static void BuildStartup()
		{
			GameObject loaderGO = Kit.Obj("LoaderScript01", null);
			LoaderScript01 loader = Kit.Add<LoaderScript01>(loaderGO);
			Kit.Add<Tk2DHelper>(loaderGO);

			Saver saver = Kit.Add<Saver>(Kit.Obj("Saver", null));
			saver.loaderScript = loader;
			loader.localSaver = saver;
			Kit.Add<DeviceManager>(Kit.Obj("DeviceManager", null));
			Kit.Add<EventManager>(Kit.Obj("EventManager", null));

			loader.bgAudioSource = Kit.Sound("loader_bgaudio", loaderGO, 30f);
			loader.blackBG = Kit.Sprite("blackBG", loaderGO, 0f, 0f, 1f);
			loader.blackBG.color = new Color(0f, 0f, 0f, 1f);
			loader.loadbarBottomSprite = Kit.Sprite("loadbar_bottom", loaderGO, 0f, -0.4f, -0.1f);
			loader.loadbarTopSprite = Kit.Sprite("loadbar_top", loaderGO, 0f, -0.4f, -0.11f);
			loader.loadbarBottomSprite.color = new Color(1f, 1f, 1f, 0f);
			loader.loadbarTopSprite.color = new Color(1f, 1f, 1f, 0f);
			loader.loadbarTopSprite.renderer.enabled = false;
			loader.loadbarBottomSprite.renderer.enabled = false;

			// the logo that ends at the top of the home screen (PanelHome takes it under its panel)
			GameObject logo = Kit.Obj("logo_withgodrays", null, 0f, 0f, -0.08f);
			loader.logoGameObject = logo;
			loader.logoSprite = Kit.Sprite("logo_spider", logo);
			loader.logoSprite.color = new Color(1f, 1f, 1f, 0f);
			loader.mainLogoAnim01 = Kit.AnimSprite("logo_title01", logo, 0f, 0.1f, -0.01f);
			loader.mainLogoAnim02 = Kit.AnimSprite("logo_title02", logo, 0f, -0.1f, -0.01f);

			// god rays and dust along the logo, swept over by the trigger; each language has its own
			// set of positions for the rays
			const int rays = 5;
			loader.godRays = new GameObject[rays];
			loader.fuzzDotsArray = new GodRay[rays];
			for (int i = 0; i < rays; i++)
			{
				float x = -1.6f + 0.8f * i;
				tk2dSprite raySprite = Kit.Sprite("godray0" + (i + 1), logo, x, 0f, 0.05f);
				raySprite.scale = new Vector3(0.6f, 1.5f, 1f);
				Kit.Box(raySprite.gameObject, 0.2f, 3f, 1f);
				GodRay ray = Kit.Add<GodRay>(raySprite.gameObject);
				ray.thisSprite = raySprite;
				loader.godRays[i] = raySprite.gameObject;

				tk2dSprite dotSprite = Kit.Sprite("fuzzdot0" + (i + 1), logo, x + 0.3f, 0.2f, 0.04f);
				dotSprite.scale = new Vector3(0.3f, 0.3f, 1f);
				Kit.Box(dotSprite.gameObject, 0.2f, 0.2f, 1f);
				GodRay dot = Kit.Add<GodRay>(dotSprite.gameObject);
				dot.thisSprite = dotSprite;
				dot.thisIsFuzzDot = true;
				loader.fuzzDotsArray[i] = dot;
			}
			loader.fuzzDot01 = loader.fuzzDotsArray[0];
			loader.fuzzDot02 = loader.fuzzDotsArray[1];
			loader.fuzzDot03 = loader.fuzzDotsArray[2];
			loader.fuzzDot04 = loader.fuzzDotsArray[3];
			loader.fuzzDot05 = loader.fuzzDotsArray[4];

			GameObject[][] nulls = new GameObject[11][];
			for (int set = 0; set < nulls.Length; set++)
			{
				GameObject holder = Kit.Obj("godraysnull" + (set + 1).ToString("00"), logo);
				nulls[set] = new GameObject[rays];
				for (int i = 0; i < rays; i++)
				{
					nulls[set][i] = Kit.Obj("godraynull" + (i + 1), holder, -1.6f + 0.8f * i + 0.02f * set, 0f, 0.05f);
				}
			}
			loader.godRaysNull01 = nulls[0]; loader.godRaysNull02 = nulls[1]; loader.godRaysNull03 = nulls[2];
			loader.godRaysNull04 = nulls[3]; loader.godRaysNull05 = nulls[4]; loader.godRaysNull06 = nulls[5];
			loader.godRaysNull07 = nulls[6]; loader.godRaysNull08 = nulls[7]; loader.godRaysNull09 = nulls[8];
			loader.godRaysNull10 = nulls[9]; loader.godRaysNull11 = nulls[10];

			GameObject triggerGO = Kit.Obj("godraytrigger", logo, -2.4f, 0f, 0.05f);
			triggerGO.tag = "godraytrigger";
			Kit.Box(triggerGO, 0.5f, 3f, 1f, true);
			GodRayTrigger trigger = Kit.Add<GodRayTrigger>(triggerGO);
			trigger.logoAudioSource = Kit.SoundOn(triggerGO, "logo_sweep", 2f);
		}
	}
}
