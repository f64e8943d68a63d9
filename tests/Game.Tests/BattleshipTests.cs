/*
 * Checks that building a blueprint at the aerodrome reaches both the server and the game. The test
 * reads the server's player and the game's local account side by side, first checking that they
 * hold the same number of battleships. It then taps the blueprints button, the first listed
 * blueprint's build button and the confirm button. It checks for one more battleship on the
 * server, then waits for the game's copy. Finally it returns to the map and opens the barracks,
 * which must list that new count.
 */
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Battleships;
using Example;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The aerodrome's battleships: the login brings the player's battleships; the aerodrome's blueprints
	/// button opens the blueprints, whose build button has the server build a battleship from one, and its
	/// barracks button opens the battleships' barracks.
	/// </summary>
	public class BattleshipTests
	{
		[Fact]
		public void ABlueprintIsBuiltIntoABattleshipFromTheAerodrome()
		{
			GameSession.Start();
			PlayerState player = GameSession.Server.Player;
			// Counted before the build, so each later check expects exactly one more battleship.
			int ships = player.battleships.Count;
			Assert.Equal(ships, ClientAccountData.LocalPlayer.getAllBattleships().Count());

			AerodromeController aerodrome = Object.FindObjectOfType<AerodromeController>();
			Assert.Equal("Aerodrome", aerodrome.title.text);
			GameSession.Click(aerodrome.transform.Find("BlueprintsButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "BattleshipBlueprints", 10f), "the blueprints did not open; the screen is " + GameSession.CurrentScreen);
			BattleshipBlueprintContentCell cell = null;
			// The predicate assigns cell as it polls, so after the wait cell holds the first
			// blueprint cell found.
			Assert.True(GameSession.RunUntil(() => (cell = ScreenDirector.Director.currentScreen.GetComponentsInChildren<BattleshipBlueprintContentCell>().FirstOrDefault()) != null, 5f), "no blueprint is listed");

			GameSession.Click(cell.transform.Find("_buildButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "the build was not announced");
			BasicDialogController built = (BasicDialogController)ScreenDirector.Director.currentDialog;
			Assert.Equal("True", built.DialogMessage.text);
			// The server's list is read as soon as the dialog shows, and the new battleship is
			// expected at its end.
			Assert.Equal(ships + 1, player.battleships.Count);
			Assert.Equal("test_airship1", player.battleships.Last().shipKey);
			Assert.Equal(3, player.battleships.Last().stars);
			// The game's copy can lag the dialog, so it is polled rather than read once.
			Assert.True(GameSession.RunUntil(() => ClientAccountData.LocalPlayer.getAllBattleships().Count() == ships + 1, 5f), "the game did not get the battleship");
			EngineLoop.Frame();
			GameSession.Click(built.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));

			GameSession.Click(ScreenDirector.Director.currentScreen.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);

			// The aerodrome's barracks list the player's battleships, the new one among them.
			GameSession.Click(Object.FindObjectOfType<AerodromeController>().transform.Find("BarracksButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == "BattleshipBarracks", 10f), "the barracks did not open; the screen is " + GameSession.CurrentScreen);
			BattleshipBarracksScreenController barracks = (BattleshipBarracksScreenController)ScreenDirector.Director.currentScreen;
			// Passing true also searches inactive children, so the chooser is found even while its
			// object is hidden.
			BattleshipChooserScrollViewController chooser = barracks.GetComponentInChildren<BattleshipChooserScrollViewController>(true);
			// This counts the chooser's table rows; the later wait counts the cell components
			// actually made, and both must reach ships + 1.
			Assert.True(GameSession.RunUntil(() => chooser.NumberOfCellsInTable() == ships + 1, 5f), "the barracks do not list the battleships");
			// Only the first listed battleship is matched against the server's ids; the list's
			// order is not checked.
			Assert.Contains(chooser.GetBattleshipAtIndex(0).uniqueID, player.battleships.Select(b => b.uniqueID));
			Assert.True(GameSession.RunUntil(() => barracks.GetComponentsInChildren<BattleshipChooserScrollViewContentCell>().Length == ships + 1, 5f), "the battleships' cells were not made");
			GameSession.Click(barracks.transform.Find("BackButton").GetComponent<Button>());
			Assert.True(GameSession.RunUntil(() => GameSession.CurrentScreen == Program.WorldMapScreenKey, 10f), "the game did not go back to the world map; the screen is " + GameSession.CurrentScreen);
		}
	}
}
