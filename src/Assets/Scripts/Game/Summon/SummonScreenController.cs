/*
 * Runs the hero summon screen: the player picks a summon offer in an items panel, buys it from the
 * server one or more times, and watches the summoned heroes appear. BeginScreen subscribes to
 * roster, inventory, store and currency events and wires the buttons and panel callbacks, and
 * EndScreen removes those four event subscriptions and clears the tutorial hero key. Button
 * presses and panel selections go through Summon, which checks affordability and hero inventory
 * limits before sending a purchase request. The reply goes to OnSummonHeroResponseMessage, which
 * shows the heroes, plays VFX and may lock the screen for a contextual store offer.
 * SetSummonButtonVisibility is the shared step that picks which of the four summon buttons show
 * after selections, responses and store events, and _summonButtonsLocked stops it from running
 * while a contextual offer is pending.
 */
#region Using Directives

using UnityEngine;
using UnityEngine.UI;

using System;
using System.Collections;
using System.Collections.Generic;

using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;

using Assets.Scripts.Game.EquipmentManagement;
using Assets.Scripts.Game.Tutorial;

using TMPro;

using Messages.account;
using Messages.hero;
using Messages.item;
using Messages.store;
using Messages.telemetry;

using Object = UnityEngine.Object;
using System.Linq;

#endregion

namespace Assets.Scripts.Game.Summon
{
    /// <summary>
    /// Holds scene references set in the inspector, plus two pieces of state, the button lock and
    /// the multi-summon flag, that tie the purchase flow to the button layout.
    /// </summary>
    public class SummonScreenController : ScreenController
    {
        #region Public Members

        /// <summary>
        /// The items panel supplies the selected offer ID through GetSummonOfferId, which the
        /// purchase and button methods read fresh on each call rather than caching.
        /// </summary>
        public SummonScreen_ItemsPanel itemsPanel;
        public SummonScreen_ResultsPanel resultsPanel;
		public TextMeshProUGUI heroCountText;

        [RequiredForScreen]
        public Button closeButton;
        public Button summon1Button;
        public TextMeshProUGUI summon1ButtonText;
        /// <summary>
        /// The undead variants replace the plain buttons when the offer cannot be afforded enough
        /// times, and they route to OnUndeadSummonButtonClicked, which explains the shortage
        /// instead of buying.
        /// </summary>
        public Button undeadSummon1Button;
        public TextMeshProUGUI undeadSummon1ButtonText;
        /// <summary>
        /// The 10 in the name is only a label: the quantity comes from the HeroCoreMultiOpenCount
        /// perk value at click time, combined in Summon with how many times the offer can be
        /// afforded.
        /// </summary>
        public Button summon10Button;
        public TextMeshProUGUI summon10ButtonText;
        public Button undeadSummon10Button;
        public TextMeshProUGUI undeadSummon10ButtonText;

        public HeroViewer heroViewer;
        /// <summary>
        /// Driven by the triggers summon_activate, summon_reset, summon_burst and summon_burst_sp
        /// set in this class.
        /// </summary>
        public Animator summonVFXAnimator;
        public GameObject coreSelectVFX;
        public Camera summonCamera;

        #endregion

        #region Protected/Private Members

        /// <summary>
        /// True while a contextual store offer is pending. Summon clears it at the start of each
        /// purchase; while it is set, OnSummonHeroResponseMessage skips the button refresh and
        /// CheckForContextualOfferTrigger stops scanning.
        /// </summary>
        private bool _summonButtonsLocked;
        /// <summary>
        /// Whether the selected offer permits multi-summon, as reported by the items panel on
        /// selection; it starts true, so before any selection only the perk decides.
        /// </summary>
        private bool _offerAllowsMulti = true;

        #endregion

        #region Public Properties

        /// <summary>
        /// When non-empty, Summon sends a tutorial purchase request instead of a real one, and the
        /// response handler shows the hero for this key rather than the server's rewards.
        /// </summary>
        [HideInInspector]
        public string tutorialFakeSummonHeroID = null;

        #endregion

        #region Public Methods

        #region Overrides

        /// <summary>
        /// Registers the event handlers, wires the buttons and panel callbacks, shows the hero
        /// count and shifts the camera for the screen's aspect ratio.
        /// </summary>
        public override void BeginScreen()
        {
            EventManager.addListener<CharacterRosterChangeMessage>(OnRosterChangeMessage);
            EventManager.addListener<InventoryDataChangeMessage>(OnInventoryDataChangeMessage);
            EventManager.addListener<StoreOfferRequestCompletedMessage>(OnStoreOfferRequestCompletedMessage);
            EventManager.addListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);

