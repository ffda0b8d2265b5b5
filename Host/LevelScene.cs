// The LEVEL scene: the coordinate camera at the origin looking along +z (LevelManager's screen points
// lie on the plane z = 10 in front of it) and the 3D Scene Cam 6 units behind it, the lights, the
// scene root that LevelManager moves in and out (the fly, the colliders, the first-run hint, the
// projectors), the walls at the screen's edges, the hero spiders of the five species (the tarantula
// in its fur and no-fur variants), the pool of five small spiders carrying all five species, the
// screen button, the start-timer button, the four corner buttons, GravityManager and LevelManager.
// Objects are made in the order their Starts must run: the heroes' HookUpHeroSpider fills
// SpiderSpecies.heroSpiderScript before LevelManager's Start switches to the saved species. The
// clips' lengths and end events drive the spiders and the fly.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		// LevelManager's activeV3 and inactiveV3: where the scene root sits in and out of a level
		static readonly Vector3 LevelActive = new Vector3(-0.5153833f, -0.03f, 5.79f);
		static readonly Vector3 LevelInactive = new Vector3(-0.5153833f, -50f, 5.79f);
		// the colliders' frame: FlyAlive and GravityManager place their walls in it around (0.438, 6.55)
		static readonly Vector3 ColliderFrame = new Vector3(-0.4384312f, -6.550655f, 9.4918977f);
		const float SpiderDepth = 10f;
		// a spider's 3D body and its button sit this much nearer the camera than its top object
		// (SpiderButton's zDepthDiffTopLevelSpiderThreeDSpider); the 3D Scene Cam stands as far behind
		// the coordinate camera, so the bodies it shows lie at the depth of LevelManager's points
		const float SpiderBodyDepth = 6f;

		static readonly string[][] SpiderMaterials =
		{
			new[] { "spider_default_diff" }, new[] { "blackwidow_diff" }, new[] { "tarantula_diff_fur" },
			new[] { "recl_map", "recl_eyes" }, new[] { "lycosa_tarantula_diff", "lycosa_eyes" },
		};

		static Dictionary<string, AudioClip> spiderClips;
		static List<GameObject> furSwapModels;

		static void BuildLevel()
		{
			furSwapModels = new List<GameObject>();
			spiderClips = new Dictionary<string, AudioClip>();
			foreach (string c in new[] { "hiss01", "hiss02", "suck", "walkfast", "walkslow", "idle", "jumpattack", "jumpattack02", "jumpattack03",
				"impact01", "impact02", "impact03", "death01", "death02", "death03", "death04", "death05", "death06", "real_jumpattack01",
				"real_jumpattack02", "real_jumpattack03", "real_jumpattackwalk", "real_walkfast", "real_walkmed", "real_walkslow" })
			{
				spiderClips[c] = Kit.Clip("spider_" + c, c.Contains("walk") || c == "idle" ? 2f : 0.8f);
			}

			Camera sceneCam = Kit.Add<Camera>(Kit.Obj("3D Scene Cam", null, 0f, 0f, -SpiderBodyDepth));
			Camera coordCam = Kit.Add<Camera>(Kit.Obj("coordinate Camera", null));
			Light key = Kit.Add<Light>(Kit.Obj("KeyLight", null, 2f, 3f, -2f));
			key.color = new Color(0.9f, 0.9f, 0.9f, 1f);
			Light fill = Kit.Add<Light>(Kit.Obj("FillLight", null, -2f, -3f, -2f));
			fill.color = new Color(0.717f, 0.717f, 0.717f, 1f);

			// the scene root is built where it stands in a level, then parked below the screen
			GameObject scene = Kit.Obj("LEVELSCENE", null, LevelActive.x, LevelActive.y, LevelActive.z);
			GameObject colliders = Kit.Obj("SCENECOLLIDERS", scene);
			colliders.transform.position = ColliderFrame;

			// the walls at the screen's edges on the spiders' plane, the safety walls further out
			float halfH = SpiderDepth * Mathf.Sqrt(1f / 3f), halfW = halfH * Screen.width / Screen.height;
			GameObject[] walls = new GameObject[6];
			string[] wallNames = { "Back", "Front", "Right", "Left", "Bottom", "Top" };
			Vector3[] wallAt = { new Vector3(0f, 0f, 2f), new Vector3(0f, 0f, -2f), new Vector3(halfW, 0f, 0f), new Vector3(-halfW, 0f, 0f), new Vector3(0f, -halfH, 0f), new Vector3(0f, halfH, 0f) };
			GameObject offScreen = Kit.Obj("OFFSCREENCOLLIDERS", colliders, 0.4384311f, 6.550655f, 0f);
			GameObject[] safety = new GameObject[6];
			for (int i = 0; i < 6; i++)
			{
				Vector3 size = WallSize(wallAt[i], 2f * halfW, 2f * halfH);
				walls[i] = Wall("wall" + wallNames[i], colliders, new Vector3(0f, 0f, SpiderDepth) + wallAt[i], size);
				safety[i] = Wall("wallSafety" + wallNames[i], offScreen, new Vector3(0f, 0f, SpiderDepth) + wallAt[i] * 2f, size * 2f);
			}
			GameObject offFront = Kit.Obj("offscreen_wall_front", colliders, 0.4384311f, 6.550655f, -2.75f);
			Kit.Box(offFront, 4f * halfW, 4f * halfH, 0.2f);
			GameObject offBack = Kit.Obj("offscreen_wall_back", colliders, 0.4384311f, 6.550655f, 2.75f);
			Kit.Box(offBack, 4f * halfW, 4f * halfH, 0.2f);

			// the first-run hint, shown with the tour until the first level starts
			GameObject firstRun = Kit.Obj("FIRSTRUN", scene, 0.5153833f, 0.03f, 4.2f);
			LocalizedText("firstrun_font", firstRun, "INSTRUCTIONS_TEXT");
			GameObject projector01 = Kit.Obj("Projector01", scene, 0.5f, 2f, 0f);
			GameObject projector02 = Kit.Obj("Projector02", scene, 0.5f, -2f, 0f);

			GameObject gravityGO = Kit.Obj("GravityManager", null);
			GravityManager gravity = Kit.Add<GravityManager>(gravityGO);
			gravity.sceneCollider = colliders;
			gravity.sceneColliderOffScreenNull = offScreen;
			gravity.sceneColliderOffScreenFrontWall = offFront;
			gravity.sceneColliderOffScreenBackWall = offBack;

			// the buttons: the whole screen, the start-timer button and the corners (placed by LevelManager)
			UIButton screenButton = Kit.Button("ScreenButton", null, null, "ClickScreen", 0f, 0f, 13f);
			((BoxCollider)screenButton.collider).size = new Vector3(4f * halfW, 4f * halfH, 0.1f);
			screenButton.collider.enabled = false;
			ScreenButton screen = Kit.Add<ScreenButton>(screenButton.gameObject);
			UIButton startTimer = Kit.Button("ButtonStartTimer", null, null, "ButtonStartTimerPress", 0f, 0f, 12.5f);
			((BoxCollider)startTimer.collider).size = new Vector3(4f * halfW, 4f * halfH, 0.1f);
			startTimer.collider.enabled = false;
			GameObject[] corners = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				UIButton corner = Kit.Button("CornerButton0" + (i + 1), null, null, null, 0f, 0f, 12f);
				((BoxCollider)corner.collider).size = new Vector3(1.5f, 1.5f, 0.1f);
				corner.collider.enabled = false;
				corner.renderer.enabled = false;
				Kit.Add<CornerButton>(corner.gameObject);
				corners[i] = corner.gameObject;
			}

			// the heroes, parked below the screen; then the pool of small spiders at Spider's own spot
			string[] heroNames = { "default", "blackwidow", "tarantula_fur", "tarantula_nofur", "brownrecluse", "wolfspider" };
			Spider[] heroes = new Spider[heroNames.Length];
			for (int i = 0; i < heroes.Length; i++)
			{
				int species = i < 3 ? i : i - 1;
				GameObject g = Kit.Obj("HeroSpider_" + heroNames[i], null, -4f + 1.6f * i, -30f, SpiderDepth);
				heroes[i] = SpiderRig(g, heroNames[i], scene);
				tk2dSprite[] shadows;
				heroes[i].spiderAnim = SpiderModel("spider_" + heroNames[i], heroes[i], i == 3 ? new[] { "tarantula_diff" } : SpiderMaterials[species], out shadows);
				heroes[i].shadowArray = shadows;
				Kit.Add<HookUpHeroSpider>(g).ourSpecies = species;
			}
			SmallerSpider[] pool = new SmallerSpider[5];
			for (int i = 0; i < pool.Length; i++)
			{
				GameObject g = Kit.Obj("SmallSpider0" + (i + 1), null, 5.2f, -21.1f, SpiderDepth);
				Spider spider = SpiderRig(g, "small0" + (i + 1), scene);
				SmallerSpider small = Kit.Add<SmallerSpider>(g);
				spider.smallSpiderScript = small;
				small.heroSpider = heroes[0].gameObject;
				small.heroSpiderScript = heroes[0];
				string n = g.name + "_";
				small.animDefaultSpider = SpiderModel(n + "default", spider, SpiderMaterials[0], out small.shadows_default);
				small.animBlackWidow = SpiderModel(n + "blackwidow", spider, SpiderMaterials[1], out small.shadows_blackwidow);
				small.animTarantulaFur = SpiderModel(n + "tarantula_fur", spider, SpiderMaterials[2], out small.shadows_tarantulaFur);
				small.animTarantulaNoFur = SpiderModel(n + "tarantula_nofur", spider, new[] { "tarantula_diff" }, out small.shadows_tarantulaNoFur);
				small.animBrownRecluse = SpiderModel(n + "brownrecluse", spider, SpiderMaterials[3], out small.shadows_brownrecluse);
				small.animWolfSpider = SpiderModel(n + "wolfspider", spider, SpiderMaterials[4], out small.shadows_wolfspider);
				small.spider_default = small.animDefaultSpider.gameObject;
				small.spider_blackwidow = small.animBlackWidow.gameObject;
				small.spider_tarantulaFur = small.animTarantulaFur.gameObject;
				small.spider_tarantulaNoFur = small.animTarantulaNoFur.gameObject;
				small.spider_brownrecluse = small.animBrownRecluse.gameObject;
				small.spider_wolfspider = small.animWolfSpider.gameObject;
				spider.spiderAnim = small.animDefaultSpider;
				spider.shadowArray = small.shadows_default;
				pool[i] = small;
			}

			FlyAlive fly = BuildFly(scene, colliders, coordCam, heroes[0]);
			screen.localFlyMood = fly.localFlyMood;
			gravity.localFlyMood = fly.localFlyMood;

			// LevelManager comes last, so its Start runs after the heroes have hooked up their species
			GameObject managerGO = Kit.Obj("LevelManager", null);
			LevelManager manager = Kit.Add<LevelManager>(managerGO);
			Kit.Add<Tk2DHelper>(managerGO);
			gravity.localLevelManager = manager;
			screenButton.scriptWithMethodToInvoke = manager;
			startTimer.scriptWithMethodToInvoke = manager;
			manager.flyAliveScript = fly;
			manager.flyMoodScript = fly.localFlyMood;
			manager.localScreenButton = screen;
			manager.buttonStartTimer = startTimer.gameObject;
			manager.projector01 = projector01;
			manager.projector02 = projector02;
			manager.furRecluseWolfGameObjects = furSwapModels.ToArray();
			manager.furRecluseMaterial = new Material("recl_map_fur");
			manager.furWolfMaterial = new Material("lycosa_tarantula_diff_fur");
			manager.immortalSmallSpiderArray = pool;
			manager.localGravityManager = gravity;
			manager.localSceneCollider = colliders;
			manager.sceneCamera = sceneCam;
			manager.coordinateCam = coordCam;
			manager.scene = scene;
			manager.cornerButton01 = corners[0];
			manager.cornerButton02 = corners[1];
			manager.cornerButton03 = corners[2];
			manager.cornerButton04 = corners[3];
			manager.wallBack = walls[0]; manager.wallFront = walls[1]; manager.wallRight = walls[2];
			manager.wallLeft = walls[3]; manager.wallBottom = walls[4]; manager.wallTop = walls[5];
			manager.wallSafetyBack = safety[0]; manager.wallSafetyFront = safety[1]; manager.wallSafetyRight = safety[2];
			manager.wallSafetyLeft = safety[3]; manager.wallSafetyBottom = safety[4]; manager.wallSafetyTop = safety[5];
			manager.keyLight = key;
			manager.fillLight = fill;
			manager.heroSpiderDefault = heroes[0];
			manager.heroSpiderBlackWidow = heroes[1];
			manager.heroSpiderTarantula = heroes[2];
			manager.heroSpiderTarantulaFur = heroes[2];
			manager.heroSpiderTarantulaNoFur = heroes[3];
			manager.heroSpiderBrownRecluse = heroes[4];
			manager.heroSpiderWolfSpider = heroes[5];
			manager.spiderIndexArray = new Spider[] { heroes[0], heroes[1], heroes[2], heroes[4], heroes[5] };

			scene.transform.position = LevelInactive;
		}

		static Vector3 WallSize(Vector3 at, float width, float height)
		{
			if (at.z != 0f) return new Vector3(width, height, 0.2f);
			return at.x != 0f ? new Vector3(0.2f, height, 4f) : new Vector3(width, 0.2f, 4f);
		}

		/// <summary>A box wall placed in world units for the level's active position.</summary>
		static GameObject Wall(string name, GameObject parent, Vector3 worldWhenActive, Vector3 size)
		{
			GameObject g = Kit.Obj(name, parent);
			g.transform.position = worldWhenActive;
			Kit.Box(g, size.x, size.y, size.z);
			return g;
		}

		/// <summary>A spider's top object: its trigger collider, body, sounds, walk pitch, trigger
		/// detection, the 3D body (turned as Spider and SpiderButton expect) and the touch button 6 units
		/// nearer the camera.</summary>
		static Spider SpiderRig(GameObject g, string name, GameObject scene)
		{
			Kit.Box(g, 1.6f, 1.6f, 1.6f, true);
			Rigidbody body = Kit.Add<Rigidbody>(g);
			body.isKinematic = true;
			body.useGravity = false;
			Spider spider = Kit.Add<Spider>(g);
			spider.spiderParent = g;
			spider.spiderCollider = (BoxCollider)g.collider;
			TriggerDetection trigger = Kit.Add<TriggerDetection>(g);
			trigger.localSpider = spider;
			spider.localTriggerDetection = trigger;
			spider.alterWalkPitch = Kit.Add<AlterWalkPitch>(g);
			spider.audioSource_walk = Kit.Sound(name + "_audio_walk", g, 2f);
			spider.audioSource_other = Kit.Sound(name + "_audio_other", g, 0.8f);
			spider.audioSource_impact = Kit.Sound(name + "_audio_impact", g, 0.3f);
			spider.alterWalkPitch.walkAudioSource = spider.audioSource_walk;
			spider.a_hiss01 = spiderClips["hiss01"]; spider.a_hiss02 = spiderClips["hiss02"]; spider.a_suck = spiderClips["suck"];
			spider.a_walkfast = spiderClips["walkfast"]; spider.a_walkslow = spiderClips["walkslow"]; spider.a_idle = spiderClips["idle"];
			spider.a_jumpattack = spiderClips["jumpattack"]; spider.a_jumpattack02 = spiderClips["jumpattack02"]; spider.a_jumpattack03 = spiderClips["jumpattack03"];
			spider.a_impact01 = spiderClips["impact01"]; spider.a_impact02 = spiderClips["impact02"]; spider.a_impact03 = spiderClips["impact03"];
			spider.a_death01 = spiderClips["death01"]; spider.a_death02 = spiderClips["death02"]; spider.a_death03 = spiderClips["death03"];
			spider.a_death04 = spiderClips["death04"]; spider.a_death05 = spiderClips["death05"]; spider.a_death06 = spiderClips["death06"];
			spider.a_real_jumpattack01 = spiderClips["real_jumpattack01"]; spider.a_real_jumpattack02 = spiderClips["real_jumpattack02"];
			spider.a_real_jumpattack03 = spiderClips["real_jumpattack03"]; spider.a_real_jumpattackwalk = spiderClips["real_jumpattackwalk"];
			spider.a_real_walkfast = spiderClips["real_walkfast"]; spider.a_real_walkmed = spiderClips["real_walkmed"]; spider.a_real_walkslow = spiderClips["real_walkslow"];

			spider.threeDSpider = Kit.Obj(name + "_3d", g, 0f, 0f, -SpiderBodyDepth);
			spider.threeDSpider.transform.localEulerAngles = new Vector3(0f, 0f, 270f);

			GameObject buttonGO = Kit.Obj("SpiderButton_" + name, g, 0f, 0f, -SpiderBodyDepth);
			spider.buttonCollider = Kit.Box(buttonGO, 2f, 2f, 0.2f);
			Kit.Add<UIButton>(buttonGO);
			SpiderButton button = Kit.Add<SpiderButton>(buttonGO);
			button.localSpiderScript = spider;
			button.sceneObject = scene;
			button.topLevelSpider = g;
			button.threeDSpider = spider.threeDSpider;
			button.a_walkfast = spider.a_walkfast;
			spider.localSpiderbutton = button;
			return spider;
		}

		/// <summary>One species' model under the spider's 3D body: its materials, its clips with the
		/// events the relays expect, and its three shadows.</summary>
		static Animation SpiderModel(string name, Spider spider, string[] materials, out tk2dSprite[] shadows)
		{
			GameObject model = Kit.Obj(name, spider.threeDSpider);
			Kit.Look(model, materials);
			if (materials[0] == "recl_map" || materials[0] == "lycosa_tarantula_diff") furSwapModels.Add(model);
			Animation anim = Kit.Anim(model);
			foreach (string loop in new[] { "still01", "walk", "flail", "topflail" }) Kit.Clip(anim, loop, 1f, WrapMode.Loop);
			// the attack outlasts TryToEscape02's hiss (1.65 s at the fastest speed), which walks on before it ends
			string[] brainClips = { "idle01", "idle02", "idle03", "defense", "checkahead", "attack" };
			float[] brainLengths = { 2.5f, 3f, 2f, 2f, 2.5f, 2.6f };
			for (int i = 0; i < brainClips.Length; i++) Kit.Clip(anim, brainClips[i], brainLengths[i], WrapMode.Once, Kit.Event("PlaySpiderBrainEvent", brainLengths[i]));
			Kit.Clip(anim, "jumpattack", 1.2f, WrapMode.Once, Kit.Event("FadeShadowsOut", 0.2f), Kit.Event("FadeShadowsIn", 1f), Kit.Event("EndJumpAttackEvent", 1.2f));
			Kit.Clip(anim, "jumpattackend", 0.8f, WrapMode.Once);
			Kit.Clip(anim, "fliptoflail", 0.4f, WrapMode.Once, Kit.Event("FadeShadowsOut", 0.1f));
			Kit.Clip(anim, "flipfromflail", 0.66f, WrapMode.Once, Kit.Event("FadeShadowsIn", 0.5f));
			Kit.Add<SpiderAnimationEvents>(model).localSpiderScript = spider;

			string[] parts = { "bigbody_tk2d", "body_tk2d", "legs_tk2d" };
			float[] alphas = { 0.62f, 0.76f, 0.76f };
			shadows = new tk2dSprite[parts.Length];
			for (int i = 0; i < parts.Length; i++)
			{
				shadows[i] = Kit.Sprite(parts[i], model, 0.25f * (i - 1), 0.2f, 0.4f);
				shadows[i].color = new Color(0f, 0f, 0f, alphas[i]);
				Kit.Add<SpiderShadow>(shadows[i].gameObject);
				Kit.Add<SetRenderQueue>(shadows[i].gameObject);
			}
			return anim;
		}

		/// <summary>The fly under the scene root: FlyAlive and FlyMood on its object (a trigger box and a
		/// kinematic body), the 3D fly whose model holds the clips and FlyAnimEvents, the shadow, the
		/// drift poles and null, its sound, and its six walls in the colliders' frame.</summary>
		static FlyAlive BuildFly(GameObject scene, GameObject colliders, Camera cam, Spider hero)
		{
			GameObject g = Kit.Obj("Fly", scene, 0.5f, 0f, 3.577674f);
			Kit.Box(g, 0.6f, 0.6f, 0.6f, true);
			Rigidbody body = Kit.Add<Rigidbody>(g);
			body.isKinematic = true;
			body.useGravity = false;
			FlyAlive fly = Kit.Add<FlyAlive>(g);
			fly.localFlyMood = Kit.Add<FlyMood>(g);
			fly.flyParentGO = g;
			fly.levelObj = scene;
			fly.flyCamera = cam;
			fly.heroSpiderScript = hero;
			fly.fly3DGO = Kit.Obj("fly_3d", g);
			fly.fly3DGO.transform.localEulerAngles = new Vector3(0f, 0f, 180f);
			fly.fly3DChildGO = Kit.Obj("fly_3d_model", fly.fly3DGO);
			fly.fly3DChildGO.transform.localEulerAngles = new Vector3(90f, 180f, 0f);
			Kit.Look(fly.fly3DChildGO, "fly_diff");
			fly.flyAnim = Kit.Anim(fly.fly3DChildGO);
			foreach (string loop in new[] { "still01", "still02", "still03", "still04", "fly", "walk01", "walk02", "walk03", "walk04", "struggle" })
			{
				Kit.Clip(fly.flyAnim, loop, 1f, WrapMode.Loop);
			}
			for (int i = 1; i <= 5; i++) Kit.Clip(fly.flyAnim, "idle0" + i, 1f + 0.25f * i, WrapMode.Once, Kit.Event("PlayFlyBrainEvent", 1f + 0.25f * i));
			Kit.Add<FlyAnimEvents>(fly.fly3DChildGO).localFlyAliveScript = fly;
			fly.flyShadowBody = Kit.Sprite("fly_shadow", g, 0.1f, -0.1f, 0.2f).gameObject;
			// the fly shows only once a level starts it
			fly.fly3DGO.SetActiveRecursively(false);
			fly.flyShadowBody.SetActiveRecursively(false);
			fly.flyDriftNull = Kit.Obj("fly_driftnull", g);
			fly.driftLocationL = Kit.Obj("fly_drift_left", g, -1f, 0f, 0f);
			fly.driftLocationR = Kit.Obj("fly_drift_right", g, 1f, 0f, 0f);
			fly.flyButtonGO = Kit.Obj("fly_button", g);
			fly.flyScreenMidpoint = Kit.Obj("fly_screen_midpoint", scene);
			fly.flyAudioSource = Kit.Sound("fly_audio", g, 2f);
			fly.a_flyingloop = Kit.Clip("fly_flyingloop", 2f); fly.a_swoop01 = Kit.Clip("fly_swoop01", 1f); fly.a_swoop02 = Kit.Clip("fly_swoop02", 1.2f);
			fly.a_land01 = Kit.Clip("fly_land01", 0.5f); fly.a_takeoff01 = Kit.Clip("fly_takeoff01", 0.5f);
			fly.a_trapped01 = Kit.Clip("fly_trapped01", 1.5f); fly.a_trapped02 = Kit.Clip("fly_trapped02", 1.5f);
			fly.a_chatter01 = Kit.Clip("fly_chatter01", 0.4f); fly.a_chatter02 = Kit.Clip("fly_chatter02", 0.5f); fly.a_chatter03 = Kit.Clip("fly_chatter03", 0.6f);
			fly.a_chatter04 = Kit.Clip("fly_chatter04", 0.7f); fly.a_chatter05 = Kit.Clip("fly_chatter05", 0.8f); fly.a_chatter06 = Kit.Clip("fly_chatter06", 0.9f);

			// the fly's walls (tag "wall"), moved by FlyAlive to the device's screen edges
			GameObject[] flyWalls = new GameObject[6];
			string[] names = { "Top", "Bottom", "Right", "Left", "Front", "Back" };
			Vector3[] sizes = { new Vector3(12f, 0.3f, 6f), new Vector3(12f, 0.3f, 6f), new Vector3(0.3f, 14f, 6f), new Vector3(0.3f, 14f, 6f), new Vector3(12f, 14f, 0.3f), new Vector3(12f, 14f, 0.3f) };
			for (int i = 0; i < 6; i++)
			{
				flyWalls[i] = Kit.Obj("flyCollider" + names[i], colliders);
				flyWalls[i].tag = "wall";
				Kit.Box(flyWalls[i], sizes[i].x, sizes[i].y, sizes[i].z);
			}
			fly.flyColliderTop = flyWalls[0]; fly.flyColliderBottom = flyWalls[1]; fly.flyColliderRight = flyWalls[2];
			fly.flyColliderLeft = flyWalls[3]; fly.flyColliderFront = flyWalls[4]; fly.flyColliderBack = flyWalls[5];
			return fly;
		}
	}
}
