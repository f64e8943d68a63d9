/*
 * Shows one guild member row. SetPlayerInfo stores the member's summary and fills the player
 * panel, the localized grade and the time since the last session start. Awake wires the optional
 * fight button to fetch that member's friendly-duel team and open mission launch with it, or to
 * show a message when there is no usable team.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.MissionLaunch;
using Messages.account;
using Messages.pvp;
using Engine.Network;

public class GuildMembersContentCell : ScrollViewContentCell 
{
	#region Editor Variables

	public PlayerInfoPanel playerInfoPanel;
	public TextMeshProUGUI gradeText;
	public Image gradeImage;
	public Button fightButton;
	public TextMeshProUGUI lastSessionStartTimeAgoText;

	#endregion



	#region Fields

	/// <summary>
	/// Last summary passed to SetPlayerInfo; the fight handler reads it when the button is tapped.
	/// </summary>
	private RxAccount_PlayerSummary _summary;

    public string tempData = string.Empty;
	#endregion

	#region Unity Functions

	protected override void Awake()
	{
		base.Awake();

		gradeText.text = string.Empty;

		if (fightButton.NonNull())
		{
			fightButton.onClick.AddListener(() => {
				RxAccount_PlayerSummary summary = _summary;
				CommsManager.Instance.RequestServerResponse(new RxPVP_GetPVPTeamRequest() {
					playerID = summary.playerID,
					teamType = RxPVP_TeamType.FRIENDLY_DUEL
				}, (bool success, RxPVP_GetPVPTeamResponse response) => {
					// Needs at least one hero. A failed transport, a server rejection, a null team
					// or an empty hero list all show the same message.
					if (success && response.success && response.team != null && response.team.heroes.Count > 0)
					{
						ScreenDirector.Director.PushScreenWithKey ("MissionLaunch", (ScreenController controller) => {
							MissionLaunchScreenController ctrl = controller as MissionLaunchScreenController;
							// The summary is captured at tap time, so if the cell was reused
							// for another player meanwhile, the requested player's ID is still used.
							ctrl.InitializeFromFriendlyPVPTeam(summary.playerID, MissionType.FriendlyBattle, response.team);
						});
					}
					else
					{
						BasicDialogPresenter.PresentDefaultBasicDialog("CAN'T FIGHT", "This player does not have a defense team assigned :(");
					}
				});
			});
		}
	}

	#endregion

	#region Public Functions

	public void SetPlayerInfo(RxAccount_PlayerSummary summary, System.DateTime lastSessionStartDate, string grade)
	{
		_summary = summary;
		playerInfoPanel.setPlayer(summary, true);

		gradeText.text = GameDataManager.getLocalizedString (GameDataManager.GuildMemberGradeStringIDByGrade(grade));

		if (lastSessionStartTimeAgoText.NonNull())
		{
			// Time elapsed from the session start to the client clock; for example, a start three
			// hours ago gives a three-hour span, formatted by TimeTools.
			System.TimeSpan timeAgo = ClientTime.CurrentTime() - lastSessionStartDate;
			lastSessionStartTimeAgoText.text = GameDataManager.getLocalizedString ("guild_members_last_session_start_time_ago", TimeTools.GetPrettyStringForTime(timeAgo));
		}
	}

	#endregion

}
