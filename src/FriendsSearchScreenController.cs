/*
 * Lets the player find accounts to befriend. On begin it shows the friend count and loads server
 * suggestions, and the search button or finishing an edit sends a find-accounts request with the
 * typed key. Both requests show a loading message and hide the list. On reply the code does one of
 * three things: it fills _friendInfos and rebuilds the cells, it shows a no-results message, or it
 * clears the list and shows a failure dialog. The scroll view reads only _friendInfos, through
 * NumberOfCellsInTable and ConfigureCellForIndex.
 */
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using UnityEngine.UI;
using TMPro;

using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Messages.friends;
using Messages.account;
using Assets.Scripts.Logic;

public class FriendsSearchScreenController : ScreenController, IScrollViewContentControllerDataSource
{
	public ScrollViewContentController scrollView;
	public Button searchButton;
	public InputField searchInput;
	public Button refreshButton;
	public TextMeshProUGUI statusText;

	public TextMeshProUGUI numFriendsText;

	/// <summary>
	/// Rows shown by the scroll view; each successful reply replaces it, and every failure or empty
	/// result clears it.
	/// </summary>
	private List<RxFriends_FriendInfo> _friendInfos = new List<RxFriends_FriendInfo>();

	public override void BeginScreen()
	{
		base.BeginScreen();

		statusText.text = "";
		searchButton.onClick.AddListener(OnSearchButtonClicked);
		searchInput.onEndEdit.AddListener(OnFinishedEditingFriendName);
		// The refresh button reloads suggestions, not the last search.
		refreshButton.onClick.AddListener(LoadSuggestedFriends);

		if (numFriendsText.NonNull() ) {
			numFriendsText.NullSafeSetActive(true);
			FriendsManager friendsManager = ClientAccountData.LocalPlayer.GetFriendsManager();
			numFriendsText.text = GameDataManager.getLocalizedString("panel_friends_num_friends", new object[] { friendsManager.GetNumFriends(), friendsManager.GetMaxNumFriends() });
		}

		LoadSuggestedFriends();
	}

	private void OnFinishedEditingFriendName(string result)
	{
		// Ending an edit with an empty field does nothing, while pressing the search button with
		// an empty field falls back to suggestions.
		if (!result.IsNullOrEmpty()) {
			LoadSearchedFriendsBySearchKey(result);
		}
	}

	private void OnSearchButtonClicked()
	{
		LoadSearchedFriendsBySearchKey(searchInput.text);
	}

	private void LoadSearchedFriendsBySearchKey(string searchInput)
	{
		// An empty or null key shows suggestions instead of sending an empty search.
		if (searchInput.IsNullOrEmpty()) {
			LoadSuggestedFriends();
		} else {
			statusText.text = GameDataManager.getLocalizedString("panel_friends_loading", new object[] { });
			statusText.NullSafeSetActive(true);
			scrollView.NullSafeSetActive(false);

			var findAccountsRequest = new Messages.friends.RxFriends_FindAccountsRequest();
			findAccountsRequest.searchKey = searchInput;
			CommsManager.Instance.RequestServerResponse<Messages.friends.RxFriends_FindAccountsResponse>(
				findAccountsRequest
				, new CommsManagerNetMessageResponse<Messages.friends.RxFriends_FindAccountsResponse>((isSuccess, response) =>
					{
						if (isSuccess)
						{
							if (response.success)
							{
								// The else branch covers three cases: the screen was destroyed, it
								// is not active, or the reply has no accounts. The count check
								// runs on the unfiltered reply, so a reply holding only the local
								// player still shows the list, with zero rows.
								if (this != null && this.isActiveAndEnabled == true && response.accountInfos.Count > 0) {
									string myID = ClientAccountData.LocalPlayer.NorlarioGukey.ToString();
									// Drops entries without an accountSummary and the local
									// player's own account, matched by comparing playerID with the
									// gukey as a string.
									_friendInfos = response.accountInfos.Where<RxFriends_FriendInfo>(a => a.accountSummary.NonNull() && a.accountSummary.playerID != myID).ToList();
									scrollView.NullSafeSetActive(true);
									scrollView.RecreateAllCells(false);
									statusText.NullSafeSetActive(false);
								} else {
									_friendInfos.Clear();
									scrollView.RecreateAllCells(false);
									statusText.text = GameDataManager.getLocalizedString("panel_friends_find_no_friends", new object[] { });
									statusText.NullSafeSetActive(true);
								}
							}
							else
							{
								// The server answered but reported failure. Here the dialog gets
								// localization keys, while the isSuccess-false path below passes
								// strings that are already localized.
								RxLog.Log("failed friend search request");
								_friendInfos.Clear();
								scrollView.RecreateAllCells(false);
								statusText.NullSafeSetActive(false);

								BasicDialogPresenter.PresentDefaultBasicDialog(
									"panel_friends_find_failure_title",
									"panel_friends_find_failure_message",
									null,
									false,
									"default_dialog_confirm_button_title",
									"default_dialog_cancel_button_title");
							}
						}
						else
						{
							// isSuccess is false here, so no usable reply arrived; the list is
							// emptied and the loading text hidden before the dialog opens.
							RxLog.Log("failed timeout friend search request");
							_friendInfos.Clear();
							scrollView.RecreateAllCells(false);
							statusText.NullSafeSetActive(false);

							BasicDialogPresenter.PresentDefaultBasicDialog(
								GameDataManager.getLocalizedString("panel_friends_find_failure_timeout_title"),
								GameDataManager.getLocalizedString("panel_friends_find_failure_timeout_message"),
								null,
								false,
								"default_dialog_confirm_button_title",
								"default_dialog_cancel_button_title");
						}
					})
				,true
				, 10);
		}
	}

