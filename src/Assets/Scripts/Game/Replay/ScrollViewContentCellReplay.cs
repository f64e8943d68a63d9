/*
 * Fills one row of the replay list from either a locally saved ReplayManagerEntry or a guild war
 * defense event. Its share, view and delete buttons turn into calls on ReplayManager, guild chat
 * and ReplayViewShareDialog. Each Configure method clears the other source, so at most one of
 * entry and defenseEvent is set, and each handler branches on which one it is.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.account;
using Messages.guildwar;
using Assets.Scripts.Game.Replay;

namespace Assets.Scripts.Game.Replay
{
public class ScrollViewContentCellReplay : ScrollViewContentCell
{
    public Button shareButton;
    public Button deleteButton;
    public TextMeshProUGUI replayName;
    public TextMeshProUGUI replayDate;
    public TextMeshProUGUI resultText;

    private ReplayManagerEntry entry;
    private RxGuildWar_DefenseEvent defenseEvent;

    /// <summary>
    /// A local replay is uploaded before it is announced, so its chat event is sent from the upload
    /// callback, and a failed upload re-enables the button. A defense event is announced straight
    /// away using the attacker's replay ID, with no upload.
    /// </summary>
    public void OnShareClicked()
    {
        if(entry != null)
        {
            ReplayManager.instance.UploadReplay(entry, (bool success)=>
                {
                    if(success)
                    {
                        ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(ChatSpecialEvent.FactorySpecialEventForReplayShared(ClientAccountData.LocalPlayer.AccountName,
                                                                                                                                                          ClientAccountData.LocalPlayer.RumplayerGukey.ToString(),
                                                                                                                                                          entry.uniqueID));
                    }
                    else 
                    {
                        shareButton.interactable = true;
                    }
                });
        }
        else if(defenseEvent != null)
        {            
            ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToGuildChat(ChatSpecialEvent.FactorySpecialEventForReplayShared(ClientAccountData.LocalPlayer.AccountName,
                                                                                                                                              ClientAccountData.LocalPlayer.RumplayerGukey.ToString(),
                                                                                                                                              defenseEvent.attackerReplayID.ToString()));
        }

        // This runs right after the upload starts and before its callback, so the button stays
        // disabled while the upload is in flight and after a success.
        shareButton.interactable = false;
    }

    public void OnViewClicked()
    {
        if(entry != null)
        {
            ReplayManager.instance.Play(entry);
        }
        else if(defenseEvent != null)
        {
            // Defense event replays are fetched by ID: SetReplayID makes the dialog start the
            // download.
            ScreenDirector.Director.PushDialogWithKey("ReplayViewShareDialog", (ScreenDialogController controller)=>
                {
                    ReplayViewShareDialog dialog = controller as ReplayViewShareDialog;

                    if(dialog != null)
                    {
                        dialog.SetReplayID(defenseEvent.attackerReplayID.ToString());
                    }
                });
        }
    }

    public void OnDeleteClicked()
    {
        if(entry != null)
        {
            ReplayManager.instance.DeleteEntry(entry);
            // DeleteEntry runs with save on, so the index is rewritten before ReplayDeletedMessage
            // is fired with the removed entry.
            EventManager.fire(new ReplayDeletedMessage() { entry = entry });
        }
    }

    public void ConfigureForReplayManagerEntry(ReplayManagerEntry entry)
    {
        defenseEvent = null;
        this.entry = entry;
        
        replayName.text = entry.name;
        replayDate.text = entry.savedDate.ToString();
               
        deleteButton.NullSafeSetActive(true);
        // Sharing is offered only when the last server connection enables it; deleting is always
        // offered for local entries.
        shareButton.NullSafeSetActive(LoginManager.Instance.LastServerConnectionData.ReplaySharingEnabled);

        if(entry.playerWon == true)
        {
            resultText.text = GameDataManager.getLocalizedString("label_win");
        }
        else
        {
            resultText.text = GameDataManager.getLocalizedString("label_loss");
        }
    }

    public void ConfigureForDefenseEvent(RxGuildWar_DefenseEvent defenseEvent)
    {
        entry = null;
        this.defenseEvent = defenseEvent;

        replayName.text = "...";
        // The name shows a placeholder until the attacker's account summary arrives. The callback
        // checks this against null because Unity's equality reports a destroyed cell as null, so a
        // destroyed row is not written to. With a failed or empty result, a default title is used.
        GlobalDataCache.getPlayerDataSingle(defenseEvent.attackerAccountID.ToString(), 
                                            (bool success, List<RxAccount_PlayerSummary> results) =>                                            {                                                if(this != null)                                                {                                                    if(success && results.Count > 0)                                                    {                                                        replayName.text = GameDataManager.getLocalizedString("guildwar_replay_vs_title", results[0].accountName, ClientAccountData.LocalPlayer.AccountName);                                                    }                                                    else                                                    {                                                        replayName.text = GameDataManager.getLocalizedString("guildwar_replay_default_title");                                                    }                                                }                                            });
        replayDate.text = defenseEvent.timestamp.ToString();
        shareButton.NullSafeSetActive(LoginManager.Instance.LastServerConnectionData.ReplaySharingEnabled);
        // Hidden because OnDeleteClicked acts only on a local entry.
        deleteButton.NullSafeSetActive(false);

        if(defenseEvent.defenseSuccess == true)
        {
            resultText.text = GameDataManager.getLocalizedString("label_win");
        }
        else
        {
            resultText.text = GameDataManager.getLocalizedString("label_loss");
        }
    }
}
}
