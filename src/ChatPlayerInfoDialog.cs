/*
 * Popup showing another player's profile from chat. BeginScreen wires the button listeners first.
 * SetPlayerGukey then fills placeholders and asynchronously loads the player summary, guild name
 * and representative hero. The block, invite, visit, duel and direct-message handlers all act on
 * the gukey last set.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Matrix.Xmpp.Base;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Engine.Network;
using UnityEngine.UI;
using Messages.account;
using Messages.guild;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Logic;

public class ChatPlayerInfoDialog : ScreenDialogController
{
	[RequiredForScreen]
	public TextMeshProUGUI PlayerNameText;
	[RequiredForScreen]
	public TextMeshProUGUI GuildNameText;
	[RequiredForScreen]
	public TextMeshProUGUI VIPLevelText;
	[RequiredForScreen]
	public TextMeshProUGUI AccountLevelText;
	[RequiredForScreen]
	public TextMeshProUGUI ArenaRankText;
	[RequiredForScreen]
	public TextMeshProUGUI TrophyCountText;
	[RequiredForScreen]
	public Image PlayerPortraitImage;
	[RequiredForScreen]
	public Button BlockButton;
	[RequiredForScreen]
	public TextMeshProUGUI BlockButtonText;
	[RequiredForScreen] 
	public Button VisitBarracksButton;
	[RequiredForScreen]
	public Button InviteFriendButton;
	[RequiredForScreen]
	public Button DuelButton;
	[RequiredForScreen]
	public CharacterPortraitContainer repHero;
	
	/// <summary>
	/// Not required by the screen. It is hidden in BeginScreen, though OnMessageSelected can still
	/// be bound to it.
	/// </summary>
	public Button MessageButton;

	/// <summary>
	/// Assigned only after a successful load; OnInviteFriendSelected passes it on.
	/// </summary>
	private RxAccount_PlayerSummary _playerSummary;
	private bool _canAddFriend;

	public override void BeginScreen()
	{
		// True when there is no visualizer or it holds no mission instance. In that case visit and
		// duel perform their actions; otherwise they show a disabled sprite and an error dialog.
		bool isMissionInstance = MissionInstanceVisualizer.currentInstance == null || MissionInstanceVisualizer.currentInstance.getMissionInstance() == null;

		if (isMissionInstance)
        {
			VisitBarracksButton.onClick.AddListener(OnVisitSelected);
			DuelButton.onClick.AddListener(OnDuelSelected);
        } else
        {
			VisitBarracksButton.image.sprite = VisitBarracksButton.spriteState.disabledSprite;
			VisitBarracksButton.onClick.AddListener(() =>
			{
				BasicDialogPresenter.PresentDefaultBasicDialog("playerInfoVisit_error_title", "playerInfoVisit_error_desc");
			});

			DuelButton.image.sprite = DuelButton.spriteState.disabledSprite;
			DuelButton.onClick.AddListener(() =>
			{
				BasicDialogPresenter.PresentDefaultBasicDialog("playerInfoDuel_error_title", "playerInfoDuel_error_desc");
			});
		}

		InviteFriendButton.onClick.AddListener(OnInviteFriendSelected);

		MessageButton.NullSafeSetActive(false);

		repHero.setCharacter(null);
	}

	public RxGukey PlayerGukey { get; private set; }

	public void SetPlayerGukey(RxGukey playerGukey)
	{
		// Reopening for the same gukey skips the reload and keeps current button states.
		if (PlayerGukey == playerGukey)
			return;

		// For the local player, the block button is hidden and inviting is turned off.
		this.BlockButton.NullSafeSetActive(ClientAccountData.LocalPlayer.RumplayerGukey != playerGukey);
		if (playerGukey != ClientAccountData.LocalPlayer.RumplayerGukey)
			_canAddFriend = true;
		else
			_canAddFriend = false;
		
		// Invite stays enabled only for another player who is not already a friend.
		InviteFriendButton.interactable = ClientAccountData.LocalPlayer.GetFriendsManager().GetFriendshipStatus(playerGukey) != FriendsManager.FriendshipStatus.Friend && _canAddFriend;
		
		PlayerGukey = playerGukey;

		List<string> playerGukeys = new List<string>();
		playerGukeys.Add(PlayerGukey.ToString());

		// Placeholders remain until the async lookup fills them.
		PlayerNameText.text = "...";
		VIPLevelText.text = "...";
		AccountLevelText.text = "...";
		GuildNameText.text = "...";
		TrophyCountText.text = "...";
		ArenaRankText.text = "...";
		RefreshBlockedText();

		GlobalDataCache.getPlayerData(playerGukeys, (bool success, List<RxAccount_PlayerSummary> results) =>
			{
				// On failure the dialog is cancelled and a connection error is shown. A successful
				// but empty result leaves the placeholders in place.
				if (success)
				{
					if (results.Count > 0)
					{
						_playerSummary = results[0];
						PlayerNameText.text = _playerSummary.accountName;
						AccountLevelText.text = ClientAccountData.AccountLevelForXP(_playerSummary.accountXP).ToString();
						VIPLevelText.text = GameDataManager.getLocalizedString("vip_level_prefix", ClientAccountData.VIPLevelForXP(_playerSummary.vipXP));
						TrophyCountText.text = GameDataManager.getLocalizedString("info_popup_trophy_text", _playerSummary.trophyCount);
						ArenaRankText.text = GameDataManager.getLocalizedString("info_popup_arena_rank", GameDataManager.ArenaRankForTrophyCount(_playerSummary.trophyCount));
						PlayerPortraitImage.SafeSetSpriteAsync("atlas-avatars",GameDataManager.emblemIDToPath(_playerSummary.accountEmblemID, false));
						
						// The guild name is set only when a non-null result and the label both
						// exist; otherwise it stays "...".
						GlobalDataCache.getGuildDataSingle(_playerSummary.lastGuildID, (guildDataSuccess, guildDataResults) =>
						{
							if (guildDataSuccess && guildDataResults.Count > 0 && guildDataResults[0] != null && GuildNameText != null)
							{
								GuildNameText.text = GameDataManager.getLocalizedString("guild_guildname_prefix", guildDataResults[0].name);
							}
						}, returnDefaultOnError: true);

						if (!String.IsNullOrEmpty(_playerSummary.representativeHeroID))
						{
							// Looks in the cache first. On a miss it asks the server and adds the
							// returned hero to the cache, so a later lookup finds it.
							Character repCharacter = GlobalDataCache.getCharacterForKey(new RxGukey(_playerSummary.representativeHeroID));
							if (repCharacter == null)
							{
								CommsManager.Instance.RequestServerResponse(new Messages.friends.RxFriends_GetPlatformHeroesRequest()
								{
									heroGukeys = new List<string> { _playerSummary.representativeHeroID }
								}, (bool receivedResponse, Messages.friends.RxFriends_GetPlatformHeroesResponse response) =>
								{
									if (receivedResponse && response.success)
									{
										if (response.platformHeroes.Count > 0)
										{
											Character character = GlobalDataCache.characterFromPlatformItem(response.platformHeroes[0]);
											if (character != null)
											{
												GlobalDataCache.addCharacterData(character);
												repHero.setCharacter(character);
											}
										}
									}
								});
							}
							else
							{
								repHero.setCharacter(repCharacter);
							}
						}
						else
						{
							repHero.setCharacter(null);
						}
					}
				}
				else
				{
					DialogDidCancel();
					BasicDialogPresenter.PresentBasicConnectionErrorDialog();
				}
			});	
	}

	public void OnBlockSelected()
	{
		// Toggles the ignore state, then refreshes the label to match.
		if (ClientAccountData.LocalPlayer.ChatManager.IsPlayerIgnored(PlayerGukey))
			ClientAccountData.LocalPlayer.ChatManager.UnblockUserWithGukey (PlayerGukey); 
		else
			ClientAccountData.LocalPlayer.ChatManager.BlockUserWithGukey (PlayerGukey); 
		
		RefreshBlockedText();
	}

	void RefreshBlockedText()
	{
		if (ClientAccountData.LocalPlayer.ChatManager.IsPlayerIgnored(PlayerGukey))
			BlockButtonText.text = GameDataManager.getLocalizedString("chat_unblock");
		else
			BlockButtonText.text = GameDataManager.getLocalizedString("chat_block");
	}

	public void OnVisitSelected()
	{
		Assets.Scripts.Game.Barracks.BarrackManager.Instance.ShowBarracks(PlayerGukey);
	}

	public void OnDuelSelected()
	{
		Assets.Scripts.Game.Arena.DuelingHallScreenController.BeginDuel(PlayerGukey.ToString());
	}
	
	public void OnInviteFriendSelected()
	{
		// Disabled immediately, so repeated taps send no further invitations. It stays off until
		// SetPlayerGukey is called for a different player.
		_canAddFriend = false;
		InviteFriendButton.interactable = false;
		ClientAccountData.LocalPlayer.GetFriendsManager().RequestCreateInvitation(_playerSummary);
	}

	public void OnMessageSelected()
	{
		// Direct messages are offered only to members of the local player's guild, matched by
		// gukey string.
		if (ClientAccountData.LocalPlayer.guildData.membersByID.ContainsKey(PlayerGukey.ToString()))
		{
			BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("chat_dm_title"), GameDataManager.getLocalizedString("chat_dm_message"), (basicDialog) => {
				basicDialog.onDialogConfirmed.AddListener((sdc) => {
					if (basicDialog.InputField.text != null)
					{
						ClientAccountData.LocalPlayer.ChatManager.SendMessageToUser(ClientAccountData.LocalPlayer.AccountName, PlayerGukey, basicDialog.InputField.text);
					}
				});
			}, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, true);
		}
		else
		{
			BasicDialogPresenter.PresentDefaultBasicDialog("chat_dm_not_allowed_title", "chat_dm_not_allowed_message");
		}
	}
}
