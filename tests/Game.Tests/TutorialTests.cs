using System.Collections.Generic;
using Assets.Scripts.Game.Tutorial;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// One engine frame loop and one local player: tests that run frames take turns.
	[Collection("Engine frames")]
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
			// The first scene's tutorial manager, then a login.
			ObservedTutorialManager manager = new GameObject("TutorialManager").AddComponent<ObservedTutorialManager>();
			TestPlayer.SignIn("0123456789abcdef0123456789abcdef", "Aria");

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

			EngineLoop.Frame();
			manager.PlayTutorial(FirstTutorialScript, true);
			Assert.True(manager.ScriptIsActive());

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
