/*
 * Base class for data-driven event dialogs. SpawnFromData finds a row by event key, pushes the
 * dialog named in its template_key column, and passes the row to InitFromData. InitFromData fills
 * images, texts and up to two buttons from the row's columns. Each button runs PerformAction,
 * which turns a pipe-separated action string into screen navigation. A text with a matching
 * timespan records start and end times and starts RefreshTimeDisplay, which rewrites the countdown
 * once per second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;
using TMPro;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.WorldMapScreen;

public abstract class EventDialog : ScreenDialogController
{
	public TextMeshProUGUI titleText;
	public TextMeshProUGUI eventNameText;
	public TextMeshProUGUI dateText;
	public TextMeshProUGUI countdownText;
	public Button okButton;
	public Button button1;
	public TextMeshProUGUI button1Text;
	public Button button2;
	public TextMeshProUGUI button2Text;
	public TextMeshProUGUI descText1;
	public TextMeshProUGUI descText2;
	public TextMeshProUGUI descText3;
	public TextMeshProUGUI descText4;

	public Image background;

	/// <summary>
	/// Row set by InitFromData. Every Init helper and every button listener reads it, so
	/// InitFromData has to run before any of them.
	/// </summary>
	protected CSVDataRow data;
	/// <summary>
	/// Chooses the countdown mode: time left until the end when true, time until the start when
	/// false.
	/// </summary>
	protected bool isActive;
	/// <summary>
	/// These two times are written only when InitTextFromData finds a current or upcoming timespan,
	/// and RefreshTimeDisplay reads them.
	/// </summary>
	protected DateTime startTimespan;
	protected DateTime endTimespan;

	/// <summary>
	/// One cached wait object is reused on every pass of the countdown loop.
	/// </summary>
	private WaitForSeconds _secondWait = new WaitForSeconds(1);

	static Dictionary<string, int> ScreenTransitions;

	/// <summary>
	/// The action string has the form "name|subData|extraData", and missing parts become empty. For
	/// example, "worldmap|a|b" gives name "worldmap", subData "a" and extraData "b". An unknown
	/// name matches no case and only toggles the store pause.
	/// </summary>
	public static void PerformAction(string action)
	{
		RxLog.Log("PerformAction called with " + action);
		List<string> actionComponents = new List<string>(action.Split(new char[] {'|'}));
		string actionPartOne = actionComponents[0];
		actionComponents.RemoveAt(0);

		string subData = string.Empty;
		if(actionComponents.Count > 0)
		{
			subData = actionComponents[0];
		}

		string extraData = string.Empty;
		if(actionComponents.Count > 1)
		{
			extraData = actionComponents[1];
		}

		//There is a chance that the store might be opened if we blast through to it by actions. Prevent this until navigation is complete.
		ClientAccountData.LocalPlayer.storeManager.PauseContextualOfferTriggers(true);

		switch(actionPartOne)
		{
		case "worldmap":
			// If the target root screen is already showing, the dialog is popped and navigation
			// happens in place. Otherwise the root screen is replaced and navigation runs in the
			// creation callback.
			if(ScreenDirector.Director.currentScreen.ScreenKey.Equals("WorldMap"))
            {
                ScreenDirector.Director.PopDialog();
				(ScreenDirector.Director.currentScreen as WorldMapScreenController).NavigateToSubscene(subData, extraData);
			}
			else
			{
				ScreenDirector.Director.ReplaceRootScreenWithKey("WorldMap", delegate(ScreenController controller) {
					(controller as WorldMapScreenController).NavigateToSubscene(subData, extraData);
				});
			}
			break;
		case "outpost":
			if(ScreenDirector.Director.currentScreen.ScreenKey.Equals("Outpost"))
            {
                ScreenDirector.Director.PopDialog();
				(ScreenDirector.Director.currentScreen as OutpostScreenController).NavigateToSubscene(subData, extraData);
			}
			else
			{
				ScreenDirector.Director.ReplaceRootScreenWithKey("Outpost", delegate(ScreenController controller) {
					(controller as OutpostScreenController).NavigateToSubscene(subData, extraData);
				});
			}
			break;
		case "genericLeaderboard":
			string groupID = subData;
			// The leaderboard case needs a group ID in subData. Without one it logs an error and
			// goes nowhere.
			if (groupID == string.Empty)
			{
				RxLog.Error("EventDialog - tried to navigate to a genericLeaderboard, but no leaderboardID was specified");
			}
			else
			{
				ScreenDirector.Director.PushScreenWithKey("GenericEventLeaderboard", delegate(ScreenController sc) {
					(sc as Assets.Scripts.Game.Leaderboards.GenericEventLeaderboardScreenController).initFromGroup(groupID);
				});
			}
			break;
		case "alliance":
			// Players in a guild go to the guild's main screen, and all others get the guild
			// search dialog.
			if(ClientAccountData.LocalPlayer.HasGuild)
			{
				ScreenDirector.Director.ReplaceCurrentScreenWithKey("GuildMain");
			}
			else
			{
				ScreenDirector.Director.PushDialogWithKey("GuildSearch");
			}
			break;
		case "profile":
			ScreenDirector.Director.PushDialogWithKey("Profile", delegate(ScreenDialogController dialog) {
				// subData "rename" or "email" opens that editor. Any other value just opens the
				// profile.
				if (subData == "rename")
				{
					(dialog as ProfileScreenDialogController).OnEditPlayerNameSelected();
				}
				else if (subData == "email")
				{
					(dialog as ProfileScreenDialogController).OnRegisterEmailSelected();
				}
			});

			break;
		case "friends":
			ScreenDirector.Director.PushScreenWithKey("Friends", delegate(ScreenController controller) {
				if(subData == "refer")
				{
					(controller as FriendsScreenController).ShowReferFriend();
				}
			});
				
			break;
		case "store":
			StorePresenter.PresentStore("Gem", subData);
			break;
		}
		
		// Store offer triggers are paused only while this method runs its chosen branch.
		ClientAccountData.LocalPlayer.storeManager.PauseContextualOfferTriggers(false);

	}

	/// <summary>
	/// Shared setup for every template. Subclasses call this first and then fill their own widgets
	/// from the same row.
	/// </summary>
	public virtual void InitFromData(CSVDataRow data, bool isActiveNow)
	{
		this.data = data;
		isActive = isActiveNow;

		InitImageFromData("background_image", background);
		InitTextFromData("title", titleText);
		InitTextFromData("name", eventNameText);
		// The date text receives the row's timespan column so it can be formatted with start and
		// end times.
		InitTextFromData("date_string", dateText, data.GetStringWithDefault("timespan", null));
		InitTextFromData("desc1", descText1);
		InitTextFromData("desc2", descText2);
		InitTextFromData("desc3", descText3);
		InitTextFromData("desc4", descText4);

		// Action buttons exist only for an active event. An inactive event hides both buttons.
		if(isActiveNow)
		{
			InitButtonByIndex(1, button1, button1Text);
		}
		else
		{
			button1.NullSafeSetActive(false);
		}
		if(isActiveNow && button2 != null)
		{
			InitButtonByIndex(2, button2, button2Text);
		}
		else
		{
			button2.NullSafeSetActive(false);
		}

		// The OK button appears only when neither action button ended up active, as with an
		// inactive event or a row with no button text.
		okButton.NullSafeSetActive(!button1.NullSafeIsActive() && !button2.NullSafeIsActive());
	}

	/// <summary>
	/// Reads the columns "button{index}_text", "_image" and "_action", so index 2 reads
	/// "button2_text". The button is shown only when its text column is non-empty.
	/// </summary>
	protected void InitButtonByIndex(int index, Button button, TextMeshProUGUI buttonText)
	{
		if( data.GetStringWithDefault("button"+index+"_text", string.Empty) != string.Empty )
		{
			button.NullSafeSetActive(true);
			buttonText.text = GameDataManager.getLocalizedString(data.GetStringWithDefault("button"+index+"_text", string.Empty));
			if( data.GetStringWithDefault("button"+index+"_image", string.Empty) != string.Empty )
			{
				InitImageFromData("button"+index+"_image", button.image);
			}
			// The action column is read and the timespans are rechecked at click time. A
			// comma-separated list counts as active if any one span contains now. If none does, an
			// expired dialog appears and the button is disabled instead of running the action.
			button.onClick.AddListener(delegate()
				{
					string action = data.GetStringWithDefault("button"+index+"_action", string.Empty);
					if (!data.GetStringWithDefault("timespan", null).IsNullOrEmpty())
					{
						string[] timespans = data.GetStringWithDefault("timespan").Split(',');
						DateTime now = ClientTime.CurrentTime();
						bool anActiveTimespan = false;
						foreach (string span in timespans)
							if (GameDataManager.IsTimeWithinTimespan(now, span))
							{
								anActiveTimespan = true;
								break;
							}
						if (!anActiveTimespan)
						{
							BasicDialogPresenter.PresentDefaultBasicDialog("event_dialog_expired_title", "event_dialog_expired_msg");
							button.interactable = false;
							return;
						}
					}

					PerformAction(action);
				});
		}
		else
		{
			button.NullSafeSetActive(false);
		}
	}

	/// <summary>
	/// Hides the text when the key or its column is empty. Otherwise it shows the localized text,
	/// using start and end dates if a timespan matches.
	/// </summary>
	protected void InitTextFromData(string dataKey, TextMeshProUGUI textObject, string timespan = null)
	{
		if(textObject == null)
		{
			return;
		}
		if(dataKey == string.Empty || data.GetStringWithDefault(dataKey, string.Empty) == string.Empty )
		{
			textObject.NullSafeSetActive(false);
			return;
		}
		textObject.NullSafeSetActive(true);

		// Uses the first span that is active now or starts later. The end is set 1 ms before the
		// span's next end, and the start is its next start date. Both are passed to the localized
		// format, and the countdown coroutine is started.
		if( !timespan.IsNullOrEmpty() )
		{
			string[] timespans = timespan.Split(',');
			DateTime now = ClientTime.CurrentTime();
			foreach (string span in timespans)
				if (GameDataManager.IsTimeWithinTimespan(now, span) || GameDataManager.GetNextStartDateForTimespan(span) > now)
				{
					endTimespan = GameDataManager.GetNextTimespanEnd(ClientTime.CurrentTime(), span).Subtract(TimeSpan.FromMilliseconds(1));
					startTimespan = GameDataManager.GetNextStartDateForTimespan(span);
					textObject.text = GameDataManager.getLocalizedString(data.GetStringWithDefault(dataKey, string.Empty), startTimespan, endTimespan);
					StartCoroutine("RefreshTimeDisplay");
					return;
				}
		}

		// Reached without a timespan or when every span has already ended; the text then has no
		// date arguments.
		textObject.text = GameDataManager.getLocalizedString(data.GetStringWithDefault(dataKey, string.Empty));

	}

	/// <summary>
	/// Shows a sprite named in a column. A value "atlas|sprite" chooses its own atlas, and a bare
	/// name uses "shared". For example, "events|banner" gives atlas "events" and sprite "banner".
	/// </summary>
	protected void InitImageFromData(string dataKey, Image imageObject)
	{
		if(imageObject == null)
		{
			return;
		}
		if(dataKey == string.Empty || data.GetStringWithDefault(dataKey, string.Empty) == string.Empty )
		{
			imageObject.NullSafeSetActive(false);
			return;
		}
		string imagePath = data.GetStringWithDefault(dataKey, string.Empty);
		string atlasName = "shared";

		if(imagePath.Contains("|"))
		{
			string[] imagePathBreakdown = imagePath.Split(new char[] {'|'});
			atlasName = imagePathBreakdown[0];
			imagePath = imagePathBreakdown[1];
		}

		imageObject.NullSafeSetActive(true);
		imageObject.SafeSetSpriteAsync(atlasName, imagePath);
	}

	/// <summary>
	/// Returns false for an unknown key. Otherwise it requests the push and returns true.
	/// Initialization runs later in the callback, so the template's dialog has to derive from
	/// EventDialog.
	/// </summary>
	public static bool SpawnFromData(string eventKey, bool isActiveNow = true)
	{
		if(!GameDataManager.dynamicEventDialogData.ContainsKey(eventKey))
		{
			return false;
		}
		CSVDataRow data = GameDataManager.dynamicEventDialogData[eventKey];
		ScreenDirector.Director.PushDialogWithKey(data.GetStringWithDefault("template_key"), delegate(ScreenDialogController sdc) {
			(sdc as EventDialog).InitFromData(data, isActiveNow);
		});
		return true;
	}

	/// <summary>
	/// Runs only when a countdown text exists. It rewrites the text once per second while the
	/// component is enabled and stops once enabled is false at a check.
	/// </summary>
	IEnumerator RefreshTimeDisplay()
	{
		if (countdownText.NonNull())
		{
			while (enabled)
			{
				DateTime now = ClientTime.CurrentTime();
				if (isActive)
				{
					countdownText.text = GameDataManager.getLocalizedString("events_time_remaining", TimeTools.GetPrettyStringForSeconds((float)(endTimespan - now).TotalSeconds));
				}
				else
				{
					countdownText.text = GameDataManager.getLocalizedString("events_starts_in", TimeTools.GetPrettyStringForSeconds((float)(startTimespan - now).TotalSeconds));
				}

				yield return _secondWait;
			}
		}
	}
}
