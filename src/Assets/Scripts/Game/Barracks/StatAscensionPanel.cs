/*
 * Shows the six stat ascension rows for one hero in a scroll view, and switches the guild buttons
 * and notice text based on whether the local player has a guild. The panel is the scroll view's
 * data source. The stat list filled in Start sets the row count and order, and each row gets the
 * current hero, its stat and the shared response callback. setCharacter stores the hero through
 * the base panel, rebuilds the rows, places the hero viewer camera and refreshes the labels. While
 * the panel is enabled, a guild-change event runs the same label refresh again.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Barracks;
using Messages;
using Messages.hero;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Game.Barracks
{
    public class StatAscensionPanel : PanelBase, IScrollViewContentControllerDataSource 
    {
        public TextMeshProUGUI heroNameText;

        public Button awakenButton;
        public TextMeshProUGUI awakenInfoText;
        public TextMeshProUGUI awakenNotifText;
        public Button contributeButton;
        public Button joinGuildButton;
        public Button upgradeButton;
        public ScrollViewContentController scrollView;

        public string hintDialogName;
        public string upgradeScreenName = "HeroAscend";

        public GameObject materialsContainer;
        public List<AscensionMaterialControl> materialSlots = new List<AscensionMaterialControl>();
        
        public HeroViewer heroViewer;
        public Camera heroCam;

        /// <summary>
        /// The order here is the row order in the scroll view. The list stays empty until Start
        /// runs, so a rebuild before then produces zero rows.
        /// </summary>
        private List<Character.StatType> _statTypes = new List<Character.StatType>();
        private Character.StatType _selectedStat;
        private ScrollViewCellStatAscension.StatAscensionResponseCallback _statAscensionResponseCallback;

        public Vector3 heroViewerCamPos;

        private void Start()
        {
            _statTypes.Add(Character.StatType.Power);
            _statTypes.Add(Character.StatType.HP);
            _statTypes.Add(Character.StatType.Armor);
            _statTypes.Add(Character.StatType.Amp);
            _statTypes.Add(Character.StatType.Aim);
            _statTypes.Add(Character.StatType.Dodge);

            // Material slots and their container start hidden, and setCharacter hides the
            // container again for each new hero.
            foreach (AscensionMaterialControl control in materialSlots)
            {
                control.NullSafeSetActive(false);
            }

            materialsContainer.NullSafeSetActive(false);

            if (contributeButton.NonNull())
            {
                contributeButton.NullSafeSetActive(false);
                contributeButton.GetComponentInChildren<TextMeshProUGUI>(true).text = GameDataManager.getLocalizedString("stat_ascension_contribute_has_guild");
                // The guild check is repeated at click time, so the button does nothing if
                // membership changed after it was last shown.
                contributeButton.onClick.AddListener(() =>
                {
                    if (ClientAccountData.LocalPlayer.guildData != null)
                    {
                        ScreenDirector.Director.ReplaceCurrentScreenWithKey("GuildMain");
                    }
                });
            }
            
            if (joinGuildButton.NonNull())
            {
                joinGuildButton.NullSafeSetActive(false);
                joinGuildButton.GetComponentInChildren<TextMeshProUGUI>(true).text = GameDataManager.getLocalizedString("stat_ascension_contribute_no_guild");
                // The no-guild check is made again when the button is clicked, so a player who
                // joined a guild in the meantime gets no search dialog.
                joinGuildButton.onClick.AddListener(() => 
                {
                    if (ClientAccountData.LocalPlayer.guildData == null)
                    {
                        ScreenDirector.Director.PushDialogWithKey("GuildSearch");
                    }
                });
            }

            if (upgradeButton.NonNull())
            {
                upgradeButton.onClick.AddListener(() => 
                {
                    // The screen loaded under upgradeScreenName must have an
                    // AscensionCompleteController, because the cast below throws for any other
                    // type. The hero passed is whichever is current when the load finishes.
                    ScreenDirector.Director.LoadScreen(upgradeScreenName, controller =>
                    {
                        AscensionCompleteController acController = ((AscensionCompleteController)controller);
                        acController.SetHero(this._currentCharacter);
                        ScreenDirector.Director.PushScreen(acController);
                    });
                });
            }

            if (scrollView.NonNull())
            {
                // Rebuilding here picks up the stat list filled above. Rows stay unconfigured
                // while no hero is set.
                scrollView.RecreateAllCells();
            }
        }

        private void OnEnable()
        {
            // Registered on enable and removed on disable, so a hidden panel stops refreshing on
            // guild changes.
            EventManager.addListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
        }

        private void OnDisable()
        {
            EventManager.removeListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
        }

        /// <summary>
        /// On success the hero is looked up again by unique ID from the local player's data, and
        /// that object is shown rather than the hero in the message. On failure the server's reason
        /// text is shown in a dialog.
        /// </summary>
        private void OnAscendHeroResponseMessage(RxHero_AscendStatResponse msg)
        {
            if (msg.success)
            {
                Character updatedCharacter = ClientAccountData.LocalPlayer.getHeroByID(msg.hero.uniqueID);
                setCharacter(updatedCharacter);
            }
            else
            {
                BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("ascension_error_message"), msg.failReasonStr);
            }
        }

        public override void setCharacter(Character c)
        {
            base.setCharacter(c);
            materialsContainer.NullSafeSetActive(false);

            if (scrollView.NonNull())
            {
                scrollView.RecreateAllCells();
            }

            if (heroCam.NonNull() && heroViewer.NonNull())
            {
                // The camera is reset to the inspector-set position each time, before the new hero
                // is placed in the viewer.
                heroCam.transform.localPosition = heroViewerCamPos;
                heroViewer.SetHero(c);
            }

            RefreshDisplay();
        }

        private void RefreshDisplay()
        {
            // Exactly one of the contribute and join-guild buttons is made visible: join when the
            // player has no guild, contribute when they have one.
            if (ClientAccountData.LocalPlayer.guildData == null)
            {
                if (awakenNotifText.NonNull())
                {
                    awakenNotifText.text = GameDataManager.getLocalizedString("stat_ascension_no_guild_notif");
                }

                this.contributeButton.NullSafeSetActive(false);
                this.joinGuildButton.NullSafeSetActive(true);
            }
            else
            {
                if (awakenNotifText.NonNull())
                {
                    awakenNotifText.text = GameDataManager.getLocalizedString("stat_ascension_has_guild_notif");
                }

                this.contributeButton.NullSafeSetActive(true);
                this.joinGuildButton.NullSafeSetActive(false);
            }

            if (heroNameText.NonNull())
            {
                // With no hero the name label is hidden, and its previous text is left unchanged.
                heroNameText.NullSafeSetActive(_currentCharacter.NonNull());

                if (_currentCharacter.NonNull())
                {
                    heroNameText.text = _currentCharacter.localizedName;
                }
            }
        }

        public int NumberOfCellsInTable()
        {
            return _statTypes.Count;
        }

        public void ConfigureCellForIndex(ScrollViewContentCell cell, int index)
        {
            // Rows configured before a hero is set keep whatever they showed before.
            if (_currentCharacter == null)
            {
                return;
            }

            // Cells must be ScrollViewCellStatAscension, because the as-cast yields null for any
            // other type.
            ScrollViewCellStatAscension statCell = cell as ScrollViewCellStatAscension;
            statCell.Init(_statAscensionResponseCallback);
            statCell.SetData(_currentCharacter, _statTypes[index]);
            // Each rebuilt row starts deselected.
            statCell.NotifyContentCellSelected(false);
        }

        public void CellSelected(ScrollViewContentCell cell, int index)
        {
            // The chosen cell gets true and every other cell gets false. A cell that is already
            // selected turns itself off when it receives true, so picking the open row again
            // collapses it.
            foreach (ScrollViewContentCell cellIterator in scrollView.GetCells())
            {
                ScrollViewCellStatAscension statCell = cellIterator as ScrollViewCellStatAscension;
                statCell.NotifyContentCellSelected(cellIterator == cell);
            }
        }

        public void SetStatAscensionResponseCallback(ScrollViewCellStatAscension.StatAscensionResponseCallback callback)
        {
            // Cells are rebuilt at once so that each row's Init receives the new callback.
            _statAscensionResponseCallback = callback;
            scrollView.RecreateAllCells();
        }

        private void OnGuildInfoChanged(PlayerGuildInformationChanged guildInfoChangedEvent)
        {
            RefreshDisplay();
        }
    }
}
