/*
 * Defines store network messages and the records nested inside them. Each type serializes its
 * fields one by one through the read, write and size helpers it inherits from RxNetMessageBase or
 * RxServerResponse. Within a type, GetBinarySize, ToBinary and FromBinary must agree: the reader
 * consumes fields in exactly the order the writer emitted them, and the size sum covers the same
 * fields. Request and response types override Id, while RxStore_CategoryLayout,
 * RxStore_ContextualOffer, RxStore_ContextualOfferHistory and RxStore_LimitedOffer define no Id;
 * two of these travel inside the lists of RxStore_AvailableOffersResponse. Equals and GetHashCode
 * fold in every field a type declares, or defer to the base when a type declares none.
 */
#region Header

using System.Collections.Generic;
using System.IO;
using System;
using Messages.message;
using Messages.task;
using UnityEngine;
using Engine.Network;

#endregion

namespace Messages
{
	namespace store
	{

		/// <summary>
		/// Carries four lists of offer-related records and one string in a single message, each
		/// list sized, written and read through the object-array helpers of the base class.
		/// </summary>
		public class RxStore_AvailableOffersResponse : RxNetMessageBase, System.IEquatable<RxStore_AvailableOffersResponse>
		{
			/// <summary>
			/// Must stay equal to the literal returned by the Id property below, because that
			/// property repeats the number instead of reading this constant.
			/// </summary>
			public const ushort messageId = 56506;
			public const bool fixedSize = false;

			/// <summary>
			/// Starts as an empty list, so a newly built response can be sized and written without
			/// assigning every list first; FromBinary replaces the reference with the list it reads
			/// rather than filling this one.
			/// </summary>
			public List<RxStore_OfferItem> offers = new List<RxStore_OfferItem>();
			public List<RxStore_LimitedOffer> limitedOffers = new List<RxStore_LimitedOffer>();
			public List<RxStore_ContextualOffer> contextualOffers = new List<RxStore_ContextualOffer>();
			public List<RxStore_ShopLayout> shopLayouts = new List<RxStore_ShopLayout>();
			public string iapProductIDSuffix;

			public RxStore_AvailableOffersResponse() {}

