/*
 * Fills the end-of-replay dialog from a ReplayData: the mission name, the recording player's panel
 * and team portraits, and a result label. show chooses between two layouts. Arena, Tournament,
 * GuildWarPvP and FriendlyBattle missions that have a recorded opponent get a "winner" label on
 * the winning side, plus the opponent's panel and the last stage's opposing team. Every other case
 * hides the versus text, the opponent panel and the enemy portraits, and shows a victory or defeat
 * label instead. BeginScreen clears the mission name so no old text shows before show runs.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.MissionLaunch;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

namespace Assets.Scripts.Game.Combat
{
    public class ReplayCompleteDialogController : ScreenDialogController
    {
        public TextMeshProUGUI missionNameTextTMP;

        public TextMeshProUGUI playerVictoryText;
        public TextMeshProUGUI playerDefeatText;
        public TextMeshProUGUI opponentVictoryText;
        public TextMeshProUGUI vsText;

        public PlayerInfoPanel opponentPlayerInfoPanel;
        public PlayerInfoPanel playerInfoPanel;

        /// <summary>
        /// Portrait slots set in the prefab; show puts character i in slot i and hides the slots
        /// beyond the team size.
        /// </summary>
        public List<CharacterPortraitContainer> enemyContainers = new List<CharacterPortraitContainer>();
        public List<CharacterPortraitContainer> playerContainers = new List<CharacterPortraitContainer>();

        public override void BeginScreen()
        {
            base.BeginScreen();

            if (missionNameTextTMP != null)
            {
                missionNameTextTMP.text = string.Empty;
            }
        }

        public override void EndScreen()
        {
        }

        public void show(ReplayData info)
        {
            if (missionNameTextTMP != null)
            {
                missionNameTextTMP.text = info.missionInfo.missionName;
            }

            // All three result labels start hidden, so when the dialog is reused only the label
            // chosen below appears.
            playerVictoryText.NullSafeSetActive(false);
            playerDefeatText.NullSafeSetActive(false);
            opponentVictoryText.NullSafeSetActive(false);

            // Only these four mission types count as contests; together with a known opponent,
            // they select the versus layout.
            bool contestMission = false;
            if(info.missionInfo.missionType == MissionType.Arena || 
                info.missionInfo.missionType == MissionType.Tournament || 
                info.missionInfo.missionType == MissionType.GuildWarPvP || 
                info.missionInfo.missionType == MissionType.FriendlyBattle )
            {
                contestMission = true;
            }


            playerInfoPanel.setPlayer(info.recordingPlayerID.ToString());
            List<Character> playerCharacters = info.missionInfo.primaryTeam.getCharacters();
            // Example: a team of 3 with 5 containers shows slots 0 to 2 and hides 3 and 4;
            // characters beyond the container count are not shown.
            for (int i = 0; i < playerContainers.Count; i++)
            {
                CharacterPortraitContainer playerContainer = playerContainers[i];
                if (i < playerCharacters.Count)
                {
                    playerContainer.gameObject.SetActive(true);
                    playerContainer.setCharacter(playerCharacters[i]);
                }
                else
                {
                    playerContainer.gameObject.SetActive(false);
                }
            }

            // An opponent ID equal to the default RxGukey means none was recorded, so even a
            // contest mission uses the single-player layout.
            if(!contestMission ||  info.opponentPlayerID == default(RxGukey))
            {
                vsText.NullSafeSetActive(false);

                if (info.playerWon)
                {
                    playerVictoryText.text = GameDataManager.getLocalizedString("worldmap_raid_victory");
                    playerVictoryText.NullSafeSetActive(true);
                }
                else
                {
                    // The defeat text is set here but shown further down, behind its own null
                    // check.
                    playerDefeatText.text = GameDataManager.getLocalizedString("worldmap_raid_defeat");
                }

                if (!info.playerWon && playerDefeatText != null)
                    playerDefeatText.gameObject.SetActive(true);

                opponentPlayerInfoPanel.NullSafeSetActive(false);

                // Enemy slots are hidden in this layout because no opposing team is shown.
                for(int i = 0; i < enemyContainers.Count; i++)
                {
                    enemyContainers[i].NullSafeSetActive(false);
                }
            }
            else
            {
                // if contest mission, set winner/loser text

                if (info.playerWon)
                {
                    playerVictoryText.text = GameDataManager.getLocalizedString("replay_complete_winner");
                    playerVictoryText.NullSafeSetActive(true);
                }
                else 
                {
                    // A loss is shown as the opponent winning, using the same winner string on the
                    // opponent's label.
                    opponentVictoryText.text = GameDataManager.getLocalizedString("replay_complete_winner");
                    opponentVictoryText.NullSafeSetActive(true);
                }


                opponentPlayerInfoPanel.NullSafeSetActive(true);
                opponentPlayerInfoPanel.setPlayer(info.opponentPlayerID.ToString());
                
                // The opposing team comes from the last stage; indexing Count - 1 needs at least
                // one stage.
                List<Character> enemyCharacters = info.missionInfo.stages[info.missionInfo.stages.Count - 1].opposingTeam.getCharacters();
                for (int i = 0; i < enemyContainers.Count; i++)
                {
                    CharacterPortraitContainer enemyContainer = enemyContainers[i];
                    if (i < enemyCharacters.Count)
                    {
                        enemyContainer.gameObject.SetActive(true);
                        enemyContainer.setCharacter(enemyCharacters[i]);
                    }
                    else
                    {
                        enemyContainer.gameObject.SetActive(false);
                    }
                }
            
            }


        }
    }
}