            // hook up summon buttons
            summon1Button.onClick.AddListener(() => {
                // A single summon always asks for one hero: with maxQuantity 1, the Min(..., 1) in
                // Summon makes quantity 1 whatever the affordable count.
                Summon(1);
            });

            // Both undead buttons share one handler, because it only reports the shortage and does
            // not depend on quantity.
            undeadSummon1Button.onClick.AddListener(OnUndeadSummonButtonClicked);
            undeadSummon10Button.onClick.AddListener(OnUndeadSummonButtonClicked);

            // The multi button is wired only if the HeroCoreMultiOpenCount perk exists with a
            // value of at least 1; otherwise it is hidden here. SetSummonButtonVisibility applies
            // the same threshold before showing it again.
            var perkCount = false;
            if (ClientAccountData.LocalPlayer.perkManager.hasPerk(RxAccount_PerkType.HeroCoreMultiOpenCount))
            {
                var perkValue = (int)ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.HeroCoreMultiOpenCount);
                if (perkValue >= 1)
                {
                    perkCount = true;
                }
            }

            if (perkCount)
            {
                summon10Button.onClick.AddListener(() => {
                    // The perk is read again at click time, so the quantity follows the current
                    // perk value rather than the one seen when the screen began.
                    var perkValue = (int)ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.HeroCoreMultiOpenCount);
                    Summon(perkValue);
                });
            }
            else
            {
                summon10Button.NullSafeSetActive(false);
            }

            // The results panel starts hidden, and its confirm callback recomputes the buttons
            // once the panel reports confirmation.
            resultsPanel.gameObject.SetActive(false);
            resultsPanel.SetConfirmCallback(() => {
                SetSummonButtonVisibility();
            });

            itemsPanel.SetOnSelectCallback((bool allowMulti, bool summon) => {
                // allowMulti is stored first so the SetSummonButtonVisibility calls below, and
                // later ones, use the new offer's setting. A true summon flag means the selection
                // itself starts a single summon at once.
                _offerAllowsMulti = allowMulti;

                if (summon)
                {
                    Summon(1);
                }
                else
                {
                    // On a plain selection with an offer, the screen returns to idle: prices and
                    // buttons are refreshed, any hero sequence in progress is stopped and hidden,
                    // and the summon VFX is reset.
                    string summonOfferId = itemsPanel.GetSummonOfferId();
                    if (summonOfferId.NonNull())
                    {
                        RefreshSummonButtonText();
                        SetSummonButtonVisibility();
                        resultsPanel.StopShowingHeroesInSequence();
                        resultsPanel.gameObject.SetActive(false);
                        summonVFXAnimator.SetTrigger("summon_reset");

                        // Calling Clear before Play restarts every core selection particle system
                        // from empty, so each new selection replays the effect from the start.
                        ParticleSystem[] coreSelectVFXParticles = coreSelectVFX.GetComponentsInChildren<ParticleSystem>();
                        for (int i = 0; i < coreSelectVFXParticles.Length; i++)
                        {
                            coreSelectVFXParticles[i].Clear();
                            coreSelectVFXParticles[i].Play();
                        }
                    }
                    else
                    {
                        // With no offer ID, SetSummonButtonVisibility hides all four summon
                        // buttons.
                        SetSummonButtonVisibility();
                    }
                }
            });

            UpdateHeroCounts();

            // The camera shift scales with how far the aspect ratio falls below 1.77. On a 4:3
            // screen the ratio is 1.333, which gives a factor of 1 - 1.333/1.77 ≈ 0.247, so the
            // camera moves about 29.6 units backward and its yaw drops by about 2 degrees. At
            // exactly 1.77 the factor is 0, and wider screens give a negative factor that moves
            // the camera forward.
            float ratio = (float)Screen.width / Screen.height;
            float minRatio = 1.77f;
            float cameraDepth = 120;
            float cameraRotation = 8;

            Vector3 direction = summonCamera.transform.forward;
            // Negating forward makes a positive factor move the camera away from where it looks,
            // so narrower screens see more of the scene.
            direction *= -1;
            
            summonCamera.transform.localPosition += direction * cameraDepth * (1 - ratio / minRatio);
            summonCamera.transform.localRotation = Quaternion.Euler(summonCamera.transform.localRotation.eulerAngles - (new Vector3( 0, cameraRotation, 0) * (1 - ratio / minRatio)));
        }

        public override void EndScreen()
        {
            EventManager.removeListener<InventoryDataChangeMessage>(OnInventoryDataChangeMessage);
            EventManager.removeListener<CharacterRosterChangeMessage>(OnRosterChangeMessage);
            EventManager.removeListener<StoreOfferRequestCompletedMessage>(OnStoreOfferRequestCompletedMessage);
            EventManager.removeListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
            // Clearing the tutorial key means the next opening sends real purchase requests unless
            // a caller sets the key again.
            tutorialFakeSummonHeroID = null;
        }

        #endregion

        /// <summary>
        /// Prices both the single and multi buttons from the offer's first currency pair; nothing
        /// is updated when no offer is selected or the currency has no icon string.
        /// </summary>
        private void RefreshSummonButtonText()
        {
            string summonOfferId = itemsPanel.GetSummonOfferId();
            if (summonOfferId.NonNull())
            {
                RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(summonOfferId);
                int timesUsable = GetTimesUsableForSummonHeroRequest(summonOfferId);
                string currencyKey = offer.price.currencyPairs[0].currencyKey;
                string currencyIconString = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString");
                if (!currencyIconString.IsNullOrEmpty())
                {
                    string summonButtonText = GameDataManager.getLocalizedString("summon_button_with_price", GameDataManager.getLocalizedString(currencyIconString) , offer.price.currencyPairs[0].currencyAmount);
                    summon1ButtonText.NullSafeSetText(summonButtonText);
                    undeadSummon1ButtonText.NullSafeSetText(summonButtonText);
                    var multipurchase = (int)ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.HeroCoreMultiOpenCount);
                    // The multi price uses the same quantity formula as Summon. With a perk value
                    // of 10, an offer affordable 4 times and a price of 300, quantity is
                    // Min(Max(4, 2), 10) = 4 and the button shows 1200 for 4.
                    var quantity = Math.Min(Math.Max(timesUsable, 2), multipurchase);
                    string summonButton10Text = GameDataManager.getLocalizedString("summon_button_with_price_with_quantity", GameDataManager.getLocalizedString(currencyIconString) , quantity * offer.price.currencyPairs[0].currencyAmount, quantity);
                    summon10ButtonText.NullSafeSetText(summonButton10Text);
                    undeadSummon10ButtonText.NullSafeSetText(summonButton10Text);
                }
            }
        }
        
        /// <summary>
        /// For TutorialManager, so that it doesn't have to know about SummonScreen_ItemsPanel.
        /// </summary>
        public void SelectSummonItem(string summonItemObjName)
        {
            // GetComponentsInChildren without arguments skips inactive objects, so only active
            // buttons can match. The first button whose GameObject name equals the argument has
            // its onClick listeners invoked, running the same path a tap would.
            Button[] buttons = itemsPanel.gameObject.GetComponentsInChildren<Button>();

            foreach (Button button in buttons)
            {
                string name = button.gameObject.name;
                if (name == summonItemObjName)
                {
                    button.onClick.Invoke();

                    break;
                }
            }
        }

        #endregion

        #region Private Methods

        private void OnStoreOfferRequestCompletedMessage(StoreOfferRequestCompletedMessage msg)
        {
            // A finished store purchase can change how many times the offer is affordable, so the
            // button layout is recomputed.
            SetSummonButtonVisibility();
        }

        private void OnRosterChangeMessage(CharacterRosterChangeMessage msg)
        {
            // Roster and inventory changes both refresh the hero counter, since either can change
            // the count or the limit.
            UpdateHeroCounts();
        }

        private void OnInventoryDataChangeMessage(InventoryDataChangeMessage message)
        {
            UpdateHeroCounts();
        }

        private void OnAccountCurrencyUpdated(AccountCurrencyData.Updated message)
        {
            // Balance changes only re-price the buttons; visibility is recomputed on selections,
            // store purchase completion and summon responses.
            RefreshSummonButtonText();
        }

        /// <summary>
        /// Shows the current hero count against the soft inventory limit, the same limit Summon
        /// tests before offering more capacity.
        /// </summary>
        private void UpdateHeroCounts()
        {
            InventoryData invData = ClientAccountData.LocalPlayer.GetInventoryData();
            int heroLimit = invData.GetInventoryLimit(RxItem_InventoryType.Hero);

            heroCountText.NullSafeSetActive(true);
            heroCountText.text = GameDataManager.getLocalizedString("summon_hero_count", ClientAccountData.LocalPlayer.getHeroesCount(), heroLimit);
        }

        /// <summary>
        /// Chooses the buttons from the selected offer and how many times it can be afforded. With
        /// no offer, none show. When the offer is affordable, summon1 shows, plus summon10 if multi
        /// is allowed and at least two are affordable, or undeadSummon10 if multi is allowed and
        /// only one is. When it is not affordable, undeadSummon1 shows, plus undeadSummon10 if
        /// multi is allowed.
        /// </summary>
        private void SetSummonButtonVisibility()
        {
            string summonOfferId = itemsPanel.GetSummonOfferId();
            if(!summonOfferId.IsNullOrEmpty())
            {
                bool showMulti = false;
                // Multi needs both the offer's permission from the items panel and a perk value of
                // at least 1.
                if(_offerAllowsMulti)
                {
                    if(ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.HeroCoreMultiOpenCount) >= 1f)
                    {
                        showMulti = true;
                    }
                }

                int timesUsable = GetTimesUsableForSummonHeroRequest(summonOfferId);

                if(timesUsable > 0)
                {
                    // Interactability is restored here because Summon turns the plain buttons off
                    // while a request is pending.
                    summon1Button.NullSafeSetActive(true);
                    summon1Button.NullSafeSetInteractable(true);
                    undeadSummon1Button.NullSafeSetActive(false);

                    // Both multi buttons are hidden first, so at most one of them ends up shown by
                    // the branch below.
                    summon10Button.NullSafeSetActive(false);
                    undeadSummon10Button.NullSafeSetActive(false);

                    if (showMulti)
                    {
                        if (timesUsable >= 2)
                        {
                            summon10Button.NullSafeSetActive(true);
                            summon10Button.NullSafeSetInteractable(true);
                        }
                        else
                        {
                            undeadSummon10Button.NullSafeSetActive(true);
                        }
                    }
                }
                else
                {
                    summon1Button.NullSafeSetActive(false);
                    summon10Button.NullSafeSetActive(false);
                    undeadSummon1Button.NullSafeSetActive(true);
                    undeadSummon10Button.NullSafeSetActive(showMulti);
                }
            }
            else
            {
                summon1Button.NullSafeSetActive(false);
                summon10Button.NullSafeSetActive(false);
                undeadSummon1Button.NullSafeSetActive(false);
                undeadSummon10Button.NullSafeSetActive(false);
            }
        }

        /// <summary>
        /// Checks the offer, then affordability, then the hero limits, and sends a tutorial, single
        /// or multi purchase request. A failed affordability or limit check ends in a dialog; with
        /// no offer selected, nothing happens.
        /// </summary>
        private void Summon(int maxQuantity)
        {
            // Any hero reveal from a previous summon is stopped and hidden before the new one
            // starts.
            resultsPanel.StopShowingHeroesInSequence();
            resultsPanel.gameObject.SetActive(false);

            // Unlocks at the start of each purchase, so only a contextual offer raised by this
            // purchase can suppress the later button refresh.
            _summonButtonsLocked = false;
            string summonOfferId = itemsPanel.GetSummonOfferId();
            if (summonOfferId.NonNull())
            {
                int timesUsable = GetTimesUsableForSummonHeroRequest(summonOfferId);
                if(timesUsable > 0)
                {
                    // quantity is the smaller of the requested maximum and the affordable count,
                    // after the affordable count is raised to at least 2. For example, a multi
                    // press with perk value 10 gives Min(30, 10) = 10 when 30 are affordable and 5
                    // when 5 are; a single press always gives 1.
                    var quantity = Math.Min(Math.Max(timesUsable, 2), maxQuantity);
                    int currentHeroCount = ClientAccountData.LocalPlayer.getHeroesCount();
                    int invHardLimit = ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryHardLimit(RxItem_InventoryType.Hero);

                    // The hard limit is checked first. Below the soft limit the purchase goes
                    // ahead; between the two, the capacity dialog opens if capacity can be added,
                    // and otherwise the full-inventory dialog appears; at or above the hard limit
                    // only the full-inventory dialog appears.
                    if(currentHeroCount < invHardLimit)
                    {
                        int invLimit = ClientAccountData.LocalPlayer.GetInventoryData().GetInventoryLimit(RxItem_InventoryType.Hero);
                        if (currentHeroCount < invLimit)
                        {
                            // The activation VFX starts before the request goes out, ahead of any
                            // server reply.
                            summonVFXAnimator.SetTrigger("summon_activate");

                            if(!tutorialFakeSummonHeroID.IsNullOrEmpty())
                            {
                                RxLog.Log("fake tutorial summon purchase offer " + summonOfferId, RxLog.ReportingMethod.LocalOnly, true);

                                // The tutorial request carries the offer ID with the tutorial
                                // transaction type and telemetry context. The reply is handled
                                // only when both the transport and the server report success; any
                                // failure shows a connection error.
                                CommsManager.Instance.RequestServerResponse<RxStore_PurchaseOfferResponse>(
                                    new RxStore_TutorialPurchaseOfferRequest() {
                                        offerID = summonOfferId,
                                        transactionType = RxItem_TransactionType.TutorialSummon,
                                        telemetryContext = RxTelemetry_TelemetryPurchaseContext.TUTORIAL
                                    },
                                    (bool success, RxStore_PurchaseOfferResponse resp) => {

                                        if (success && resp.success)
                                        {
                                            OnSummonHeroResponseMessage(resp);
                                        }
                                        else
                                        {
                                            BasicDialogPresenter.PresentBasicConnectionErrorDialog(GameDataManager.getLocalizedString("errormessage_serverfailedrespond" ), true);
                                        }
                                    },
                                    true, 10.0f);
                                
                                // The plain buttons stay non-interactable and the undead ones
                                // hidden until a later call to SetSummonButtonVisibility, such as
                                // the one in the response handler.
                                summon1Button.NullSafeSetInteractable(false);
                                summon10Button.NullSafeSetInteractable(false);
                                resultsPanel.StopShowingHeroesInSequence();
                                undeadSummon1Button.NullSafeSetActive(false);
                                undeadSummon10Button.NullSafeSetActive(false);
                            }
                            else
                            {
                                RxLog.Log("summon purchase offer " + summonOfferId, RxLog.ReportingMethod.LocalOnly, true);

                                RxStore_PurchaseOfferRequest request;
                                float timeout = 10.0f;
                                // A quantity above one uses the multi-purchase request with
                                // purchaseCount and a 20-second timeout; a single purchase uses
                                // the plain request and 10 seconds.
                                if (quantity > 1)
                                {
                                    timeout *= 2; // double time out for multi-open
                                    request = new RxStore_MultiPurchaseOfferRequest()
                                    {
                                        offerID = summonOfferId,
                                        transactionType = RxItem_TransactionType.MultiSummon,
                                        telemetryContext = RxTelemetry_TelemetryPurchaseContext.SUMMON,
                                        purchaseCount = quantity
                                    };
                                }
                                else
                                {
                                    request = new RxStore_PurchaseOfferRequest()
                                    {
                                        offerID = summonOfferId,
                                        transactionType = RxItem_TransactionType.Summon,
                                        telemetryContext = RxTelemetry_TelemetryPurchaseContext.SUMMON
                                    };
                                }

                                // Registered before the request is sent. When the store manager
                                // invokes it with an offer ID, the screen locks the buttons, the
                                // offer selection and the close button until
                                // WaitThenHandleContextualOffer releases them.
                                ClientAccountData.LocalPlayer.storeManager.SetContextualOfferTriggeredCallback((string contextualOfferID) => {
                                    _summonButtonsLocked = true;
                                    itemsPanel.SetEnableSelection(false);
                                    closeButton.NullSafeSetInteractable(false);
                                    StartCoroutine(WaitThenHandleContextualOffer(contextualOfferID));
                                });

                                CommsManager.Instance.RequestServerResponse<RxStore_PurchaseOfferResponse>(
                                    request,
                                    (bool success, RxStore_PurchaseOfferResponse resp) => {

                                        // A transport failure shows a connection error, while a
                                        // server-side refusal shows its fail reason in a dialog.
                                        if (success)
                                        {
                                            if (resp.success)
                                            {
                                                RxLog.Log($"summon quantity request {quantity}  response {resp.rewards.heroRewards.Count}", RxLog.ReportingMethod.LocalOnly, true);
                                                // A hero count that differs from the requested
                                                // quantity is only reported, with both numbers, to
                                                // local and remote logs; the heroes actually
                                                // returned are still displayed.
                                                if (quantity != resp.rewards.heroRewards.Count)
                                                {
                                                    Dictionary<string, string> mismatch = new Dictionary<string, string>();
                                                    mismatch["requestQuantity"] = quantity.ToString();
                                                    mismatch["responseQuantty"] = resp.rewards.heroRewards.Count.ToString();
                                                    RxLog.Error("summon quantity mismatch", RxLog.ReportingMethod.LocalAndRemote, mismatch);
                                                }
                                                OnSummonHeroResponseMessage(resp);
                                            }
                                            else
                                            {
                                                BasicDialogPresenter.PresentDefaultBasicDialog("error", resp.failReasonStr);
                                            }
                                        }
                                        else
                                        {
                                            BasicDialogPresenter.PresentBasicConnectionErrorDialog();
                                        }
                                    },
                                    true,
                                    timeout);

                                // Real purchases get the same lockout as the tutorial branch.
                                summon1Button.NullSafeSetInteractable(false);
                                summon10Button.NullSafeSetInteractable(false);
                                resultsPanel.StopShowingHeroesInSequence();
                                undeadSummon1Button.NullSafeSetActive(false);
                                undeadSummon10Button.NullSafeSetActive(false);
                            }
                        }
                        else if (ClientAccountData.LocalPlayer.GetInventoryData().CanAddInventoryCapacity(RxItem_InventoryType.Hero))
                        {
                            // Buy More Heroes

                            ScreenDirector.Director.PushDialogWithKey("BuyInventoryCapacityDialog",
                                (sdc) =>
                                {
                                    ((BuyInventoryCapacityDialogController)sdc).SetInventoryType(RxItem_InventoryType.Hero);
                                });
                        }
                        else
                        {
                            // At the soft limit with no capacity left to buy, the same
                            // full-inventory dialog appears as at the hard limit.
                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("hero_inventory_full_title"), GameDataManager.getLocalizedString("hero_inventory_full_message"));
                        }
                    }
                    else
                    {
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("hero_inventory_full_title"), GameDataManager.getLocalizedString("hero_inventory_full_message"));
                    }
                }
                else
                {
                    // Reached when the offer cannot be afforded even once, for example through an
                    // items panel selection that starts a summon directly.
                    BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("insufficient_currency"), GameDataManager.getLocalizedString("summon_error_insufficient_currency_generic"));
                }
            }
        }

        /// <summary>
        /// For a tutorial summon, the hero named by tutorialFakeSummonHeroID is shown instead of
        /// the response rewards. Otherwise each rewarded hero is built, added to the collection,
        /// counted for the tutorial, announced in chat if it reaches the star threshold, and
        /// checked against contextual offers. The burst VFX then plays, using the special variant
        /// if any hero reached the threshold.
        /// </summary>
        private void OnSummonHeroResponseMessage(RxStore_PurchaseOfferResponse msg)
        {
            if (msg.NonNull() && msg.success)
            {
                bool triggerSummonSpVFX = false;
                if (!tutorialFakeSummonHeroID.IsNullOrEmpty())
                {
                    Character heroFromKey = Character.FromHeroKey(tutorialFakeSummonHeroID);
                    
                    // If FromHeroKey returns null, no hero is shown, nothing is counted and the
                    // plain burst plays.
                    if(heroFromKey != null)
                    {
                        List<Character> heroes = new List<Character>();
                        heroes.Add(heroFromKey);
                        
                        resultsPanel.Show(heroes);

                        if(TutorialManager.Instance != null)
                        {
                            TutorialManager.Instance.CountHeroSummons(tutorialFakeSummonHeroID);
                        }
                    }
                    // The tutorial path sends no chat event even for a high-star hero; the
                    // threshold only chooses the special burst.
                    if (heroFromKey != null && heroFromKey.stars >= GameDataManager.gameDefs.GetInt("chatEvent_summoningStarsThreshold"))
                    {
                        triggerSummonSpVFX = true;
                    }

                    if (!_summonButtonsLocked)
                    {
                        SetSummonButtonVisibility();
                    }
                }
                else
                {
                    List<Character> heroesToDisplay = new List<Character>();
                    foreach (RxItem_HeroItem hero in msg.rewards.heroRewards)
                    {
                        InventoryItem inv = InventoryItem.factory(hero);
                        Character summonedHero = inv as Character;
                        heroesToDisplay.Add(summonedHero);
                        ClientAccountData.LocalPlayer.addPossibleHeroToCollection(summonedHero.xmlName); //auto add to player's heroCollection

                        if (TutorialManager.Instance != null)
                        {
                            // This passes the first reward's key on every pass of the loop, so a
                            // 10-hero summon makes 10 calls with that same key.
                            TutorialManager.Instance.CountHeroSummons(msg.rewards.heroRewards[0].heroKey); //this should refer to the msg rewards rather than the player's best summon
                        }

                        // A hero at or above the star threshold from the game definitions is sent
                        // as a special event to all chats, built from the hero, the account name
                        // and the NorlarioGukey value, and it switches the final burst to the
                        // special variant.
                        if(summonedHero.stars >= GameDataManager.gameDefs.GetInt("chatEvent_summoningStarsThreshold"))
                        {
                            ClientAccountData.LocalPlayer.ChatManager.SendSpecialEventToAllChats(ChatSpecialEvent.FactorySpecialEventForSummoning(summonedHero, ClientAccountData.LocalPlayer.AccountName, ClientAccountData.LocalPlayer.NorlarioGukey.ToString()));
                            triggerSummonSpVFX = true;
                        }

                        // Called once per hero, so any hero in a multi summon can set the lock;
                        // once the lock is set, later calls return at once.
                        CheckForContextualOfferTrigger(summonedHero);
                    }

                    // sort summons if multiple, lowest star first
                    if (heroesToDisplay.Count > 1)
                    {
                        // List.Sort is not stable, so heroes with equal stars may appear in any
                        // order; only the star count sets the order, lowest first.
                        heroesToDisplay.Sort(delegate (Character p1, Character p2)
                        {
                            if (p1.stars != p2.stars) return p1.stars.CompareTo(p2.stars);
                            return 0;
                        });
                    }

                    // An empty reward list leaves the results panel hidden, but the burst below
                    // still plays.
                    if(heroesToDisplay.Count > 0)
                    {
                        resultsPanel.Show(heroesToDisplay);
                    }

                    // While a contextual offer holds the lock, the button refresh is left to the
                    // completion callback passed from WaitThenHandleContextualOffer.
                    if (!_summonButtonsLocked)
                    {
                        SetSummonButtonVisibility();
                    }
                }

                
                if(triggerSummonSpVFX)
                {
                    summonVFXAnimator.SetTrigger("summon_burst_sp");
                }
                else
                {
                    summonVFXAnimator.SetTrigger("summon_burst");
                }
            }
            else
            {
                // Also reached when the message is null.
                BasicDialogPresenter.PresentDefaultBasicDialog("Error", "Something went wrong");
            }
            
        }

        /// <summary>
        /// Scans each contextual offer's actionTriggers, a comma-separated list of space-separated
        /// entries. "AddHero" is followed by a minimum star count and an element name, and
        /// "AddHeroArchetype" by an archetype. A match sets _summonButtonsLocked, so the response
        /// handler skips its button refresh.
        /// </summary>
        private void CheckForContextualOfferTrigger(Character hero)
        {
            if(!_summonButtonsLocked)
            {
                var contextualOffers = ClientAccountData.LocalPlayer.storeManager.ContextualOffers();
                foreach (var offer in contextualOffers) {
                    var actionTriggers = offer.actionTriggers;
                    if(actionTriggers.NonNull())
                    {
                        string[] triggers = actionTriggers.Split(',');

                        foreach(string trigger in triggers)
                        {
                            var triggerInfo = trigger.Split(' ');
                            var triggerAction = triggerInfo[0];

                            if (triggerAction == "AddHero")
                            {
                                var triggerElement = triggerInfo[2];
                                var heroElement = Character.elementFromString(triggerElement);
                                if (heroElement == hero.element)
                                {
                                    var triggerStarValue = triggerInfo[1];

                                    // A hero whose element matches passes when its stars are at or
                                    // above this value: with a value of 4, a 4-star or 5-star hero
                                    // passes and a 3-star hero does not. A non-numeric value makes
                                    // Convert.ToInt32 throw a FormatException.
                                    int heroStargardCorrecType = System.Convert.ToInt32(triggerStarValue);

                                    if (hero.stars >= heroStargardCorrecType)
                                    {
                                        _summonButtonsLocked = true;
                                        // This break leaves only the inner trigger loop; the outer
                                        // loop over offers continues, which changes nothing once
                                        // the flag is set.
                                        break;
                                    }
                                }
                            }
                            else if (triggerAction == "AddHeroArchetype")
                            {
                                var triggerArchetype = triggerInfo[1];

                                // Archetypes are compared by lowering both sides. Unlike the
                                // AddHero branch, there is no break here, so the remaining
                                // triggers are still checked.
                                if(triggerArchetype.ToLower() == hero.archetype.ToLower())
                                {
                                    _summonButtonsLocked = true;

                                }
                            }

                        }
                    }
                }
            }
        }

        /// <summary>
        /// Waits the configured delay, then asks the store manager to handle the offer, passing a
        /// callback that recomputes the buttons. The lock, offer selection and close button are
        /// released right after that call returns, without waiting for its callback.
        /// </summary>
        private IEnumerator WaitThenHandleContextualOffer(string contextualOfferID)
        {
            // 2.0 seconds is the default passed to GetFloat for when the game definitions give no
            // value.
            float delaySeconds = GameDataManager.gameDefs.GetFloat("summon_contextual_offer_delay_seconds", 2.0f);
            yield return new WaitForSeconds(delaySeconds);
            
            
            ClientAccountData.LocalPlayer.storeManager.HandleContextualOffer(contextualOfferID, () => {
                SetSummonButtonVisibility();
            });

            _summonButtonsLocked = false;
            itemsPanel.SetEnableSelection(true);
            closeButton.NullSafeSetInteractable(true);
        }

        /// <summary>
        /// The number of times the offer can be afforded from current balances. A result of 0
        /// switches the layout to the undead buttons and makes Summon show the
        /// insufficient-currency dialog.
        /// </summary>
        private static int GetTimesUsableForSummonHeroRequest(string storeOfferId)
        {
            int timesUsable = ClientAccountData.LocalPlayer.storeManager.GetNumberOfTimesStoreOfferCanBeAfforded(storeOfferId);
            return timesUsable;
        }

        /// <summary>
        /// This handles the case where the player lacks the price. If the first currency is short
        /// and a second pair exists and is also short, it names the second item. If only the first
        /// is short, it opens the store for that currency. If the first is covered, it names the
        /// second pair, or opens the store for the first currency when there is no second pair.
        /// </summary>
        private void OnUndeadSummonButtonClicked()
        {
            string summonOfferId = itemsPanel.GetSummonOfferId();
            if (summonOfferId.NonNull())
            {
                RxStore_OfferItem offer = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID(summonOfferId);
                string currencyKey = offer.price.currencyPairs[0].currencyKey;
                long currAmount = offer.price.currencyPairs[0].currencyAmount;
                long accountCurrency = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);

                // For example, with a price of 300 of the first currency and 2 of a second item,
                // holding 100 and 0 gives the missing-items message, while holding 100 and 5 opens
                // the store for the first currency.
                if (accountCurrency < currAmount)
                {
                    if (offer.price.currencyPairs.Count > 1)
                    {
                        string currencyKey2 = offer.price.currencyPairs[1].currencyKey;
                        long currAmount2 = offer.price.currencyPairs[1].currencyAmount;
                        long accountCurrency2 = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey2);

                        if (accountCurrency2 < currAmount2)
                        {
                            // The dialog names the short item by its localized plural title, taken
                            // from the currency data for the second pair.
                            string currencyTitlePluralLocid = GameDataManager.currencyData[currencyKey2].GetStringWithDefault("titlePlural");
                            string currencyTitlePluralLocalized = GameDataManager.getLocalizedString(currencyTitlePluralLocid);
                            
                            BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("summon_error_insufficient_items_title"), GameDataManager.getLocalizedString("summon_error_insufficient_items_message", currencyTitlePluralLocalized));
                            return;
                        }
                    }

                    StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyKey);
                }
                else
                {
                    // An offer with a single pair opens the store for its only currency.
                    if (offer.price.currencyPairs.Count > 1)
                    {
                        string currencyKey2 = offer.price.currencyPairs[1].currencyKey;
                        string currencyTitlePluralLocid = GameDataManager.currencyData[currencyKey2].GetStringWithDefault("titlePlural");
                        string currencyTitlePluralLocalized = GameDataManager.getLocalizedString(currencyTitlePluralLocid);
                        
                        BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("summon_error_insufficient_items_title"), GameDataManager.getLocalizedString("summon_error_insufficient_items_message", currencyTitlePluralLocalized));
                    }
                    else
                    {
                        StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyKey);
                    }
                }
            }
        }
        #endregion
    }
}
