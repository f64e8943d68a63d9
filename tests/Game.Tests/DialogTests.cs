using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Assets.Scripts.Core_Library.Screen_Management;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
	/// <summary>The screen the director starts on in these tests: it does nothing.</summary>
	public class DialogTestRootScreen : ScreenController
	{
	}

	/// <summary>
	/// The default dialog, through BasicDialogPresenter as the game calls it: loaded from its shipped
	/// view by the director, filled and pushed, and answered by a click on its buttons.
	/// </summary>
	[Collection("Start")]
	public class DialogTests
	{
		const string RootScreenKey = "DialogTestRootScreen";

		[Fact]
		public void TheDefaultDialogShowsFromItsViewAndItsConfirmButtonRunsTheCallback()
		{
			AllianceScreenDirector director = BuildScene();
			UseLocalization(new Dictionary<string, object>
			{
				{ "guild_members_manage_change_owner_title", "Change owner" },
				{ "guild_members_manage_change_owner_message", "Make them the owner?" },
				{ "default_dialog_confirm_button_title", "OK" },
				{ "default_dialog_cancel_button_title", "Cancel" },
			});

			BasicDialogController shown = null;
			int confirmed = 0;
			int cancelled = 0;
			BasicDialogPresenter.PresentDefaultBasicDialog("guild_members_manage_change_owner_title", "guild_members_manage_change_owner_message", dialog =>
			{
				shown = dialog;
				dialog.onDialogConfirmed.AddListener(sdc => confirmed++);
				dialog.onDialogCancelled.AddListener(sdc => cancelled++);
			}, true);

			Assert.NotNull(shown);
			Assert.Equal(BasicDialogPresenter.DEFAULT_BASIC_DIALOG_SCREEN_KEY, shown.ScreenKey);
			Assert.Same(shown, director.currentDialog);
			Assert.Equal("Change owner", shown.DialogTitleText.text);
			Assert.Equal("Make them the owner?", shown.DialogMessage.text);
			Assert.Equal("OK", shown.ConfirmButtonText.text);
			Assert.Equal("Cancel", shown.CancelButtonText.text);
			Assert.True(shown.CancelButton.gameObject.activeSelf);
			Assert.False(shown.InputField.gameObject.activeSelf);

			// The dialog wires its buttons when it starts, on the next frame.
			EngineLoop.Frame();
			Click(shown.ConfirmButton);
			EngineLoop.Frame();

			Assert.Equal(1, confirmed);
			Assert.Equal(0, cancelled);
			Assert.Null(director.currentDialog);
			Assert.True(shown == null, "the confirmed dialog is destroyed");
		}

		[Fact]
		public void TheCancelButtonRunsTheCancelCallbackAndAHiddenCancelButtonTakesNoClick()
		{
			AllianceScreenDirector director = BuildScene();
			UseLocalization(new Dictionary<string, object>());

			BasicDialogController withCancel = null;
			int cancelled = 0;
			BasicDialogPresenter.PresentDefaultBasicDialog("title", "message", dialog =>
			{
				withCancel = dialog;
				dialog.onDialogCancelled.AddListener(sdc => cancelled++);
			}, true);
			EngineLoop.Frame();
			Click(withCancel.CancelButton);
			EngineLoop.Frame();
			Assert.Equal(1, cancelled);
			Assert.Null(director.currentDialog);

			// Without a cancel button the dialog can only be confirmed.
			BasicDialogController withoutCancel = null;
			int cancelledWithout = 0;
			BasicDialogPresenter.PresentDefaultBasicDialog("title", "message", dialog =>
			{
				withoutCancel = dialog;
				dialog.onDialogCancelled.AddListener(sdc => cancelledWithout++);
			});
			EngineLoop.Frame();
			Assert.False(withoutCancel.CancelButton.gameObject.activeSelf);
			Click(withoutCancel.CancelButton);
			Assert.Equal(0, cancelledWithout);
			Assert.Same(withoutCancel, director.currentDialog);
		}

		static void Click(Button button)
		{
			ExecuteEvents.Execute(button.gameObject, new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left }, ExecuteEvents.pointerClickHandler);
		}

		/// <summary>
		/// The localization table the game would have loaded, as GameDataManager keeps it: one table for
		/// the player's locale and the default table.
		/// </summary>
		static void UseLocalization(Dictionary<string, object> strings)
		{
			GameDataManager.localization = new Dictionary<string, object>
			{
				{ "en_us", strings },
				{ "default", new Dictionary<string, object>() },
			};
		}

		/// <summary>
		/// The part of the first scene that the director needs: the canvas, the director's parent and
		/// overlays, and an AllianceScreenDirector whose screens load from the shipped Screens folder of
		/// the game's Resources. The test's own root screen is the one view added, in a copy of that
		/// folder whose other entries link to the shipped ones.
		/// </summary>
		static AllianceScreenDirector BuildScene()
		{
			UseResourcesWithRootScreen();
			typeof(ScreenDirector).GetField("s_mainDirector", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);

			GameObject root = new GameObject("DialogTestScene");
			root.SetActive(false);
			GameObject canvasObject = Child(root, "RootCanvas");
			Canvas canvas = canvasObject.AddComponent<Canvas>();
			GameObject directorParent = Child(canvasObject, "DirectorParent");
			GameObject dialogDivider = Child(directorParent, "DialogDivider");
			dialogDivider.AddComponent<Image>();
			dialogDivider.AddComponent<Button>();
			GameObject waitingTapShield = Child(directorParent, "WaitingTapShield");
			CanvasGroup screenFader = Child(directorParent, "ScreenFader").AddComponent<CanvasGroup>();
			GameObject tutorialOverlay = Child(directorParent, "TutorialOverlay");
			GameObject systemOverlay = Child(directorParent, "SystemOverlay");

			AllianceScreenDirector director = Child(root, "ScreenDirector").AddComponent<AllianceScreenDirector>();
			SetField(director, "RootCanvas", canvas);
			SetField(director, "directorParent", directorParent);
			SetField(director, "initialScreenKey", RootScreenKey);
			SetField(director, "ScreenPath", "Screens/");
			SetField(director, "dialogDivider", dialogDivider);
			SetField(director, "waitingTapShield", waitingTapShield);
			SetField(director, "screenFader", screenFader);
			SetField(director, "tutorialOverlay", tutorialOverlay);
			SetField(director, "systemOverlay", systemOverlay);

			root.SetActive(true);
			EngineLoop.Frame();
			Assert.Same(director, ScreenDirector.Director);
			Assert.Equal(RootScreenKey, director.currentScreen.ScreenKey);
			return director;
		}

		static void UseResourcesWithRootScreen()
		{
			string shipped = Resources.RootFolder;
			string folder = Directory.CreateTempSubdirectory("dialog-test").FullName;
			foreach (string entry in Directory.EnumerateFileSystemEntries(shipped))
			{
				string name = Path.GetFileName(entry);
				if (name == "Screens") continue;
				if (Directory.Exists(entry)) Directory.CreateSymbolicLink(Path.Combine(folder, name), entry);
				else File.CreateSymbolicLink(Path.Combine(folder, name), entry);
			}
			string screens = Directory.CreateDirectory(Path.Combine(folder, "Screens")).FullName;
			foreach (string view in Directory.EnumerateFiles(Path.Combine(shipped, "Screens")))
			{
				File.CreateSymbolicLink(Path.Combine(screens, Path.GetFileName(view)), view);
			}
			File.WriteAllLines(Path.Combine(screens, RootScreenKey + ".prefab"), new[] { typeof(DialogTestRootScreen).FullName, "ScreenKey: " + RootScreenKey });
			Resources.RootFolder = folder;
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.SetParent(parent.transform, false);
			return go;
		}

		static void SetField(object target, string name, object value)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null)
				{
					f.SetValue(target, value);
					return;
				}
			}
			throw new MissingFieldException(target.GetType().Name, name);
		}
	}
}
