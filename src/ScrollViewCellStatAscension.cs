/*
 * One row of the stat ascension list: it shows a stat's ascension level and bonus and, when
 * expanded, the materials the next level costs against what the player owns. SetData stores the
 * hero and stat and looks up the hero's cost table, which both refresh methods then index by the
 * next level. The materials refresh decides whether the real ascend button or undeadAscendButton
 * is shown, and records why in _ascensionState, which undeadAscendButton's handler reads to choose
 * a dialog. Clicking ascend sends a server request; the reply redraws the row and is reported
 * through the callback given to Init.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.Barracks;
using Messages;
using Messages.account;
using Messages.currency;
using Messages.hero;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollViewCellStatAscension : ScrollViewContentCell 
{
    /// <summary>
    /// Records why ascension is or isn't possible. It is set by RefreshMaterialsDisplay and read
    /// only by OnUndeadAscendButtonClicked. UNKNOWN lasts until the first materials refresh, and a
    /// click in that state logs an error.
    /// </summary>
    private enum AscensionState
    {
        UNKNOWN,
        VALID,
        INVALID_INSUFFICIENT_MATERIALS,
        INVALID_INSUFFICIENT_PERK_LEVEL,
        INVALID_NO_GUILD
    };

    /// <summary>
    /// Receives the server's success flag once an ascend request gets a reply. It is not called on
    /// a timeout.
    /// </summary>
    public delegate void StatAscensionResponseCallback(bool success);

    public string statNameTextId = "ascension_stat_name";
    public string statDetailTextId = "ascension_stat_detail";
    public string statBonusTextId = "ascension_stat_bonus";
    public TextMeshProUGUI statNameText;
    public TextMeshProUGUI statDetailText;
    public TextMeshProUGUI statBonusText;
    public Button ascendButton;
    public Button undeadAscendButton;
    public TextMeshProUGUI awakenInfoText;
    public TextMeshProUGUI awakenNotifText;

    public List<AscensionMaterialControl> materialSlots = new List<AscensionMaterialControl>();
    public AscensionMaterialControl tooltipPanel;

    /// <summary>
    /// Both must be positive for selection to change the row's LayoutElement height. The default of
    /// -1 leaves the layout untouched.
    /// </summary>
    public int selectedMinHeight = -1;
    public int unselectedMinHeight = -1;

    public GameObject materialsContainer;
    public GameObject _selectedObject;
    public GameObject _unselectedObject;
    
    private Character.StatType _statType;
    private Character _currentCharacter;
    private string _ascensionCostTableName;
    /// <summary>
    /// Currency keys of the next level's cost. The list is cleared and refilled on each materials
    /// refresh that finds another level within the perk cap.
    /// </summary>
    private List<String> _materialNamesForSelectedStat = new List<String>();

    private bool _isSelected;

    private AscensionState _ascensionState = AscensionState.UNKNOWN;
    private StatAscensionResponseCallback _statAscensionResponseCallback;

    /// <summary>
    /// Called every time the row is configured. Each handler is removed before it is added, so
    /// exactly one copy stays attached however often Init runs. A null callback just skips the
    /// report after an ascend reply.
    /// </summary>
    public void Init(StatAscensionResponseCallback callback = null)
    {
        tooltipPanel.NullSafeSetActive(false);

        _statAscensionResponseCallback = callback;

        if (ascendButton.NonNull())
        {
            ascendButton.onClick.RemoveListener(OnAscendButtonClicked);
            ascendButton.onClick.AddListener(OnAscendButtonClicked);
        }

        if (undeadAscendButton.NonNull())
        {
            undeadAscendButton.onClick.RemoveListener(OnUndeadAscendButtonClicked);
            undeadAscendButton.onClick.AddListener(OnUndeadAscendButtonClicked);
        }
    }

    /// <summary>
    /// Listening only while enabled keeps hidden rows from redrawing on guild or currency changes.
    /// </summary>
    private void OnEnable()
    {
        EventManager.addListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
        EventManager.addListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
    }

    private void OnDisable()
    {
        EventManager.removeListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
        EventManager.removeListener<PlayerGuildInformationChanged>(OnGuildInfoChanged);
    }

    public void SetData(Character currentCharacter, Character.StatType statType)
    {
        _currentCharacter = currentCharacter;
        _statType = statType;
        // The table name comes from the hero's static data. Both refreshes below index
        // GameDataManager.statAscensionCosts with it, so it must be set first.
        _ascensionCostTableName = GameDataManager.heroData[_currentCharacter.baseXMLName].GetStringWithDefault("ascensionCostTable");

        RefreshMainDisplay();
        RefreshMaterialsDisplay();
    }

    private void RefreshMainDisplay()
    {
        int currentLevel = _currentCharacter.getAscensionLevelForStat(_statType);
        int maxStatLevel = _currentCharacter.getMaxAscensionLevelForStat(_statType);
        // The account perk caps how high any stat can be ascended right now, separately from the
        // stat's own maximum. The perk value is cast to int.
        int maxCurrentLevel = (int)ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.MaxAscensionLevel);
        int currentBonus = _currentCharacter.getAscensionLevelForStat(_statType);

        string statStringID = Character.StatNameStringIDFromStatType(_statType);
        string statName = GameDataManager.getLocalizedString(statStringID);

        if (statNameText.NonNull())
        {
            // The localized template gets the stat name, current level, perk cap and stat maximum,
            // in that order.
            statNameText.text = GameDataManager.getLocalizedString(statNameTextId, statName, currentLevel, maxCurrentLevel, maxStatLevel);
        }
        if (statDetailText.NonNull())
        {
            statDetailText.text = GameDataManager.getLocalizedString(statDetailTextId, statName, currentLevel, maxCurrentLevel, maxStatLevel);
        }
        if (statBonusText.NonNull())
        {
            statBonusText.text = GameDataManager.getLocalizedString(statBonusTextId, currentBonus);
        }

        RefreshAscendButtonBanner(currentLevel, maxCurrentLevel);
    }

    /// <summary>
    /// Shows the Badge child in both row states only when all three hold: the player has a guild,
    /// the perk cap is above the current level, and every currency in the next level's cost is
    /// affordable. For example, at level 3 with a cap of 5 it reads cost row 4, and the first
    /// unaffordable pair hides the badge and ends the check. At level 5 with a cap of 5 it returns
    /// before any table lookup.
    /// </summary>
    private void RefreshAscendButtonBanner(int currentLevel, int maxAvailableLevel)
    {
        //if we have no guild or we have max level, hide ascend badge
        if (ClientAccountData.LocalPlayer.guildData == null || maxAvailableLevel <= currentLevel)
        {
            if (_selectedObject != null)
            {
                _selectedObject.FindInChildren("Badge").NullSafeSetActive(false);
            }

            if (_unselectedObject != null)
            {
                _unselectedObject.FindInChildren("Badge").NullSafeSetActive(false);
            }

            return;
        }

        int nextLevel = currentLevel + 1;
        CSVDataRow statCost = GameDataManager.statAscensionCosts[_ascensionCostTableName][nextLevel];
        List<RxCurrency_Pair> materialCostPairs = GameDataManager.getCurrencyPairsFromString(statCost.GetStringWithDefault("cost"));

        //determine if we can afford all materials
        foreach (RxCurrency_Pair pair in materialCostPairs)
        {
            if (!ClientAccountData.LocalPlayer.currency.CanAffordCurrencyPair(pair))
            {
                if (_selectedObject != null)
                {
                    _selectedObject.FindInChildren("Badge").NullSafeSetActive(false);
                }

                if (_unselectedObject != null)
                {
                    _unselectedObject.FindInChildren("Badge").NullSafeSetActive(false);
                }

                return;
            }
        }

        if (_selectedObject != null)
        {
            _selectedObject.FindInChildren("Badge").NullSafeSetActive(true);
        }

        if (_unselectedObject != null)
        {
            _unselectedObject.FindInChildren("Badge").NullSafeSetActive(true);
        }
    }

    /// <summary>
    /// A second true on a row that is already selected deselects it, so picking the same row again
    /// works as a toggle. False always deselects.
    /// </summary>
    public void NotifyContentCellSelected(bool selected)
    {
        if (this._isSelected && selected)
        {
            this._isSelected = false;
        }
        else
        {
            this._isSelected = selected;
        }

        if (selectedMinHeight > 0 && unselectedMinHeight > 0)
        {
            LayoutElement layoutElement = GetComponent<LayoutElement>();
            layoutElement.minHeight = this._isSelected ? this.selectedMinHeight : this.unselectedMinHeight;
        }

        // The materials area and ascend button are toggled only for rows that have a
        // selected-state object.
        if (_selectedObject != null)
        {
            materialsContainer.NullSafeSetActive(this._isSelected);
            if (ascendButton.NonNull())
            {
                ascendButton.NullSafeSetActive(this._isSelected);
                ascendButton.enabled = this._isSelected;
            }
        }

        _selectedObject.NullSafeSetActive(this._isSelected);
        _unselectedObject.NullSafeSetActive(!this._isSelected);

        // Costs are redrawn only when the row expands. Collapsing hides the container but leaves
        // the slot contents as they were.
        if (_isSelected)
        {
            RefreshMaterialsDisplay();
        }
    }

    /// <summary>
    /// Hides every slot. Then, if another level is within the perk cap, fills one slot per cost
    /// pair in order and marks each amount with a shortfall color when the player has less than
    /// required. Button choice and state are settled in sequence: VALID first, then insufficient
    /// materials on any shortfall. After that, no guild overrides both, and without the guild
    /// override a level already at the cap gives the perk state.
    /// </summary>
    private void RefreshMaterialsDisplay()
    {
        foreach (AscensionMaterialControl control in materialSlots)
        {
            // Each lambda captures its own copy of the loop variable, so a press reports the slot
            // that was actually touched.
            AscensionMaterialControl closureBuster = control;
            closureBuster.onPress.AddListener(() => OnAscensionMaterialControlPressed(closureBuster));
            closureBuster.onRelease.AddListener(() => OnAscensionMaterialControlReleased(closureBuster));

            control.NullSafeSetActive(false);
        }

        if (_currentCharacter.NonNull())
        {
            //get ascension cost table
            int currentLevel = _currentCharacter.getAscensionLevelForStat(_statType);
            int maxCurrentLevel = (int)ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.MaxAscensionLevel);

            if (currentLevel < maxCurrentLevel)
            {
                int nextLevel = currentLevel + 1;
                CSVDataRow statCost = GameDataManager.statAscensionCosts[_ascensionCostTableName][nextLevel];
                List<RxCurrency_Pair> materialCostPairs = GameDataManager.getCurrencyPairsFromString(statCost.GetStringWithDefault("cost"));
                _materialNamesForSelectedStat.Clear();

                float statAscensionMult = GameDataManager.getStatAscensionMult(_statType);

                if (awakenInfoText.NonNull())
                {
                    string statStringID = Character.StatNameStringIDFromStatType(_statType);
                    string statName = GameDataManager.getLocalizedString(statStringID);
                    // The previewed bonus is the stat's multiplier times the next level. For
                    // example, a multiplier of 2.5 at next level 4 shows 10.
                    float baseAscensionBonus = statAscensionMult * nextLevel;
                    awakenInfoText.text = GameDataManager.getLocalizedString("ascension_stat_info", statName, baseAscensionBonus);
                }

                int materialCtlIndex = 0;
                ascendButton.NullSafeSetActive(true);
                undeadAscendButton.NullSafeSetActive(false);
                // Starts as valid. A shortfall in the loop, or the guild and perk checks after it,
                // can replace this.
                _ascensionState = AscensionState.VALID;

                foreach (RxCurrency_Pair pair in materialCostPairs)
                {
                    // The key is recorded before the slot check. With 3 cost pairs and 2 slots,
                    // all three keys are listed and the loop then stops without a slot for the
                    // third.
                    _materialNamesForSelectedStat.Add(pair.currencyKey);

                    if (materialCtlIndex < materialSlots.Count)
                    {
                        AscensionMaterialControl ctl = materialSlots[materialCtlIndex];
                        ctl.NullSafeSetActive(true);

                        ctl.SetAscensionMaterialCurrencyKeyAndCost(pair.currencyKey, pair.currencyAmount);

                        long currentAmount = ClientAccountData.LocalPlayer.currency.getCurrency(pair.currencyKey);
                        string amountString = AscensionMaterialControl.GetPrettyStringForNumber(currentAmount);
                        string colorString = "00FF00";
                        // One short material is enough to switch to undeadAscendButton, and later
                        // affordable pairs don't switch it back.
                        if (currentAmount < pair.currencyAmount)
                        {
                            colorString = "FF0000";
                            ascendButton.NullSafeSetActive(false);
                            undeadAscendButton.NullSafeSetActive(true);
                            _ascensionState = AscensionState.INVALID_INSUFFICIENT_MATERIALS;
                        }

                        if (ctl.NonNull())
                        {
                            TextMeshProUGUI text = ctl.GetComponentInChildren<TextMeshProUGUI>();
                            if (text.NonNull())
                            {
                                text.text = GameDataManager.getLocalizedString("ascension_stat_material", colorString, amountString, pair.currencyAmount);
                            }

                            Image icon = ctl.GetComponent<Image>();
                            icon.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(pair.currencyKey));
                        }

                        materialCtlIndex++;
                    }
                    else
                    {
                        break;
                    }
                }
            }

            //if we don't have a guild, treat as unselectable
            if (ClientAccountData.LocalPlayer.guildData == null)
            {
                this.ascendButton.NullSafeSetActive(false);
                this.undeadAscendButton.NullSafeSetActive(true);
                _ascensionState = AscensionState.INVALID_NO_GUILD;

                awakenNotifText.NullSafeSetActive(true);
            }
            //if our max available level is not above the current level, treat as unselectable
            else if (ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.MaxAscensionLevel) <= currentLevel)
            {
                this.ascendButton.NullSafeSetActive(false);
                this.undeadAscendButton.NullSafeSetActive(true);
                _ascensionState = AscensionState.INVALID_INSUFFICIENT_PERK_LEVEL;

                awakenNotifText.NullSafeSetActive(true);
            }
            else
            {
                awakenNotifText.NullSafeSetActive(false);
            }
        }
    }

    private void OnAscensionMaterialControlPressed(AscensionMaterialControl control)
    {
        if (tooltipPanel.NonNull())
        {
            tooltipPanel.NullSafeSetActive(true);
            // The tooltip reuses the material control with a cost of 0, so it identifies only
            // which currency was pressed.
            tooltipPanel.SetAscensionMaterialCurrencyKeyAndCost(control.AscensionMaterialCurrencyKey, 0);
        }
    }

    private void OnAscensionMaterialControlReleased(AscensionMaterialControl control)
    {
        tooltipPanel.NullSafeSetActive(false);
    }

    private void OnAscendButtonClicked()
    {
        RxLog.Log("ScrollViewCellStatAscension.OnAscendButtonClicked");

        // The stat is sent to the server in its string form, and the hero by unique ID.
        RxHero_AscendStatRequest request = new RxHero_AscendStatRequest()
        {
            heroId = _currentCharacter.uniqueID,
            stat = Character.statTypeToString(_statType)
        };

        // The handler runs both for a reply and for a timeout, and it makes the button
        // interactable again in both paths. The callback fires only when the server actually
        // answered, and it passes the server's own success flag.
        CommsManager.Instance.RequestServerResponse(request, new CommsManagerNetMessageResponse<RxHero_AscendStatResponse>((success, response) =>
        {
            if (success)
            {
                if (response.success)
                {
                    RxLog.Log("stat ascend success");

                    RefreshMainDisplay();
                    RefreshMaterialsDisplay();
                }
                else
                {
                    RxLog.Log("stat ascend failure");
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("ascension_error_message"), response.failReasonStr);
                }

                if (_statAscensionResponseCallback.NonNull())
                {
                    _statAscensionResponseCallback(response.success);
                }
            }
            else
            {
                RxLog.Log("stat ascend failure timeout");
                BasicDialogPresenter.PresentBasicConnectionErrorDialog();
            }

            ascendButton.interactable = true;
        }), true, 10);

        // The button stays non-interactable until the handler above runs, so no second request can
        // be sent while one is pending.
        ascendButton.interactable = false;
    }

    private void OnUndeadAscendButtonClicked()
    {
        RxLog.Log("ScrollViewCellStatAscension.OnUndeadAscendButtonClicked");

        // Each invalid state gets its own title and message pair. UNKNOWN or VALID falls to the
        // default branch, which logs an error both locally and remotely, tagged with the state's
        // name.
        switch (_ascensionState)
        {
            case AscensionState.INVALID_INSUFFICIENT_MATERIALS:
                BasicDialogPresenter.PresentDefaultBasicDialog("ascension_stat_insufficient_materials_title", "ascension_stat_insufficient_materials_message");
                break;

            case AscensionState.INVALID_INSUFFICIENT_PERK_LEVEL:
                BasicDialogPresenter.PresentDefaultBasicDialog("ascension_stat_insufficient_perks_title", "ascension_stat_insufficient_perks_message");
                break;

            case AscensionState.INVALID_NO_GUILD:
                BasicDialogPresenter.PresentDefaultBasicDialog("ascension_stat_no_guild_title", "ascension_stat_no_guild_message");
                break;

            default:
                Dictionary<string, string> logData = new Dictionary<string, string>();
                logData.Add("ascensionState", _ascensionState.ToString());

                RxLog.Error("invalid ascension state", RxLog.ReportingMethod.LocalAndRemote, true, logData);
                break;
        }
    }

    private void OnGuildInfoChanged(PlayerGuildInformationChanged guildInfoChangedEvent)
    {
        // A guild change redraws only the labels and badge. Button choice and _ascensionState wait
        // for the next materials refresh.
        RefreshMainDisplay();
    }

    private void OnAccountCurrencyUpdated(AccountCurrencyData.Updated message)
    {
        // A currency change redraws the owned amounts and re-evaluates which ascend button shows
        // and the stored state.
        RefreshMaterialsDisplay();
    }
}
