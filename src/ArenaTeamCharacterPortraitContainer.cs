/*
 * Shows one member of a player's arena team and, on long press, opens a character summary dialog
 * for that member. Setup records the player ID, team index and a delegate that turns server member
 * info into a Character. OnLongPress reuses a Character built earlier; otherwise it asks the
 * server for the member and caches the delegate's result.
 */
using Assets.Scripts.Game.DuelingHall;
using Engine.Network;
using Messages.account;
using UnityEngine;

public class ArenaTeamCharacterPortraitContainer : CharacterPortraitContainer_Clickable_MissionLaunch {
   private Character _fullCharacter;
   private string _playerId;
   private int _teamIdx;
   private ArenaLeaderboardContentCell.GetCharacter _getCharacterDelegate;

   /// <summary>
   /// The delegate is stored even when the player and team index are unchanged, so a recycled cell
   /// always uses the newest one.
   /// </summary>
   public void Setup(string playerId, int teamIdx, ArenaLeaderboardContentCell.GetCharacter getCharacterDelegate) {
      _getCharacterDelegate = getCharacterDelegate;

      // Only a change of player or team index drops the cached Character, so repeated setup for
      // the same member keeps it and avoids another request.
      if (_playerId == playerId && _teamIdx == teamIdx) {
         return;
      } else {
         // If our player id is different, we need to clear our references, but if only the details are different we don't need to do this.
         _playerId = playerId;
         _teamIdx = teamIdx;
         _fullCharacter = null;
      }
   }

   protected override void OnLongPress() {
      if (!longPressEnabled) {
         return;
      }
      
      if (_fullCharacter != null) {
         PresentCharacterSummaryDialogForCharacter(_fullCharacter);
      } else if(_getCharacterDelegate != null) {
         RxAccount_GetPlayerArenaTeamMemberRequest getRequest = new RxAccount_GetPlayerArenaTeamMemberRequest();
         getRequest.playerID = _playerId;
         getRequest.teamMemberIndex = _teamIdx;

         CommsManager.Instance.RequestServerResponse(getRequest, new CommsManagerNetMessageResponse<RxAccount_GetPlayerArenaTeamMemberResponse>((summarySuccess, resp) => {
            if (resp.success && resp.memberInfo != null) {
               // Caching the result means later long presses open the dialog at once. A null
               // result leaves the cache empty, so the next press asks the server again.
               _fullCharacter = _getCharacterDelegate(resp.memberInfo);
               if (_fullCharacter != null) {
                  PresentCharacterSummaryDialogForCharacter(_fullCharacter);
               }
            }
         }));
      }
   }

}
