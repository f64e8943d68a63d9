/*
 * Runs the defeat screen. `show` activates the window, then either prompts about heroes missing
 * equipment or has an NPC speak a random tip, then sets up the continue buttons from the
 * "mission_continue" store offer. The button setup runs again on every store update, every
 * currency update and every `SetAllowContinue` call. The continue, end and equip buttons each fire
 * a `GameOverWindowResult` event and hide the window. The undead continue button replaces the
 * normal one when the player can't afford the price, and it opens a store or an info dialog
 * instead. The NPC prefab comes from an asset bundle owned by this window, and the bundle is
 * unloaded when the NPC is replaced or the window is destroyed.
 */
using System;
using System.Collections.Generic;
using Assets.Scripts.Core_Library.Screen_Management;
using Assets.Scripts.Game.Combat;
using Assets.Scripts.Game.Quest;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GameOverWindow : MonoBehaviour
{
	/// <summary>
	/// Parent for the instantiated NPC prefab, which is placed at its local origin with unit scale.
	/// </summary>
	public Transform npcLocator;

	public UnityEngine.UI.Button continueButton;
	public TextMeshProUGUI continueButtonPriceTextTMP;
	public Image continueButtonPriceCurrencyIcon;

	/// <summary>
	/// Shown instead of `continueButton` when continuing is allowed but the offer price exceeds the
	/// player's balance.
	/// </summary>
	public UnityEngine.UI.Button undeadContinueButton;
	public TextMeshProUGUI undeadContinueButtonPriceTextTMP;
	public Image undeadContinueButtonPriceCurrencyIcon;

	public UnityEngine.UI.Button endButton;
					
	public GameObject currencyDisplay;
	public TextMeshProUGUI missionNameTextTMP;
	public TextMeshProUGUI missionInfoTextTMP;

	public UnityEngine.UI.Button equipNowButton;
	/// <summary>
	/// Its `uniqueID` goes into the equipment action string when `equipNowButton` is clicked.
	/// </summary>
	private Character equipNowButtonTarget;

	/// <summary>
	/// Turned on and raised to last sibling in `show`, and turned off in `Awake` and `hide`.
	/// </summary>
	public UnityEngine.UI.Button clickPreventer;

	/// <summary>
	/// Changed only through `SetAllowContinue`, and it gates both continue buttons and the currency
	/// display.
	/// </summary>
	private bool _allowContinue;

	/// <summary>
	/// The loaded NPC instance. Its GameObject name, with the asset bundle prefix, names the bundle
	/// to unload.
	/// </summary>
	private QuestConvoCharacter _npcCharacter;
		
	void Awake ()
	{
		// Continue reports true; the end and equip paths report false.
		continueButton.onClick.AddListener(() => {
			EventManager.fire(new GameOverWindowResult(true));
			hide();
		});
			
		undeadContinueButton.onClick.AddListener(OnUndeadContinueButtonClicked);
			
		endButton.onClick.AddListener(() => {
			EventManager.fire(new GameOverWindowResult(false));
			hide();
		});

		if (equipNowButton != null)
		{
			equipNowButton.onClick.AddListener(() => {
				EventManager.fire(new GameOverWindowResult(false));
				EventDialog.PerformAction("worldmap|equipment|" + equipNowButtonTarget.uniqueID);
				hide();
			});
			equipNowButton.NullSafeSetActive(false);
		}
			
		if (clickPreventer != null)
		{
			clickPreventer.gameObject.SetActive(false);
		}
			
		// These listeners stay registered while the window is hidden, because `hide` only
		// deactivates it. Store or currency updates therefore refresh the buttons at any time
		// until `OnDestroy`.
		EventManager.addListener<StoreManager.Updated>(OnStoreOfferRequestCompletedMessage);
		EventManager.addListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
	}
	
	public void hide()
	{
		gameObject.SetActive(false);
		
		if (clickPreventer != null)
		{
			clickPreventer.gameObject.SetActive(false);
		}
	}			
		
	void OnDestroy()
	{
		EventManager.removeListener<AccountCurrencyData.Updated>(OnAccountCurrencyUpdated);
		EventManager.removeListener<StoreManager.Updated>(OnStoreOfferRequestCompletedMessage);
			
		if (_npcCharacter != null)
		{
			// The bundle name must be built before `DestroyImmediate`, while the object's name is
			// still readable.
			string bundleName = QuestConvoDialogController.assetBundlePrefix + _npcCharacter.name;
				
			DestroyImmediate(_npcCharacter.gameObject);
			AssetBundles.AssetBundleManager.UnloadAssetBundle(bundleName);
		}
	}

	private void InitNPCDialog(MissionInfo missionInfo) 
	{		
		//  Use this opportunity to check for missing mandatory equipment
		List<Character> unequippedHeroes = new List<Character>();
			
		foreach (Character character in missionInfo.primaryTeam.getCharacters())
		{
			// Skips a character whose ID is in `allyIDs`. If `allyIDs` is null, no character is
			// checked at all.
			if (missionInfo.allyIDs.NonNull() && !missionInfo.allyIDs.Contains(character.uniqueID))
			{
				foreach (Messages.equipment.RxEquipment_SlotType sType in Enum.GetValues(typeof(Messages.equipment.RxEquipment_SlotType)))
				{
					// The none and crown slots never count as missing equipment.
					if (sType == Messages.equipment.RxEquipment_SlotType.none  ||  sType == Messages.equipment.RxEquipment_SlotType.crown)
					{
						continue;
					}
					
					if (character.getEquipmentInSlot(sType) == null)
					{
						unequippedHeroes.Add(character);
						// Stops at the first empty slot, so each hero is added at most once.
						break;
					}
				}
			}
		}
			
		// "Tips" must now be supplemented with contextual info
		CSVDataRow tip = DefeatScreenManager.Instance.GetRandomTip();
			
		// Determine which dialog we can and should show
		// For now, we are restricting the no-equipment dialog to the case where continue is available (ie, not PVP)
		if (unequippedHeroes.Count > 0 && GameDataManager.gameDefs.GetBool("prompt_hero_missing_equipment") && missionInfo.missionType != MissionType.Coop2VBoss)
		{
			// Only the first unequipped hero is passed to the dialog, and only that hero is the
			// target of the confirm action.
			ScreenDirector.Director.PushDialogWithKey("NoEquipmentDialog", (Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController controller) => {
				(controller as NoEquipmentDialog).init(unequippedHeroes[0]);
				controller.onDialogConfirmed.AddListener((Assets.Scripts.Core_Library.Screen_Management.ScreenDialogController sdc) => {
					EventManager.fire(new GameOverWindowResult(false));
					EventDialog.PerformAction("worldmap|equipment|" + unequippedHeroes[0].uniqueID);
					hide();
				});
			});
		}
		// Normal defeat tip otherwise
		else if (tip.NonNull())
		{
			string convoName = tip.GetStringWithDefault("npcCharacterName");
			if (!convoName.IsNullOrEmpty())
			{
				// `StartCoroutine` needs an active GameObject, which is why `show` activates the
				// window before calling this method.
				StartCoroutine(LoadDefeatCharacter(convoName, tip.GetStringWithDefault("string_id")));
			}
		}
	}
		
	private System.Collections.IEnumerator LoadDefeatCharacter(string prefabName, string textID)
	{
		if (_npcCharacter != null)
		{
			// Replaces any NPC from an earlier `show`, reading the name before the object is
			// destroyed.
			string bundleName = QuestConvoDialogController.assetBundlePrefix + _npcCharacter.name;
			
			DestroyImmediate(_npcCharacter.gameObject);
			AssetBundles.AssetBundleManager.UnloadAssetBundle(bundleName);

			_npcCharacter = null;
		}

		AssetBundles.AssetBundleLoadAssetOperation loadOperation =
			AssetBundles.AssetBundleManager.LoadAssetAsync(
				QuestConvoDialogController.assetBundlePrefix + prefabName, prefabName, typeof(GameObject), false
			);

		// Polls once per frame until the bundle load reports done.
		while (loadOperation != null && !loadOperation.IsDone())
		{
			yield return null;
		}

		GameObject memberCellInstance = GameObject.Instantiate(loadOperation.GetAsset<GameObject>());
		memberCellInstance.transform.SetParent(npcLocator);
		memberCellInstance.transform.localPosition = Vector3.zero;
		memberCellInstance.transform.localScale = Vector3.one;

		// The speaking component may sit on a child of the prefab root.
		_npcCharacter = memberCellInstance.GetComponentInChildren<QuestConvoCharacter>();
		_npcCharacter.Show();

		_npcCharacter.Speak(GameDataManager.getLocalizedString(textID));
	}

	private void InitContinueButton() {
		// This gives the first visibility from `_allowContinue` alone. The offer branch below
		// refines it, and the else branch hides everything.
		continueButton.NullUnsafeSetActive(_allowContinue);
		currencyDisplay.NullSafeSetActive(_allowContinue);

		Messages.store.RxStore_OfferItem offerRecord = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID("mission_continue");
		if (offerRecord != null)
		{
			// Only the offer's first currency pair is used for the price and the icon.
			string currencyKey = offerRecord.price.currencyPairs[0].currencyKey;
			int cost = (int)offerRecord.price.currencyPairs[0].currencyAmount;
			long currentAmount = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);
			// For example, a cost of 50 with a balance of 30 gives false, so `continueButton` is
			// hidden and `undeadContinueButton` is shown if continuing is allowed.
			bool canAfford = cost <= currentAmount;

			continueButton.NullSafeSetActive(_allowContinue && canAfford);
			undeadContinueButton.NullSafeSetActive(_allowContinue && !canAfford);

			string currencyKeyStringId = GameDataManager.currencyData[currencyKey].GetStringWithDefault("iconString");
			// When the currency has no icon string, the price labels keep their earlier text.
			if (!currencyKeyStringId.IsNullOrEmpty())
			{
				if (continueButtonPriceTextTMP != null)
				{
					continueButtonPriceTextTMP.text = GameDataManager.getLocalizedString("game_over_continue_with_price",
						GameDataManager.getLocalizedString(currencyKeyStringId), cost);
				}

				if (undeadContinueButtonPriceTextTMP != null)
				{
					undeadContinueButtonPriceTextTMP.text = GameDataManager.getLocalizedString("game_over_continue_with_price",
						GameDataManager.getLocalizedString(currencyKeyStringId), cost);
				}
			}

			continueButtonPriceCurrencyIcon.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(currencyKey));
			undeadContinueButtonPriceCurrencyIcon.SafeSetSpriteAsync("atlas-items", AccountCurrencyData.GetIconSpritePathForCurrencyKey(currencyKey));
		}
		else
		{
			continueButton.NullSafeSetActive(false);
			undeadContinueButton.NullSafeSetActive(false);
			currencyDisplay.NullSafeSetActive(false);

			// The request's callback is empty. The buttons refresh through the
			// `StoreManager.Updated` listener registered in `Awake`.
			if (!ClientAccountData.LocalPlayer.storeManager.IsUpdating())
			{
				ClientAccountData.LocalPlayer.storeManager.RequestOffers((success) => {});
			}
		}
	}
		
	private void OnStoreOfferRequestCompletedMessage(StoreManager.Updated evt) 
	{
		InitContinueButton();
	}
				
	private void OnAccountCurrencyUpdated(AccountCurrencyData.Updated evt) 
	{
		InitContinueButton();
	}

	/// <summary>
	/// This display the win/lose result to player
	/// </summary>
	/// <param name="missionInfo">Information of the current mission.</param>
	public void show(MissionInfo missionInfo)
	{	
		// Activating first lets `InitNPCDialog` start its coroutine.
		gameObject.SetActive(true);

		InitNPCDialog(missionInfo);
		InitContinueButton();

		string missionName = missionInfo.missionName;

		if (missionNameTextTMP != null)  missionNameTextTMP.text = missionName;

		if (missionInfoTextTMP != null)  missionInfoTextTMP.gameObject.SetActive(false);

		if (clickPreventer != null)
		{
			clickPreventer.gameObject.SetActive (true);
		}

		// Get above everything.
		if (clickPreventer != null)
		{
			// The window is moved last after the preventer, so when they share a parent the window
			// sits above the click blocker.
			clickPreventer.transform.SetAsLastSibling ();
		}

		transform.SetAsLastSibling();
	}

	/// <summary>
	/// It can be called at any time and re-evaluates the buttons immediately.
	/// </summary>
	public void SetAllowContinue(bool allow)
	{
		_allowContinue = allow;
		InitContinueButton();
	}

	private void OnUndeadContinueButtonClicked()
	{
		// A game definition flag chooses between the contextual store and a generic
		// insufficient-currency message.
		if (GameDataManager.gameDefs.GetBool("mission_defeat_continue_contextual_store_enabled"))
		{
			Messages.store.RxStore_OfferItem offerRecord = ClientAccountData.LocalPlayer.storeManager.GetStoreOfferForOfferID("mission_continue");
			string currencyKey = offerRecord.price.currencyPairs[0].currencyKey;
			long cost = offerRecord.price.currencyPairs[0].currencyAmount;
			long currentAmount = ClientAccountData.LocalPlayer.currency.getCurrency(currencyKey);

			// If the player can afford the price by now, the click does nothing in the store
			// branch.
			if (currentAmount < cost)
			{
				StorePresenter.PresentStoreContextualDialogForCurrencyID("StoreContextual", currencyKey);
			}
		}
		else
		{
			BasicDialogPresenter.PresentDefaultBasicDialog("game_over_continue_insufficient_currency_title", "game_over_continue_insufficient_currency_message");
		}
	}
}
