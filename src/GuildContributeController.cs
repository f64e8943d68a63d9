/*
 * Drives one guild contribution tile backed by a store offer. SetOfferID fills the title,
 * refresh-limit, price, sale and image views from the offer. Start reads that offer id to decide
 * whether to wire and enable the contribute button. A click goes either straight to DoContribution
 * or through a named confirm dialog. DoContribution marks a contribution in progress, sends the
 * server request and shows the reward dialog on success. While that flag, or the optional owner
 * query, reports work in progress, Start, Update and OnStoreUpdated keep the button disabled.
 * Update also refreshes the limited-offer counters and timers every frame.
 */
using Assets.Scripts.Core_Library.Screen_Management;
using Messages.currency;
using Messages.guild;
using Messages.item;
using Messages.reward;
using Messages.store;
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GuildContributeController : MonoBehaviour
{
	public GameObject saleBanner;
	public TextMeshProUGUI saleText;
	public Button contributeButton;
	public TextMeshProUGUI titleText;
	public TextMeshProUGUI subtitleText;
	public TextMeshProUGUI timeUntilNextRefresh;
	public TextMeshProUGUI timeRemaining;
	public TextMeshProUGUI redeemsRemaining;
	public TextMeshProUGUI maxRedeems;
	public TextMeshProUGUI priceText;
	
	public Image	offerImage;

	private string _offerID;
	private bool _contributionInProgress = false;
	private AnyContributionInProgressQuery _anyContributionInProgressQuery;
	private OnStartContributionCallback _onStartContributionCallback;
	/// <summary>
	/// -1 is the sentinel GetOriginalPrice returns when no usable original price exists, meaning no
	/// sale is shown.
	/// </summary>
	private static long INVALID_ORIGINAL_PRICE_AMOUNT = -1;
	private const float SALE_PERCENTAGE_MULTIPLIER = 100f;
	private const string CONFIRM_DIALOG_NONE_NAME = "none";
	private const float RECEIVE_MESSAGE_TIMEOUT = 10f;
	
	/// <summary>
	/// Lets an owner report contributions running elsewhere, so this button also stays disabled
	/// while they run.
	/// </summary>
	public delegate bool AnyContributionInProgressQuery();
	public delegate void OnStartContributionCallback();

	public void SetOfferID( string offerID )
	{
			_offerID = offerID;

		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
		// Without a matching offer, the labels are hidden and nothing else is set.
		if( storeManager.HasStoreOfferForOfferID( _offerID ) )
		{
			RxStore_OfferItem offer = storeManager.GetStoreOfferForOfferID( _offerID );
			
			if (titleText.NonNull())
			{
				titleText.text = GameDataManager.getLocalizedString(offer.displayID);
			}

			if (subtitleText.NonNull())
			{
				subtitleText.text = GameDataManager.getLocalizedString(offer.displaySubtitle);
			}

			if (maxRedeems.NonNull())
			{
				string maxRedeemsString = null;
				// Refresh types other than daily, weekly and monthly leave the text null.
				if (offer.refreshType == RxStore_OfferRefreshType.daily) {
					maxRedeemsString = GameDataManager.getLocalizedString("store_purchases_refresh_daily", offer.maxNumPurchases);
				} else if (offer.refreshType == RxStore_OfferRefreshType.weekly) {
					maxRedeemsString = GameDataManager.getLocalizedString("store_purchases_refresh_weekly", offer.maxNumPurchases);
				} else if (offer.refreshType == RxStore_OfferRefreshType.monthly) {
					maxRedeemsString = GameDataManager.getLocalizedString("store_purchases_refresh_monthly", offer.maxNumPurchases);
				}
				maxRedeems.text = maxRedeemsString;
			}

			bool saleActive = false;
			long originalPriceAmount = INVALID_ORIGINAL_PRICE_AMOUNT;
			int priceAmount = 0;
			if (priceText.NonNull())
			{
				// Only the first currency pair's amount is used as the price.
				priceAmount = (int)offer.price.currencyPairs[0].currencyAmount;
				originalPriceAmount = GetOriginalPrice( offer );
				saleActive = originalPriceAmount != INVALID_ORIGINAL_PRICE_AMOUNT;
				string priceTagKey = saleActive ? "guild_contribute_price_value_with_original" : (priceAmount > 0 ? "guild_contribute_price_value" : "label_free");

				priceText.text = ClientAccountData.LocalPlayer.storeManager.GetCurrencyPriceStringForOffer(offer);
			}
			saleBanner.NullSafeSetActive( saleActive );
			if (saleText.NonNull())
			{
				// With an original price of 200 and a price of 150, salePercent = 50 / 200 = 0.25,
				// which rounds to 25.
				float salePercent = (originalPriceAmount - priceAmount) / (float)originalPriceAmount;
				int salePercentInt = (int)Math.Round(SALE_PERCENTAGE_MULTIPLIER * salePercent);
				saleText.text = GameDataManager.getLocalizedString("store_sale_with_amount", salePercentInt);
			}

			if (offer.displayImage.NonNull() && offer.displayImage.NonEmpty())
			{
				offerImage.SafeSetSpriteAsync(StoreManager.GetBundleNameForStoreOffer(offer), StoreManager.GetImageNameForStoreOfferImageString(offer.displayImage));
				offerImage.NullSafeSetActive(true);
			}
			else
			{
				offerImage.NullSafeSetActive(false);
			}
		}
		else
		{
			titleText.NullSafeSetActive(false);
			subtitleText.NullSafeSetActive(false);
			priceText.NullSafeSetActive(false);
		}
	}

	public void SetAnyContributionInProgressQuery( AnyContributionInProgressQuery query )
	{
		_anyContributionInProgressQuery = query;
	}

	private bool AnyContributionInProgress()
	{
		// True when this tile is contributing or when the owner's query reports any contribution
		// running.
		return _contributionInProgress || (_anyContributionInProgressQuery.NonNull() && _anyContributionInProgressQuery());
	}

	public bool ContributionInProgress()
	{
		return _contributionInProgress;
	}

	public void SetOnStartContributionCallback( OnStartContributionCallback callback )
	{
		_onStartContributionCallback = callback;
	}

	/// <summary>
	/// Only disables the button; it does not set _contributionInProgress.
	/// </summary>
	public void OnStartContribution()
	{
		contributeButton.interactable = false;
	}

	void Start()
	{
		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
		timeUntilNextRefresh.NullSafeSetActive(false);
		timeRemaining.NullSafeSetActive(false);
		redeemsRemaining.NullSafeSetActive(false);

		if (contributeButton.NonNull())
		{
			// The offer is checked once here. If it is missing, the button stays disabled and no
			// click listener is added.
			if ( storeManager.HasStoreOfferForOfferID( _offerID ) )
			{
				// The offer is fetched again on each click, so the confirm dialog name comes from
				// the current store data. "none" contributes immediately, another non-empty name
				// opens that confirm dialog with DoContribution as its confirm action, and an
				// empty name does nothing.
				contributeButton.onClick.AddListener( () => {
					RxStore_OfferItem offerItem = storeManager.GetStoreOfferForOfferID( _offerID );
					string confirmDialogName = offerItem.confirmDialogName;
					switch( confirmDialogName ) {
					case CONFIRM_DIALOG_NONE_NAME:
						DoContribution();
						break;
					default:
						if( !confirmDialogName.IsNullOrEmpty() ) {
							StoreScreenController.DisplayConfirmOfferDialogWithOfferAndName( offerItem, confirmDialogName, DoContribution, null, null );
						}
						break;
					}
				} );
				
				// The button is enabled when nothing is in progress and the offer is either
				// unlimited or still redeemable.
				contributeButton.interactable = !AnyContributionInProgress() && (!storeManager.IsLimitedOffer( _offerID ) || storeManager.CanRedeemLimitedOffer( _offerID ));
			}
			else
			{
				contributeButton.interactable = false;
			}
		}
	}

	private void DoContribution() {
		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
		// Affordability is checked before anything is sent. If it fails, the player sees an
		// insufficient-currency dialog and no state changes.
		if( storeManager.CanAffordStoreOffer( _offerID ) )
		{
			// The flag is set before the request so Update and OnStoreUpdated keep the button
			// disabled meanwhile. The response handler clears it on every outcome.
			_contributionInProgress = true;
			if( _onStartContributionCallback.NonNull() ) {
				_onStartContributionCallback();
			}

			RxGuild_DoContributionRequest req = new RxGuild_DoContributionRequest
			{
				contributionOfferID = _offerID
			};

			CommsManager.Instance.RequestServerResponse<RxGuild_DoContributionResponse>( req, 
				new CommsManagerNetMessageResponse<RxGuild_DoContributionResponse>( ( bool contributionSuccess, RxGuild_DoContributionResponse contributionResponse ) => {
				// contributionSuccess reports whether a response arrived; a false value takes the
				// timeout branch with a connection error dialog. contributionResponse.success
				// reports whether the server accepted the contribution.
				if( contributionSuccess ) {
					if( contributionResponse.success ) {
						// Store offers are re-requested without waiting for the result. The reward
						// shown below is built from the offer's items as currently cached, each
						// item key and quantity becoming a currency pair.
						ClientAccountData.LocalPlayer.storeManager.RequestOffers(success => { });

						RxStore_OfferItem offer = storeManager.GetStoreOfferForOfferID( _offerID );
						RxReward_RewardDefinition rewardDef = new RxReward_RewardDefinition();
						offer.items.ForEach( i => rewardDef.currencyAwarded.Add( new RxCurrency_Pair() { currencyKey = i.currencyKey, currencyAmount = i.quantity } ) );

						ScreenDirector.Director.PushDialogWithKey( "ItemRewardDialog", ( ScreenDialogController sdc ) => {
							sdc.onDialogConfirmed.AddListener( ( ScreenDialogController controller ) => {
								EventManager.fire( new ItemRewardDialogConfirmed() );
							} );
							(sdc as ItemRewardDialog).show( rewardDef, true, false, true, -1f );
						} );
					}
					else {
						RxLog.Log( "guild contrib failure", RxLog.ReportingMethod.LocalOnly );
					}
				}
				else {
					RxLog.Log( "guild contrib failure timeout", RxLog.ReportingMethod.LocalOnly );
					BasicDialogPresenter.PresentBasicConnectionErrorDialog();
				}
				_contributionInProgress = false;
			} ), true, RECEIVE_MESSAGE_TIMEOUT );

		}
		else
		{
			BasicDialogPresenter.PresentDefaultBasicDialog(GameDataManager.getLocalizedString("guild_contribute_failed"), GameDataManager.getLocalizedString("guild_contribute_insufficient_currency"), null);
		}
	}

	/// <summary>
	/// Runs every frame, but only does anything for limited offers.
	/// </summary>
	void Update()
	{
		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
		
		if (storeManager.IsLimitedOffer( _offerID ))
		{
			int redeemsRemainingCount = storeManager.GetRedeemsRemainingForLimitedOffer( _offerID );
			if (redeemsRemaining.NonNull())
			{
				redeemsRemaining.text = GameDataManager.getLocalizedString("store_purchases_remaining", redeemsRemainingCount);
				redeemsRemaining.NullSafeSetActive(true);
			}
			timeUntilNextRefresh.NullSafeSetActive(false);
			if (!storeManager.CanRedeemLimitedOffer( _offerID )) 
			{
				// Redeems remain but redemption is blocked, so the time remaining on the offer is
				// shown when it is positive.
				if (redeemsRemainingCount > 0)
				{
					TimeSpan remaining = storeManager.GetTimeRemainingForLimitedOffer( _offerID );
					if (remaining > TimeSpan.Zero && timeRemaining.NonNull())
					{
						timeRemaining.text = GameDataManager.getLocalizedString("store_refresh_time_remaining", TimeTools.GetPrettyStringForTime( remaining ) );
						timeRemaining.NullSafeSetActive(true);
					}
				}
				else
				{
					// No redeems are left, so the countdown to the next refresh replaces the other
					// counters.
					if (timeUntilNextRefresh.NonNull())
					{
						string timerText = null;
						RxStore_OfferItem offerItem = storeManager.GetStoreOfferForOfferID( this._offerID );
						switch (offerItem.refreshType) {
						case RxStore_OfferRefreshType.none:
							// This is an edge case where the server should've refreshed, but has not
							TimeSpan remainingOfferTime = storeManager.GetTimeRemainingForLimitedOffer( offerItem.offerID );
							if( TimeSpan.Compare( remainingOfferTime, TimeSpan.Zero ) > 0 ) {
								timerText = GameDataManager.getLocalizedString("store_refresh_time_remaining", TimeTools.GetPrettyStringForTime( remainingOfferTime ) );
							} else {
								// This request repeats on every frame for as long as the remaining
								// time stays at or below zero.
								ClientAccountData.LocalPlayer.storeManager.RequestOffers(success => { });
							}
							break;
						case RxStore_OfferRefreshType.daily:
						case RxStore_OfferRefreshType.weekly:
						case RxStore_OfferRefreshType.monthly:
							timerText = GameDataManager.getLocalizedString("store_refresh_time_remaining", TimeTools.GetPrettyStringForTime( StoreManager.GetTimeUntilNextOfferRefresh( offerItem.refreshType ) ));
							break;
						}

						timeUntilNextRefresh.text = timerText;
						timeUntilNextRefresh.NullSafeSetActive(true);
					}

					timeRemaining.NullSafeSetActive(false);
					redeemsRemaining.NullSafeSetActive(false);
				}
			}
			else if( !AnyContributionInProgress() && !contributeButton.interactable ) 
			{
				if( !storeManager.IsUpdating() ) {
					ClientAccountData.LocalPlayer.storeManager.RequestOffers(success => { });
				}
			}
		}
	}

	public void OnStoreUpdated(StoreManager.Updated arg)
	{
		StoreManager storeManager = ClientAccountData.LocalPlayer.storeManager;
		// This applies the same interactable rule as Start, and is skipped until an offer id is
		// set.
		if( !_offerID.IsNullOrEmpty() ) {
			bool isContributable = !AnyContributionInProgress() && (!storeManager.IsLimitedOffer( _offerID ) || storeManager.CanRedeemLimitedOffer( _offerID ));
			if( contributeButton.NonNull() ) {
				contributeButton.interactable = isContributable;
			}

			if( storeManager.IsLimitedOffer( _offerID ) ) {
				int redeemsRemainingCount = storeManager.GetRedeemsRemainingForLimitedOffer( _offerID );
				TimeSpan remaining = storeManager.GetTimeRemainingForLimitedOffer( _offerID );
				// Time remaining is shown only when nothing here is in progress, redeems remain
				// and the time left is positive.
				timeRemaining.NullSafeSetActive( !_contributionInProgress && (redeemsRemainingCount > 0 && remaining > TimeSpan.Zero) );
			}
		}
	}

	private long GetOriginalPrice( RxStore_OfferItem offer )
	{
		long originalPriceAmount = INVALID_ORIGINAL_PRICE_AMOUNT;
		// A sale price counts only when price and originalPrice list the same currency keys in the
		// same order and are non-empty. Even then, only the first original amount is returned. Any
		// mismatch yields -1.
		if ( offer.NonNull() && offer.price.currencyPairs.Count == offer.originalPrice.currencyPairs.Count)
		{
			int priceCount = offer.price.currencyPairs.Count;
			if (priceCount > 0)
			{
				bool originalPriceIsValid = true;
				for (int i = 0; i < priceCount; i++)
				{
					if (!offer.price.currencyPairs[i].currencyKey.Equals(offer.originalPrice.currencyPairs[i].currencyKey))
					{
						originalPriceIsValid = false;
					}
				}
				if (originalPriceIsValid)
				{
					originalPriceAmount = offer.originalPrice.currencyPairs[0].currencyAmount;
				}
			}
		}
		return originalPriceAmount;
	}
}
