/*
 * Event button for festivals, backed by the row in GameDataManager.festivalsData under eventID: it
 * shows the localized title and opens the event dialog.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Core_Library.Screen_Management;

public class FestivalEventButtonController : EventButtonController {

	protected override void RefreshDisplay() {
		CSVDataRow data = GetDataRow();
		if(data != null) {
			string title = data.GetStringWithDefault("title");
			string localizedTitle = GameDataManager.getLocalizedString(title);
			eventNameText.text = localizedTitle;
			SetButtonImagery();
		}
	}

	protected override void OnButtonClicked() {
		CSVDataRow data = GetDataRow();
		if(data != null) {
            // Passes whether the festival's timespan contains the current client time; when
            // SpawnFromData returns false, a basic dialog shows the row's title and description
            // instead, each defaulting to "Festival".
            if( !EventDialog.SpawnFromData( eventID, ( GameDataManager.IsTimeWithinTimespan(ClientTime.CurrentTime(), GetTimeSpanID()) ) ) ) {
			BasicDialogPresenter.PresentDefaultBasicDialog(data.GetStringWithDefault("title", "Festival"),
                                                           data.GetStringWithDefault("description", "Festival"),
			                                               (BasicDialogController controller) => {
			}, false);
            }
        }
	}

	protected override CSVDataRow GetDataRow() {
		// With no eventID this returns null, and both RefreshDisplay and OnButtonClicked then do
		// nothing.
		if(!eventID.IsNullOrEmpty()) return GameDataManager.festivalsData[eventID];
		return null;
	}

	protected override string GetTimeSpanID() {
		return GetDataRow().GetStringWithDefault("timespan");
	}
}
