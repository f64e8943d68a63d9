/*
 * Event button for hero events, backed by GameDataManager.heroEventsData, plus static helpers that
 * find the running event and the next one to start. Both helpers read each row's activeTimespan
 * and compare it with the client clock. The instance methods look up the row under eventID to set
 * the title and icon, and on click open the event dialog or a fallback dialog.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Core_Library.Screen_Management;
using System;

public class HeroEventButtonController : EventButtonController {

	public static string GetCurrentEventKey() {
		CSVDataRow rowData = HeroEventButtonController.GetCurrentEventDataRow();
		if(rowData != null) {
			return rowData.GetStringWithDefault("eventKey");
		}
		return null;
	}

	public static string GetNextEventKey() {
		CSVDataRow rowData = HeroEventButtonController.GetNextEventDataRow();
		if (rowData != null) {
			return rowData.GetStringWithDefault("eventKey");
		}
		return null;
	}

	/// <summary>
	/// Returns the first row, in dictionary enumeration order, whose timespan is set and contains
	/// the current time, or null. If several timespans overlap, enumeration order decides which row
	/// wins.
	/// </summary>
	public static CSVDataRow GetCurrentEventDataRow() {
		CSVDataRow result = null;
		DateTime currentTime = ClientTime.CurrentTime();
		foreach(string key in GameDataManager.heroEventsData.Keys) {
			CSVDataRow rowData = GameDataManager.heroEventsData[key];
			string activeTimespan = rowData.GetStringWithDefault("activeTimespan");
			if(!activeTimespan.IsNullOrEmpty() && GameDataManager.IsTimeWithinTimespan(currentTime, activeTimespan)) {
				result = rowData;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Among rows with a timespan that is not running now, picks the one with the earliest next
	/// start. The minimum starts at DateTime.MaxValue so any real start replaces it; the strict
	/// comparison keeps the first row found on a tie. Returns null when no row qualifies.
	/// </summary>
	public static CSVDataRow GetNextEventDataRow() {
		CSVDataRow result = null;
		DateTime currentTime = ClientTime.CurrentTime();

		DateTime lowestNextStartTime = DateTime.MaxValue;
		foreach(string key in GameDataManager.heroEventsData.Keys) {
			CSVDataRow rowData = GameDataManager.heroEventsData[key];
			string activeTimespan = rowData.GetStringWithDefault("activeTimespan");
			// Computed for every row, including those with an empty timespan; for those the check
			// below discards the result.
			DateTime nextDateTime = GameDataManager.GetNextTimespanStart(currentTime, activeTimespan);
			if(!activeTimespan.IsNullOrEmpty()
			   && !GameDataManager.IsTimeWithinTimespan(currentTime, activeTimespan)
			   && nextDateTime < lowestNextStartTime) {
				result = rowData;
				lowestNextStartTime = nextDateTime;
			}
		}
		return result;
	}

	protected override void RefreshDisplay() {
		CSVDataRow data = GetDataRow();
		if(data != null) {
			string title = data.GetStringWithDefault("eventTitleKey");
			string localizedTitle = GameDataManager.getLocalizedString(title);
			eventNameText.text = localizedTitle;

			SetButtonImagery();
		}
	}

	protected override void SetButtonImagery() {
		CSVDataRow data = GetDataRow();
		if(data != null) {
			// hudIcon defaults to empty, and the sprite only loads asynchronously from the
			// "events" bundle when a name is present; otherwise the image is left unchanged.
			string spriteID = data.GetStringWithDefault("hudIcon", string.Empty);
			if(spriteID != null && !spriteID.IsNullOrEmpty())
				eventImage.SafeSetSpriteAsync("events", spriteID);
		}
	}

	protected override void OnButtonClicked() {
		CSVDataRow data = GetDataRow();
		if(data != null) {
            // When the event dialog cannot be spawned, falls back to a basic dialog using the
            // title and description keys, with defaults "Hero Event" and "Hero event".
            if( !EventDialog.SpawnFromData( eventID, ( GameDataManager.IsTimeWithinTimespan(ClientTime.CurrentTime(), GetTimeSpanID()) ) ) ) {
			BasicDialogPresenter.PresentDefaultBasicDialog(data.GetStringWithDefault("eventTitleKey", "Hero Event"),
            	                                           data.GetStringWithDefault("eventDescKey", "Hero event"),
                           	                               (BasicDialogController controller) => {
			}, false);
            }
        } 
	}

	protected override CSVDataRow GetDataRow() {
		if(!eventID.IsNullOrEmpty()) return GameDataManager.heroEventsData[eventID];
		return null;
	}
}
