/*
 * Byte-backed enums for store purchase results, summon sources, offer refresh periods and purchase
 * contexts.
 */
namespace Messages.store
{
	/// <summary>
	/// RESPONSE_SUCCESS is the only 0 value, and every value from 1 to 15 names a failure. As a
	/// result, default(RxStore_PurchaseResponseResult) reads as success.
	/// </summary>
	public enum RxStore_PurchaseResponseResult : byte
	{
		RESPONSE_SUCCESS = 0,
		RESPONSE_FAILURE = 1,
		RESPONSE_FAILURE_INSUFFICIENT_FUNDS = 2,
		RESPONSE_FAILURE_INVALID_OFFER = 3,
		RESPONSE_FAILURE_OFFER_EXPIRED = 4,
		RESPONSE_FAILURE_INSUFFICIENT_CAPACITY = 5,
		RESPONSE_FAILURE_NO_APPOINTMENT_SLOTS = 6,
		RESPONSE_FAILURE_PURCHASE_LIMIT_REACHED = 7,
		RESPONSE_FAILURE_PURCHASE_REQUEST_PENDING = 8,
		RESPONSE_FAILURE_TIMEOUT = 9,
		RESPONSE_FAILURE_DEVICE_INELIGIBLE_FOR_IN_APP_PURCHASES = 10,
		RESPONSE_FAILURE_USER_CANCELLED_IN_APP_PURCHASE = 11,
		RESPONSE_FAILURE_INVALID_IAP_ID = 12,
		RESPONSE_FAILURE_IAP_NOT_AVAILABLE = 13,
		RESPONSE_FAILURE_INVALID_IAP_RECEIPT = 14,
		RESPONSE_FAILURE_IAP_PENDING = 15,
	}

	public enum RxStore_SummonSource : byte
	{
		Scroll = 0,
		Gems,
		Shards,
		Stones,
	}

	/// <summary>
	/// none is 0, so an unset refresh type reads as none rather than any period.
	/// </summary>
	public enum RxStore_OfferRefreshType : byte
	{
		none = 0,
		daily = 1,
		weekly = 2,
		monthly = 3,
		contextual = 4
	}

	/// <summary>
	/// Store is 0 and StoreContextual follows implicitly as 1.
	/// </summary>
	public enum RxStore_PurchaseContext : byte
	{
		Store = 0,
		StoreContextual
	}
}
