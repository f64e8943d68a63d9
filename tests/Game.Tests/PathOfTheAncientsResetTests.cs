using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.PathOfTheAncients;
using Example;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// Going back on the Path of the Ancients, from its place on the world map: its reset button
	/// restarts the path from its beginning (at the highest rank already), and its checkpoint goes back to
	/// the last checkpoint reached, each confirmed first and done by the server.
	/// </summary>
	public class PathOfTheAncientsResetTests
	{
		static void Confirm()
		{
			BasicDialogController confirm = Assert.IsType<BasicDialogController>(ScreenDirector.Director.currentDialog);
			EngineLoop.Frame();
			GameSession.Click(confirm.ConfirmButton);
		}

		[Fact]
		public void ThePathIsRestartedAndTakenBackToItsCheckpointByItsButtons()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			GameSession.Click(Object.FindObjectsOfType<POTAController>().Single().riftOn);
			Assert.Equal("PathOfTheAncients", GameSession.CurrentScreen);
			PathOfTheAncientsScreenController screen = (PathOfTheAncientsScreenController)ScreenDirector.Director.currentScreen;
			Assert.True(GameSession.RunUntil(() => screen.baseLayoutGroup.GetComponentsInChildren<PathOfTheAncientsNodeVis>(true).Length == 3 && screen.resetButton.gameObject.activeSelf, 10f), "the path did not show");
			Assert.True(screen.resetButtonLabel.transform.IsChildOf(screen.resetButton.transform), "the reset label stands outside its button");

			// The reset button, confirmed, restarts the path: past its starting checkpoint, its battle next.
			GameSession.Click(screen.resetButton);
			Assert.Equal("Start the path again from its beginning?", ((BasicDialogController)ScreenDirector.Director.currentDialog).DialogMessage.text);
			Confirm();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null && ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetCurrentPhaseID() == "phase2", 10f), "the path was not restarted");
			Assert.Equal("phase2", player.pathOfTheAncients.currentPhaseID);
			Assert.Equal(1, player.pathOfTheAncients.currentRank);
			Assert.Empty(player.pathOfTheAncients.nodeData);
			Assert.True(GameSession.RunUntil(() => screen.checkpointProgressText.text == "Checkpoints 1/2", 5f), screen.checkpointProgressText.text);

			// Nothing done since the checkpoint, its button is off; a tap on the checkpoint itself, confirmed,
			// goes back to it: the battle after it is next.
			Assert.False(screen.resetLastCheckpointButton.interactable);
			PathOfTheAncientsNodeVis checkpoint = screen.baseLayoutGroup.GetComponentsInChildren<PathOfTheAncientsNodeVis>(true)[0];
			Assert.True(checkpoint.button.gameObject.activeSelf);
			GameSession.Click(checkpoint.button);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "no confirmation");
			Assert.Equal("Go back to the last checkpoint reached? The battles after it are fought again.", ((BasicDialogController)ScreenDirector.Director.currentDialog).DialogMessage.text);
			Confirm();
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 10f), "dialog " + ScreenDirector.Director.currentDialog);
			Assert.Equal("phase2", player.pathOfTheAncients.currentPhaseID);
			Assert.Equal("phase2", ClientAccountData.LocalPlayer.pathOfTheAncientsData.GetCurrentPhaseID());
			PathOfTheAncientsNodeVis[] nodes = screen.baseLayoutGroup.GetComponentsInChildren<PathOfTheAncientsNodeVis>(true);
			Assert.True(GameSession.RunUntil(() => (nodes = screen.baseLayoutGroup.GetComponentsInChildren<PathOfTheAncientsNodeVis>(true)).Length == 3 && nodes[1].button.gameObject.activeSelf, 5f), "the battle is not next");

			GameSession.PressBack();
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey && ScreenDirector.Director.currentDialog == null, 10f));
		}
	}
}
