using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.hero;
using Messages.team;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Saves the heroes picked on the mission launch screen as a team under a name the player types.
/// Saving over a team the player already has keeps its id and replaces it; otherwise a new team is
/// made. The result callback gets the saved team, or false on cancel.
/// </summary>
public class CreateTeamDialogController : ScreenDialogController
{
	public delegate void CreateTeamResultDelegate(bool success, Team team);

	[RequiredForScreen]
	public InputField teamNameInput;

	public Button confirmButton;
	public Button cancelButton;

	private List<RxGukey> _heroIDs;
	private Team _teamToReplace;
	private CreateTeamResultDelegate _result;

	/// <summary>
	/// selectedTeam is the team the chooser has selected; it is saved over only if it is one of
	/// the player's teams.
	/// </summary>
	public void Init(List<RxGukey> heroIDs, Team selectedTeam, CreateTeamResultDelegate result)
	{
		_heroIDs = heroIDs;
		_result = result;
		_teamToReplace = selectedTeam != null && ClientAccountData.LocalPlayer.teams.ContainsKey(selectedTeam.teamID) ? selectedTeam : null;
		teamNameInput.text = _teamToReplace != null ? _teamToReplace.getName() : string.Empty;
	}

	private void Start()
	{
		if (confirmButton.NonNull())
		{
			confirmButton.onClick.AddListener(DialogDidConfirm);
		}
		if (cancelButton.NonNull())
		{
			cancelButton.onClick.AddListener(DialogDidCancel);
		}
	}

	/// <summary>
	/// Sends the team; the dialog closes once the server has saved it. An empty name is refused.
	/// </summary>
	public override void DialogDidConfirm()
	{
		string teamName = teamNameInput.text.Trim();
		if (teamName.IsNullOrEmpty())
		{
			BasicDialogPresenter.PresentDefaultBasicDialog("Error", GameDataManager.getLocalizedString("save_team_empty_name"));
			return;
		}

		RxTeam_AddTeamRequest request = new RxTeam_AddTeamRequest();
		request.team.teamID = _teamToReplace != null ? _teamToReplace.teamID : RxGukey.NewRandom();
		request.team.teamName = teamName;
		request.team.heroes.AddRange(_heroIDs);

		CommsManager.Instance.RequestServerResponse(request, (bool receivedResponse, RxTeam_AddTeamResponse response) =>
		{
			if (receivedResponse && response.success)
			{
				Team team = new Team(response.team.teamID, response.team.teamName);
				team.teamType = Team.TeamType.Player;
				foreach (RxGukey heroID in response.team.heroes)
				{
					team.addCharacter(ClientAccountData.LocalPlayer.getHeroByID(heroID), true);
				}
				if (ClientAccountData.LocalPlayer.teams.ContainsKey(team.teamID))
				{
					ClientAccountData.LocalPlayer.removeTeam(team.teamID);
				}
				ClientAccountData.LocalPlayer.addTeam(team);

				if (_result != null)
				{
					_result(true, team);
				}
				base.DialogDidConfirm();
			}
			else
			{
				BasicDialogPresenter.PresentBasicConnectionErrorDialog(receivedResponse ? response.failReasonStr : null, false);
			}
		});
	}

	public override void DialogDidCancel()
	{
		if (_result != null)
		{
			_result(false, null);
		}
		base.DialogDidCancel();
	}
}
