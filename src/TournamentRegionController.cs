/*
 * Runs the tournament entry on the world map on top of the rift unlock base. It reads the
 * tournament_enabled game def in Awake, and every handler here does nothing or forces the locked
 * look when that flag is off. CheckUnlockState sets two states: unlocked, once the configured
 * story region is done at the configured difficulty, and available, when the tournament manager
 * returns a tournament for the player's level. These two states drive the rift on/off objects and
 * the shroud. OnClick either opens the tournament screen or explains why it can't.
 */
using UnityEngine;
using Assets.Scripts.Core_Library.Screen_Management;

public class TournamentRegionController : RiftUnlockController
{
    public GameObject comingSoon;
    private bool _available;
    /// <summary>
    /// Read once in Awake and never changed afterwards.
    /// </summary>
    private bool _tournamentEnabled;

    protected override void Awake()
    {
        // Set before base.Awake, so the overrides below already have the flag if the base calls
        // them during its setup.
        _tournamentEnabled = GameDataManager.gameDefs.GetBool("tournament_enabled");
        comingSoon.NullSafeSetActive(!_tournamentEnabled);

        base.Awake();

        EventManager.addListener<TournamentUnlockedMessage>(OnShowTournamentUnlocked);
        EventManager.addListener<TournamentUpdateEvent>(OnTournamentUpdateMessage);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        EventManager.removeListener<TournamentUnlockedMessage>(OnShowTournamentUnlocked);
        EventManager.removeListener<TournamentUpdateEvent>(OnTournamentUpdateMessage);
    }

    private void OnShowTournamentUnlocked(TournamentUnlockedMessage msg)
    {
        if (_tournamentEnabled)
        {
            StartCoroutine(MoveToAndShowUnlock(titleLocalizationKey));
        }
    }

    private void OnTournamentUpdateMessage(TournamentUpdateEvent msg)
    {
        if (_tournamentEnabled)
        {
            CheckUnlockState(false);
        }
    }

    protected override void CheckUnlockState(bool isInit)
    {
        if (_tournamentEnabled)
        {
            if (!_unlocked)
            {
                // The story key and difficulty both come from game defs, through field names held
                // by the base class.
                StoryRegion region = ClientAccountData.LocalPlayer.worldMap.GetStoryRegionForKey(GameDataManager.gameDefs.GetString(gameDefStoryKeyUnlock));
                if (region != null)
                {
                    if (region.completedDifficulties.Contains(GameDataManager.gameDefs.GetString(gameDefStoryDiffUnlock)))
                    {
                        _unlocked = true;

                        // Once unlocked, this stops listening to story, map and tournament
                        // updates. After that, availability is refreshed only by later direct
                        // calls, such as OnClick.
                        EventManager.removeListener<UpdateStoryProgressMessage>(OnUpdateStoryProgressMessage);
                        EventManager.removeListener<WorldMapUpdatedMessage>(OnMapUpdated);
                        EventManager.removeListener<TournamentUpdateEvent>(OnTournamentUpdateMessage);

                        _available = ClientAccountData.LocalPlayer.tournamentManager.GetAvailableTournamentForLevel() != null;
                    }
                }
            }
            else if (ClientAccountData.LocalPlayer != null && ClientAccountData.LocalPlayer.tournamentManager != null)
            {
                _available = ClientAccountData.LocalPlayer.tournamentManager.GetAvailableTournamentForLevel() != null;
            }

            // The rift shows as on only when it is both unlocked and available. Otherwise the off
            // object and the shroud both show.
            riftOn.NullSafeSetActive(_unlocked && _available);
            riftOff.NullSafeSetActive(!_unlocked || !_available);

            shroud.NullSafeSetActive(!_unlocked || !_available);
        }
        else
        {
            // With tournaments disabled, the entry always shows as off and shrouded.
            riftOn.NullSafeSetActive(false);
            riftOff.NullSafeSetActive(true);

            shroud.NullSafeSetActive(true);
        }
    }


    public override void OnClick()
    {
        if (_tournamentEnabled)
        {
            if (_unlocked)
            {
                // Availability is re-queried on each click, not taken from the last
                // CheckUnlockState.
                _available = ClientAccountData.LocalPlayer.tournamentManager.GetAvailableTournamentForLevel() != null;
                if (_available)
                {
                    ClientAccountData.LocalPlayer.tournamentManager.ShowTournamentScreen();
                }
                else
                {
                    var tournament = ClientAccountData.LocalPlayer.tournamentManager.NextAvailableTournamentForLevel(false);
                    if (tournament != null)
                    {
                        var eventID = tournament.GetStringWithDefault("id");
                        var events = tournament.GetStringWithDefault("activeTimespan");
                        // SpawnFromData receives the next tournament's id and whether the current
                        // client time falls inside its activeTimespan. A false return falls back
                        // to the generic locked dialog.
                        if (!EventDialog.SpawnFromData(eventID, GameDataManager.IsTimeWithinTimespan(ClientTime.CurrentTime(), events)))
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog(
                                GameDataManager.getLocalizedString("worldmap_tournament_locked"),
                                GameDataManager.getLocalizedString("worldmap_tournament_inactive"), null,
                                false, "default_dialog_confirm_button_title",
                                "default_dialog_cancel_button_title", true,
                                false, false);
                        }                        
                    }
                    else
                    {
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_tournament_locked"),
                                GameDataManager.getLocalizedString("worldmap_tournament_inactive"), null,
                                false, "default_dialog_confirm_button_title",
                                "default_dialog_cancel_button_title", true,
                                false, false);
                    }
                }
            }
            else
            {
                // When still locked, the dialog names the story region that must be beaten. Its
                // title is looked up through the tournament_unlockedStoryKey game def.
                var name = GameDataManager.getLocalizedString(GameDataManager.storyRegionData[GameDataManager.gameDefs.GetString("tournament_unlockedStoryKey")].GetStringWithDefault("title", string.Empty));
                BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("worldmap_tournament_locked"),
                    GameDataManager.getLocalizedString("worldmap_temple_defeat_to_unlock", name), null,
                    false, "default_dialog_confirm_button_title",
                    "default_dialog_cancel_button_title", true,
                    false, false);
            }
        }
    }
}
