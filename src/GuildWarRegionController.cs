/*
 * Drives a guild war region button on a map. Every five unscaled seconds it shows either the
 * enabled or the disabled object, depending on whether a war is active. A click opens guild search
 * for a player with no guild, and otherwise loads the guild war. On success it loads the board
 * through a coroutine and then pushes the war screen with the returned toasts. On failure it scans
 * the schedules to choose a message: no activity during an active window, an upcoming start, or an
 * error.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.GuildWar;
using Messages.guildwar;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuildWarRegionController : MonoBehaviour {

    public GameObject enabledObject;
    public GameObject disabledObject;

    /// <summary>
    /// Holds the time since the last check. Start sets it to _checkFrequency and calls Update
    /// directly, so the first check happens at once.
    /// </summary>
    float _nextCheck;
    const float _checkFrequency = 5.0f;

    void Start() {
        _nextCheck = _checkFrequency;
        Update();
    }

    public void OnGuildWarRegionControllerClicked() {
        HandleGuildWarRegionClicked();
    }

    private void HandleGuildWarRegionClicked() {

        // Null guildData means the player has no guild, so the guild search dialog opens instead.
        if (ClientAccountData.LocalPlayer.guildData != null) {

            ClientAccountData.LocalPlayer.guildWarManager.LoadGuildWar(
                (success, failMessageStr, toastMessages) => {
                    if (success) {
                        StartCoroutine(GuildWarScreenController.LoadBoard(
                            () => {
                                GuildWarScreenController.DeactivateBoard();

                                ScreenDirector.Director.PushScreenWithKey("GuildWar2",
                                    (sc) => {
                                        (sc as GuildWarScreenController).refreshToasts(toastMessages);
                                    }
                                );
                            }
                        )
                        );
                    } else {

                        string upcomingScheduleID = string.Empty;
                        bool currentlyInActiveWindow = false;
                        // Despite its name, this holds the earliest future start time. MaxValue
                        // ensures that the first future start replaces it.
                        DateTime timeUntilSchedule = DateTime.MaxValue;
                        foreach (var schedule in GameDataManager.guildWarSchedulesData.Values) {
                            string startTimeString = schedule.startTime;
                            string endTimeString = schedule.endTime;
                            // Each schedule's strings are turned into DateTimes relative to the
                            // current time.
                            DateTime currentTime = ClientTime.CurrentTime();
                            DateTime scheduleStartTime = GameDataManager.ParseTimespanString(currentTime, startTimeString);
                            DateTime scheduleEndTime = GameDataManager.ParseTimespanString(currentTime, endTimeString);

                            // Once any schedule contains the current time, the flag stays true for
                            // the rest of the loop.
                            if (!currentlyInActiveWindow) {
                                currentlyInActiveWindow = currentTime >= scheduleStartTime && currentTime <= scheduleEndTime;
                            }

                            // Keeps the nearest future start. For example, with starts at 18:00
                            // and 20:00 and a current time of 17:00, the 18:00 schedule wins.
                            if (currentTime < scheduleStartTime) {
                                if (scheduleStartTime < timeUntilSchedule) {
                                    upcomingScheduleID = schedule.scheduleID;
                                    timeUntilSchedule = scheduleStartTime;
                                }
                            }
                        }

                        // The checks run in order: an active window with no queued schedule comes
                        // first, then an upcoming schedule, then the load's error message.
                        if (ClientAccountData.LocalPlayer.guildData.queuedGuildWarScheduleID.IsNullOrEmpty() &&
                            currentlyInActiveWindow) {
                            BasicDialogPresenter.PresentDefaultBasicDialog("title_alliance_war", "guildwar_no_activity_message");
                        } else if (!upcomingScheduleID.IsNullOrEmpty()) {
                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guildwar_soon_title"), GameDataManager.getLocalizedString("guildwar_soon_message", timeUntilSchedule));
                        } else {
                            HandleErrorMessageFromGuildWarLoad(failMessageStr);
                        }
                    }
                }
            );
        } else {
            ScreenDirector.Director.PushDialogWithKey("GuildSearch", null);
        }
    }

    /// <summary>
    /// Falls back to a generic error key when the load gave no message.
    /// </summary>
    private void HandleErrorMessageFromGuildWarLoad(string failMessageStr) {
        if (!failMessageStr.IsNullOrEmpty()) {
            BasicDialogPresenter.PresentDefaultBasicDialog("label_error", failMessageStr);
        } else {
            BasicDialogPresenter.PresentDefaultBasicDialog("label_error", "guildwar_unknownerror_message");
        }
    }

    void Update() {
        // Unscaled time keeps the checks running when the time scale is changed or set to zero.
        _nextCheck += Time.unscaledDeltaTime;
        if (_nextCheck >= _checkFrequency) {
            _nextCheck = 0;

            bool warIsActive = ClientAccountData.LocalPlayer.guildWarManager.IsWarActive();
            enabledObject.NullSafeSetActive(warIsActive);
            disabledObject.NullSafeSetActive(!warIsActive);
        }
    } 
}
