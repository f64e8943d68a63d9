/*
 * Drives one fusion recipe's panel through a small state machine, from idle to a timed progress
 * bar to a server action and its result. SetData must be called first; it stores the recipe and
 * the callbacks and moves to START, which falls through to READY. READY reruns Refresh, which
 * reads the recipe row and the player's balances and decides whether the real action button or the
 * fallback button is shown. Update advances the bar only in PROGRESS and then hands off to ACTION.
 * The owner reports the outcome through the response callback passed into ACTION and calls
 * OnAccountCurrencyUpdated when balances change.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.CurrencyFusion;
using Messages.account;
using Messages.store;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class CurrencyFusionActionElement2 : MonoBehaviour 
{
	public delegate void OnProgressCallback(string recipeID);
	public delegate void OnActionResponseCallback(bool success);
	/// <summary>
	/// The owner runs the fusion and must invoke responseCallback; only a true response moves the
	/// panel on to RESULT.
	/// </summary>
	public delegate void OnActionCallback(string recipeID, int operationCount, OnActionResponseCallback responseCallback);
	public delegate void OnCancelCallback(string recipeID);
	
	public UnityEngine.UI.Image sourceCurrencyImage;
	public UnityEngine.UI.Image sourceCurrencyFragmentImage;
	public TextMeshProUGUI sourceCurrencyCountText;
	public UnityEngine.UI.Image destinationCurrencyImage;
	public UnityEngine.UI.Image destinationCurrencyFragmentImage;
	public TextMeshProUGUI destinationCurrencyCountText;
	public Button ActionButton;
    public Button UndeadActionButton;
    public Button CancelButton;

	public Slider ProgressBar;
	public TextMeshProUGUI ProgressValueText;

	public TextMeshProUGUI ProgressText;
	public TextMeshProUGUI CompleteText;
	public TextMeshProUGUI ResultsText;
	public TextMeshProUGUI CanceledText;

	public TextMeshProUGUI ActionText;
    public TextMeshProUGUI UndeadActionText;

	private string _recipeID = string.Empty;
	/// <summary>
	/// Localization key for the button label; it is formatted with the cost currency's icon string
	/// and the discounted cost.
	/// </summary>
	private string _actionButtonTextID;
	private OnProgressCallback _onProgressCallback = null;
	private OnActionCallback _onActionCallback = null;
	private OnCancelCallback _onCancelCallback = null;

	/// <summary>
	/// Set through SetBusy by the owner; while true, Refresh hides the action button and the
	/// fallback button ignores clicks.
	/// </summary>
	private bool _isBusy = false;
	private bool _isSmallEssence;
	/// <summary>
	/// How many fusions to run at once, chosen in the amount dialog; it is passed to the action
	/// callback and multiplies the result text.
	/// </summary>
	private int _operationCount = 1;

	/// <summary>
	/// Costs and currency keys cached by Refresh so the amount dialog can be started without
	/// rereading the recipe row.
	/// </summary>
	private int _sourceCost;
	private int _currencyCost;
	private string _costCurrencyID = null;
	private string _sourceCurrencyID = null;

	private enum State
	{
		INVALID,
		/// <summary>
		/// START, BUSY and RESULT are transient: SetState handles each one and then immediately
		/// moves to READY.
		/// </summary>
		START, READY, PROGRESS, BUSY, ACTION, RESULT, CANCELED
	}
	private State _state = State.INVALID;

	protected void Awake()
	{
		// Hides the real action button, cancel button and result texts until Refresh decides what
		// to show; the fallback button starts visible.
		ActionButton.NullSafeSetActive(false);
		CancelButton.NullSafeSetActive(false);
        UndeadActionButton.NullSafeSetActive(true);
		if (ActionButton.NonNull())
		{
			ActionButton.onClick.AddListener(OnActionButtonClicked);
		}
        if (UndeadActionButton.NonNull())
        {
            UndeadActionButton.onClick.AddListener(OnUndeadButtonClicked);
        }
		if (CancelButton.NonNull())
		{
			CancelButton.onClick.AddListener(OnCancelButtonClicked);
		}
		ProgressBar.NullSafeSetActive(false);
		ProgressText.NullSafeSetActive(false);
		CompleteText.NullSafeSetActive(false);
		ResultsText.NullSafeSetActive(false);
		CanceledText.NullSafeSetActive(false);
	}

	/// <summary>
	/// onCancelCallback is optional; the other callbacks are checked for null before use as well.
	/// </summary>
	public void SetData(string recipeID, string actionButtonTextID, OnProgressCallback onProgressCallback, OnActionCallback onActionCallback, OnCancelCallback onCancelCallback = null)
	{
        _actionButtonTextID = actionButtonTextID;

		_recipeID = recipeID;

		_onProgressCallback = onProgressCallback;
		_onActionCallback = onActionCallback;
		_onCancelCallback = onCancelCallback;
		_isBusy = false;
		SetState(State.START);
	}

	public void SetCanFission(bool canFission)
	{
		_isSmallEssence = !canFission;
	}

	/// <summary>
	/// Both branches end in READY, so either value triggers a Refresh that recomputes button
	/// visibility from the new flag.
	/// </summary>
	public void SetBusy(bool isBusy)
	{
		_isBusy = isBusy;
		if (_isBusy)
		{
			SetState(State.BUSY);
		}
		else
		{
			SetState(State.READY);
        }
    }
	
	/// <summary>
	/// Rebuilds every recipe-dependent view from the current row and balances; it also resets and
	/// hides the progress bar, so it must not run mid-progress.
	/// </summary>
	private void Refresh()
	{
		if (_recipeID.IsNull())
		{
			return;
		}
      
        CSVDataRow recipeData = GameDataManager.essenceFusionData[_recipeID];

        string destinationCurrencyID = recipeData["destination_currency_key"].ToString();
		destinationCurrencyImage.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(destinationCurrencyID));
		destinationCurrencyFragmentImage.NullSafeSetActive(ItemManager.IsCurrencyFragmentItem(destinationCurrencyID));

		string sourceCurrencyID = recipeData["source_currency_key"].ToString();
		_sourceCurrencyID = sourceCurrencyID;
		sourceCurrencyImage.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(sourceCurrencyID));
		sourceCurrencyFragmentImage.NullSafeSetActive(ItemManager.IsCurrencyFragmentItem(sourceCurrencyID));

		int destinationCurrencyCount = (int)recipeData["destination_currency_count"];
		if (destinationCurrencyCountText.NonNull())
		{
			destinationCurrencyCountText.text = GameDataManager.getLocalizedString("currency_fusion_dest_will_get_amount", destinationCurrencyCount);
		}

		string costCurrencyID = recipeData["cost_currency_key"].ToString();
		_costCurrencyID = costCurrencyID;
		float costCurrencyCount = recipeData.GetFloatWithDefault("cost_currency_count", 0.0f);
		// The perk value is subtracted from one to get a multiplier: a perk of 0.2 with a listed
		// cost of 100 gives RoundToInt(100 * 0.8) = 80.
		float recipeEssenceFusionCostDecrease = 1.0f - ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.EssenceFusionCostDecrease);
		int calculatedCostCurrencyCount = Mathf.RoundToInt(costCurrencyCount * recipeEssenceFusionCostDecrease);
		_currencyCost = calculatedCostCurrencyCount;
		long costCurrencyAmountInAccount = ClientAccountData.LocalPlayer.currency.getCurrency(costCurrencyID);
		// Balances are long, so comparing against them avoids truncating large holdings.
		bool enoughCostCurrency = calculatedCostCurrencyCount <= costCurrencyAmountInAccount;


		int sourceCurrencyCount = (int)recipeData["source_currency_count"];
		_sourceCost = sourceCurrencyCount;
		long sourceCurrencyAmountInAccount = ClientAccountData.LocalPlayer.currency.getCurrency(sourceCurrencyID);
		bool enoughSourceCurrency = sourceCurrencyCount <= sourceCurrencyAmountInAccount;
		if (sourceCurrencyCountText.NonNull())
		{
			string sourceCurrencyCountStringID = enoughSourceCurrency ? "currency_fusion_source_amount_sufficient" : "currency_fusion_source_amount_insufficient";
			sourceCurrencyCountText.text = GameDataManager.getLocalizedString(sourceCurrencyCountStringID, sourceCurrencyCount, sourceCurrencyAmountInAccount);
		}
		// A recipe is available when it has no quest gate or an empty one; otherwise its quest
		// must be in the Rewarded state.
		bool isQuestPassed = true;
		if (recipeData["quest_gate"] != null)
		{
			string questGated = recipeData["quest_gate"].ToString();
			if (questGated != string.Empty)
			{
				if(ClientAccountData.LocalPlayer.questManager.GetStateForQuest(questGated) != Assets.Scripts.Game.Quest.QuestInstanceState.Rewarded)
				{
					isQuestPassed = false;
				}
			}
		}

        // The real button needs every condition; any single failure, including being busy, swaps
        // in the fallback button instead.
        bool showActionButton = !_isBusy && enoughCostCurrency && enoughSourceCurrency && isQuestPassed;
		ActionButton.NullSafeSetActive(showActionButton);
        UndeadActionButton.NullSafeSetActive(!showActionButton);
        CancelButton.NullSafeSetActive(false);
		
		// Without an icon string for the cost currency, neither button label is rewritten and the
		// labels keep their previous text.
		string costCurrencyIconString = GameDataManager.currencyData[costCurrencyID].GetStringWithDefault("iconString");
        if (!costCurrencyIconString.IsNullOrEmpty())
        {
            if (ActionText.NonNull())
            {
                ActionText.text = GameDataManager.getLocalizedString(_actionButtonTextID, GameDataManager.getLocalizedString(costCurrencyIconString), calculatedCostCurrencyCount);
            }
            if (UndeadActionText.NonNull())
            {
                UndeadActionText.text = GameDataManager.getLocalizedString(_actionButtonTextID, GameDataManager.getLocalizedString(costCurrencyIconString), calculatedCostCurrencyCount);
            }
        }

		if (ResultsText.NonNull())
		{
			// Uses the count from the last amount dialog: a recipe giving 2 run 5 times shows 10.
			string destCurrencyKey = AccountCurrencyData.GetCurrencyTitleForKeyAndAmount(destinationCurrencyID, destinationCurrencyCount * _operationCount);
			ResultsText.text = GameDataManager.getLocalizedString("currency_fusion_result_success", destinationCurrencyCount * _operationCount, GameDataManager.getLocalizedString(destCurrencyKey));
		}
		
		if (ProgressBar.NonNull())
		{
			// This is where the bar returns to zero for the next run; entering PROGRESS does not
			// reset it.
			ProgressBar.value = 0;
		}
		ProgressBar.NullSafeSetActive(false);
		ProgressText.NullSafeSetActive(false);
	}
	
	/// <summary>
	/// Only PROGRESS does per-frame work; all other states are driven by callbacks and clicks.
	/// </summary>
	void Update()
	{
		switch (_state)
		{
			case State.PROGRESS:
				if (ProgressBar.NonNull())
				{
					ProgressBar.value += Time.deltaTime;
					if (ProgressValueText.NonNull())
					{
						// Shown as a percentage: with a max of 3 seconds and a value of 1.5, this
						// gives 50.
						float progressValue = Math.Min (ProgressBar.value / ProgressBar.maxValue, 1.0f) * 100;
						ProgressValueText.text = GameDataManager.getLocalizedString("currency_fusion_progress_value_text", progressValue);
					}
					// Once the bar fills, it moves to ACTION only if an action callback exists;
					// otherwise it goes back to READY.
					if (ProgressBar.value >= ProgressBar.maxValue)
					{
						if (_onActionCallback.NonNull())
						{
							SetState (State.ACTION);
						}
						else
						{
							SetState (State.READY);
						}
					}
				}
				break;
		}
	}

	/// <summary>
	/// Sets _state before running the state's side effects, so a nested SetState call inside a case
	/// decides the final state.
	/// </summary>
	private void SetState(State newState)
	{
        RxLog.Log("set state " + newState.ToString() + "  '" + _recipeID + "'", RxLog.ReportingMethod.LocalOnly, true, null);
		_state = newState;
		switch (newState)
		{
		case State.START:
			CompleteText.NullSafeSetActive(false);
			ResultsText.NullSafeSetActive(false);
			CanceledText.NullSafeSetActive(false);
			SetState(State.READY);
			break;
		case State.READY:
            Refresh();
			break;
		// The bar's length in seconds comes from game definitions, and Update adds frame time
		// against it.
		case State.PROGRESS:
			if (_onProgressCallback.NonNull())
			{
				_onProgressCallback(_recipeID);
			}
			ProgressBar.NullSafeSetActive(true);
			ProgressText.NullSafeSetActive(true);
			ActionButton.NullSafeSetActive(false);
			CancelButton.NullSafeSetActive(true);

			CompleteText.NullSafeSetActive(false);
			ResultsText.NullSafeSetActive(false);
			CanceledText.NullSafeSetActive(false);
			if (ProgressBar.NonNull())
			{
				ProgressBar.maxValue = GameDataManager.gameDefs.GetFloat ("currency_fusion_progress_duration_seconds");
			}
			break;
		// The panel waits here until OnActionResponse fires; Update does nothing in this state.
		case State.ACTION:
			if (_onActionCallback.NonNull())
			{
				_onActionCallback (_recipeID, _operationCount, OnActionResponse);
			}
			else
			{
                RxLog.Error("missing action callback", RxLog.ReportingMethod.LocalAndRemote, true, null);
                SetState(State.READY);
			}
			// Runs after the callback in both branches, so the action can no longer be cancelled
			// once it has been sent.
			CancelButton.NullSafeSetActive(false);
			break;
		case State.BUSY:
			SetState(State.READY);
			break;
		// Shows the completion texts, then Refresh in READY hides the bar and recomputes the
		// buttons while those texts stay visible.
		case State.RESULT:
			ProgressBar.NullSafeSetActive(false);
			ProgressText.NullSafeSetActive(false);
			CancelButton.NullSafeSetActive(false);

			CompleteText.NullSafeSetActive(true);
			ResultsText.NullSafeSetActive(true);
			CanceledText.NullSafeSetActive(false);

			SetState(State.READY);
			break;
		// Unlike RESULT, this stays in CANCELED without a Refresh, so the buttons keep their
		// current visibility until another state change.
		case State.CANCELED:
			ProgressBar.NullSafeSetActive(false);
			ProgressText.NullSafeSetActive(false);
			CancelButton.NullSafeSetActive(false);

			CompleteText.NullSafeSetActive(false);
			ResultsText.NullSafeSetActive(false);
			CanceledText.NullSafeSetActive(true);
			if (_onCancelCallback.NonNull())
			{
				_onCancelCallback(_recipeID);
			}
			break;
		}
	}

	void OnActionResponse(bool success)
	{
        RxLog.Log("action response " + success, RxLog.ReportingMethod.LocalOnly, true, null);
        // A false response is only logged, and the state remains ACTION.
        if (success)
		{
			SetState(State.RESULT);
		}
	}
	
	private void OnActionButtonClicked()
	{
		// Resets the count so that dismissing the dialog does not keep a larger amount from an
		// earlier run.
		_operationCount = 1;
		// The dialog returns a success flag and the chosen amount; only success starts the
		// progress bar.
		ScreenDirector.Director.PushDialogWithKey("CurrencyFusionAmount", delegate(ScreenDialogController controller) {
			CurrencyAmountDialogController currencyAmountDialog = controller as CurrencyAmountDialogController;
			currencyAmountDialog.Init(_sourceCost, _sourceCurrencyID, _currencyCost, _costCurrencyID, delegate(bool success, int amount) {
					if(success)
                    {
                        _operationCount = amount;
                        SetState(State.PROGRESS);
					}
			});
		});
	}

    /// <summary>
    /// Tells the player why the fusion is blocked: missing source materials come first, then a
    /// missing cost currency opens the store for it. If both are sufficient, for example when only
    /// the quest gate blocks, nothing further happens.
    /// </summary>
    private void OnUndeadButtonClicked()
    {
        RxLog.Log("OnUndeadButtonClicked", RxLog.ReportingMethod.LocalOnly, true, null);
        if (_isBusy)
        {
            return; //busy on other recipe
        }

        CSVDataRow recipeData = GameDataManager.essenceFusionData[_recipeID];
        string sourceCurrencyID = recipeData["source_currency_key"].ToString();
        sourceCurrencyImage.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(sourceCurrencyID));

        string costCurrencyID = recipeData["cost_currency_key"].ToString();
        float costCurrencyCount = recipeData.GetFloatWithDefault("cost_currency_count", 0.0f);
        float recipeEssenceFusionCostDecrease = 1.0f - ClientAccountData.LocalPlayer.perkManager.getPerkData(RxAccount_PerkType.EssenceFusionCostDecrease);
        int calculatedCostCurrencyCount = Mathf.RoundToInt(costCurrencyCount * recipeEssenceFusionCostDecrease);
        long costCurrencyAmountInAccount = ClientAccountData.LocalPlayer.currency.getCurrency(costCurrencyID);
        bool enoughCostCurrency = calculatedCostCurrencyCount <= costCurrencyAmountInAccount;

        int sourceCurrencyCount = (int)recipeData["source_currency_count"];
        long sourceCurrencyAmountInAccount = ClientAccountData.LocalPlayer.currency.getCurrency(sourceCurrencyID);
        bool enoughSourceCurrency = sourceCurrencyCount <= sourceCurrencyAmountInAccount;

        if (!enoughSourceCurrency)
        {
            BasicDialogPresenter.PresentDefaultBasicDialog("currency_fusion_error_insufficient_materials_title", "currency_fusion_error_insufficient_materials_message", null, false, "default_dialog_confirm_button_title", "default_dialog_cancel_button_title", true, false, false);
            return;
        }
        else if(!enoughCostCurrency)
        {
            StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", costCurrencyID, delegate (StoreContextualDialogController storeContextualDialogController) {
                RxLog.Log("presented", RxLog.ReportingMethod.LocalOnly, true, null);
            }, delegate (StoreContextualDialogController storeContextualDialogController, RxStore_OfferItem offer, bool success) {
                RxLog.Log("response", RxLog.ReportingMethod.LocalOnly, true, null);
            });
            return;
        }
    }

    private void OnCancelButtonClicked()
	{
        RxLog.Log("OnCancelButtonClicked", RxLog.ReportingMethod.LocalOnly, true, null);
        SetState(State.CANCELED);
	}

	/// <summary>
	/// Skipped during PROGRESS because Refresh would hide and reset the running bar and show the
	/// action button again.
	/// </summary>
	public void OnAccountCurrencyUpdated()
	{
        RxLog.Log("CurrencyFusionActionElement2.OnAccountCurrencyUpdated "+_recipeID, RxLog.ReportingMethod.LocalOnly, true, null);
		if (_state == State.PROGRESS)
		{
			return;
		}
		Refresh();
	}
}
