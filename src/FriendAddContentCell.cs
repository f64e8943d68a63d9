/*
 * Shows a player who can be added as a friend, with their info panel, representative hero and time
 * since their last session, plus visit and invite buttons. SetData must run before either button
 * is clicked, since both read the stored friend info. Visit opens that player's barracks. Invite
 * disables its button and asks the friends manager for an invitation; the first callback relabels
 * the button and the second re-enables it.
 */
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Barracks;
using Assets.Scripts.Game.MissionLaunch;
using Messages.friends;
using System;
using UnityEngine;
using UnityEngine.UI;

public class FriendAddContentCell : ScrollViewContentCell
{
	public PlayerInfoPanel playerInfo;

	public CharacterPortraitContainer repHero;

	public Button visitButton;

	public Button inviteButton;

	public TMPro.TextMeshProUGUI inviteButtonText;

	public TMPro.TextMeshProUGUI lastLoginTimeAgo;

	private RxFriends_FriendInfo _friendInfo;

	protected override void Awake()
	{
		if (visitButton.NonNull())
		{
			visitButton.onClick.AddListener(OnVisitButtonClicked);
		}
		if (inviteButton.NonNull())
		{
			inviteButton.onClick.AddListener(OnInviteButtonClicked);
		}
	}

	public void SetData(RxFriends_FriendInfo friendInfo)
	{
		RxLog.Log("FriendAddContentCell.SetData " + friendInfo);
		_friendInfo = friendInfo;
		if (playerInfo.NonNull())
		{
			playerInfo.setPlayer(_friendInfo.accountSummary);
		}
		if (lastLoginTimeAgo.NonNull())
		{
			TimeSpan sinceLastSession = ClientTime.CurrentTime() - _friendInfo.accountSummary.lastSessionStartDate;
			// A zero or negative gap, such as a session start at or after the client clock, shows
			// the online text instead.
			if (sinceLastSession.TotalSeconds > 0.0)
			{
				lastLoginTimeAgo.text = GameDataManager.getLocalizedString("panel_friends_last_session_start_time_ago", TimeTools.GetPrettyStringForTime(sinceLastSession));
			}
			else
			{
				lastLoginTimeAgo.text = GameDataManager.getLocalizedString("panel_friends_online");
			}
		}
		Character character = GlobalDataCache.characterFromPlatformItem(_friendInfo.platformHero);
		repHero.setCharacter(character);
		// Resets the invite button for a reused cell, since an earlier invite may have left it
		// disabled or relabelled.
		inviteButton.interactable = true;
		inviteButtonText.text = GameDataManager.getLocalizedString("friendsSendRequest_button");
	}

	public void OnVisitButtonClicked()
	{
		RxLog.Log("FriendAddContentCell.OnVisitButtonClicked");
		BarrackManager.Instance.ShowBarracks(new RxGukey(_friendInfo.accountSummary.playerID));
	}

	public void OnInviteButtonClicked()
	{
		RxLog.Log("FriendAddContentCell.OnInviteButtonClicked");
		// Disabled before the request so that repeated clicks cannot send another request while
		// one is pending.
		inviteButton.interactable = false;
		ClientAccountData.LocalPlayer.GetFriendsManager().RequestCreateInvitation(_friendInfo.accountSummary, delegate
		{
			inviteButtonText.text = GameDataManager.getLocalizedString("friendsSendRequestDone_button");
		}, delegate
		{
			inviteButton.interactable = true;
		});
	}
}
