using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using Messages.pvp;

namespace Assets.Scripts.Game.Arena {
   /// <summary>
   /// The dueling hall, where a player fights another player's friendly duel team in a friendly
   /// battle that wins and loses nothing.
   /// </summary>
   public class DuelingHallScreenController : ScreenController {
      /// <summary>
      /// Fetches the opponent's friendly duel team and opens the mission launch screen against it.
      /// An opponent with no team, or no answer, gets a dialog instead.
      /// </summary>
      public static void BeginDuel(string opponentPlayerID) {
         CommsManager.Instance.RequestServerResponse(new RxPVP_GetPVPTeamRequest() {
            playerID = opponentPlayerID,
            teamType = RxPVP_TeamType.FRIENDLY_DUEL
         }, (bool success, RxPVP_GetPVPTeamResponse response) => {
            if (success && response.success && response.team != null && response.team.heroes.Count > 0) {
               ScreenDirector.Director.PushScreenWithKey("MissionLaunch", (ScreenController controller) => {
                  MissionLaunchScreenController missionLaunch = controller as MissionLaunchScreenController;
                  missionLaunch.InitializeFromFriendlyPVPTeam(opponentPlayerID, MissionType.FriendlyBattle, response.team);
               });
            } else {
               BasicDialogPresenter.PresentDefaultBasicDialog("playerInfoDuel_error_title", "playerInfoDuel_error_desc");
            }
         });
      }
   }
}
