/*
 * Runs the hero fusion screen. The player picks one target hero in a chooser, then picks material
 * heroes that fill portrait containers, and the screen sends a fusion, rank-up or evolution
 * request to the server. A private State value decides which panel, buttons and chooser limits
 * apply, and only the Enter…State methods change it along with the panels and limits.
 * toggleCharacter takes every chooser, container and hero-viewer click and routes it either to
 * target selection or to the material toggles, while RefreshButtons and RefreshXPInfo redraw from
 * the current target and the filled containers. Prices come from store offers looked up for each
 * material. After a successful request the containers are cleared, the chooser is rebuilt and the
 * next state is chosen. BeginScreen must run first, since it wires the listeners and enters the
 * Empty state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Core_Library.Screen_Management;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Fusion
{
    /// <summary>
    /// Shared mutable state is _state, currentTargetCharacter, currentSkillUpHeroCount and the
    /// contents of the two container lists. Nearly every method reads them, so any change of mode
    /// should go through an Enter…State method, which also resets panel visibility, chooser limits
    /// and the chooser's busy and skill-up lists for the new mode.
    /// </summary>
    public class FusionScreenController : ScreenController
    {
        /// <summary>
        /// Empty means no target is chosen. Fusion is used for a target below max level. The other
        /// values are reached only through EnterEvolveOrTrainingState, after the target reaches max
        /// level.
        /// </summary>
        private enum State
        {
            Empty,
            Fusion,
            Evolution,
            Training,
            /// <summary>
            /// An undecided max-level state that is entered when the target is neither max star nor
            /// max skilled. The first material picked turns it into Evolution when its stars match
            /// the target's, or into Training when it shares the archetype or is a skill hero.
            /// </summary>
            EvolutionOrTraining,
            /// <summary>
            /// Used for a target that is max star and max skilled but not max rank. Only the first
            /// powerup container is shown, and the chooser allows the target plus one material.
            /// </summary>
            Ranking
        }
        #region Conditionals

        /// <summary>
        /// The single hero list used both to pick the target and to pick materials. Its selection
        /// callback feeds toggleCharacter, and its maximum selection count always includes the
        /// target still selected alongside the materials.
        /// </summary>
        [RequiredForScreen]
        [Tooltip("Reference to a CharacterChooser object")]
        public CharacterChooserScrollViewController characterChooser;

        /// <summary>
        /// Shown in Fusion, Training and Ranking. evolvePanel is shown in Evolution and
        /// EvolutionOrTraining, and the two are toggled in opposite directions by each Enter…State
        /// method.
        /// </summary>
        [RequiredForScreen]
        [Tooltip("Reference to a GameObject containing the Powerup specific elements")]
        public GameObject powerupPanel;

        [RequiredForScreen]
        [Tooltip("Reference to a GameObject containing the Evolve specific elements")]
        public GameObject evolvePanel;

        /// <summary>
        /// Made visible by RefreshXPInfo only when a target exists and the state is Fusion.
        /// </summary>
        [RequiredForScreen]
        [Tooltip("Reference to a GameObject containing the XP information shown before a Powerup or Evolve action")]
        public GameObject xpInfoPanel;

        /// <summary>
        /// The standard fusion button. RefreshFusionButtons shows it only when at least one
        /// material is chosen and the player holds enough of the offers' currency. It also serves
        /// as the anchor for the floating stat and rank-up texts after a request succeeds.
        /// </summary>
        [RequiredForScreen]
        [Tooltip("Reference to a Button in the PowerupPanel to trigger a Powerup action")]
        public Button powerupPanelPowerupButton;
        [RequiredForScreen]
        public TextMeshProUGUI powerupPanelPowerupButtonText;

        /// <summary>
        /// Shown in place of the standard fusion button whenever that one is hidden in Fusion. Its
        /// click sends nothing; it only explains the missing material or opens the store for the
        /// missing currency.
        /// </summary>
        [RequiredForScreen]
        public Button powerupPanelUndeadPowerupButton;
        [RequiredForScreen]
        public TextMeshProUGUI powerupPanelUndeadPowerupButtonText;

        /// <summary>
        /// Its click goes through OnPowerupButtonClicked, which sends a rank-up request in Ranking
        /// and the fusion request otherwise.
        /// </summary>
        [RequiredForScreen]
        [Tooltip("Reference to a Button to trigger a Training action")]
        public Button trainingButton;
        [RequiredForScreen]
        public TextMeshProUGUI trainingButtonText;

        /// <summary>
        /// The alternative to trainingButton in Training and Ranking. RefreshTrainingButtons may
        /// show it as non-interactable when no material is selected.
        /// </summary>
        [RequiredForScreen]
        public Button undeadTrainingButton;
        [RequiredForScreen]
        public TextMeshProUGUI undeadTrainingButtonText;


        /// <summary>
        /// Shown only when the evolution offer is affordable and the number of filled evolve
        /// containers equals the target's star count. Otherwise evolvePanelUndeadEvolveButton takes
        /// its place.
        /// </summary>
        [RequiredForScreen]
        [Tooltip("Reference to a Button in the EvolvePanel to trigger a Evolve action")]
        public Button evolvePanelEvolveButton;
        [RequiredForScreen]
        public TextMeshProUGUI evolvePanelEvolveButtonText;

        [RequiredForScreen]
        public Button evolvePanelUndeadEvolveButton;
        [RequiredForScreen]
        public TextMeshProUGUI evolvePanelUndeadEvolveButtonText;


        [RequiredForScreen]
        [Tooltip("Reference to an Text showing hero level")]
        public TextMeshProUGUI levelText;
        [RequiredForScreen]
        [Tooltip("Reference to an Image for the character badge type")]
        public Image factorImage;
        /// <summary>
        /// Drawn as a fill by scaling the transform's x axis from 0 to 1, so the value written is a
        /// progress ratio rather than a width.
        /// </summary>
        [RequiredForScreen]
        [Tooltip("Reference to an Image for the xp bar")]
        public Image xpBar;
        [RequiredForScreen]
        [Tooltip("Reference to a Text showing current xp %")]
        public TextMeshProUGUI xpBarText;
        /// <summary>
        /// Shown only when the selected materials would raise the target's level, and hidden
        /// otherwise by RefreshXPInfo.
        /// </summary>
        [RequiredForScreen]
        [Tooltip("Reference to a Text showing current and new level")]
        public TextMeshProUGUI levelChangeText;
        /// <summary>
        /// Shown only after a fusion whose bonus multiplier reaches the critical-fusion perk value.
        /// Every state change and every material toggle hides it again.
        /// </summary>
        [RequiredForScreen]
        public TextMeshProUGUI bonusXPText;

        /// <summary>
        /// Visible only in the Empty state, as a prompt to pick a target.
        /// </summary>
        public TextMeshProUGUI chooseHeroText;

        /// <summary>
        /// Displays the current target. Its click event is routed to OnHeroViewerClicked, which
        /// deselects the target.
        /// </summary>
        public HeroViewer heroViewer;

        #endregion Conditionals

        /// <summary>
        /// Receives fusion_loop when a request is sent, then fusion_burst or fusion_burst_sp when
        /// the server reports success.
        /// </summary>
        public Animator fusionVFXAnimator; 

        private State _state;
        /// <summary>
        /// Null while no target is chosen. EnterEmptyState resets it and SetFusionTarget sets it.
        /// Request callbacks copy it into a local before any state change can null it.
        /// </summary>
        private Character currentTargetCharacter;
        /// <summary>
        /// Counts selected materials that count toward skill upgrades. ShouldShowSkillUp raises it,
        /// deselecting a flagged material lowers it, and ClearContainers resets it to zero.
        /// </summary>
        private int currentSkillUpHeroCount;
       
        /// <summary>
        /// Material slots for Fusion, Training and Ranking. Their count sets the chooser maximum,
        /// for example 5 slots allow 6 selections including the target.
        /// </summary>
        [SerializeField]
        private List<CharacterPortraitContainer> _powerupContainers = new List<CharacterPortraitContainer>();
        /// <summary>
        /// Material slots for evolution. Only the first N are activated, where N is the target's
        /// star count, because evolution needs exactly that many materials.
        /// </summary>
        [SerializeField]
        private List<CharacterPortraitContainer> _evolveContainers = new List<CharacterPortraitContainer>();

        #region Event Handlers

        /// <summary>
        /// Wires every button and container listener, sets up the chooser with the current busy
        /// list and sort labels, then enters Empty. It also subscribes to the two messages and the
        /// hero viewer click that EndScreen removes.
        /// </summary>
        public override void BeginScreen()
        {
            base.BeginScreen();
            this.powerupPanelPowerupButton.onClick.AddListener(() =>
            {
                OnPowerupButtonClicked();
            });
            this.powerupPanelUndeadPowerupButton.onClick.AddListener(() =>
            {
                OnUndeadPowerupButtonClicked();
            });          

          
            // The training button shares the powerup handler. A Training click therefore sends the
            // same fusion request with the selected materials, and a Ranking click sends a rank-up
            // request.
            this.trainingButton.onClick.AddListener(() =>
            {
                OnPowerupButtonClicked();
            });
            this.undeadTrainingButton.onClick.AddListener(() =>
            {
                OnUndeadTrainingButtonClicked();
            });

            this.evolvePanelEvolveButton.onClick.AddListener(() =>
            {
                // Wraps SendEvolveRequest in a delegate so it can run at once, or later from the
                // confirm button of the warning dialog.
                OnFusionMaterialWarningConfirmed c = delegate()
                {
                    SendEvolveRequest();
                };

                //check if evolve materials valuable
                if (!ShouldWarnAboutFusionMaterials(currentTargetCharacter, _evolveContainers, c))
                {
                    c();
                }
            });
            this.evolvePanelUndeadEvolveButton.onClick.AddListener(() =>
            {
                OnUndeadEvolveButtonClicked();
            });


            // Each container is declared inside the loop body, so every listener captures its own
            // container rather than the last one in the list.
            for (int i = 0; i < _powerupContainers.Count; i++)
            {
                var container = _powerupContainers[i];
                container.GetComponent<Button>().onClick.AddListener(() =>
                {
                    // An occupied slot reports its character as deselected. toggleCharacter routes
                    // that to the material toggles, which empty the slot and deselect the hero in
                    // the chooser.
                    toggleCharacter(container.character, container.character == null);
                });
            }

            for (int i = 0; i < _evolveContainers.Count; i++)
            {
                var container = _evolveContainers[i];
                container.GetComponent<Button>().onClick.AddListener(() =>
                {
                    toggleCharacter(container.character, container.character == null);
                });
            }

            //start - COD2-36472
            characterChooser.Init(1,ScreenKey, (c, selected) =>
            {
                // Chooser selections and deselections feed toggleCharacter. The busy list passed
                // here is computed before EnterEmptyState runs below, while no target has been
                // picked yet on a fresh screen.
                toggleCharacter(c, selected);
            },
            () => {return ClientAccountData.LocalPlayer.getAllHeroes();},
            GetBusyIDsForFusionTarget(),
            null, null, false, new List<string>()
            {
                GameDataManager.getLocalizedString("panel_character_chooser_sort_by_stars"),
                GameDataManager.getLocalizedString("panel_character_chooser_sort_by_level"),
                GameDataManager.getLocalizedString("panel_character_chooser_sort_by_element"),
                GameDataManager.getLocalizedString("panel_character_chooser_sort_by_hero")
            });
            //end - COD2-36472

            this.chooseHeroText.text = GameDataManager.getLocalizedString("fusion_choose_hero");
            // Resets to no target, so the chooser accepts a single pick and that pick becomes the
            // target.
            EnterEmptyState();

            // ShowFusionMessage lets other screens preselect a target. A completed store offer can
            // change currency, so the buttons are re-evaluated then.
            EventManager.addListener<ShowFusionMessage>(OnShowFusionMessage);
            EventManager.addListener<StoreOfferRequestCompletedMessage>(OnStoreOfferRequestCompletedMessage);

            heroViewer.onHeroViewClicked += OnHeroViewerClicked;

            // Fills the chooser's owned-heroes versus inventory-limit label once at start. Each
            // successful request refreshes it again after materials are consumed.
            UpdateChooserHeroCounts();
            
        }

        /// <summary>
        /// A purchase may make an unaffordable action affordable, so the visible buttons are
        /// recomputed from the current containers.
        /// </summary>
        private void OnStoreOfferRequestCompletedMessage(StoreOfferRequestCompletedMessage msg)
        {
            RefreshButtons();
        }

        /// <summary>
        /// Removes only the message subscriptions and the hero viewer handler added in BeginScreen.
        /// </summary>
        public override void EndScreen()
        {
            EventManager.removeListener<ShowFusionMessage>(OnShowFusionMessage);
            EventManager.removeListener<StoreOfferRequestCompletedMessage>(OnStoreOfferRequestCompletedMessage);
            heroViewer.onHeroViewClicked -= OnHeroViewerClicked;
        }

        /// <summary>
        /// Selects the message's initialTarget in the chooser, then redraws buttons and XP info for
        /// whatever target and state result.
        /// </summary>
        private void OnShowFusionMessage(ShowFusionMessage evt)
        {
            characterChooser.SelectCharacter(evt.initialTarget, true);
            RefreshButtons();
            RefreshXPInfo();
        }

        /// <summary>
        /// Stores the target and shows it, then picks the mode. A max-level target goes to
        /// evolution, training or ranking, and any other target, including null, enters Fusion.
        /// </summary>
        private void SetFusionTarget(Character target)
        {
            heroViewer.NullSafeSetActive(true);
            if (heroViewer.NonNull())
                heroViewer.SetHero(target);
            currentTargetCharacter = target;
            if (target.NonNull() && target.isMaxLevel())
            {
                EnterEvolveOrTrainingState();
            }
            else
            {
                EnterFusionState();
            }
        }

        /// <summary>
        /// Shared by the powerup and training buttons. The delegate checks _state when it runs, so
        /// a request confirmed later from a warning dialog follows the state at that moment.
        /// </summary>
        private void OnPowerupButtonClicked()
        {
            OnFusionMaterialWarningConfirmed c = delegate()
            {
                if(_state == State.Ranking)
                {
                    SendRankUpRequest();
                }
                else
                {
                    SendPowerupRequest();
                }

            };
            
            //check if fusion materials valuable
            if (!ShouldWarnAboutFusionMaterials(currentTargetCharacter, _powerupContainers, c))
            {
                c();
            }

         
        }

        /// <summary>
        /// Action run either directly or from the warning dialog's confirm button.
        /// </summary>
        private delegate void OnFusionMaterialWarningConfirmed();
        /// <summary>
        /// Scans the materials for three conditions and shows at most one warning, in this
        /// priority: a valuable high-star hero, then a max-level hero, then a skill hero fused into
        /// an already max-skilled target. It returns true when a dialog was shown, and the caller
        /// then runs the action only if the player confirms. Returning false tells the caller to
        /// act at once.
        /// </summary>
        private bool ShouldWarnAboutFusionMaterials(Character target, List<CharacterPortraitContainer> containers, OnFusionMaterialWarningConfirmed callback)
        {
            var flaggedAsValuable = false;
            var isMaxLevel = false;
            var isMaxSkilled = false;
            // The star threshold comes from game definitions. If it were 4, a 5-star material
            // counts as valuable unless it is an XP, evo, skill or rank hero.
            int fuseOfferValuableThreshold = GameDataManager.gameDefs.GetInt("fusion_material_stars_warn_threshold");
            foreach (var c in containers)
            {
                if (c.character != null)
                {
                    // Special-purpose material heroes are meant to be consumed, so they never
                    // trigger the valuable or max-level warnings.
                    if (c.character.naturalStars >= fuseOfferValuableThreshold && !c.character.isXpHero && !c.character.isEvoHero && !c.character.isSkillHero && !c.character.isRankHero)
                    {
                        //fuse material is valuable
                        flaggedAsValuable = true;
                    }

                    if (c.character.isMaxLevel() && !c.character.isXpHero && !c.character.isEvoHero && !c.character.isSkillHero && !c.character.isRankHero)
                    {
                        //valueable
                        //player is wasting a max level hero!
                        isMaxLevel = true;
                    }

                    // Any skill hero sets this flag, but it only produces a warning further down
                    // when the target is already max skilled as well.
                    if (c.character.isSkillHero)
                    {
                        isMaxSkilled = true;
                    }
                }
            }

            var showedWarning = false;
            if (flaggedAsValuable)
            {
                showedWarning = true;
                // Only the confirm event runs the callback. Cancelling closes the dialog with no
                // request sent.
                BasicDialogPresenter.PresentDefaultBasicDialog("fusion_valuable_material_title", "fusion_valuable_material_message", (BasicDialogController dialog) =>
                {
                    //present dialog with confirm and cancel button
                    dialog.onDialogConfirmed.AddListener((ScreenDialogController sdc) =>
                    {
                        callback();
                    });
                },
                true,
                "fusion_valuable_material_confirm_button",
                "fusion_valuable_material_cancel_button",
                true);
            }
            else if(isMaxLevel)
            {
                showedWarning = true;
                BasicDialogPresenter.PresentDefaultBasicDialog("fusion_maxed_material_title", "fusion_maxed_material_message", (BasicDialogController dialog) =>
                {
                    //present dialog with confirm and cancel button
                    dialog.onDialogConfirmed.AddListener((ScreenDialogController sdc) =>
                    {
                        callback();
                    });
                },
                true,
                "fusion_maxed_material_confirm_button",
                "fusion_maxed_material_cancel_button",
                true);
            }
            else if(isMaxSkilled && target.isMaxSkilled())
            {
                showedWarning = true;
                BasicDialogPresenter.PresentDefaultBasicDialog("fusion_maxed_skill_skillmat_title", "fusion_maxed_skill_skillmat_message", (BasicDialogController dialog) =>
                { 
                    //present dialog with confirm and cancel button
                    dialog.onDialogConfirmed.AddListener((ScreenDialogController sdc) =>
                    {
                        callback();
                    });
                },
                true,
                "fusion_maxed_skill_skillmat_confirm_button",
                "fusion_maxed_skill_skillmat_cancel_button",
                true);
            }

            return showedWarning;
        }

        private void PlayFusionStartSFX()
        {
            SoundManager.instance.PlaySFX(SoundManager.UI_SFX_BUNDLE, "ui_summon");
        }

        /// <summary>
        /// Sends the fusion request for the filled powerup containers. It does nothing when there
        /// is no target or no material. Before sending it snapshots the ability upgrade counts, the
        /// max-level-and-max-star flag and three stats, so the callback can compare before and
        /// after.
        /// </summary>
        private void SendPowerupRequest()
        {
            var materialIDs = new List<RxGukey>();
            foreach (CharacterPortraitContainer c in _powerupContainers)
            {
                if (c.character != null)
                {
                    materialIDs.Add(c.character.uniqueID);
                }
            }

            if (currentTargetCharacter != null && materialIDs.Count > 0)
            {
                // The callback uses this local copy, because EnterEmptyState inside the callback
                // can null currentTargetCharacter.
                Character fusionTarget = currentTargetCharacter;

                this.fusionVFXAnimator.SetTrigger("fusion_loop");

                //Save off the current upgrade count to let the user know if they got a new upgrade.
                List<int> oldUpgradeCounts = new List<int>(fusionTarget.abilityUpgradeCount);
                // The chat event further down fires only when this fusion moves the hero into max
                // level and max star, not when it was already there.
                bool alreadyMaxed = false;
                if (fusionTarget.isMaxLevel() && fusionTarget.isMaxStar())
                    alreadyMaxed = true;

                //record the hero's previous stats
                var oldStats = new Dictionary<Character.StatType, int>();
                oldStats.Add(Character.StatType.HP, (int)fusionTarget.getStatValue(Character.StatType.HP));
                oldStats.Add(Character.StatType.Armor, (int)fusionTarget.getStatValue(Character.StatType.Armor));
                oldStats.Add(Character.StatType.Power, (int)fusionTarget.getStatValue(Character.StatType.Power));

                PlayFusionStartSFX();

                //send the request
                CommsManager.Instance.RequestServerResponse<Messages.hero.RxHero_FusionResponse>(new Messages.hero.RxHero_FusionRequest() {targetHeroId = fusionTarget.uniqueID,  heroIds =  materialIDs},
                    //process response to progress character to the next levels
                (bool responseReceived, Messages.hero.RxHero_FusionResponse response) =>
                    {
                        // A missing response shows a generic connection error. A response with
                        // success false shows the server's failReasonStr instead.
                        if (responseReceived)
                        {
                            if (response.success)
                            {
                                // Consumed materials are marked as seen by their xmlName before
                                // the chooser rebuilds its cells.
                                foreach (var v in this._powerupContainers)
                                {
                                    if (v.character != null)
                                        ClientAccountData.LocalPlayer.SetHeroSeen(v.character.xmlName);
                                }

                                // Cells are rebuilt because the materials no longer exist. The
                                // target is reselected by ID so it stays highlighted, and
                                // currentTargetCharacter is still set at this point.
                                characterChooser.RecreateAllCells();
                                characterChooser.SetSelectedCharacterIDs(new List<RxGukey>() { currentTargetCharacter.uniqueID });

                                // Containers are emptied before the next state is chosen, so the
                                // Enter…State methods start with no materials.
                                ClearContainers();

                                //cant use hero anymore because materials were consumed (exploit - material: power upgrades count towards ability upgrades)
                                if(!CharacterFilter_UsableAsFusionTarget.IsHeroUsableAsFusionTarget(currentTargetCharacter))
                                {
                                    EnterEmptyState();
                                }
                                else
                                {
                                    if (fusionTarget.isMaxLevel())
                                    {
                                        EnterEvolveOrTrainingState();
                                    }
                                }
                                UpdateChooserHeroCounts();

                                // Shows one dialog per ability upgrade gained by this fusion.
                                ShowUpgradeMessages(fusionTarget, oldUpgradeCounts);

                                if (!alreadyMaxed)
                                {
                                    if (fusionTarget.isMaxLevel() && fusionTarget.isMaxStar())
                                    {
                                        //hero has reached max level
                                        ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(
                                                      ChatSpecialEvent.FactorySpecialEventForHeroMax(fusionTarget
                                                  , ClientAccountData.LocalPlayer.AccountName
                                                  , ClientAccountData.LocalPlayer.RumplayerGukey.ToString()));
                                    }
                                }

                                // The perk value serves as the critical threshold. The text shows
                                // 1 plus the multiplier, so a multiplier of 0.5 reads as 1.5.
                                if(response.bonusXPMultiplier >= ClientAccountData.LocalPlayer.perkManager.getPerkData(global::Messages.account.RxAccount_PerkType.CriticalFusionMultiplierBonus))
                                {
                                    this.fusionVFXAnimator.SetTrigger("fusion_burst_sp");
                                    this.bonusXPText.text = GameDataManager.getLocalizedString("fusion_xp_bonus", (1.0f + response.bonusXPMultiplier));
                                    this.bonusXPText.NullSafeSetActive(true);
                                }
                                else
                                {
                                    this.fusionVFXAnimator.SetTrigger("fusion_burst");
                                    this.bonusXPText.NullSafeSetActive(false);
                                }

                                heroViewer.PlayCelebrate();

                                RefreshXPInfo();
                                RefreshButtons();

                                //COD2-37203
                                var statPowerDiff = (int) (fusionTarget.getStatValue(Character.StatType.Power) - oldStats[Character.StatType.Power]);
                                if (statPowerDiff > 0)
                                {
                                    FloatyTextPrefab statFloatyPower = FloatyTextManager.instance.factory(FloatyTextManager.FloatyTextType.Normal, GameDataManager.getLocalizedString("fusion_increase_power", statPowerDiff), 0.0f, null);
                                    if (statFloatyPower != null)
                                    {
                                        // Placed 10 units above the powerup button, then
                                        // reparented to the screen. The true argument keeps its
                                        // world position while changing parent.
                                        statFloatyPower.attachToGameObject(this.powerupPanelPowerupButton.gameObject, new Vector3(0, 10, 0));
                                        statFloatyPower.transform.SetParent(this.transform, true);
                                    }
                                }

                                var statHpDiff = (int)(fusionTarget.getStatValue(Character.StatType.HP) - oldStats[Character.StatType.HP]);
                                if (statHpDiff > 0)
                                {
                                    FloatyTextPrefab statFloatyPower = FloatyTextManager.instance.factory(FloatyTextManager.FloatyTextType.Normal, GameDataManager.getLocalizedString("fusion_increase_hp", statHpDiff), 0.5f, null);
                                    if (statFloatyPower != null)
                                    {
                                        statFloatyPower.attachToGameObject(this.powerupPanelPowerupButton.gameObject, new Vector3(0, 10, 0));
                                        statFloatyPower.transform.SetParent(this.transform, true);
                                    }
                                }

                                var statArmorDiff = (int)(fusionTarget.getStatValue(Character.StatType.Armor) - oldStats[Character.StatType.Armor]);
                                if (statArmorDiff > 0)
                                {
                                    FloatyTextPrefab statFloatyPower = FloatyTextManager.instance.factory(FloatyTextManager.FloatyTextType.Normal, GameDataManager.getLocalizedString("fusion_increase_armor", statArmorDiff), 1.0f, null);
                                    if (statFloatyPower != null)
                                    {
                                        statFloatyPower.attachToGameObject(this.powerupPanelPowerupButton.gameObject, new Vector3(0, 10, 0));
                                        statFloatyPower.transform.SetParent(this.transform, true);
                                    }
                                }
                                // end - COD2-37203

                                          
                                Tutorial.TutorialManager.Instance.CountFusionCompletions();

                            }
                            else
                            {
                                BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);
                            }
                        }
                        else
                        {
                            //show communications error
                            BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                        }
                    }, true);
            }
        }

        /// <summary>
        /// Sends the rank-up request for the filled powerup containers. Like the fusion request, it
        /// does nothing without a target or material. A target that is not ascended gets an
        /// explanatory dialog and no request. A successful rank-up always ends in Empty.
        /// </summary>
        private void SendRankUpRequest()
        {
            var materialIDs = new List<RxGukey>();
            foreach (CharacterPortraitContainer c in _powerupContainers)
            {
                if (c.character != null)
                {
                    materialIDs.Add(c.character.uniqueID);
                }
            }

            if (currentTargetCharacter != null && materialIDs.Count > 0)
            {
                if(!currentTargetCharacter.isAscended)
                {
                    BasicDialogPresenter.PresentDefaultBasicDialog("fusion_rankup_button", "fusion_rankup_not_ascended");
                    return;
                }

                Character fusionTarget = currentTargetCharacter;

                this.fusionVFXAnimator.SetTrigger("fusion_loop");
                PlayFusionStartSFX();

                //send the request
                CommsManager.Instance.RequestServerResponse<Messages.hero.RxHero_RankUpResponse>(new Messages.hero.RxHero_RankUpRequest() { targetHeroId = fusionTarget.uniqueID, heroIds = materialIDs },
                    //process response to progress character to the next levels
                (bool responseReceived, Messages.hero.RxHero_RankUpResponse response) =>
                {
                    if (responseReceived)
                    {
                        if (response.success)
                        {
                            // currentTargetCharacter is read here, before EnterEmptyState below
                            // sets it to null.
                            ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(
                                          ChatSpecialEvent.FactorySpecialEventForRankUp(fusionTarget
                                          , currentTargetCharacter.rank
                                      , ClientAccountData.LocalPlayer.AccountName
                                      , ClientAccountData.LocalPlayer.RumplayerGukey.ToString()));

                            foreach (var v in this._powerupContainers)
                            {
                                if (v.character != null)
                                    ClientAccountData.LocalPlayer.SetHeroSeen(v.character.xmlName);
                            }

                            characterChooser.RecreateAllCells();
                            characterChooser.SetSelectedCharacterIDs(new List<RxGukey>() { currentTargetCharacter.uniqueID });

                            ClearContainers();

                            //cant use hero to rankup anymore because materials were consumed (exploit - material: power upgrades count towards ability upgrades)
                            EnterEmptyState();
                            
                            UpdateChooserHeroCounts();

                            this.fusionVFXAnimator.SetTrigger("fusion_burst_sp");
                            // A rank-up has no stat differences to show, so a single Crit-style
                            // floating text is shown instead.
                            FloatyTextPrefab statFloatyPower = FloatyTextManager.instance.factory(FloatyTextManager.FloatyTextType.Crit, GameDataManager.getLocalizedString("fusion_increase_rank_up"), 0.0f, null);
                            if (statFloatyPower != null)
                            {
                                statFloatyPower.attachToGameObject(this.powerupPanelPowerupButton.gameObject, new Vector3(0, 10, 0));
                                statFloatyPower.transform.SetParent(this.transform, true);
                            }

                            heroViewer.PlayCelebrate();

                            RefreshXPInfo();
                            RefreshButtons();
                        }
                        else
                        {
                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);
                        }
                    }
                    else
                    {
                        //show communications error
                        BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                    }
                }
                , true);
            }
        }

       
        /// <summary>
        /// For each ability index present in both the upgrade-count list and the ability list, it
        /// compares the old count with the new one. The old count is 0 when the snapshot is
        /// shorter. It presents one dialog for each upgrade gained, walking from the newest
        /// downward. For example, old 1 and new 3 give j = 2 then j = 1, which shows upgrades[2]
        /// and upgrades[1]. When the upgrade list is missing or too short, an error is logged
        /// instead of a dialog.
        /// </summary>
        private void ShowUpgradeMessages(Character c, List<int> oldUpgradeCounts)
        {
            for (int i = 0; i < c.abilityUpgradeCount.Count && i < c.abilities.Count; i++)
            {
                int startIndex = 0;
                if (i < oldUpgradeCounts.Count)
                {
                    startIndex = oldUpgradeCounts[i];
                }

                if (startIndex != c.abilityUpgradeCount[i])
                {
                    //show dialogs from the old level up until the new level
                    for (int j = c.abilityUpgradeCount[i] - 1; i >= 0 && j >= startIndex; j--)
                    {
                        if (c.abilities[i].upgrades != null && c.abilities[i].upgrades.Count > j)
                        {
                            BasicDialogPresenter.PresentDefaultBasicDialog("fusion_ability_upgraded_title",
                                GameDataManager.getLocalizedString("fusion_ability_upgraded_message", c.abilities[i].name, c.abilities[i].upgrades[j].name));
                        }
                        else
                        {
                            RxLog.Error("Bad upgrade message received", RxLog.ReportingMethod.LocalAndRemote, new Dictionary<string, string>()
                            {
                                { "hero", c.xmlName },
                                { "abilityIndex", string.Empty + i },
                                { "upgradeCount", string.Empty + c.abilityUpgradeCount[i] }
                            });
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Counts only materials whose stars equal the target's stars and requires exactly
        /// target.stars of them. For example, a 3-star target needs three 3-star materials, or an
        /// error dialog is shown and nothing is sent. The new star count is computed before
        /// sending, so the callback can use it after the character changes.
        /// </summary>
        private void SendEvolveRequest()
        {
            if (currentTargetCharacter != null)
            {
                Character fusionTarget = currentTargetCharacter;

                //Collect the evolve material GUIDs
                var materialIDs = new List<RxGukey>();
                foreach (CharacterPortraitContainer c in _evolveContainers)
                {
                    if (c.character != null && c.character.stars == fusionTarget.stars)
                    {
                        materialIDs.Add(c.character.uniqueID);
                    }
                }

                if (materialIDs.Count != fusionTarget.stars)
                {
                    //show error
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("fusion_evolution_error"), GameDataManager.getLocalizedString("fusion_evolution_insufficient_materials"));
                }
                else
                {
                    // set playback to fusion_loop
                    this.fusionVFXAnimator.SetTrigger("fusion_loop");

                    //Save off the current upgrade count to let the user know if they got a new upgrade.
                    List<int> oldUpgradeCounts = new List<int>(fusionTarget.abilityUpgradeCount);

                    PlayFusionStartSFX();

                    //Capture the star count to be used in the call back
                    int evolvedToStars = fusionTarget.stars + 1;

                    //send the request
                    CommsManager.Instance.RequestServerResponse<Messages.hero.RxHero_EvolveResponse>(new Messages.hero.RxHero_EvolveRequest() { targetHeroId = fusionTarget.uniqueID, heroIds = materialIDs },
                    //process response to progress character to the next levels
                    (bool responseReceived, Messages.hero.RxHero_EvolveResponse response) =>
                    {
                        if (responseReceived)
                        {
                            if (response.success)
                            {
                                this.fusionVFXAnimator.SetTrigger("fusion_burst");

                                heroViewer.PlayCelebrate();

                                foreach (var v in this._evolveContainers)
                                {
                                    if (v.character != null)
                                        ClientAccountData.LocalPlayer.SetHeroSeen(v.character.xmlName);
                                }


                                ShowUpgradeMessages(fusionTarget, oldUpgradeCounts);
                                characterChooser.RecreateAllCells();
                                // currentTargetCharacter is read before ClearContainers and the
                                // state change that may null it.
                                characterChooser.SetSelectedCharacterIDs(new List<RxGukey>() { currentTargetCharacter.uniqueID });

                                ClearContainers();

                                // After evolution the player can choose to return to Empty.
                                // Otherwise the evolved hero stays as target in Fusion if it is
                                // still a valid target.
                                if (ClientAccountData.LocalPlayer.AutoDeselectAfterEvolution == true)
                                {
                                    EnterEmptyState();
                                }
                                else
                                {
                                    //check can still use this character, can change depending on perk
                                    if (CharacterFilter_UsableAsFusionTarget.IsHeroUsableAsFusionTarget(fusionTarget))
                                    {
                                        EnterFusionState();
                                    }
                                    else
                                    {
                                        EnterEmptyState();
                                    }
                                }
                                RefreshXPInfo();
                                RefreshButtons();
                                UpdateChooserHeroCounts();

                                // The chat announcement is sent only for evolutions that reach the
                                // star count set in game definitions.
                                if (evolvedToStars >= GameDataManager.gameDefs.GetInt("chatEvent_evolutionStarsThreshold"))
                                {
                                    ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(
                                                  ChatSpecialEvent.FactorySpecialEventForEvolution(fusionTarget
                                              , evolvedToStars
                                              , ClientAccountData.LocalPlayer.AccountName
                                              , ClientAccountData.LocalPlayer.RumplayerGukey.ToString()));
                                }

                                Tutorial.TutorialManager.Instance.CountFusionCompletions();
                            }
                            else
                            {
                                BasicDialogPresenter.PresentBasicConnectionErrorDialog(response.failReasonStr);
                            }
                        }
                        else
                        {
                            //show communications error
                            BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                        }
                    }, true);
                }
            }
        }

        #endregion Event Handlers

        #region Controller Methods
        /// <summary>
        /// Hidden without a target or outside Fusion. Otherwise it draws the target's progress
        /// within its current level, then replaces it with the progress predicted after adding the
        /// XP of every selected material.
        /// </summary>
        private void RefreshXPInfo()
        {
            if (currentTargetCharacter == null)
            {
                xpInfoPanel.gameObject.SetActive(false);
                return;
            }

            if (_state != State.Fusion)
            {
                xpInfoPanel.gameObject.SetActive(false);
                return;
            }
            else
            {
                xpInfoPanel.gameObject.SetActive(true);
            }

            //COD2-36330 - fix xpbar calculation, it does not consider when the previous xp is not 0
            float percent = 1;
            if (!currentTargetCharacter.isMaxLevel())
            {
                // Progress equals xp gained since the current level divided by the XP span of that
                // level. For example, thresholds of 1000 and 1500 with xp 1200 give 0.4. The float
                // cast avoids integer division.
                percent = (currentTargetCharacter.xp - Character.xpRequiredForLevelAtStars(currentTargetCharacter.level, currentTargetCharacter.stars)) / (float) (Character.xpRequiredForLevelAtStars(currentTargetCharacter.level + 1, currentTargetCharacter.stars) - Character.xpRequiredForLevelAtStars(currentTargetCharacter.level, currentTargetCharacter.stars));
            }

            levelText.text = currentTargetCharacter.level.ToString();            
            this.xpBar.transform.localScale = new Vector3((float)percent, 1, 1);
            xpBarText.text = GameDataManager.getLocalizedString("fusion_xp_bar", ((int)(percent * 1000)) / 100.0f);

      

            int xpPerPowerupHero = 0;
            foreach (CharacterPortraitContainer c in _powerupContainers)
            {
                if (c.character != null)
                {
                    // Each material's XP depends on the target and on the FusionXPIncrease perk
                    // value.
                    xpPerPowerupHero += c.character.sacrificeXPFusingIntoHero(currentTargetCharacter, ClientAccountData.LocalPlayer.perkManager.getPerkData(global::Messages.account.RxAccount_PerkType.FusionXPIncrease));
                }
            }

            long xpRemainder = 0;
            // Returns the predicted level and, through xpRemainder, the XP left over inside that
            // level. The remainder is then used as the bar's progress.
            int fusionLevel = currentTargetCharacter.getLevelAfterAddingXp(xpPerPowerupHero, out xpRemainder);

            // Reaching the star-based level cap fills the bar and switches to the max-level text.
            if (fusionLevel >= Character.GetMaxLevelForStars(currentTargetCharacter.stars))
            {
                percent = 1;
                levelChangeText.NullSafeSetActive(true);
                levelChangeText.text = GameDataManager.getLocalizedString("fusion_newlevel_max", currentTargetCharacter.level);
            }
            else if (fusionLevel > currentTargetCharacter.level)
            {
                levelChangeText.NullSafeSetActive(true);
                levelChangeText.text = GameDataManager.getLocalizedString("fusion_newlevel", currentTargetCharacter.level, fusionLevel);
                // Progress inside the predicted level. For example, a remainder of 200 with a
                // level span of 800 gives 0.25.
                percent = xpRemainder / (float)(Character.xpRequiredForLevelAtStars(fusionLevel + 1, currentTargetCharacter.stars) - Character.xpRequiredForLevelAtStars(fusionLevel, currentTargetCharacter.stars));
            }
            else
            {
                levelChangeText.NullSafeSetActive(false);
                percent = xpRemainder / (float)(Character.xpRequiredForLevelAtStars(fusionLevel + 1, currentTargetCharacter.stars) - Character.xpRequiredForLevelAtStars(fusionLevel, currentTargetCharacter.stars));
            }

            // The badge sprite name is built from the target's element.
            factorImage.SafeSetSpriteAsync("shared-dynamic", "levelBadge" + GeneralUtils.convertToString(currentTargetCharacter.element));
            this.xpBar.transform.localScale = new Vector3((float)percent, 1, 1);
            // The percent is shown with one decimal. For example, 0.4567 becomes (int)456.7 = 456,
            // then 45.6.
            xpBarText.text = GameDataManager.getLocalizedString("fusion_xp_bar", (int)(percent * 1000) / 10.0f);
        }


        /// <summary>
        /// Sums the fuse offer price of each material using the first currency pair only, for
        /// example 100 plus 150 of the same currency gives 250. Mixed currencies log an error and
        /// return with the labels unchanged. With no material both labels fall back to the plain
        /// text. When the currency has no icon, the labels are left as they were.
        /// </summary>
        private void RefreshFusionButtonsText()
        {
            string currencyKey = null;
            long totalCost = 0;
            for (int i = 0; i < _powerupContainers.Count; i++)
            {
                Character materialHero = _powerupContainers[i].character;
                if (materialHero != null)
                {
                    string fuseOfferID = Character.GetFuseOfferID(currentTargetCharacter, materialHero);
                    Messages.store.RxStore_OfferItem fuseOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(fuseOfferID);
                    string tempCurrency = fuseOffer.price.currencyPairs[0].currencyKey;
                    if (currencyKey != tempCurrency && currencyKey.NonNull())
                    {
                        RxLog.Error("currency for fusion offers do not match");
                        return;
                    }
                    currencyKey = tempCurrency;
                    totalCost += fuseOffer.price.currencyPairs[0].currencyAmount;
                }
            }

            if (currencyKey.NonNull())
            {
                string icon = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString");
                if (!icon.IsNullOrEmpty())
                {
                    this.powerupPanelPowerupButtonText.text = GameDataManager.getLocalizedString("fusion_powerup_button_with_price", GameDataManager.getLocalizedString(icon), totalCost);
                    this.powerupPanelUndeadPowerupButtonText.text = GameDataManager.getLocalizedString("fusion_powerup_button_with_price", GameDataManager.getLocalizedString(icon), totalCost);
                }
            }
            else
            {
                this.powerupPanelPowerupButtonText.text = GameDataManager.getLocalizedString("fusion_powerup_button");
                this.powerupPanelUndeadPowerupButtonText.text = GameDataManager.getLocalizedString("fusion_powerup_button");
            }
        }
      
       
        /// <summary>
        /// Both fusion buttons are hidden first, so outside Fusion neither shows. In Fusion the
        /// standard one shows when there are materials and enough currency, and the undead one
        /// shows otherwise.
        /// </summary>
        private void RefreshFusionButtons()
        {
            this.powerupPanelPowerupButton.NullSafeSetActive(false);
            this.powerupPanelUndeadPowerupButton.NullSafeSetActive(false);

            if (_state == State.Fusion)
            {
                string currencyKey = null;
                long totalCost = 0;
                int numMaterials = 0;
                for (int i = 0; i < _powerupContainers.Count; i++)
                {
                    Character materialHero = _powerupContainers[i].character;
                    if (materialHero != null)
                    {
                        numMaterials++;
                        string fuseOfferID = Character.GetFuseOfferID(currentTargetCharacter, materialHero);
                        Messages.store.RxStore_OfferItem fuseOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(fuseOfferID);
                        string tempCurrency = fuseOffer.price.currencyPairs[0].currencyKey;
                        if (currencyKey != tempCurrency && currencyKey.NonNull())
                        {
                            RxLog.Error("currency for fusion offers do not match");
                            return;
                        }
                        currencyKey = tempCurrency;
                        totalCost += fuseOffer.price.currencyPairs[0].currencyAmount;
                    }
                }

                // With no material there is no currency key. The value -1 then keeps hasCurrency
                // false even though the total is 0.
                long curCurrency = currencyKey.IsNullOrEmpty() ? -1 : ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);

                bool hasCurrency = curCurrency >= totalCost;
                bool hasMaterial = numMaterials > 0;
                bool showStandard = hasCurrency && hasMaterial;
                this.powerupPanelPowerupButton.NullSafeSetActive(showStandard);
                if (this.powerupPanelUndeadPowerupButton != null) //some designs don't have this
                {
                    this.powerupPanelUndeadPowerupButton.NullSafeSetActive(!showStandard);
                }
            }
            RefreshFusionButtonsText();
        }

        /// <summary>
        /// In Training each material is priced with its train offer. In Ranking every material uses
        /// the same rank-up offer for the target's current rank, and Ranking allows a single
        /// material. The label key switches to the rank-up text in Ranking.
        /// </summary>
        private void RefreshTrainingButtonsText()
        {
            string currencyKey = null;
            long totalCost = 0;
            int numMaterials = 0;
            for (int i = 0; i < _powerupContainers.Count; i++)
            {
                Character materialHero = _powerupContainers[i].character;
                if (materialHero != null)
                {
                    string fuseOfferID = _state == State.Training ? Character.GetTrainOfferID(currentTargetCharacter, materialHero) : Character.GetRankupOfferID(currentTargetCharacter.rank);
                    Messages.store.RxStore_OfferItem fuseOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(fuseOfferID);
                    string tempCurrency = fuseOffer.price.currencyPairs[0].currencyKey;
                    if (currencyKey != tempCurrency && currencyKey.NonNull())
                    {
                        RxLog.Error("currency for train offers do not match");
                        return;
                    }
                    currencyKey = tempCurrency;
                    totalCost += fuseOffer.price.currencyPairs[0].currencyAmount;
                    numMaterials++;
                }
            }

            if (numMaterials > 0 && currencyKey.NonNull())
            {
                string icon = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString");
                if (!icon.IsNullOrEmpty())
                {
                    string localKey = "fusion_train_button_with_price";

                    if(_state == State.Ranking)
                    {
                        localKey = "fusion_rankup_button_with_price";
                    }
                    this.trainingButtonText.text = GameDataManager.getLocalizedString(localKey, GameDataManager.getLocalizedString(icon), totalCost);
                    this.undeadTrainingButtonText.text = GameDataManager.getLocalizedString(localKey, GameDataManager.getLocalizedString(icon), totalCost);
                }
            }
            else
            {
                this.trainingButtonText.text = _state == State.Ranking ? GameDataManager.getLocalizedString("fusion_rankup_button") : GameDataManager.getLocalizedString("fusion_train_button");
                this.undeadTrainingButtonText.text = _state == State.Ranking ? GameDataManager.getLocalizedString("fusion_rankup_button") : GameDataManager.getLocalizedString("fusion_train_button");
            }
        }

        /// <summary>
        /// Works only in Training or Ranking and hides both training buttons otherwise. Selected
        /// materials are priced as in RefreshTrainingButtonsText, and mixed currencies log and
        /// return with both buttons left hidden.
        /// </summary>
        private void RefreshTrainingButtons()
        {
            this.trainingButton.NullSafeSetActive(false);
            this.undeadTrainingButton.NullSafeSetActive(false);

            if (_state == State.Training || _state == State.Ranking)
            {
                string currencyKey = null;
                long totalCost = 0;
                for (int i = 0; i < _powerupContainers.Count; i++)
                {
                    Character materialHero = _powerupContainers[i].character;
                    if (materialHero != null)
                    {
                        string fuseOfferID = _state == State.Training ? Character.GetTrainOfferID(currentTargetCharacter, materialHero) : Character.GetRankupOfferID(currentTargetCharacter.rank);
                        Messages.store.RxStore_OfferItem fuseOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(fuseOfferID);
                        string tempCurrency = fuseOffer.price.currencyPairs[0].currencyKey;
                        if (currencyKey != tempCurrency && currencyKey.NonNull())
                        {
                            RxLog.Error("currency for train offers do not match");
                            return;
                        }
                        currencyKey = tempCurrency;
                        totalCost += fuseOffer.price.currencyPairs[0].currencyAmount;
                    }
                }

                undeadTrainingButton.interactable = true;

                //no materials
                if (currencyKey.IsNullOrEmpty())
                {
                    // With no material, Ranking always shows the undead button. Training shows it
                    // only for a max-level, max-star target that still has skill upgrades to gain.
                    bool showUndeadButton = _state == State.Ranking;
                    if(_state == State.Training && currentTargetCharacter != null)
                    {
                        if(currentTargetCharacter.isMaxLevel() && currentTargetCharacter.isMaxStar() && !currentTargetCharacter.isMaxSkilled())
                        {
                            showUndeadButton = true;
                        }
                    }

                    this.trainingButton.NullSafeSetActive(false);
                    this.undeadTrainingButton.NullSafeSetActive(showUndeadButton);
                    // When the undead button is shown in this no-material case it is made
                    // non-interactable. When it is hidden it stays interactable, as set above.
                    undeadTrainingButton.interactable = !showUndeadButton;
                    return;
                }
              
                //can afford
                bool hasCurrency = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey) >= totalCost;

                // With materials, affordability alone decides between the standard training button
                // and the undead one.
                bool showStandard = hasCurrency;
                this.trainingButton.NullSafeSetActive(showStandard);
                this.undeadTrainingButton.NullSafeSetActive(!showStandard);
            }
        }

        /// <summary>
        /// The evolution price comes from the offer named in the star table row for the target's
        /// current stars. It needs a non-null target. The labels change only when the currency has
        /// an icon.
        /// </summary>
        private void RefreshEvolveButtonsText()
        {
            CSVDataRow evoLevel = GameDataManager.heroStarsData[currentTargetCharacter.stars];
            string evolutionOfferID = evoLevel.GetStringWithDefault("evolutionOffer");
            Messages.store.RxStore_OfferItem evolutionOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(evolutionOfferID);
            string sparkCurrency = evolutionOffer.price.currencyPairs[0].currencyKey;
            string icon = GameDataManager.currencyData[sparkCurrency].GetStringWithDefault("iconString");
            if(!icon.IsNullOrEmpty())
            {
                this.evolvePanelEvolveButtonText.text = GameDataManager.getLocalizedString("fusion_evolution_button_with_price", GameDataManager.getLocalizedString(icon), evolutionOffer.price.currencyPairs[0].currencyAmount);
                this.evolvePanelUndeadEvolveButtonText.text = GameDataManager.getLocalizedString("fusion_evolution_button_with_price", GameDataManager.getLocalizedString(icon), evolutionOffer.price.currencyPairs[0].currencyAmount);
            }
        }

        /// <summary>
        /// Hidden without a target. Otherwise the standard button needs the offer to be affordable
        /// at least once and the number of filled evolve containers to equal the target's stars.
        /// The star match of each material is checked only when SendEvolveRequest builds the
        /// request.
        /// </summary>
        private void RefreshEvolveButtons()
        {
            this.evolvePanelEvolveButton.NullSafeSetActive(false);
            this.evolvePanelUndeadEvolveButton.NullSafeSetActive(false);

            if (currentTargetCharacter != null)
            {
                int numMats = 0;
                for (int i = 0; i < _evolveContainers.Count; i++)
                {
                    if (_evolveContainers[i].character != null)
                    {
                        numMats++;
                    }
                }
                CSVDataRow evoLevel = GameDataManager.heroStarsData[currentTargetCharacter.stars];
                string evolutionOfferID = evoLevel.GetStringWithDefault("evolutionOffer");
                var numAffordableEvolutions = ClientAccountData.LocalPlayer.storeManager.GetNumberOfTimesStoreOfferCanBeAfforded(evolutionOfferID);

                bool hasCurrency = numAffordableEvolutions > 0;
                bool hasMaterialCount = currentTargetCharacter.stars == numMats;
                bool showStandard = hasCurrency && hasMaterialCount;
                this.evolvePanelEvolveButton.NullSafeSetActive(showStandard);
                this.evolvePanelUndeadEvolveButton.NullSafeSetActive(!showStandard);
            }
        }


        /// <summary>
        /// Each refresh hides its own buttons before deciding, so only the buttons for the current
        /// state can end up visible.
        /// </summary>
        private void RefreshButtons()
        {
            RefreshFusionButtons();
            RefreshTrainingButtons();
            RefreshEvolveButtons();
        }

        /// <summary>
        /// The target is cleared before the chooser lists are rebuilt, so
        /// GetSkillUpIDsForFusionTarget returns an empty list and GetBusyIDsForFusionTarget marks
        /// the heroes that cannot be targets. The chooser maximum of 1 makes the next pick the new
        /// target.
        /// </summary>
        private void EnterEmptyState()
        {
            _state = State.Empty;
            currentTargetCharacter = null;

            chooseHeroText.NullSafeSetActive(true);
            ClearContainers();
            heroViewer.SetHero(null);

            powerupPanel.NullSafeSetActive(false);
            evolvePanel.NullSafeSetActive(false);

            characterChooser.SetMaxSelectedCharacters(1);
            characterChooser.ClearSelectedCharacters();

            characterChooser.SetSkillUpCharacters(GetSkillUpIDsForFusionTarget());
            characterChooser.SetBusyCharacters(GetBusyIDsForFusionTarget(), false);
            bonusXPText.NullSafeSetActive(false);
        }

#region Fusion
        /// <summary>
        /// _state is set first because GetBusyIDsForFusionTarget and RefreshXPInfo both depend on
        /// it. The maximum is the slot count plus one because the target stays selected in the
        /// chooser.
        /// </summary>
        private void EnterFusionState()
        {
            _state = State.Fusion;

            chooseHeroText.NullSafeSetActive(false);
            powerupPanelPowerupButton.NullSafeSetActive(true);
            trainingButton.NullSafeSetActive(false);
            powerupPanel.gameObject.SetActive(true);
            evolvePanel.gameObject.SetActive(false);

            characterChooser.SetMinSelectedCharacters(0);
            characterChooser.SetMaxSelectedCharacters(_powerupContainers.Count + 1);

            characterChooser.SetSkillUpCharacters(GetSkillUpIDsForFusionTarget());
            characterChooser.SetBusyCharacters(GetBusyIDsForFusionTarget(), true);
            bonusXPText.NullSafeSetActive(false);

            RefreshXPInfo();
            RefreshFusionButtonsText();
            for (int i = 0; i < _powerupContainers.Count; i++)
            {
                _powerupContainers[i].NullSafeSetActive(true);
            }
        }
#endregion Fusion

#region Training
        /// <summary>
        /// Same layout as Fusion, but with the training button and the Training busy filter. The
        /// button text is priced from train offers.
        /// </summary>
        private void EnterTrainingState()
        {
            _state = State.Training;

            chooseHeroText.NullSafeSetActive(false);
            powerupPanelPowerupButton.NullSafeSetActive(false);
            trainingButton.NullSafeSetActive(true);
            powerupPanel.gameObject.SetActive(true);
            evolvePanel.gameObject.SetActive(false);

            characterChooser.SetMinSelectedCharacters(0);
            characterChooser.SetMaxSelectedCharacters(_powerupContainers.Count + 1);

            characterChooser.SetSkillUpCharacters(GetSkillUpIDsForFusionTarget());
            characterChooser.SetBusyCharacters(GetBusyIDsForFusionTarget(), true);
            bonusXPText.NullSafeSetActive(false);

            RefreshXPInfo();
            RefreshTrainingButtonsText();
            for (int i = 0; i < _powerupContainers.Count; i++)
            {
                _powerupContainers[i].NullSafeSetActive(true);
            }
        }
#endregion Training

#region Ranking
        /// <summary>
        /// The chooser maximum of 2 means the target plus one material, which is why only the first
        /// powerup container is activated below.
        /// </summary>
        private void EnterRankingState()
        {
            _state = State.Ranking;

            chooseHeroText.NullSafeSetActive(false);
            powerupPanelPowerupButton.NullSafeSetActive(false);
            trainingButton.NullSafeSetActive(false);
            undeadTrainingButton.NullSafeSetActive(true);
            powerupPanel.gameObject.SetActive(true);
            evolvePanel.gameObject.SetActive(false);

            characterChooser.SetMinSelectedCharacters(0);
            characterChooser.SetMaxSelectedCharacters(2);

            characterChooser.SetSkillUpCharacters(GetSkillUpIDsForFusionTarget());
            characterChooser.SetBusyCharacters(GetBusyIDsForFusionTarget(), true);
            bonusXPText.NullSafeSetActive(false);

            RefreshXPInfo();
            RefreshTrainingButtonsText();
            for (int i = 0; i < _powerupContainers.Count; i++)
            {
                _powerupContainers[i].NullSafeSetActive(i < 1);
            }
        }

        #endregion Ranking

#region Evolution
        /// <summary>
        /// Requires a target. A 4-star target activates four evolve containers and allows 5 chooser
        /// selections. The undead evolve button starts visible until RefreshEvolveButtons finds
        /// enough materials and currency.
        /// </summary>
        private void EnterEvolveState()
        {
            _state = State.Evolution;

            chooseHeroText.NullSafeSetActive(false);
            powerupPanel.gameObject.SetActive(false);
            evolvePanel.gameObject.SetActive(true);
            this.evolvePanelEvolveButton.NullSafeSetActive(false);
            this.evolvePanelUndeadEvolveButton.NullSafeSetActive(true);

            int numMats = currentTargetCharacter.stars;
            characterChooser.SetMaxSelectedCharacters(numMats+1);
            characterChooser.SetMinSelectedCharacters(0);
            characterChooser.SetReplaceSelectedCharacter(false);

            characterChooser.SetSkillUpCharacters(GetSkillUpIDsForFusionTarget());
            characterChooser.SetBusyCharacters(GetBusyIDsForFusionTarget(), true);
            bonusXPText.NullSafeSetActive(false);

            RefreshEvolveButtonsText();
            for (int i = 0; i < _evolveContainers.Count; i++)
            {
                _evolveContainers[i].gameObject.SetActive(i < numMats);
            }
        }
#endregion Evolution

#region EvolutionOrTraining
        /// <summary>
        /// Chooses the max-level mode. A target that is max star, max skilled and max rank only
        /// logs and returns, leaving the target stored and the state, panels and chooser limits
        /// unchanged. A max-star target goes to Ranking when max skilled and to Training otherwise.
        /// A max-skilled target below max star goes to Evolution. Any other target waits in
        /// EvolutionOrTraining for its first material.
        /// </summary>
        private void EnterEvolveOrTrainingState()
        {
            if(currentTargetCharacter.isMaxStar() && currentTargetCharacter.isMaxSkilled() && currentTargetCharacter.isMaxRank())
            {
                //can't evolve or train
                var customData = new Dictionary<string, string>();
                customData["heroGukey"] = currentTargetCharacter.uniqueID.ToString();
                RxLog.Log("can not evolve or train max star and max skilled hero", RxLog.ReportingMethod.LocalAndRemote, customData);
                return;
            }

            if(currentTargetCharacter.isMaxStar())
            {
                //train or ranking active
                if(currentTargetCharacter.isMaxSkilled())
                {
                    //ranking only
                    EnterRankingState();
                }
                else
                {
                    EnterTrainingState();
                }
                return;
            }

            if(currentTargetCharacter.isMaxSkilled())
            {
                //evolve active
                EnterEvolveState();
                return;
            }

            // The state is set before the busy list is built, so the EvolutionOrTraining filter
            // decides which heroes can be picked.
            _state = State.EvolutionOrTraining;
            chooseHeroText.NullSafeSetActive(false);
            powerupPanel.gameObject.SetActive(false);
            evolvePanel.gameObject.SetActive(true);


            // Evolve containers are sized for evolution because evolution is one of the two
            // outcomes the first material can pick.
            int numMats = currentTargetCharacter.stars;

            //allow up to one more selected character because no materials are initially selected
            characterChooser.SetMinSelectedCharacters(0);
            characterChooser.SetMaxSelectedCharacters(numMats+1);

            characterChooser.SetSkillUpCharacters(GetSkillUpIDsForFusionTarget());
            characterChooser.SetBusyCharacters(GetBusyIDsForFusionTarget(), true);

            RefreshEvolveButtonsText();
            for (int i = 0; i < _evolveContainers.Count; i++)
            {
                _evolveContainers[i].gameObject.SetActive(i < numMats);
            }
        }
#endregion EvolutionOrTraining
        /// <summary>
        /// Empties every slot in both lists and resets the skill-up counter together, keeping the
        /// counter consistent with the containers. Chooser selections are not touched here.
        /// </summary>
        private void ClearContainers()
        {
            for (int i = 0; i < _powerupContainers.Count; i++)
            {
                _powerupContainers[i].setCharacter(null);
            }
            for (int i = 0; i < _evolveContainers.Count; i++)
            {
                _evolveContainers[i].setCharacter(null);
            }
            currentSkillUpHeroCount = 0;
        }

        /// <summary>
        /// Routes every selection. With no target, a null hero or a deselection is ignored and a
        /// selection becomes the target. Picking the current target again clears everything back to
        /// Empty. Any other hero is treated as a material. The buttons are redrawn afterwards,
        /// except after the null early return.
        /// </summary>
        private void toggleCharacter(Character c, bool selected)
        {
            //check if first time choosing hero
            if(currentTargetCharacter == null)
            {
                //ignore deselects
                if(c == null)
                {
                    return;
                }

                //select target
                if(selected)
                {
                    SetFusionTarget(c);
                }
            }
            //check for fusion target deselection
            else if(currentTargetCharacter == c)
            {
                heroViewer.SetHero(null);
                EnterEmptyState();
            }
            //materials
            else
            {
                toggleMaterials(c, selected);
            }

            RefreshButtons();
        }

        /// <summary>
        /// Dispatches a material toggle by state. Fusion, Training and Ranking share the powerup
        /// containers. Empty or any unexpected state only logs an error.
        /// </summary>
        private void toggleMaterials(Character c, bool selected)
        {
            switch (_state)
            {
                case State.Evolution:
                    toggleEvolutionMaterial(c, selected);
                    break;
                case State.EvolutionOrTraining:
                    // A null hero is ignored. A deselection here is an error, since no material
                    // has been placed yet in this state.
                    if (c != null)
                    {
                        if (!selected)
                        {
                            RxLog.Error("not valid to deselect material in EvolutionOrTraining state");
                            return;
                        }

                        // Stars are checked before archetype, so a same-star hero of the same
                        // archetype leads to evolution rather than training. The state is entered
                        // first so the material is placed under the new state's containers and
                        // limits, and the recursive call then lands in the Training case.
                        if (c.stars == currentTargetCharacter.stars)
                        {
                            // Evolve
                            EnterEvolveState();
                            toggleEvolutionMaterial(c, selected);
                        }
                        else if (c.archetype == currentTargetCharacter.archetype || c.isSkillHero)
                        {
                            // Train
                            EnterTrainingState();
                            toggleMaterials(c, selected);
                        }
                        else
                        {
                            RxLog.Error("invalid material character");
                        }
                    }
                    break;
                case State.Fusion:
                case State.Training:
                case State.Ranking:
                    toggleFusionMaterial(c, selected);
                    break;
                default:
                    {
                        var customData = new Dictionary<string, string>();
                        customData["state"] = _state.ToString();
                        RxLog.Error("invalid fusion state", RxLog.ReportingMethod.LocalAndRemote, customData);
                    }
                    break;
            }
        }

        /// <summary>
        /// A selection fills the first empty evolve container. A deselection empties every
        /// container holding that hero and deselects it in the chooser. Once no evolve material
        /// remains, the mode is chosen again, which can return to EvolutionOrTraining.
        /// </summary>
        private void toggleEvolutionMaterial(Character c, bool selected)
        {
            for (int i = 0; i < _evolveContainers.Count; i++)
            {
                if (selected && _evolveContainers[i].character == null)
                {
                    _evolveContainers[i].setCharacter(c);
                    break;
                }
                else if (!selected && _evolveContainers[i].character == c)
                {
                    _evolveContainers[i].setCharacter(null);
                    characterChooser.DeselectCharacter(c);
                }
            }

            int count = 0;
            for (int i = 0; i < _evolveContainers.Count; i++)
            {
                if (_evolveContainers[i].character != null)
                {
                    count++;
                }
            }

            if (count == 0)
            {
                EnterEvolveOrTrainingState();
            }
        }

        /// <summary>
        /// Has a side effect: each same-archetype or skill-hero material raises
        /// currentSkillUpHeroCount, even when the result is false. It returns true while current
        /// upgrades plus that count stay within the total. For example, with a total of 10 and 8
        /// current upgrades, the third qualifying material gives 11 and returns false.
        /// </summary>
        private bool ShouldShowSkillUp(Character c)
        {
            //yes its skill hero or archetype is same
            if (c.archetype == this.currentTargetCharacter.archetype || c.isSkillHero)
            {
                currentSkillUpHeroCount++;

                //must have enough skill upgrades left
                int maxAbilityUpgrades = this.currentTargetCharacter.GetTotalAbilityUpgrades();
                int totalUpgrades = this.currentTargetCharacter.GetCurrentAbilityUpgrades() + currentSkillUpHeroCount;
                if (totalUpgrades <= maxAbilityUpgrades)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A selection fills the first empty powerup container. The skill-up icon is shown for a
        /// qualifying non-skill material still within the upgrade cap. A deselection lowers the
        /// skill-up count when the slot showed the icon or held a skill hero, then empties the
        /// slot.
        /// </summary>
        private void toggleFusionMaterial(Character c, bool selected)
        {
            //Update the FusionTargetContainer
            for (int i = 0; i < _powerupContainers.Count; i++)
            {
                if (selected && _powerupContainers[i].character == null)
                {
                    _powerupContainers[i].setCharacter(c);
                    _powerupContainers[i].showSkillUpIcon(ShouldShowSkillUp(c) && !c.isSkillHero);
                    break;
                }
                else if (!selected && _powerupContainers[i].character == c)
                {
                    if(_powerupContainers[i].skillUpIcon.IsActive() || c.isSkillHero)
                    {
                        this.currentSkillUpHeroCount--;
                    }
                    _powerupContainers[i].setCharacter(null);
                    characterChooser.DeselectCharacter(c);
                }
            }

            // In Training and Ranking, removing the last material hands control back to
            // EnterEvolveOrTrainingState, which picks the mode again from the target. Otherwise
            // only the price label is refreshed.
            if (_state == State.Training)
            {
                int count = 0;
                for (int i = 0; i < _powerupContainers.Count; i++)
                {
                    if (_powerupContainers[i].character != null)
                    {
                        count++;
                    }
                }

                if (count == 0)
                {
                    EnterEvolveOrTrainingState();
                }
                else
                {
                    RefreshTrainingButtonsText();
                }
            }
            else if (_state == State.Ranking)
            {
                int count = 0;
                for (int i = 0; i < _powerupContainers.Count; i++)
                {
                    if (_powerupContainers[i].character != null)
                    {
                        count++;
                    }
                }

                if (count == 0)
                {
                    EnterEvolveOrTrainingState();
                }
                else
                {
                    RefreshTrainingButtonsText();
                }
            }
            else
            {
                RefreshFusionButtonsText();
            }

            // Any change of materials makes an earlier bonus text stale, and the XP preview must
            // reflect the new materials.
            bonusXPText.NullSafeSetActive(false);
            RefreshXPInfo();
        }

        /// <summary>
        /// Shows owned heroes against the hero inventory limit, for example 48 of 50.
        /// </summary>
        private void UpdateChooserHeroCounts()
        {
            InventoryData data = ClientAccountData.LocalPlayer.GetInventoryData();
            int limit = data.GetInventoryLimit(global::Messages.item.RxItem_InventoryType.Hero);

            characterChooser.heroCountText.NullSafeSetActive(true);
            characterChooser.heroCountText.text = GameDataManager.getLocalizedString("fusion_hero_count", ClientAccountData.LocalPlayer.getHeroesCount(), limit);
        }

        /// <summary>
        /// Explains why the standard evolve button is hidden. A material count that does not match
        /// the target's stars shows a dialog first. Otherwise, if the offer cannot be afforded, it
        /// opens the store for the offer's currency, but only when the balance is below the first
        /// pair's price.
        /// </summary>
        private void OnUndeadEvolveButtonClicked()
        {
            int numMats = 0;
            for (int i = 0; i < _evolveContainers.Count; i++)
            {
                if (_evolveContainers[i].character != null)
                {
                    numMats++;
                }
            }
            CSVDataRow evoLevel = GameDataManager.heroStarsData[currentTargetCharacter.stars];
            string evolutionOfferID = evoLevel.GetStringWithDefault("evolutionOffer");
            var numAffordableEvolutions = ClientAccountData.LocalPlayer.storeManager.GetNumberOfTimesStoreOfferCanBeAfforded(evolutionOfferID);

            bool hasCurrency = numAffordableEvolutions > 0;
            bool hasMaterialCount = currentTargetCharacter.stars == numMats;
            if (!hasMaterialCount)
            {
                BasicDialogPresenter.PresentDefaultBasicDialog("fusion_evolution_error_insufficient_materials_title", "fusion_evolution_error_insufficient_materials_message");
            }
            else if(!hasCurrency)
            {
                //pricing dialog
                Messages.store.RxStore_OfferItem evolutionOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(evolutionOfferID);
                string sparkCurrency = evolutionOffer.price.currencyPairs[0].currencyKey;
                long sparkAmount = evolutionOffer.price.currencyPairs[0].currencyAmount;
                long accountSparkAmount = ClientAccountData.LocalPlayer.currency.getCurrency(sparkCurrency);
                if (accountSparkAmount < sparkAmount)
                {
                    StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", sparkCurrency);
                }
            }
        }

        /// <summary>
        /// Prices the materials exactly as RefreshFusionButtons does. With no material it shows a
        /// dialog, and when currency is short it opens the store for that currency. When both
        /// conditions pass, nothing happens.
        /// </summary>
        private void OnUndeadPowerupButtonClicked()
        {
            //check currency
            string currencyKey = null;
            long totalCost = 0;
            int numMaterials = 0;
            for (int i = 0; i < _powerupContainers.Count; i++)
            {
                Character materialHero = _powerupContainers[i].character;
                if (materialHero != null)
                {
                    numMaterials++;
                    string fuseOfferID = Character.GetFuseOfferID(currentTargetCharacter, materialHero);
                    Messages.store.RxStore_OfferItem fuseOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(fuseOfferID);
                    string tempCurrency = fuseOffer.price.currencyPairs[0].currencyKey;
                    if (currencyKey != tempCurrency && currencyKey.NonNull())
                    {
                        RxLog.Error("currency for fusion offers do not match");
                        return;
                    }
                    currencyKey = tempCurrency;
                    totalCost += fuseOffer.price.currencyPairs[0].currencyAmount;
                }
            }

            long curCurrency = currencyKey.IsNullOrEmpty() ? -1 : ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);

            bool hasCurrency = curCurrency >= totalCost;
            bool hasMaterial = numMaterials > 0;
            if (!hasMaterial)
            {
                BasicDialogPresenter.PresentDefaultBasicDialog("fusion_powerup_error_insufficient_materials_title", "fusion_powerup_error_insufficient_materials_message");
            }
            else if (!hasCurrency)
            {
                StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyKey);
            }
        }

        /// <summary>
        /// Prices with train offers in Training and the rank-up offer in Ranking. With no material it does nothing,
        /// which matches the button being disabled then.
        /// </summary>
        private void OnUndeadTrainingButtonClicked()
        {
            string currencyKey = null;
            long totalCost = 0;
            int numMaterials = 0;
            for (int i = 0; i < _powerupContainers.Count; i++)
            {
                Character materialHero = _powerupContainers[i].character;
                if (materialHero != null)
                {
                    string fuseOfferID = _state == State.Training ? Character.GetTrainOfferID(currentTargetCharacter, materialHero) : Character.GetRankupOfferID(currentTargetCharacter.rank);
                    Messages.store.RxStore_OfferItem fuseOffer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(fuseOfferID);
                    string tempCurrency = fuseOffer.price.currencyPairs[0].currencyKey;
                    if (currencyKey != tempCurrency && currencyKey.NonNull())
                    {
                        RxLog.Error("currency for train offers do not match");
                        return;
                    }
                    currencyKey = tempCurrency;
                    totalCost += fuseOffer.price.currencyPairs[0].currencyAmount;
                    numMaterials++;
                }
            }

            if (numMaterials == 0)
            {
                //no mats, show nothing
                return;
            }

            long curCurrency = currencyKey.IsNullOrEmpty() ? -1 : ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);

            bool hasCurrency = curCurrency >= totalCost;
            // Only a shortfall opens the store. When the player can afford the materials, this
            // click does nothing.
            if (!hasCurrency)
            {
                StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyKey);
            }
        }

        /// <summary>
        /// Passing the target as deselected makes toggleCharacter see a match with
        /// currentTargetCharacter and return to Empty. With no target the null hero is ignored.
        /// </summary>
        private void OnHeroViewerClicked()
        {
            toggleCharacter(currentTargetCharacter, false);
        }

        /// <summary>
        /// Returns an empty list without a target or for a max-skilled target. Otherwise it lists
        /// every other owned hero that the training filter accepts, and the chooser marks these as
        /// skill-up candidates.
        /// </summary>
        private List<RxGukey> GetSkillUpIDsForFusionTarget()
        {
            var skillUpIDs = new List<RxGukey>();
            Character c = currentTargetCharacter;
            //check if we have a fusion target first (target cannot skill up
            if (c != null)
            {
                //check if target is max skilled (no skill help is needed)
                if (c.isMaxSkilled())
                {
                    return skillUpIDs;
                }

                foreach (Character heroForSkillUp in ClientAccountData.LocalPlayer.getAllHeroes())
                {
                    //never allow target hero to skill up itself
                    if (c != heroForSkillUp && CharacterFilter_UsableInTraining.IsHeroUsableInTraining(c, heroForSkillUp))
                    {
                        skillUpIDs.Add(heroForSkillUp.uniqueID);
                    }
                }
            }

            return skillUpIDs;
        }

        /// <summary>
        /// With a target, starts from heroes occupied in any context, adds the heroes the current
        /// state's filter rejects, and adds the player's representative hero when one is set. Empty
        /// adds no filter step. Without a target it builds a new list of only the heroes that
        /// cannot be fusion targets.
        /// </summary>
        private List<RxGukey> GetBusyIDsForFusionTarget()
        {
            List<RxGukey> busyIds;
            Character c = currentTargetCharacter;
            if (c != null)
            {
                busyIds = ClientAccountData.LocalPlayer.getOccupiedItemIDsByContext(ClientAccountData.BusyContext.Any);

                switch (_state)
                {
                    case State.EvolutionOrTraining:
                        foreach (Character a in ClientAccountData.LocalPlayer.getAllHeroes())
                        {
                            if (!CharacterFilter_UsableInEvolutionOrTraining.IsHeroUsableInEvolutionOrTraining(c, a))
                            {
                                busyIds.Add(a.uniqueID);
                            }
                        }
                        break;
                    case State.Evolution:
                        foreach (Character a in ClientAccountData.LocalPlayer.getAllHeroes())
                        {
                            if (!CharacterFilter_UsableInEvolution.IsHeroUsableInEvolution(c, a))
                            {
                                busyIds.Add(a.uniqueID);
                            }
                        }
                        break;
                    case State.Fusion:
                        foreach (Character a in ClientAccountData.LocalPlayer.getAllHeroes())
                        {
                            // The fusion filter receives the busy list as it grows, so its
                            // decision can depend on the heroes already marked.
                            if (!CharacterFilter_UsableInFusion.IsHeroUsableInFusion(busyIds, c, a))
                            {
                                busyIds.Add(a.uniqueID);
                            }
                        }
                        break;
                    case State.Training:
                        foreach (Character a in ClientAccountData.LocalPlayer.getAllHeroes())
                        {
                            if (!CharacterFilter_UsableInTraining.IsHeroUsableInTraining(c, a))
                            {
                                busyIds.Add(a.uniqueID);
                            }
                        }
                        break;

                    case State.Ranking:
                        foreach (Character a in ClientAccountData.LocalPlayer.getAllHeroes())
                        {
                            if (!CharacterFilter_UsableInTraining.IsHeroUsableInRanking(c, a))
                            {
                                busyIds.Add(a.uniqueID);
                            }
                        }
                        break;
                }

                var rumIdol = ClientAccountData.LocalPlayer.GetFriendsManager().GetLocalRepresentativeHeroGukey();
                // A default value means no representative hero is set, so nothing extra is
                // blocked.
                if(rumIdol != default(RxGukey))
                {
                    busyIds.Add(rumIdol);
                }
            }
            else
            {
                busyIds = new List<RxGukey>();
                foreach (Character a in ClientAccountData.LocalPlayer.getAllHeroes())
                {
                    if (!CharacterFilter_UsableAsFusionTarget.IsHeroUsableAsFusionTarget(a))
                    {
                        busyIds.Add(a.uniqueID);
                    }
                }
            }

            return busyIds;
        }
#endregion Controller Methods


    }
}
