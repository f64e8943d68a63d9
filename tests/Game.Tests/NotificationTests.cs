using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.@base;
using Xunit;

namespace Game.Tests
{
	/// <summary>
	/// The server's notices while the player is on the world map: a system message the operators post is
	/// shown at once, in the player's language, and stands for the logins to come. (An account level-up
	/// is shown where experience brings one: QuestTests.)
	/// </summary>
	public class NotificationTests
	{
		[Fact]
		public void APostedSystemMessageShowsInThePlayersLanguage()
		{
			GameSession.Start();
			List<RxTextProperty> texts = new List<RxTextProperty>
			{
				new RxTextProperty { key = "fr_fr", value = "Maintenance ce soir." },
				new RxTextProperty { key = "en_us", value = "Maintenance tonight." }
			};
			GameSession.Server.PostSystemMessage(texts);

			BasicDialogController dialog = ShownDialog();
			Assert.Equal("System", dialog.DialogTitleText.text);
			Assert.Equal("Maintenance tonight.", dialog.DialogMessage.text);
			Assert.Equal(texts, GameSession.Server.Player.systemMessages);
			Close(dialog);
		}

		[Fact]
		public void ASystemMessageWithoutThePlayersLanguageShowsItsFirstText()
		{
			GameSession.Start();
			GameSession.Server.PostSystemMessage(new List<RxTextProperty>
			{
				new RxTextProperty { key = "de_de", value = "Wartung heute Nacht." },
				new RxTextProperty { key = "fr_fr", value = "Maintenance ce soir." }
			});

			BasicDialogController dialog = ShownDialog();
			Assert.Equal("Wartung heute Nacht.", dialog.DialogMessage.text);
			Close(dialog);
		}

		static BasicDialogController ShownDialog()
		{
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog is BasicDialogController, 5f), "no system message showed");
			// The dialog wires its buttons when it starts, on the next frame.
			UnityEngine.EngineLoop.Frame();
			return (BasicDialogController)ScreenDirector.Director.currentDialog;
		}

		static void Close(BasicDialogController dialog)
		{
			GameSession.Click(dialog.ConfirmButton);
			Assert.True(GameSession.RunUntil(() => ScreenDirector.Director.currentDialog == null, 5f));
		}
	}
}
