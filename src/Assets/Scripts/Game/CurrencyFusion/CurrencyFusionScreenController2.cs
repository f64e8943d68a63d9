/*
 * Groups the currency conversion recipes by source currency, shows one scroll cell per source
 * currency, and for the selected currency wires one fission recipe and one fusion recipe to two
 * action elements. BeginScreen builds the grouping from GameDataManager.essenceFusionData, selects
 * the first currency and subscribes to currency updates, and EndScreen unsubscribes. The action
 * elements call back into OnProgress, OnAction and OnCancel. OnAction sends the server request,
 * and on success it fires the currency update event. That event comes back through
 * OnAccountCurrencyUpdated to refresh both elements.
 */
using System.Collections.Generic;
using Assets.Scripts.Core_Library;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Core_Library.UI_Elements;
using Assets.Scripts.Game.CurrencyFusion;
using Assets.Scripts.Game.Quest;
using Engine.Network;
using Messages.currency;


namespace Assets.Scripts.Game.CurrencyFusion {
	public class CurrencyFusionScreenController2 : ScreenController, IScrollViewContentControllerDataSource {

		[RequiredForScreen]
		public CurrencyFusionActionElement2		FissionElement;
		[RequiredForScreen]
		public CurrencyFusionActionElement2		FusionElement;
		[RequiredForScreen]
		public ScrollViewContentController		scrollController;


		/// <summary>
		/// Source currency keys in the order they first appear while enumerating the recipe table;
		/// index i here is cell i in the scroll list.
		/// </summary>
		private List<string>								_currencyIDs				= new List<string>();
		private Dictionary<string, List<string>>			_recipesByCurrencyID		= new Dictionary<string, List<string>>(); //<currencyID, recipeIDs[]>

		private string										_selectedCurrencyID;
		private string										_selectedFissionRecipeID;
		private string										_selectedFusionRecipeID;

		/// <summary>
		/// True when the selected currency has a fission recipe; passed to the fusion element
		/// through SetCanFission.
		/// </summary>
		private bool										_canBeBroken;

		public override void BeginScreen() {
			base.BeginScreen();

			// A currency key gets its list and its slot in _currencyIDs the first time it is seen,
			// so both collections always hold the same keys and NumberOfCellsInTable can use the
			// dictionary count.
			foreach (string recipeID in GameDataManager.essenceFusionData.Keys) {
				CSVDataRow		dataRow		= GameDataManager.essenceFusionData[recipeID];
				string			currencyID	= dataRow["source_currency_key"].ToString();

				List<string>		recipeList;

				if (_recipesByCurrencyID.ContainsKey(currencyID)) {
					recipeList		= _recipesByCurrencyID[currencyID];
				}
				else {
					recipeList								= new List<string>();
					_recipesByCurrencyID[currencyID]		= recipeList;

					_currencyIDs.Add(currencyID);
				}

				recipeList.Add(recipeID);
			}

			// Expects at least one recipe row; with none, indexing the empty _currencyIDs throws.
			SetCurrencyID(_currencyIDs[0]);

			EventManager.addListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
		}


		public override void EndScreen() {
			EventManager.removeListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
		}


		public int NumberOfCellsInTable() {
			return _recipesByCurrencyID.Count;
		}

		public void ConfigureCellForIndex(ScrollViewContentCell cell, int index) {
			string		currencyID		= _currencyIDs[index];

			CurrencyFusionContentCell2		currencyCell			= cell as CurrencyFusionContentCell2;
			currencyCell.SetCurrencyID(currencyID);
			// Only the cell matching the current selection is highlighted; SetCurrencyID
			// reconfigures all cells so the highlight moves.
			currencyCell.SetSelected(currencyID == _selectedCurrencyID);

		}

		public void CellSelected(ScrollViewContentCell cell, int index) {
			CurrencyFusionContentCell2		currencyCell			= cell as CurrencyFusionContentCell2;

			SetCurrencyID(currencyCell.GetCurrencyID());
		}

