using System.Collections.Generic;
using Assets.Scripts.Game.Quest;
using Assets.Scripts.Game.Tutorial;
using Messages.quest;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// One engine frame loop and one local player: tests that run frames take turns.
	public class TutorialTests
	{
		const string FirstTutorialScript = "tutorial_intro";

		/// <summary>
		/// The game's manager, with its running script in view.
		/// </summary>
		class ObservedTutorialManager : TutorialManager
		{
			public TutorialInstance Running
			{
				get { return tutorialInstances.Count > 0 ? tutorialInstances[0] : null; }
			}
		}

		[Fact]
		public void FirstTutorialScriptRunsItsCommandsInOrder()
		{
			// The first scene's tutorial manager (one left by an earlier test goes with its scene),
			// then a new player's login.
			if (TutorialManager.Instance != null)
			{
				Object.DestroyImmediate(TutorialManager.Instance.gameObject);
			}
			ObservedTutorialManager manager = new GameObject("TutorialManager").AddComponent<ObservedTutorialManager>();
			ClientAccountData player = TestPlayer.SignIn("0123456789abcdef0123456789abcdef", "Aria");
			EngineLoop.Frame();

			// The steps that hold the script, by their place in it.
			TutorialXML script = GameDataManager.LoadXML<TutorialXML>(FirstTutorialScript);
			List<int> holdingSteps = new List<int>();
			for (int i = 0; i < script.commands.Length; i++)
			{
				if (script.commands[i].IsBlocking())
				{
					holdingSteps.Add(i);
				}
			}
			Assert.NotEmpty(holdingSteps);

			// The server tells the game that the new player's first quests, those that need no other
			// quest done, are active: the game plays the tutorial such a quest names.
			RxQuest_QuestInstanceStatusMessage status = new RxQuest_QuestInstanceStatusMessage();
			status.introTutorialStatus.tutorialFlowID = string.Empty;
			foreach (string questKey in GameDataManager.questData.Keys)
			{
				if (string.IsNullOrEmpty(player.questManager.GetQuestInfoForKey(questKey).prereqQuestComplete))
				{
					status.activeInstances.Add(new RxQuest_QuestInstance { questKey = questKey, questStatus = "0", newlyActive = true });
				}
			}
			player.questManager.OnQuestInstanceStatusMessage(status);
			Assert.True(manager.ScriptIsActive());
			Assert.Equal(FirstTutorialScript, manager.Running.scriptName);

			// Each frame, the step the script is held on (the one just before the next to run).
			List<int> heldOn = new List<int>();
			bool ended = EngineLoop.RunUntil(() =>
			{
				TutorialInstance running = manager.Running;
				if (running != null && running.currentBlockingCommand != null)
				{
					int step = running.scriptCommandIndex - 1;
					if (heldOn.Count == 0 || heldOn[heldOn.Count - 1] != step)
					{
						heldOn.Add(step);
					}
				}
				return !manager.ScriptIsActive();
			}, 10f);

			Assert.True(ended);
			Assert.Equal(holdingSteps, heldOn);
		}
	}
}
