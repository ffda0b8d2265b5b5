// The select panel of HOME: the scroll list with one button a species, an info button a species,
// the restore button (shown in the lite build), SPIDERSWITCHER with the five species, the species'
// info in the language sheet's info section, and IAPManager with its four paid species.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	static partial class Scenes
	{
		internal static readonly string[] SpeciesNames = { "default", "blackwidow", "tarantula", "brownrecluse", "wolfspider" };

		static void BuildSelectPanel(GameObject panel, tk2dSprite dot)
		{
			PanelSelect select = Kit.Add<PanelSelect>(panel);
			select.dotSprite = dot;
			UIScrollList list = ScrollList("SCROLLLISTSELECT", panel);
			select.thisScrollList = list;

			GameObject switcherGO = Kit.Obj("SPIDERSWITCHER", panel);
			SpiderSwitcher switcher = Kit.Add<SpiderSwitcher>(switcherGO);
			switcher.spiderSpeciesScriptArray = new SpiderSpecies[SpeciesNames.Length];

			List<UIListItem> items = new List<UIListItem>();
			for (int i = 0; i < SpeciesNames.Length; i++)
			{
				UIListItem item = ListItem("select_item_" + SpeciesNames[i], list, 0.25f, -0.25f * i);
				items.Add(item);

				SpiderSpecies species = Kit.Add<SpiderSpecies>(Kit.Obj("SPECIES_" + SpeciesNames[i].ToUpper(), switcherGO));
				species.thisSpeciesIndex = i;
				species.thisSpeciesEnum = (SpiderSwitcher.SpeciesEnum)i;
				switcher.spiderSpeciesScriptArray[i] = species;

				UIButton choose = Kit.Button("SpeciesButton_" + SpeciesNames[i], item.gameObject, null, null);
				species.buttonSprite = Kit.Add<tk2dSprite>(choose.gameObject);
				species.lockIcon = Kit.Sprite("lock_" + SpeciesNames[i], choose.gameObject, 0.3f, 0f, -0.01f).gameObject;
				MyScrollListButton chooseScript = Kit.Add<MyScrollListButton>(choose.gameObject);
				chooseScript.theScrollList = list;
				chooseScript.thisSpiderSpeciesScript = species;
				chooseScript.spiderSwitcher = switcher;

				// the info button also slides the info sheet in
				UIButton info = Kit.Button("InfoButton_" + SpeciesNames[i], item.gameObject, languageManager, "BringInSpeciesInfo", 0.4f, 0f);
				MyScrollListButton infoScript = Kit.Add<MyScrollListButton>(info.gameObject);
				infoScript.theScrollList = list;
				infoScript.thisSpiderSpeciesScript = species;
				infoScript.spiderSwitcher = switcher;
				infoScript.thisIsInfoButton = true;

				species.speciesInfo = Kit.Obj("info_" + SpeciesNames[i], infoSection);
				Kit.Text("info_font_" + SpeciesNames[i], species.speciesInfo, SpeciesNames[i]);
			}

			UIListItem restoreItem = ListItem("select_item_restore", list, 0.25f, -0.25f * SpeciesNames.Length);
			items.Add(restoreItem);
			UIButton restore = Kit.Button("RestoreButton", restoreItem.gameObject, null, null);
			MyScrollListButton restoreScript = Kit.Add<MyScrollListButton>(restore.gameObject);
			restoreScript.theScrollList = list;
			restoreScript.spiderSwitcher = switcher;
			restoreScript.thisIsRestoreButton = true;
			select.restoreButton = restoreItem.gameObject;
			select.allListItemsArray = items.ToArray();

			// the select list's spider models: the brown recluse and the wolf spider get fur on
			// quality level 1
			home.furRecluseMaterial = new Material("recl_map_fur");
			home.furWolfMaterial = new Material("lycosa_tarantula_diff_fur");
			GameObject recluseModel = Kit.Obj("select_model_brownrecluse", items[3].gameObject);
			Kit.Look(recluseModel, "recl_map", "recl_eyes");
			GameObject wolfModel = Kit.Obj("select_model_wolfspider", items[4].gameObject);
			Kit.Look(wolfModel, "lycosa_tarantula_diff", "lycosa_eyes");
			home.furRecluseWolfObjsGame = new GameObject[] { recluseModel, wolfModel };

			IAPManager iap = Kit.Add<IAPManager>(Kit.Obj("IAPManager", null));
			iap.blackWidowSpecies = switcher.spiderSpeciesScriptArray[1];
			iap.tarantulaSpecies = switcher.spiderSpeciesScriptArray[2];
			iap.brownrecluseSpecies = switcher.spiderSpeciesScriptArray[3];
			iap.wolfSpiderSpecies = switcher.spiderSpeciesScriptArray[4];
		}
	}
}
