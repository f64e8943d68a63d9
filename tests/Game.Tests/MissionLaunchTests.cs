using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Assets.Scripts.Game.PathOfTheAncients;
using Assets.Scripts.Game.WorldMapScreen;
using Example;
using GameServer;
using Messages.hero;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The mission launch's own dialogs, from the first story node's launch screen: saving the chosen
	/// heroes as a team on the server (and removing it), the mission's tips and drops, and the order in
	/// which the last stage's enemies are attacked.
	/// </summary>
	public class MissionLaunchTests
	{
		const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

		/// <summary>Taps the first story region's place and its first mission: the launch screen opens on it.</summary>
		static MissionLaunchScreenController OpenStoryLaunch(out WorldMapScreenController map)
		{
			GameSession.Start();
			StoryRegionController place = Object.FindObjectsOfType<StoryRegionController>().Single(c => c.storyKey == "story1");
			GameSession.Click(place.riftOn);
			WorldMapScreenController worldMap = (WorldMapScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => worldMap.storyRegionView.gameObject.activeSelf && worldMap.storyRegionView.scrollView.GetCells() != null && worldMap.storyRegionView.scrollView.GetCells().Count == 3, 10f), "the story region panel did not show its missions");
			GameSession.Click(worldMap.storyRegionView.scrollView.GetCells().First.Value.button);
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "MissionLaunch", 10f), "the launch screen did not open; the screen is " + GameSession.CurrentScreen);
			map = worldMap;
			return (MissionLaunchScreenController)ScreenDirector.Director.currentScreen;
		}

		/// <summary>The back key on the launch screen, then the story region panel's close button, back to the map.</summary>
		static void CloseStoryLaunch(MissionLaunchScreenController launch, WorldMapScreenController map)
		{
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 20f), "screen " + GameSession.CurrentScreen);
			GameSession.Click(map.storyRegionView.transform.Find("CloseButton").GetComponent<Button>());
			Assert.False(map.storyRegionView.gameObject.activeSelf);
		}

		static T Field<T>(object owner, string name)
		{
			for (System.Type t = owner.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Private | BindingFlags.Public);
				if (f != null) return (T)f.GetValue(owner);
			}
			throw new System.MissingFieldException(name);
		}

		[Fact]
		public void TheChosenHeroesAreSavedAsATeamOnTheServerWhichANamelessTeamIsRefused()
		{
			PlayerState player = GameSession.Server.Player;
			WorldMapScreenController map;
			MissionLaunchScreenController launch = OpenStoryLaunch(out map);
			int serverTeams = player.teams.Count;
			int clientTeams = ClientAccountData.LocalPlayer.teams.Count;

			// The player empties the team's places (a tap on a hero in one), then picks the knight and the cleric.
			foreach (CharacterPortraitContainer_Clickable_MissionLaunch slot in launch.playerContainers.Where(s => s.character != null).ToList())
			{
				GameSession.Click(slot.button);
			}
			Assert.All(launch.currentTeam, c => Assert.Null(c));
			CharacterChooserScrollViewController heroes = Field<CharacterChooserScrollViewController>(launch, "_characterChooser");
			Assert.True(GameSession.RunUntil(() => heroes.scrollView.GetCells() != null && heroes.scrollView.GetCells().Count >= 3, 10f), "the heroes are not listed");
			foreach (string hero in new[] { "knight_nature", "cleric_water" })
			{
				GameSession.Click(heroes.scrollView.GetCells().Cast<CharacterChooserScrollViewContentCell>().First(c => c.characterPortraitContainer.character.baseXMLName == hero).button);
			}
			Assert.Equal(new[] { "knight_nature", "cleric_water" }, launch.currentTeam.Where(c => c != null).Select(c => c.baseXMLName));

			// The save-team button asks the team's name; a team without one is refused.
			GameSession.Click(Field<Button>(launch, "_saveTeamsButton"));
			CreateTeamDialogController create = Assert.IsType<CreateTeamDialogController>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			Assert.Equal(string.Empty, create.teamNameInput.text);
			GameSession.Click(create.confirmButton);
			BasicDialogController error = Assert.IsType<BasicDialogController>(ScreenDirector.Director.currentDialog);
			Assert.Equal("Give the team a name.", error.DialogMessage.text);
			EngineLoop.Frame();
			GameSession.Click(error.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == create, 5f));
			Assert.Equal(serverTeams, player.teams.Count);

			// Named, the team is kept by the server and the launch screen's team chooser lists it, chosen.
			create.teamNameInput.text = "Duo";
			GameSession.Click(create.confirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 10f), "the dialog did not close; dialog " + ScreenDirector.Director.currentDialog);
			RxTeam_TeamData saved = player.teams.Single(t => t.teamName == "Duo");
			Assert.Equal(new[] { "knight_nature", "cleric_water" }, saved.heroes.Select(id => player.Hero(id).heroKey));
			Assert.Equal(serverTeams + 1, player.teams.Count);
			Team team = ClientAccountData.LocalPlayer.teams[saved.teamID];
			Assert.Equal("Duo", team.getName());
			Assert.Equal("Duo", Field<TMPro.TextMeshProUGUI>(launch, "_selectedTeamLabel").text);
			TeamChooser teams = Field<TeamChooser>(launch, "_teamChooser");
			Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == clientTeams + 1, 5f), "the new team is not listed");
			Assert.Same(team, teams.SelectedTeam);

			// The team is removed (the launch screen removes the teams marked deleted as it closes; the
			// game has no control that marks one): the server drops it, then the game.
			team.deleted = true;
			CloseStoryLaunch(launch, map);
			Assert.True(GameSession.RunUntil(() => !ClientAccountData.LocalPlayer.teams.ContainsKey(saved.teamID), 10f), "the team was not removed");
			Assert.Equal(serverTeams, player.teams.Count);
			Assert.DoesNotContain(player.teams, t => t.teamID == saved.teamID);
			Assert.Equal(clientTeams, ClientAccountData.LocalPlayer.teams.Count);
		}

		[Fact]
		public void TheLaunchScreenShowsTheMissionsTipsDropsAndTheEnemiesAttackOrder()
		{
			WorldMapScreenController map;
			MissionLaunchScreenController launch = OpenStoryLaunch(out map);

			// A story battle offers no arena refresh, whose label hides with it; the leader's ability
			// description shows only when its tab opens it.
			Assert.False(launch.arenaRefreshButtonLabel.gameObject.activeInHierarchy);
			Assert.False(Field<LeaderAbilityTabControl>(launch, "_leaderPanel").leaderAbilityDescriptionTMP.gameObject.activeInHierarchy);

			// The tips button: what the mission holds and the heroes recommended for it.
			Button tips = Field<Button>(launch, "tipsButton");
			Assert.True(tips.gameObject.activeSelf);
			GameSession.Click(tips);
			MissionHelpDialogController help = Assert.IsType<MissionHelpDialogController>(ScreenDirector.Director.currentDialog);
			Assert.Equal("Two goblins block the road.", Field<TMPro.TextMeshProUGUI>(help, "missionSpecificsDescription").text);
			Assert.Equal("A healer and a defender help.", Field<TMPro.TextMeshProUGUI>(help, "recommendedHeroesDescription").text);
			List<HeroCollectionPortraitContainer> recommended = Field<Assets.Scripts.Game.Shared.RecommendedHeroes>(help, "recommendedHeroes").portraits;
			Assert.Equal(2, recommended.Count(p => p.gameObject.activeSelf));
			Assert.Equal(new[] { "Rowan", "Maren" }, recommended.Where(p => p.gameObject.activeSelf).Select(p => p.nameText.text));
			HeroScreensTests.AssertNoRawKeys(help);
			EngineLoop.Frame();
			GameSession.TapBesideDialog();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			// The drops button: the node's drops, a group each.
			Button drops = Field<Button>(launch, "itemDropsButton");
			Assert.True(drops.gameObject.activeSelf);
			GameSession.Click(drops);
			ItemDropsDialogController dropsDialog = Assert.IsType<ItemDropsDialogController>(ScreenDirector.Director.currentDialog);
			Assert.Equal(3, dropsDialog.NumberOfCellsInTable());
			Assets.Scripts.Core_Library.UI_Elements.ScrollViewContentController dropList = dropsDialog.GetComponentInChildren<Assets.Scripts.Core_Library.UI_Elements.ScrollViewContentController>();
			Assert.True(GameSession.RunUntil(() => dropList.GetCells() != null && dropList.GetCells().Count == 3, 5f), "the drops are not listed");
			Assert.Equal(new[] { "Gold", "Experience", "Gem" }, dropList.GetCells().Select(c => c.GetComponentInChildren<ItemDropsItemCell>().GetComponentsInChildren<TMPro.TextMeshProUGUI>(true).Select(t => t.text).First(t => !string.IsNullOrEmpty(t))));
			EngineLoop.Frame();
			GameSession.TapBesideDialog();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			// The attack order button (the player's perk shows it) lists the last stage's enemies; tapping
			// the second, then the first, orders them so, which the launch screen's enemy portraits show.
			Assert.True(launch.attackOrderPanel.activeSelf);
			Assert.True(launch.changeAttackOrderButton.gameObject.activeInHierarchy);
			Assert.True(GameSession.RunUntil(() => launch.portraitContainers.Count(p => p.gameObject.activeSelf && p.character != null) == 2, 10f), "the enemies are not shown");
			// No order yet: the enemies' order badges are hidden, their numbers with them.
			Assert.All(launch.portraitContainers.Cast<CharacterPortraitContainer_Clickable_MissionLaunch>(), p => Assert.False(p.attackOrderText.gameObject.activeInHierarchy));
			GameSession.Click(launch.changeAttackOrderButton);
			PickAttackOrderDialogController order = Assert.IsType<PickAttackOrderDialogController>(ScreenDirector.Director.currentDialog);
			Assert.Equal(2, order.portraits.Count(p => p.gameObject.activeSelf));
			Assert.Equal(launch.portraitContainers[1].character, order.portraits[1].character);
			GameSession.Click(order.portraits[1].button);
			// A second tap takes the enemy out of the order again: its badge hides, with its number.
			GameSession.Click(order.portraits[1].button);
			Assert.False(order.portraits[1].attackOrderText.gameObject.activeInHierarchy);
			GameSession.Click(order.portraits[1].button);
			GameSession.Click(order.portraits[0].button);
			Assert.Equal(new[] { 1, 0 }, order.order);
			Assert.Equal("1", order.portraits[1].attackOrderText.text);
			EngineLoop.Frame();
			GameSession.Click(order.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			CharacterPortraitContainer_Clickable_MissionLaunch[] enemies = launch.portraitContainers.Cast<CharacterPortraitContainer_Clickable_MissionLaunch>().ToArray();
			Assert.Equal("2", enemies[0].attackOrderText.text);
			Assert.Equal("1", enemies[1].attackOrderText.text);
			Assert.True(enemies[1].attackOrderObject.activeSelf);

			CloseStoryLaunch(launch, map);
		}

		[Fact]
		public void TheBattlesEffectsButtonListsTheCombatEffects()
		{
			WorldMapScreenController map;
			MissionLaunchScreenController launch = OpenStoryLaunch(out map);
			PlayerState player = GameSession.Server.Player;
			// The win completes the node's quest, which goes back to active for the tests that win or claim it.
			Messages.quest.RxQuest_QuestInstance nodeQuest;
			lock (player) nodeQuest = player.quests.activeInstances.FirstOrDefault(q => q.questKey == CombatRewardTests.NodeQuest);
			string nodeQuestStatus = nodeQuest == null ? null : nodeQuest.questStatus;
			try
			{
				TeamChooser teams = Field<TeamChooser>(launch, "_teamChooser");
				Assert.True(GameSession.RunUntil(() => teams.scrollView.GetCells() != null && teams.scrollView.GetCells().Count == 1, 10f), "the saved team is not listed");
				GameSession.Click(teams.scrollView.GetCells().First.Value.button);
				GameSession.Click(launch.transform.Find("confirmButton").GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "Combat", 20f), "the battle did not start; the screen is " + GameSession.CurrentScreen);
				MissionInstanceVisualizer combat = MissionInstanceVisualizer.currentInstance;

				// The effects button lists every effect a fighter may carry, a few a frame, each named and described.
				GameSession.Click(combat.combatEffectsButton);
				Assets.Scripts.Game.Combat.CombatEffectDialog effects = Assert.IsType<Assets.Scripts.Game.Combat.CombatEffectDialog>(ScreenDirector.Director.currentDialog);
				Assert.True(GameSession.RunUntil(() => effects.inactiveObjectContainer.transform.childCount + effects.activeObjectContainer.transform.childCount >= 49, 5f), "the effects are not listed");
				Assets.Scripts.Game.Combat.CombatEffectDialogContentCell stun = effects.GetComponentsInChildren<Assets.Scripts.Game.Combat.CombatEffectDialogContentCell>(true).First(c => c.nameText.text == "Stunned");
				Assert.Equal("Skips its turns.", stun.descText.text);
				EngineLoop.Frame();
				GameSession.TapBesideDialog();
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

				// The battle plays out; its rewards lead back to the map.
				Autoplay.Fastest(combat.autoplayHUD, combat.getMissionInstance());
				Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is Assets.Scripts.Game.Combat.RewardDialogController, 240f), "no result screen; the screen is " + GameSession.CurrentScreen);
				EngineLoop.Frame();
				GameSession.Click(((Assets.Scripts.Game.Combat.RewardDialogController)ScreenDirector.Director.currentDialog).rewardPanel.GetComponent<Button>());
				Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 60f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);
				GameSession.Click(map.storyRegionView.transform.Find("CloseButton").GetComponent<Button>());
				Assert.False(map.storyRegionView.gameObject.activeSelf);
			}
			finally
			{
				CombatRewardTests.LeaveTheNodesQuestAsFound(player, nodeQuest, nodeQuestStatus);
			}
		}

		[Fact]
		public void ThePathsHelpButtonShowsHowThePathIsPlayed()
		{
			GameSession.Start();
			GameSession.Click(Object.FindObjectsOfType<POTAController>().Single().riftOn);
			Assert.Equal("PathOfTheAncients", GameSession.CurrentScreen);
			PathOfTheAncientsScreenController path = (PathOfTheAncientsScreenController)ScreenDirector.Director.currentScreen;
			// The path shows once the server's state is in (the screen listens for its refreshes from then on,
			// until it ends).
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.pathOfTheAncientsData != null, 10f), "the path did not load");
			GameSession.Click(path.transform.Find("HelpButton").GetComponent<Button>());
			Assert.IsType<POTAHelpDialogController>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			GameSession.TapBesideDialog();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f));
		}
	}
}