	private void LoadSuggestedFriends()
	{
		statusText.text = GameDataManager.getLocalizedString("panel_friends_loading", new object[] { });
		statusText.NullSafeSetActive(true);
		scrollView.NullSafeSetActive(false);
		// The refresh button stays disabled until the callback runs, and each branch of that
		// callback turns it back on.
		refreshButton.interactable = false;

		var suggestRequest = new Messages.friends.RxFriends_SuggestFriendsRequest();
		// Suggestions are requested for the current locale.
		suggestRequest.locale = GameDataManager.GetCurrentLocale();
		CommsManager.Instance.RequestServerResponse<Messages.friends.RxFriends_SuggestFriendsResponse>(
			suggestRequest
			, new CommsManagerNetMessageResponse<Messages.friends.RxFriends_SuggestFriendsResponse>((isSuccess, response) =>
				{
					if (isSuccess)
					{
						if (response.success)
						{
							if (this != null && this.isActiveAndEnabled == true && response.accountInfos.Count > 0) {
								// Unlike search results, suggestions are used as returned, without
								// removing the local player.
								_friendInfos = response.accountInfos;
								scrollView.NullSafeSetActive(true);
								scrollView.RecreateAllCells(false);
								statusText.NullSafeSetActive(false);
								refreshButton.interactable = true;
							} else {
								_friendInfos.Clear();
								scrollView.RecreateAllCells(false);
								statusText.text = GameDataManager.getLocalizedString("panel_friends_find_no_friends", new object[] { });
								statusText.NullSafeSetActive(true);
								refreshButton.interactable = true;
							}
						}
						else
						{
							RxLog.Log("failed friend suggest request");
							_friendInfos.Clear();
							scrollView.RecreateAllCells(false);
							statusText.NullSafeSetActive(false);
							refreshButton.interactable = true;

							BasicDialogPresenter.PresentDefaultBasicDialog(
								"panel_friends_find_failure_title",
								"panel_friends_find_failure_message",
								null,
								false,
								"default_dialog_confirm_button_title",
								"default_dialog_cancel_button_title");
						}
					}
					else
					{
						RxLog.Log("failed timeout friend suggest request");
						_friendInfos.Clear();
						scrollView.RecreateAllCells(false);
						statusText.NullSafeSetActive(false);
						refreshButton.interactable = true;

						BasicDialogPresenter.PresentDefaultBasicDialog(
							GameDataManager.getLocalizedString("panel_friends_find_failure_timeout_title"),
							GameDataManager.getLocalizedString("panel_friends_find_failure_timeout_message"),
							null,
							false,
							"default_dialog_confirm_button_title",
							"default_dialog_cancel_button_title");
					}
				})
			,false
			, 10);
	}

	public int NumberOfCellsInTable ()
	{
		// Row count for the scroll view, taken from _friendInfos as it stands when cells are
		// recreated.
		return _friendInfos.Count;
	}

	public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
	{
		// Expects FriendAddContentCell cells; index runs from 0 to NumberOfCellsInTable() - 1.
		FriendAddContentCell friendContentCell = cell as FriendAddContentCell;
		friendContentCell.SetData(_friendInfos[index]);
	}

	public void CellSelected(ScrollViewContentCell cell, int index)
	{
	}
}