		private void SetCurrencyID(string currencyID) {
			_selectedCurrencyID		= currencyID;
			scrollController.ReconfigureAllCells();

			bool		isLocked		= false;

			// Scans every recipe row, not only this currency's list: the currency is locked if any
			// of its rows names a quest gate whose quest is not in the Rewarded state. A null or
			// empty gate never locks.
			foreach (string recipeID in GameDataManager.essenceFusionData.Keys) {
				CSVDataRow		dataRow		= GameDataManager.essenceFusionData[recipeID];
				string			currencyKey = dataRow["source_currency_key"].ToString();

				if (currencyKey == _selectedCurrencyID && dataRow["quest_gate"] != null) {
					string		questGate		= dataRow["quest_gate"].ToString();

					if (questGate != string.Empty && ClientAccountData.LocalPlayer.questManager.GetStateForQuest(questGate) != QuestInstanceState.Rewarded) {
						isLocked = true;
					}
				}
			}

			if (isLocked) {
				// The dialog's message key is the currency ID followed by "_material_lab_locked";
				// both action elements are hidden and the recipe fields keep their earlier values.
				BasicDialogPresenter.PresentDefaultBasicDialog("Locked", _selectedCurrencyID + "_material_lab_locked");
				FissionElement.NullSafeSetActive(false);
				FusionElement.NullSafeSetActive(false);
				return;
			}

			List<string>		recipeList = _recipesByCurrencyID[currencyID];

			// Cleared so that a currency lacking one kind of recipe hides that element instead of
			// showing the previous currency's recipe.
			_selectedFissionRecipeID	= null;
			_selectedFusionRecipeID		= null;

			foreach (string recipeID in recipeList) {
				CSVDataRow		dataRow		= GameDataManager.essenceFusionData[recipeID];
				string			currencyKey = dataRow["source_currency_key"].ToString();

				if (currencyKey == currencyID) {
					int		destCount		= (int) dataRow["destination_currency_count"];
					int		sourceCount		= (int) dataRow["source_currency_count"];

					// More output than input is fission and less is fusion; equal counts match
					// neither, and with several of one kind the last one enumerated wins. Example:
					// 1 source to 10 destination is fission, 10 source to 1 destination is fusion.
					if (destCount > sourceCount) {
						_selectedFissionRecipeID = recipeID;
					} 
					else if (destCount < sourceCount) {
						_selectedFusionRecipeID = recipeID;
					}
				}
			}

			_canBeBroken = _selectedFissionRecipeID.NonNull();

			FissionElement.NullSafeSetActive(_selectedFissionRecipeID.NonNull());
			if (FissionElement.NonNull()) {
				FissionElement.SetData(_selectedFissionRecipeID,
					"currency_fission_button_with_price",
					OnProgress, OnAction, OnCancel);
			}

			FusionElement.NullSafeSetActive(_selectedFusionRecipeID.NonNull());
			if (FusionElement.NonNull()) {
				FusionElement.SetData(_selectedFusionRecipeID,
					"currency_fusion_button_with_price",
					OnProgress, OnAction, OnCancel);
				// Tells the fusion element whether the same currency also has a fission recipe.
				FusionElement.SetCanFission(_canBeBroken);
			}
		}

		private void OnCancel(string recipeID) {
			FissionElement.SetBusy(false);
			FusionElement.SetBusy(false);
		}

		/// <summary>
		/// Marks busy each element whose selected recipe differs from recipeID. Starting the
		/// fission recipe therefore busies only the fusion element, and a recipe matching neither
		/// busies both.
		/// </summary>
		private void OnProgress(string recipeID) {
			if (recipeID != _selectedFissionRecipeID) {
				FissionElement.SetBusy(true);
			}
			if (recipeID != _selectedFusionRecipeID) {
				FusionElement.SetBusy(true);
			}
		}

		/// <summary>
		/// Sends one request carrying the recipe and the operation count. The handler reports the
		/// outcome through responseCallback when one is given, and it clears busy on both elements
		/// either way.
		/// </summary>
		private void OnAction(string recipeID, int operationCnt, CurrencyFusionActionElement2.OnActionResponseCallback responseCallback) {
			RxLog.Log(@"action '" + recipeID + @"' x" + operationCnt);

			CommsManager.Instance.RequestServerResponse<RxCurrency_CurrencyFusionResponse>(
				new RxCurrency_CurrencyFusionRequest {
					fusionRecipeID = recipeID,
					operationCount = operationCnt
				}, new CommsManagerNetMessageResponse<RxCurrency_CurrencyFusionResponse>((transmitOK, response) => {

				if (transmitOK && response.success) {
					// Firing this also reaches OnAccountCurrencyUpdated, which refreshes both
					// action elements; all list cells are then reconfigured.
					EventManager.fire(new AccountCurrencyData.Updated());
					
					scrollController.ReconfigureAllCells();

					if (responseCallback.NonNull()) {
						responseCallback(true);
					}
				}
				else {
					BasicDialogPresenter.PresentBasicConnectionErrorDialog();

					if (responseCallback.NonNull()) {
						responseCallback(false);
					}
				}

				FissionElement.SetBusy(false);
				FusionElement.SetBusy(false);
			} ), true, 10.0f);
		}

		/// <summary>
		/// Registered in BeginScreen; forwards currency changes to whichever action elements are
		/// assigned.
		/// </summary>
		private void OnAccountCurrencyUpdated(AccountCurrencyData.Updated currencyUpdatedEvent) {
			RxLog.Log(@"CurrencyFusionScreenController2.OnAccountCurrencyUpdated " + currencyUpdatedEvent);

			if (FissionElement.NonNull()) {
				FissionElement.OnAccountCurrencyUpdated();
			}
			if (FusionElement.NonNull()) {
				FusionElement.OnAccountCurrencyUpdated();
			}
		}
	}
}
