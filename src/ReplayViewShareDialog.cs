/*
 * Downloads a shared replay by ID and lets the player view it once it has loaded. SetReplayID
 * starts the first attempt through OnRetryClicked. DownloadFinished either enables viewing or
 * shows the retry button, and OnViewClicked plays the stored data.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Replay;

public class ReplayViewShareDialog : ScreenDialogController
{

    [SerializeField]
    private TextMeshProUGUI statusLabel;

    [SerializeField]
    private Button viewButton;

    [SerializeField]
    private Button retryButton;

    private string _replayID = null;
    private ReplayData _loadedReplayData = null;

    public void SetReplayID(string replayID)
    {
        _replayID = replayID;
        OnRetryClicked();
    }

    public void OnRetryClicked()
    {
        statusLabel.text = GameDataManager.getLocalizedString("replays_loadingreplay");
        viewButton.interactable = false;
        retryButton.NullSafeSetActive(false);

        // No request is made without an ID, or once a replay has already loaded.
        if (_replayID.NonNull() && _loadedReplayData == null)
        {
            ReplayManager.instance.DownloadReplay(_replayID, DownloadFinished);
        }
    }

    public void OnViewClicked()
    {
        if(_loadedReplayData != null)
        {
            ReplayVisualizer.PlayReplay(_loadedReplayData);
        }
    }

    /// <summary>
    /// On success the data is kept so that View can play it; on failure View stays disabled and
    /// retry is shown.
    /// </summary>
    private void DownloadFinished(bool success, ReplayData downloadedReplay)
    {
        if(success)
        {
            statusLabel.text = GameDataManager.getLocalizedString("replays_readytoview", downloadedReplay.name);
            _loadedReplayData = downloadedReplay;
            retryButton.NullSafeSetActive(false);
            viewButton.interactable = true;
        }
        else
        {
            statusLabel.text = GameDataManager.getLocalizedString("replays_failedtoload");
            retryButton.NullSafeSetActive(true);
        }
    }
}
