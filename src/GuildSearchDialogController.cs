/*
 * Runs a dialog for finding a guild to join. It shows suggested guilds when it opens or when the
 * search text is empty, and guilds matching a name otherwise. Each load shows a waiting status,
 * hides the list and sends one server request. The request's callback replaces _guilds and decides
 * which of the list, the status text or an error dialog is visible. The scroll view reads _guilds
 * through the data-source methods at the bottom, and each guild becomes a join cell.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.guild;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuildSearchDialogController : ScreenDialogController, IScrollViewContentControllerDataSource {

    public ScrollViewContentController scrollView;
    public Button searchButton;
    public InputField searchInput;
    public TextMeshProUGUI statusText;

    /// <summary>
    /// Holds what the most recent completed request returned, and is emptied on each failure or
    /// empty result before the list is rebuilt.
    /// </summary>
    private List<RxGuild> _guilds = new List<RxGuild>();

    public override void BeginScreen() {
        base.BeginScreen();

        statusText.text = string.Empty;
        // Both the button and the end of an edit lead to LoadSearchedGuildsBySearchKey, so either
        // one starts a search with the current text.
        searchButton.onClick.AddListener(OnSearchButtonClicked);
        searchInput.onEndEdit.AddListener(OnFinishedEditingGuildName);

        LoadSuggestedGuilds();
    }

    private void OnFinishedEditingGuildName(string result) {
        LoadSearchedGuildsBySearchKey(result);
    }

    private void OnSearchButtonClicked() {
        LoadSearchedGuildsBySearchKey(searchInput.text);
    }

    private void LoadSearchedGuildsBySearchKey(string searchKey) {
        // An empty key falls back to the suggestion list instead of sending a search with no name.
        if (searchKey.IsNullOrEmpty()) {
            LoadSuggestedGuilds();
        }
        else {
            statusText.text = GameDataManager.getLocalizedString("guild_search_waiting");
            statusText.NullSafeSetActive(true);
            // The list stays hidden until a non-empty result arrives, because the empty and
            // failure branches below do not show it again.
            scrollView.NullSafeSetActive(false);

            CommsManager.Instance.RequestServerResponse(new RxGuild_FindGuildRequest { name = searchKey }, new CommsManagerNetMessageResponse<RxGuild_FindGuildResponse>(
                (success, response) => {
                    if (success) {
                        if (response.success) {
                            if (response.guilds.Count > 0) {
                                // The response's list becomes the data source directly rather than
                                // being copied.
                                _guilds = response.guilds;
                                scrollView.NullSafeSetActive(true);
                                scrollView.RecreateAllCells();
                                statusText.NullSafeSetActive(false);
                            }
                            else {
                                // With zero matches, the cells are rebuilt from an empty list and
                                // the status line switches from the waiting text to the no-guilds
                                // message.
                                _guilds.Clear();
                                scrollView.RecreateAllCells();
                                statusText.text = GameDataManager.getLocalizedString("guild_search_no_guilds");
                                statusText.NullSafeSetActive(true);
                            }
                        }
                        else {
                            // A reply whose success field is false hides the status line and
                            // reports the failure in a modal dialog instead.
                            RxLog.Log("failed guild search request", RxLog.ReportingMethod.LocalOnly, true);
                            _guilds.Clear();
                            scrollView.RecreateAllCells();
                            statusText.NullSafeSetActive(false);
                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_search_failure_title"),
                                GameDataManager.getLocalizedString("guild_search_failure_message"));
                        }
                    }
                    else {
                        // A false outer flag is handled as a timeout with its own dialog text, and
                        // the list and status stay hidden just as in the server-failure branch.
                        RxLog.Log("failed timeout guild search request", RxLog.ReportingMethod.LocalOnly, true);
                        _guilds.Clear();
                        scrollView.RecreateAllCells();
                        statusText.NullSafeSetActive(false);
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_search_failure_timeout_title"),
                                GameDataManager.getLocalizedString("guild_search_failure_timeout_message"));
                    }
                }), true, 10);
        }
    }

    private void LoadSuggestedGuilds() {
        statusText.text = GameDataManager.getLocalizedString("guild_suggest_waiting");
        statusText.NullSafeSetActive(true);
        scrollView.NullSafeSetActive(false);

        // Follows the same flow as the search request but uses the suggest texts, and the boolean
        // passed after the handler is false here while the search passes true.
        CommsManager.Instance.RequestServerResponse(new RxGuild_SuggestGuildRequest(), new CommsManagerNetMessageResponse<RxGuild_SuggestGuildResponse>(
            (success, response) => {
                if (success) {
                    if (response.success) {
                        if (response.guilds.Count > 0) {
                            _guilds = response.guilds;
                            scrollView.NullSafeSetActive(true);
                            scrollView.RecreateAllCells();
                            statusText.NullSafeSetActive(false);
                        }
                        else {
                            _guilds.Clear();
                            scrollView.RecreateAllCells();
                            statusText.text = GameDataManager.getLocalizedString("guild_suggest_no_guilds");
                            statusText.NullSafeSetActive(true);
                        }
                    }
                    else {
                        RxLog.Log("failed guild suggest request", RxLog.ReportingMethod.LocalOnly, true);
                        _guilds.Clear();
                        scrollView.RecreateAllCells();
                        statusText.NullSafeSetActive(false);
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_suggest_failure_title"),
                            GameDataManager.getLocalizedString("guild_suggest_failure_message"));
                    }
                }
                else {
                    RxLog.Log("failed timeout guild suggest request", RxLog.ReportingMethod.LocalOnly, true);
                    _guilds.Clear();
                    scrollView.RecreateAllCells();
                    statusText.NullSafeSetActive(false);
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_suggest_failure_timeout_title"),
                            GameDataManager.getLocalizedString("guild_suggest_failure_timeout_message"));
                }
            }), false, 10);
    }

    /// <summary>
    /// The count is _guilds.Count, so after any failure or empty reply it is zero.
    /// </summary>
    public int NumberOfCellsInTable() {
        return _guilds.Count;
    }

    /// <summary>
    /// The index goes straight into _guilds, so it must be below NumberOfCellsInTable. A cell that
    /// is not a JoinGuildContentCell makes the as cast return null, and the call then throws.
    /// </summary>
    public void ConfigureCellForIndex(ScrollViewContentCell cell, int index) {
        (cell as JoinGuildContentCell).SetGuild(_guilds[index]);
    }

    public void CellSelected(ScrollViewContentCell cell, int index) {}

}
