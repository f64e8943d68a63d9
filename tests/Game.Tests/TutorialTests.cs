using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Assets.Scripts.Game.Quest;
using Assets.Scripts.Game.Tutorial;
using GameServer;
using Messages.equipment;
using Messages.quest;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The new player's intro tutorial, as the start plays it: at login the server names the player's
	/// first quests newly active, and the game plays the tutorial the first story quest names
	/// (tutorialOnActivate). What it does is seen from outside, as the server sees it: the telemetry the
	/// script sends, the tutorial's start and end, the intro quest the game scores done, and the reward the
	/// script shows (the player closes it with its OK button) and then has the server grant.
	/// </summary>
	public class TutorialTests
	{
		const string FirstTutorialScript = "tutorial_intro";

		[Fact]
		public void TheLoginPlaysTheFirstTutorialScriptWhoseCommandsRunInOrderAndItsEndCompletesTheIntro()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			QuestManager quests = ClientAccountData.LocalPlayer.questManager;
			Assert.Equal(FirstTutorialScript, quests.GetQuestInfoForKey("main_story1_node1").tutorialOnActivate);

			// The script ends on its own; the server hears of its end and of the intro quest it completes.
			Assert.True(GameSession.RunUntil(() => !TutorialManager.Instance.ScriptIsActive() && player.quests.introTutorialStatus.introTutorialCompleted, 30f), "the intro tutorial did not complete");

			// Each reporttelemetry command of the script sent its event, in the script's order, between the
			// tutorial's begin and end reports.
			TutorialXML script = GameDataManager.LoadXML<TutorialXML>(FirstTutorialScript);
			List<string> scriptReports = script.commands.OfType<TutorialCommand_ReportTelemetry>().Select(c => FirstTutorialScript + "_" + c.eventName).ToList();
			Assert.NotEmpty(scriptReports);
			Assert.True(GameSession.RunUntil(() => TutorialReports().Count >= scriptReports.Count + 2, 10f), "the tutorial's telemetry did not arrive");
			List<string> reports = TutorialReports();
			Assert.Equal(scriptReports, reports.Where(scriptReports.Contains).ToList());
			Assert.Contains(FirstTutorialScript + "_BEGINTUTORIAL", reports);
			Assert.Contains(FirstTutorialScript + "_ENDTUTORIAL", reports);

			// The server heard the tutorial start and finish once each, and the intro quest the game scored
			// done is rewarded there and on the client.
			Assert.Equal(new[] { FirstTutorialScript }, player.startedTutorials.Where(t => t == FirstTutorialScript));
			Assert.Equal(new[] { FirstTutorialScript }, player.finishedTutorials.Where(t => t == FirstTutorialScript));
			Assert.Contains("intro_tutorial", player.quests.rewardedInstances);
			Assert.True(GameSession.RunUntil(() => quests.IntroTutorialsCompleted(), 10f), "the game did not hear the intro is complete");
			Assert.Equal(QuestInstanceState.Rewarded, quests.GetStateForQuest("intro_tutorial"));

			// The script's reward dialog showed the helm (titled as a new item) until the player tapped OK, and its
			// inventory change then gave the player that helm: a new starter piece in the server's state, which
			// the game holds too.
			Assert.Contains("TutorialItemRewardDialog", GameSession.DialogsAtStart);
			Assert.Equal(new[] { "New item!: Iron Helm" }, GameSession.TutorialRewardsAtStart);
			HashSet<RxGukey> shipped = new HashSet<RxGukey>(PlayerState.Load(System.IO.Path.Combine(System.AppContext.BaseDirectory, "player.json")).equipment.Select(e => e.uniqueID));
			RxItem_EquipmentItem helm;
			lock (player) helm = player.equipment.Single(e => !shipped.Contains(e.uniqueID) && e.equipmentKey == "helm_hp" && e.rarity == RxEquipment_Rarity.Normal && e.stars == 1);
			Assert.Equal(RxEquipment_StatType.hpFlat, helm.statType);
			Assert.Equal("helm_hp", ClientAccountData.LocalPlayer.getEquipmentByID(helm.uniqueID).equipmentKey);
		}

		/// <summary>The tutorial reports the server got as telemetry, in the order they came.</summary>
		static List<string> TutorialReports()
		{
			return GameSession.Server.TelemetryEvents
				.Where(e => e.GetProperty(Messages.telemetry.RxTelemetry_Fields.EVENT_TYPE).GetString() == "tutorialreport")
				.Select(e => e.GetProperty("tutorial_report_string").GetString())
				.ToList();
		}
	}
}
