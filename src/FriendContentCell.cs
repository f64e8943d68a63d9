/*
 * Shows one friend in the friends list and switches between a normal view with gifting and a
 * manage view with delete and undo. Button visibility depends on the panel state, which arrives
 * through a SetStateEvent listener added in Awake and removed in OnDestroy, and on a local
 * pending-delete flag. Delete and undo only flip that flag, refresh the row and pass the player's
 * id to the callbacks given to SetData. Gifting goes straight to the friends manager.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using Messages.account;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FriendContentCell : ScrollViewContentCell
{
	public delegate void OnDeleteClickedCallback(RxGukey playerGukey);

	public delegate void OnUndoClickedCallback(RxGukey playerGukey);

	public PlayerInfoPanel playerInfo;

	public TMPro.TextMeshProUGUI statusText;

	public GameObject giftSent;

	public Button giftButton;

	public Button deleteButton;

	public Button undoButton;

	private RxAccount_PlayerSummary _playerSummary;

	private OnDeleteClickedCallback _onDeleteClickedCallback;

	private OnUndoClickedCallback _onUndoClickedCallback;

	private FriendsListPanel.State _state;

	/// <summary>
	/// True from a delete press until undo or the next state change; it swaps delete for undo and
	/// replaces the status text.
	/// </summary>
	private bool _requestDelete;

	protected override void Awake()
	{
		if (giftButton.NonNull())
		{
			giftButton.onClick.AddListener(OnGiftButtonClicked);
		}
		if (deleteButton.NonNull())
		{
			deleteButton.onClick.AddListener(OnDeleteButtonClicked);
		}
		if (undoButton.NonNull())
		{
			undoButton.onClick.AddListener(OnUndoButtonClicked);
		}
		EventManager.addListener<FriendsListPanel.SetStateEvent>(OnSetState);
	}

	public void OnDestroy()
	{
		EventManager.removeListener<FriendsListPanel.SetStateEvent>(OnSetState);
	}

	public void SetData(RxAccount_PlayerSummary summary, OnDeleteClickedCallback onDeleteClickedCallback, OnUndoClickedCallback onUndoClickedCallback)
	{
		RxLog.Log("FriendContentCell.SetData " + summary);
		_playerSummary = summary;
		_onDeleteClickedCallback = onDeleteClickedCallback;
		_onUndoClickedCallback = onUndoClickedCallback;
		if (playerInfo.NonNull())
		{
			playerInfo.setPlayer(_playerSummary);
		}
		Refresh();
	}

	private void Refresh()
	{
		bool isManaging = _state == FriendsListPanel.State.Manage;
		deleteButton.NullSafeSetActive(isManaging && !_requestDelete);
		undoButton.NullSafeSetActive(isManaging && _requestDelete);
		// Gift shows only in the normal view, when gifting is allowed for this launch and the
		// manager says this friend can receive a gift.
		giftButton.NullSafeSetActive(!isManaging && LoginManager.Instance.lastGameLaunch.AllowFriendGifting && ClientAccountData.LocalPlayer.GetFriendsManager().CanGift(_playerSummary.playerID));
		// Reads the gift button's state set on the line above, so these two lines must stay in
		// this order.
		giftSent.NullSafeSetActive(!isManaging && LoginManager.Instance.lastGameLaunch.AllowFriendGifting && !giftButton.IsActive());
		if (statusText.NonNull())
		{
			if (_requestDelete)
			{
				statusText.text = GameDataManager.getLocalizedString("panel_friends_delete_success_message");
				// Returning here keeps the delete message instead of the last-session text.
				return;
			}
			TimeSpan sinceLastSession = ClientTime.CurrentTime() - _playerSummary.lastSessionStartDate;
			if (sinceLastSession.TotalSeconds > 0.0)
			{
				statusText.text = GameDataManager.getLocalizedString("panel_friends_last_session_start_time_ago", TimeTools.GetPrettyStringForTime(sinceLastSession));
			}
			else
			{
				statusText.text = GameDataManager.getLocalizedString("panel_friends_online");
			}
		}
	}

	private void OnSetState(FriendsListPanel.SetStateEvent setStateEvent)
	{
		RxLog.Log("FriendContentCell.OnSetState " + setStateEvent.GetState());
		// Refresh below sets all four objects again from the new state, so its rules decide what
		// is finally shown.
		switch (setStateEvent.GetState())
		{
		case FriendsListPanel.State.Manage:
			deleteButton.NullSafeSetActive(true);
			undoButton.NullSafeSetActive(false);
			giftButton.NullSafeSetActive(false);
			giftSent.NullSafeSetActive(false);
			break;
		case FriendsListPanel.State.Normal:
			deleteButton.NullSafeSetActive(false);
			undoButton.NullSafeSetActive(false);
			giftButton.NullSafeSetActive(ClientAccountData.LocalPlayer.GetFriendsManager().CanGift(_playerSummary.playerID));
			giftSent.NullSafeSetActive(LoginManager.Instance.lastGameLaunch.AllowFriendGifting && !giftButton.IsActive());
			break;
		}
		_state = setStateEvent.GetState();
		// Every state change clears a pending delete, so leaving and re-entering manage mode shows
		// delete again rather than undo.
		_requestDelete = false;
		Refresh();
	}

	private void OnDeleteButtonClicked()
	{
		RxLog.Log("FriendContentCell.OnDeleteButtonClicked " + _playerSummary.accountName);
		_requestDelete = true;
		Refresh();
		// A null callback is skipped; the flag and the view still change.
		if (_onDeleteClickedCallback.NonNull())
		{
			_onDeleteClickedCallback(new RxGukey(_playerSummary.playerID));
		}
	}

	private void OnUndoButtonClicked()
	{
		RxLog.Log("FriendContentCell.OnUndoButtonClicked " + _playerSummary.accountName);
		_requestDelete = false;
		Refresh();
		if (_onUndoClickedCallback.NonNull())
		{
			_onUndoClickedCallback(new RxGukey(_playerSummary.playerID));
		}
	}

	public void OnGiftButtonClicked()
	{
		RxLog.Log("FriendContentCell.OnGiftButtonClicked");
		// The row's gift button is not refreshed here; it changes on the next Refresh.
		ClientAccountData.LocalPlayer.GetFriendsManager().SendGift(_playerSummary.playerID);
	}
}
