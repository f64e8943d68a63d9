/*
 * Event button for the Path of the Ancients schedule. The data row is looked up by eventID, and
 * the label is set to a fixed localized name. A click tries to spawn the event dialog and falls
 * back to a basic dialog built from the row's title and description.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using UnityEngine.UI;

public class POTAButtonController : EventButtonController
{
    protected override CSVDataRow GetDataRow()
    {
        if (!eventID.IsNullOrEmpty())
        {
            // A null or empty eventID returns null, which makes both RefreshDisplay and
            // OnButtonClicked do nothing.
            return GameDataManager.pathOfTheAncientsScheduleData[eventID];
        }
        return null;
    }

    protected override void RefreshDisplay()
    {
        CSVDataRow row = GetDataRow();
        if (row != null)
        {
            eventNameText.text = GameDataManager.getLocalizedString("worldMap_POTA");
        }
    }

    protected override void OnButtonClicked()
    {
        CSVDataRow row = GetDataRow();
        if (row != null)
        {
            // The flag passed is whether the current client time lies within the event's timespan.
            // The fallback dialog appears only when SpawnFromData returns false.
            if (!EventDialog.SpawnFromData("pota", GameDataManager.IsTimeWithinTimespan(ClientTime.CurrentTime(), GetTimeSpanID())))
            {
                BasicDialogPresenter.PresentDefaultBasicDialog(row.GetStringWithDefault("title", "Path of the Ancients"), row.GetStringWithDefault("description", "Path of the Ancients"), delegate (BasicDialogController dialog)
                {
                });
            }
        }
    }

}