			public override bool IsFixedSize { get { return false; } }
			/// <summary>
			/// Adds up the encoded size of each list and the string with the same reference date
			/// that ToBinary uses. Only the total matters, so this sum can follow declaration order
			/// even though the write order differs.
			/// </summary>
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return GetSize_object_array(offers, __referenceDate) +
					   GetSize_object_array(limitedOffers, __referenceDate) +
					   GetSize_object_array(contextualOffers, __referenceDate) +
					   GetSize_object_array(shopLayouts, __referenceDate) +
					   GetSize_String(iapProductIDSuffix);
			}
			/// <summary>
			/// Returns the same number as messageId, written out as a literal.
			/// </summary>
			public override ushort Id { get { return 56506; } }
			/// <summary>
			/// The wire order is contextualOffers, iapProductIDSuffix, shopLayouts, limitedOffers,
			/// offers, which is not the declaration order. FromBinary reads in this same sequence,
			/// so reordering one side without the other shifts every later field and misreads the
			/// stream.
			/// </summary>
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
				Write_object_array(__data, contextualOffers, __referenceDate);
				Write_String(__data, iapProductIDSuffix);
				Write_object_array(__data, shopLayouts, __referenceDate);
				Write_object_array(__data, limitedOffers, __referenceDate);
				Write_object_array(__data, offers, __referenceDate);
			}
			/// <summary>
			/// Each assignment consumes bytes in the order ToBinary wrote them, and the reference
			/// date is passed on to every element read.
			/// </summary>
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
				contextualOffers = Read_object_array<RxStore_ContextualOffer>(__data, __referenceDate);
				iapProductIDSuffix = Read_String(__data);
				shopLayouts = Read_object_array<RxStore_ShopLayout>(__data, __referenceDate);
				limitedOffers = Read_object_array<RxStore_LimitedOffer>(__data, __referenceDate);
				offers = Read_object_array<RxStore_OfferItem>(__data, __referenceDate);
			}
			/// <summary>
			/// Prints the fields in declaration order, not wire order, so the text does not reflect
			/// the byte layout.
			/// </summary>
			public override string ToString()
			{
				return "{ offers = " + NullableToString(offers) +
						"; limitedOffers = " + NullableToString(limitedOffers) +
						"; contextualOffers = " + NullableToString(contextualOffers) +
						"; shopLayouts = " + NullableToString(shopLayouts) +
						"; iapProductIDSuffix = " + NullableToString(iapProductIDSuffix) + "; }";
			}

			/// <summary>
			/// The is test fails for null and for unrelated types, which then return false; an
			/// instance of a derived type passes and is compared on this class's fields only.
			/// </summary>
			public override bool Equals(object obj)
			{
				if (obj is RxStore_AvailableOffersResponse) return Equals((RxStore_AvailableOffersResponse)obj);
				return false;
			}
			/// <summary>
			/// other must not be null, since its fields are read directly; the first mismatching
			/// field returns false.
			/// </summary>
			public bool Equals(RxStore_AvailableOffersResponse other)
			{
				// Lists are compared item by item, through the list Equals of RxNetMessageBase.
				if(!Equals(offers, other.offers)) return false;
				if(!Equals(limitedOffers, other.limitedOffers)) return false;
				if(!Equals(contextualOffers, other.contextualOffers)) return false;
				if(!Equals(shopLayouts, other.shopLayouts)) return false;
				if(!Equals(iapProductIDSuffix, other.iapProductIDSuffix)) return false;
				return true;
			}
			/// <summary>
			/// Uses the 17/23 pattern: each field multiplies the running value by 23 and adds its
			/// own hash. Field order therefore affects the result, so swapping two lists whose
			/// hashes differ changes the outcome.
			/// </summary>
			public override int GetHashCode () {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(offers);
				hash = hash * 23 + NullableGetHashCode(limitedOffers);
				hash = hash * 23 + NullableGetHashCode(contextualOffers);
				hash = hash * 23 + NullableGetHashCode(shopLayouts);
				hash = hash * 23 + NullableGetHashCode(iapProductIDSuffix);
				return hash;
			}
		} // class RxStore_AvailableOffersResponse

		/// <summary>
		/// Pairs a category key with a list of offer ID strings. Unlike the request and response
		/// types in this namespace, it overrides no Id.
		/// </summary>
		public class RxStore_CategoryLayout : RxNetMessageBase, System.IEquatable<RxStore_CategoryLayout>
		{
			public List<string> offerIDs = new List<string>();
			public string categoryKey;
			public const bool fixedSize = false;
			public RxStore_CategoryLayout() {}

			public override bool IsFixedSize { get { return false; } }
			/// <summary>
			/// Sums the key and the string-array encoding; the key comes first here but last on the
			/// wire, which does no harm because only the total is used.
			/// </summary>
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return GetSize_String(categoryKey) +
					   GetSize_String_array(offerIDs);
			}
			/// <summary>
			/// Writes offerIDs before categoryKey, and FromBinary must read them in that same
			/// order.
			/// </summary>
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
				Write_String_array(__data, offerIDs);
				Write_String(__data, categoryKey);
			}
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
				offerIDs = Read_String_array(__data);
				categoryKey = Read_String(__data);
			}
			public override string ToString()
			{
				return "{ categoryKey = " + NullableToString(categoryKey) +
						"; offerIDs = " + NullableToString(offerIDs) + "; }";
			}

			public override bool Equals(object obj)
			{
				if (obj is RxStore_CategoryLayout) return Equals((RxStore_CategoryLayout)obj);
				return false;
			}
			/// <summary>
			/// other must be non-null, because its fields are read directly.
			/// </summary>
			public bool Equals(RxStore_CategoryLayout other)
			{
				if(!Equals(categoryKey, other.categoryKey)) return false;
				if(!Equals(offerIDs, other.offerIDs)) return false;
				return true;
			}
			public override int GetHashCode () {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(categoryKey);
				hash = hash * 23 + NullableGetHashCode(offerIDs);
				return hash;
			}
		} // class RxStore_CategoryLayout

		/// <summary>
		/// A request whose whole payload is the encoding of one offer ID string.
		/// </summary>
		public class RxStore_CheckOfferEligibilityRequest : RxNetMessageBase, System.IEquatable<RxStore_CheckOfferEligibilityRequest>
		{
			public const ushort messageId = 12782;
			public const bool fixedSize = false;

			public string storeOfferID;

			public RxStore_CheckOfferEligibilityRequest() {}

			public override bool IsFixedSize { get { return false; } }
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return GetSize_String(storeOfferID);
			}
			/// <summary>
			/// Reads the messageId constant, so the wire Id and the constant cannot drift apart.
			/// </summary>
			public override ushort Id { get { return messageId; } }
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
				Write_String(__data, storeOfferID);
			}
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
				storeOfferID = Read_String(__data);
			}
			public override string ToString()
			{
				return "{ storeOfferID = " + NullableToString(storeOfferID) + "; }";
			}

			public override bool Equals(object obj)
			{
				if (obj is RxStore_CheckOfferEligibilityRequest) return Equals((RxStore_CheckOfferEligibilityRequest)obj);
				return false;
			}
			public bool Equals(RxStore_CheckOfferEligibilityRequest other)
			{
				if(!Equals(storeOfferID, other.storeOfferID)) return false;
				return true;
			}
			/// <summary>
			/// With one field, the result is 17 * 23 + h = 391 + h, where h is the helper's hash of
			/// storeOfferID.
			/// </summary>
			public override int GetHashCode () {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(storeOfferID);
				return hash;
			}
		} // class RxStore_CheckOfferEligibilityRequest

		/// <summary>
		/// Declares no fields of its own: size, bytes, equality and hash all come from
		/// RxServerResponse, and only Id tells it apart on the wire.
		/// </summary>
		public class RxStore_CheckOfferEligibilityResponse : RxServerResponse, System.IEquatable<RxStore_CheckOfferEligibilityResponse>
		{
			public const ushort messageId = 3914;
			public const bool fixedSize = false;
			public RxStore_CheckOfferEligibilityResponse() {}

			public override bool IsFixedSize { get { return false; } }
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return base.GetBinarySize(__referenceDate);
			}
			public override ushort Id { get { return messageId; } }
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
				base.ToBinary(__data, __referenceDate);
			}
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
				base.FromBinary(__data, __referenceDate);
			}
			public override string ToString()
			{
				// Wraps the base description in one more pair of braces.
				return "{ " + base.ToString() + "}";
			}

			public override bool Equals(object obj)
			{
				if (obj is RxStore_CheckOfferEligibilityResponse) return Equals((RxStore_CheckOfferEligibilityResponse)obj);
				return false;
			}
			/// <summary>
			/// Equality depends entirely on the base comparison, so two instances with equal base
			/// content are equal.
			/// </summary>
			public bool Equals(RxStore_CheckOfferEligibilityResponse other)
			{
				if(!base.Equals(other)) return false;
				return true;
			}
			public override int GetHashCode () {
				int hash = base.GetHashCode();
				return hash;
			}
		} // class RxStore_CheckOfferEligibilityResponse

		/// <summary>
		/// Element of the contextualOffers list in RxStore_AvailableOffersResponse, holding six
		/// strings, two dates and two int32 values, with no Id of its own.
		/// </summary>
		public class RxStore_ContextualOffer : RxNetMessageBase, System.IEquatable<RxStore_ContextualOffer>
		{
			public const bool fixedSize = false;
			public string contextualOfferID;
			public string contextualOfferOfferID;
			public System.DateTime startTime;
			public System.DateTime endTime;
			public string dialogName;
			public int duration;
			public string actionTriggers;
			public string closeTitleTxt;
			public string closeMsgTxt;
			public int gracePeriodInMins;

			public RxStore_ContextualOffer() {}

			public override bool IsFixedSize { get { return false; } }
			/// <summary>
			/// The two trailing 4s are the int32 widths of duration and gracePeriodInMins, so the
			/// fixed part adds 8 bytes to the string and date sizes. The dates are sized with the
			/// reference date that ToBinary receives, which keeps the total in step with the bytes
			/// written.
			/// </summary>
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return GetSize_String(contextualOfferID) +
					   GetSize_String(contextualOfferOfferID) +
					   GetSize_RxDate(startTime, __referenceDate) +
					   GetSize_RxDate(endTime, __referenceDate) +
					   GetSize_String(dialogName) +
					   GetSize_String(actionTriggers) +
					   GetSize_String(closeTitleTxt) +
					   GetSize_String(closeMsgTxt) +
					   4 +
					   4;
			}
			/// <summary>
			/// The write order is startTime, actionTriggers, endTime, contextualOfferOfferID,
			/// closeTitleTxt, contextualOfferID, gracePeriodInMins, dialogName, duration,
			/// closeMsgTxt. This order is unrelated to the declarations, and FromBinary repeats it
			/// exactly, so a new field must go into both methods at the same position and into
			/// GetBinarySize.
			/// </summary>
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
				Write_RxDate(__data, startTime, __referenceDate);
				Write_String(__data, actionTriggers);
				Write_RxDate(__data, endTime, __referenceDate);
				Write_String(__data, contextualOfferOfferID);
				Write_String(__data, closeTitleTxt);
				Write_String(__data, contextualOfferID);
				Write_int32(__data, gracePeriodInMins);
				Write_String(__data, dialogName);
				Write_int32(__data, duration);
				Write_String(__data, closeMsgTxt);
			}
			/// <summary>
			/// Mirrors ToBinary step for step; reading an int where a string was written, or the
			/// reverse, would desynchronize every field after it.
			/// </summary>
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
				startTime = Read_RxDate(__data, __referenceDate);
				actionTriggers = Read_String(__data);
				endTime = Read_RxDate(__data, __referenceDate);
				contextualOfferOfferID = Read_String(__data);
				closeTitleTxt = Read_String(__data);
				contextualOfferID = Read_String(__data);
				gracePeriodInMins = Read_int32(__data);
				dialogName = Read_String(__data);
				duration = Read_int32(__data);
				closeMsgTxt = Read_String(__data);
			}
			/// <summary>
			/// Prints the fields in declaration order; the int and date fields also go through
			/// NullableToString.
			/// </summary>
			public override string ToString()
			{
				return "{ contextualOfferID = " + NullableToString(contextualOfferID) +
						"; contextualOfferOfferID = " + NullableToString(contextualOfferOfferID) +
						"; startTime = " + NullableToString(startTime) +
						"; endTime = " + NullableToString(endTime) +
						"; dialogName = " + NullableToString(dialogName) +
						"; duration = " + NullableToString(duration) +
						"; actionTriggers = " + NullableToString(actionTriggers) +
						"; closeTitleTxt = " + NullableToString(closeTitleTxt) +
						"; closeMsgTxt = " + NullableToString(closeMsgTxt) +
						"; gracePeriodInMins = " + NullableToString(gracePeriodInMins) + "; }";
			}

			public override bool Equals(object obj)
			{
				if (obj is RxStore_ContextualOffer) return Equals((RxStore_ContextualOffer)obj);
				return false;
			}
			/// <summary>
			/// Compares all ten fields, dates included; other must not be null.
			/// </summary>
			public bool Equals(RxStore_ContextualOffer other)
			{
				if(!Equals(contextualOfferID, other.contextualOfferID)) return false;
				if(!Equals(contextualOfferOfferID, other.contextualOfferOfferID)) return false;
				if(!Equals(startTime, other.startTime)) return false;
				if(!Equals(endTime, other.endTime)) return false;
				if(!Equals(dialogName, other.dialogName)) return false;
				if(!Equals(duration, other.duration)) return false;
				if(!Equals(actionTriggers, other.actionTriggers)) return false;
				if(!Equals(closeTitleTxt, other.closeTitleTxt)) return false;
				if(!Equals(closeMsgTxt, other.closeMsgTxt)) return false;
				if(!Equals(gracePeriodInMins, other.gracePeriodInMins)) return false;
				return true;
			}
			/// <summary>
			/// Folds the ten fields in declaration order, so the hash does not depend on the wire
			/// order.
			/// </summary>
			public override int GetHashCode () {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(contextualOfferID);
				hash = hash * 23 + NullableGetHashCode(contextualOfferOfferID);
				hash = hash * 23 + NullableGetHashCode(startTime);
				hash = hash * 23 + NullableGetHashCode(endTime);
				hash = hash * 23 + NullableGetHashCode(dialogName);
				hash = hash * 23 + NullableGetHashCode(duration);
				hash = hash * 23 + NullableGetHashCode(actionTriggers);
				hash = hash * 23 + NullableGetHashCode(closeTitleTxt);
				hash = hash * 23 + NullableGetHashCode(closeMsgTxt);
				hash = hash * 23 + NullableGetHashCode(gracePeriodInMins);
				return hash;
			}
		} // class RxStore_ContextualOffer

		/// <summary>
		/// Records a contextual offer ID, a date and a count; here the wire order follows the
		/// declarations: string, date, then a 4-byte int32.
		/// </summary>
		public class RxStore_ContextualOfferHistory : RxNetMessageBase, System.IEquatable<RxStore_ContextualOfferHistory>
		{
			public const bool fixedSize = false;
			public string contextualOfferID;
			public System.DateTime lastShownTime;
			public int numShown;
			public RxStore_ContextualOfferHistory() {}

			public override bool IsFixedSize { get { return false; } }
			/// <summary>
			/// The trailing 4 is the int32 width of numShown.
			/// </summary>
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return GetSize_String(contextualOfferID) +
					   GetSize_RxDate(lastShownTime, __referenceDate) +
					   4;
			}
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
				Write_String(__data, contextualOfferID);
				Write_RxDate(__data, lastShownTime, __referenceDate);
				Write_int32(__data, numShown);
			}
			/// <summary>
			/// Reads in the order ToBinary writes: the ID, then the date with the same
			/// reference-date argument, then the count.
			/// </summary>
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
				contextualOfferID = Read_String(__data);
				lastShownTime = Read_RxDate(__data, __referenceDate);
				numShown = Read_int32(__data);
			}
			public override string ToString()
			{
				return "{ contextualOfferID = " + NullableToString(contextualOfferID) +
						"; lastShownTime = " + NullableToString(lastShownTime) +
						"; numShown = " + NullableToString(numShown) + "; }";
			}

			public override bool Equals(object obj)
			{
				if (obj is RxStore_ContextualOfferHistory) return Equals((RxStore_ContextualOfferHistory)obj);
				return false;
			}
			public bool Equals(RxStore_ContextualOfferHistory other)
			{
				if(!Equals(contextualOfferID, other.contextualOfferID)) return false;
				if(!Equals(lastShownTime, other.lastShownTime)) return false;
				if(!Equals(numShown, other.numShown)) return false;
				return true;
			}
			public override int GetHashCode () {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(contextualOfferID);
				hash = hash * 23 + NullableGetHashCode(lastShownTime);
				hash = hash * 23 + NullableGetHashCode(numShown);
				return hash;
			}
		} // class RxStore_ContextualOfferHistory

		/// <summary>
		/// A request with an empty payload: its size is zero, nothing is written or read, and only
		/// its Id tells it apart.
		/// </summary>
		public class RxStore_ContextualOffersScheduledRequest : RxNetMessageBase, System.IEquatable<RxStore_ContextualOffersScheduledRequest>
		{
			public const ushort messageId = 60534;
			/// <summary>
			/// Returned as the size; this is the only type here whose IsFixedSize is true and whose
			/// size does not depend on content.
			/// </summary>
			public const int binarySize = 0;
			public const bool fixedSize = true;
			public RxStore_ContextualOffersScheduledRequest() {}

			public override bool IsFixedSize { get { return true; } }
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return binarySize;
			}
			public override ushort Id { get { return messageId; } }
			/// <summary>
			/// Writes nothing, matching binarySize 0, and FromBinary likewise consumes no bytes.
			/// </summary>
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
			}
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
			}
			public override string ToString()
			{
				return "{ }";
			}

			public override bool Equals(object obj)
			{
				if (obj is RxStore_ContextualOffersScheduledRequest) return Equals((RxStore_ContextualOffersScheduledRequest)obj);
				return false;
			}
			/// <summary>
			/// With no fields, any two instances are equal, and a null other also returns true
			/// because nothing is dereferenced; the hash is constantly 17 to match.
			/// </summary>
			public bool Equals(RxStore_ContextualOffersScheduledRequest other)
			{
				return true;
			}
			public override int GetHashCode () {
				int hash = 17;
				return hash;
			}
		} // class RxStore_ContextualOffersScheduledRequest

		/// <summary>
		/// Same shape as RxStore_CheckOfferEligibilityResponse: all content comes from
		/// RxServerResponse and only the Id differs.
		/// </summary>
		public class RxStore_ContextualOffersScheduledResponse : RxServerResponse, System.IEquatable<RxStore_ContextualOffersScheduledResponse>
		{
			public const ushort messageId = 39170;
			public const bool fixedSize = false;
			public RxStore_ContextualOffersScheduledResponse() {}

			public override bool IsFixedSize { get { return false; } }
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return base.GetBinarySize(__referenceDate);
			}
			public override ushort Id { get { return messageId; } }
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
				base.ToBinary(__data, __referenceDate);
			}
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
				base.FromBinary(__data, __referenceDate);
			}
			public override string ToString()
			{
				return "{ " + base.ToString() + "}";
			}

			public override bool Equals(object obj)
			{
				if (obj is RxStore_ContextualOffersScheduledResponse) return Equals((RxStore_ContextualOffersScheduledResponse)obj);
				return false;
			}
			public bool Equals(RxStore_ContextualOffersScheduledResponse other)
			{
				if(!base.Equals(other)) return false;
				return true;
			}
			public override int GetHashCode () {
				int hash = base.GetHashCode();
				return hash;
			}
		} // class RxStore_ContextualOffersScheduledResponse

		/// <summary>
		/// A request holding a single string; its size, bytes, equality and hash depend on that
		/// string alone.
		/// </summary>
		public class RxStore_DebugGrantItemsRequest : RxNetMessageBase, System.IEquatable<RxStore_DebugGrantItemsRequest>
		{
			public const ushort messageId = 2534;
			public const bool fixedSize = false;

			public string itemDefinitionsString;

			public RxStore_DebugGrantItemsRequest() {}

			public override bool IsFixedSize { get { return false; } }
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return GetSize_String(itemDefinitionsString);
			}
			public override ushort Id { get { return messageId; } }
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
				Write_String(__data, itemDefinitionsString);
			}
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
				itemDefinitionsString = Read_String(__data);
			}
			public override string ToString()
			{
				return "{ itemDefinitionsString = " + NullableToString(itemDefinitionsString) + "; }";
			}

			public override bool Equals(object obj)
			{
				if (obj is RxStore_DebugGrantItemsRequest) return Equals((RxStore_DebugGrantItemsRequest)obj);
				return false;
			}
			public bool Equals(RxStore_DebugGrantItemsRequest other)
			{
				if(!Equals(itemDefinitionsString, other.itemDefinitionsString)) return false;
				return true;
			}
			public override int GetHashCode () {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(itemDefinitionsString);
				return hash;
			}
		} // class RxStore_DebugGrantItemsRequest

		/// <summary>
		/// Element of the limitedOffers list: an offer ID, a group string, a redeem count and a
		/// nested RxWorldMap_TimedTask.
		/// </summary>
		public class RxStore_LimitedOffer : RxNetMessageBase, System.IEquatable<RxStore_LimitedOffer>
		{
			public const bool fixedSize = false;
			public string offerID;
			public string offerGroup;
			public int redeems;
			/// <summary>
			/// Created up front because size, write, read, text and hash all call on refreshTask
			/// directly. FromBinary fills this instance in place instead of replacing it, so it
			/// must not be null when they run.
			/// </summary>
			public RxWorldMap_TimedTask refreshTask = new RxWorldMap_TimedTask();

			public RxStore_LimitedOffer() {}

			public override bool IsFixedSize { get { return false; } }
			/// <summary>
			/// Two strings, plus the nested task's own size, plus 4 for the int32 redeems.
			/// </summary>
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return GetSize_String(offerID) +
					   GetSize_String(offerGroup) +
					   refreshTask.GetBinarySize(__referenceDate) +
					   4;
			}
			/// <summary>
			/// The wire order is redeems, offerGroup, offerID, then the nested task's bytes last;
			/// FromBinary follows the same order and passes the same reference-date argument to the
			/// task.
			/// </summary>
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
				Write_int32(__data, redeems);
				Write_String(__data, offerGroup);
				Write_String(__data, offerID);
				refreshTask.ToBinary(__data, __referenceDate);
			}
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
				redeems = Read_int32(__data);
				offerGroup = Read_String(__data);
				offerID = Read_String(__data);
				refreshTask.FromBinary(__data, __referenceDate);
			}
			public override string ToString()
			{
				return "{ offerID = " + NullableToString(offerID) +
						"; offerGroup = " + NullableToString(offerGroup) +
						"; redeems = " + NullableToString(redeems) +
						"; refreshTask = " + NullableToString(refreshTask) + "; }";
			}

			public override bool Equals(object obj)
			{
				if (obj is RxStore_LimitedOffer) return Equals((RxStore_LimitedOffer)obj);
				return false;
			}
			/// <summary>
			/// Compares the two strings, then the count, then the nested task, whose own comparison
			/// decides the last step; other must not be null.
			/// </summary>
			public bool Equals(RxStore_LimitedOffer other)
			{
				if(!Equals(offerID, other.offerID)) return false;
				if(!Equals(offerGroup, other.offerGroup)) return false;
				if(!Equals(redeems, other.redeems)) return false;
				if(!Equals(refreshTask, other.refreshTask)) return false;
				return true;
			}
			/// <summary>
			/// The nested task contributes through NullableGetHashCode, so its own hashing shapes
			/// the last step.
			/// </summary>
			public override int GetHashCode () {
				int hash = 17;
				hash = hash * 23 + NullableGetHashCode(offerID);
				hash = hash * 23 + NullableGetHashCode(offerGroup);
				hash = hash * 23 + NullableGetHashCode(redeems);
				hash = hash * 23 + NullableGetHashCode(refreshTask);
				return hash;
			}
		} // class RxStore_LimitedOffer

		/// <summary>
		/// Extends RxStore_PurchaseOfferRequest by one int32 count; the inherited fields come first
		/// on the wire and the count is appended after them.
		/// </summary>
		public class RxStore_MultiPurchaseOfferRequest : RxStore_PurchaseOfferRequest, System.IEquatable<RxStore_MultiPurchaseOfferRequest>
		{
			public const ushort messageId = 17433;
			public const bool fixedSize = false;
			public int purchaseCount;
			public RxStore_MultiPurchaseOfferRequest() {}

			public override bool IsFixedSize { get { return false; } }
			/// <summary>
			/// Base size plus 4 for purchaseCount; for example, an inherited payload of 20 bytes
			/// gives 24.
			/// </summary>
			public override int GetBinarySize(System.DateTime __referenceDate)
			{
				return base.GetBinarySize(__referenceDate) +
					   4;
			}
			public override ushort Id { get { return messageId; } }
			/// <summary>
			/// Calls base.ToBinary first so that the count lands after the inherited bytes,
			/// matching the order FromBinary expects.
			/// </summary>
			public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate)
			{
				base.ToBinary(__data, __referenceDate);
				Write_int32(__data, purchaseCount);
			}
			/// <summary>
			/// base.FromBinary must run first so the reader sits past the inherited fields before
			/// the count is read, mirroring ToBinary.
			/// </summary>
			public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate)
			{
				base.FromBinary(__data, __referenceDate);
				purchaseCount = Read_int32(__data);
			}
			public override string ToString()
			{
				// Nests the base description inside this one's braces, followed by the count.
				return "{ " + base.ToString() + "purchaseCount = " + NullableToString(purchaseCount) + "; }";
			}

			public override bool Equals(object obj)
			{
				if (obj is RxStore_MultiPurchaseOfferRequest) return Equals((RxStore_MultiPurchaseOfferRequest)obj);
				return false;
			}
			/// <summary>
			/// The inherited fields are compared first, and purchaseCount is checked only when they
			/// match.
			/// </summary>
			public bool Equals(RxStore_MultiPurchaseOfferRequest other)
			{
				if(!base.Equals(other)) return false;
				if(!Equals(purchaseCount, other.purchaseCount)) return false;
				return true;
			}
			/// <summary>
			/// Starts from the base hash rather than 17, then folds in the count: with base hash b
			/// and count hash c, the result is b * 23 + c.
			/// </summary>
			public override int GetHashCode () {
				int hash = base.GetHashCode();
				hash = hash * 23 + NullableGetHashCode(purchaseCount);
				return hash;
			}
		} // class RxStore_MultiPurchaseOfferRequest

	}

}
