/*
 * Checks the game data loading against the shipped bundles and small inline CSV text. One test
 * reads a story mission's XML, then follows its enemies to their characters and abilities. Several
 * tests feed CSVReader short strings to pin down quoting, typed cells, defaults for missing or
 * unreadable cells, and grouping by key. The last test builds a manifest listing the four game
 * data bundles, points AssetBundleManager at the test bundle folder, and runs the two loading
 * stages. It then checks that every table is filled and that the story, node, drop and hero data
 * refer to one another.
 */
using System;
using Assets.Scripts.Core_Library.Extensions;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using AssetBundles;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class GameDataTests
	{
		[Fact]
		public void ShippedStoryMissionDeserializesWithItsHeroesAndAbilities()
		{
			// Caches the xmldata bundle from the test bundle folder, so LoadXML can read from it
			// without the full load.
			GameDataManager.CacheXMLBundle(AssetBundle.LoadFromFile(TestPlayer.BundleFolder("gamedata_xmldata")));

			MissionXML mission = GameDataManager.LoadXML<MissionXML>("story1_mission2");
			Assert.Equal(2, mission.Stages.Length);
			Assert.Equal("arena_forest", mission.Stages[1].Arena);
			string[] lastStage = mission.Stages[1].Enemies.Select(e => e.Character + "_" + Character.stringFromElement(e.Factor)).ToArray();
			Assert.Equal(new[] { "goblin_water", "goblin_nature", "goblin_fire" }, lastStage);

			CharacterXML goblin = GameDataManager.LoadXML<CharacterXML>(lastStage[0]);
			// Single also requires the goblin to have exactly one ability.
			Assert.Equal("goblin_stab", goblin.Abilities.Single().ExternalRef);
			AbilityXML stab = GameDataManager.LoadXML<AbilityXML>(goblin.Abilities[0].ExternalRef);
			Assert.Equal("goblin_stab", stab.Name);
			Assert.IsType<AbilityBaseDamager_Standard>(stab.BaseDamager.Single());

			CharacterXML cleric = GameDataManager.LoadXML<CharacterXML>("cleric_water");
			Assert.Equal(new[] { "cleric_strike", "cleric_mend" }, cleric.Abilities.Select(a => a.ExternalRef).ToArray());
			AbilityXML mend = GameDataManager.LoadXML<AbilityXML>("cleric_mend");
			Assert.IsType<AbilitySecondaryEffect_Heal>(mend.SecondaryEffects.Single());
			Assert.Equal(3, mend.Cooldown);
		}

		[Fact]
		public void QuotedCellsKeepCommasQuotesAndLineBreaks()
		{
			// The header is key,text. The k1 cell is quoted, so its comma stays and each doubled
			// quote becomes one quote. The blank CRLF line adds no row, so the keys are only k1
			// and k2. The k2 cell keeps its bare \n inside quotes, and both \r\n and \n end rows.
			CSVRowByKey table = CSVReader.LoadCSVDataAsDict("key,text\r\nk1,\"a, \"\"b\"\"\"\r\n\r\nk2,\"two\nlines\"\n");

			Assert.Equal(new[] { "k1", "k2" }, table.Keys.ToArray());
			Assert.Equal("a, \"b\"", table["k1"]["text"]);
			Assert.Equal("two\nlines", table["k2"]["text"]);
		}

		[Fact]
		public void UnquotedNumbersAreTypedAndQuotedOnesStayText()
		{
			// Unquoted 12 reads as an int and 12345678901, beyond the int range, as a long; 2.5
			// reads as a float. A quoted "12" and the word true stay strings.
			CSVRowByKey table = CSVReader.LoadCSVDataAsDict("key,whole,big,decimal,quoted,word\nk,12,12345678901,2.5,\"12\",true\n");
			CSVDataRow row = table["k"];

			Assert.Equal(12, (int)row["whole"]);
			Assert.Equal(12345678901L, (long)row["big"]);
			Assert.Equal(2.5f, (float)row["decimal"]);
			Assert.Equal("12", row["quoted"]);
			Assert.Equal("true", row["word"]);
			// The typed getters convert across types: the text "12" gives the int 12, the float
			// 2.5 gives the string "2.5", and "true" gives true.
			Assert.Equal(12, row.GetIntWithDefault("quoted", 0));
			Assert.Equal("2.5", row.GetStringWithDefault("decimal"));
			Assert.True(row.GetBoolWithDefault("word", false));
		}

		[Fact]
		public void MissingEmptyOrUnreadableCellsGiveTheDefault()
		{
			// The row has three cells for four headers: "empty" is an empty string, "text" is abc,
			// and "last" is not in the row at all.
			CSVRowByKey table = CSVReader.LoadCSVDataAsDict("key,empty,text,last\nk,,abc\n");
			CSVDataRow row = table["k"];

			Assert.False(row.ContainsKey("last"));
			Assert.Equal("", row["empty"]);
			// An empty cell counts as missing for the getters, so the int default 7 and the string
			// default null come back.
			Assert.Equal(7, row.GetIntWithDefault("empty", 7));
			Assert.Null(row.GetStringWithDefault("empty", null));
			// The unreadable int "abc" and the missing "last" give their defaults, and an absent
			// key without a default gives string.Empty.
			Assert.Equal(3, row.GetIntWithDefault("text", 3));
			Assert.Equal(1.5f, row.GetFloatWithDefault("last", 1.5f));
			Assert.Equal(string.Empty, row.GetStringWithDefault("absent"));
			int value;
			Assert.False(row.TryGetIntValue("text", out value));
		}

		[Fact]
		public void GroupedTablesKeepEachKeysRowsInFileOrder()
		{
			Dictionary<string, TextAsset> assets = new Dictionary<string, TextAsset>
			{
				{ "rewards", new TextAsset("tier,place,reward\na,1,100\nb,1,50\na,2,60\n") }
			};
			// Groups the rows by the tier column. The key "a" gets its rows with rewards 100 and
			// 60 in file order, and the keys come in order of first appearance.
			CSVRowsByKey tiers = CSVReader.LoadCSVFileAsDictList(assets, "rewards", "tier");

			Assert.Equal(new[] { "a", "b" }, tiers.Keys.ToArray());
			Assert.Equal(new[] { 100, 60 }, tiers["a"].Select(r => (int)r["reward"]).ToArray());
		}

		[Fact]
		public void ShippedGameDataLoadsEveryTableAndKey()
		{
			// The manifest the bundle manager would have downloaded: the four game data bundles. Other
			// tests of this collection may have loaded the data already; the checks below hold either way.
			string manifestFolder = Path.Combine(Path.GetTempPath(), "gamedata-manifest-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(manifestFolder);
			File.WriteAllText(Path.Combine(manifestFolder, "AssetBundleManifest"), "gamedata\ngamedata_xmldata\ngamedata_localization\ngamedata_localization_default\n");
			// Writes the bundle list into a new temporary folder, then loads that folder as a
			// bundle and reads its AssetBundleManifest asset.
			AssetBundleManifest manifest = AssetBundle.LoadFromFile(manifestFolder).LoadAsset<AssetBundleManifest>("AssetBundleManifest");

			new GameObject("AssetBundleManager").AddComponent<AssetBundleManager>();
			// The base URL is the bundle folder as a file URI with exactly one trailing slash.
			AssetBundleManager.BaseDownloadingURL = new Uri(TestPlayer.BundleFolder("")).AbsoluteUri.TrimEnd('/') + "/";
			AssetBundleManager.ActiveVariants = AssetBundleManager.DEFAULT_ACTIVE_VARIANTS;
			AssetBundleManager.AssetBundleManifestObject = manifest;

			bool resourcesLoaded = false;
			// Each stage reports completion through its callback flag, which RunUntil polls; the
			// game data stage gets 30 seconds.
			GameDataManager.Instance.LoadAllResourcesData(() => resourcesLoaded = true);
			Assert.True(EngineLoop.RunUntil(() => resourcesLoaded, 10f));
			bool gameDataLoaded = false;
			GameDataManager.Instance.LoadAllGameData(() => gameDataLoaded = true);
			Assert.True(EngineLoop.RunUntil(() => gameDataLoaded, 30f));

			Assert.True(GameDataManager.Instance.IsDataLoaded);
			// Reflection finds every public static table field of the three CSV table types, and
			// each one must be non-null; the field name is the failure message.
			foreach (FieldInfo field in typeof(GameDataManager).GetFields(BindingFlags.Public | BindingFlags.Static))
			{
				if (field.FieldType == typeof(CSVRowByKey) || field.FieldType == typeof(CSVRowList) || field.FieldType == typeof(CSVRowsByKey))
				{
					Assert.True(field.GetValue(null) != null, field.Name);
				}
			}

			Assert.Equal("Finding server...", GameDataManager.getLocalizedString("loginstatus_findingserver"));
			Assert.Equal("Ember", GameDataManager.getLocalizedString("heroname_pistoleer_fire"));
			Assert.Matches(GameDataManager.badWordFilter, "oh heck");
			Assert.Equal(3, GameDataManager.autoplaySettings.Count);
			Assert.Equal(1.5f, GameDataManager.SUPERCRIT_MULT);
			Assert.Equal(5, GameDataManager.getMaxLevelForEquipmentOfStars(1));
			// A hero at level 1 with 3 stars needs 0 XP.
			Assert.Equal(0L, GameDataManager.heroLevelXPRequired[Character.xpKeyForLevelAndStars(1, 3)]);
			Assert.True(GameDataManager.heroCollectionTemplatesByXMLName.ContainsKey("knight_nature"));
			// Hero collection templates cover knight_nature but not the goblin_fire enemy.
			Assert.False(GameDataManager.heroCollectionTemplatesByXMLName.ContainsKey("goblin_fire"));

			CSVDataRow story = GameDataManager.storyRegionData["story1"];
			// Reads node1, node2 and so on until a column is missing, which gives null. Each
			// node's fixed mission must be cached, and its drop type must exist.
			for (int node = 1; story.GetStringWithDefault("node" + node, null) != null; node++)
			{
				CSVDataRow nodeRow = GameDataManager.nodeTypesData[story.GetStringWithDefault("node" + node)];
				Assert.True(GameDataManager.HasXMLFileCached(nodeRow.GetStringWithDefault("missionFixed")));
				Assert.True(GameDataManager.itemDropsData.ContainsKey(nodeRow.GetStringWithDefault("itemDropsType")));
			}
			// Every key in the hero table must have a cached XML file of the same name.
			foreach (string hero in GameDataManager.heroData.Keys)
			{
				Assert.True(GameDataManager.HasXMLFileCached(hero), hero);
			}
		}
	}
}
