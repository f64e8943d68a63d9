/*
 * Describes one store offer as a binary payload: it reports its encoded length, writes itself,
 * reads itself back, and supports value equality, hashing and a text dump. GetBinarySize, ToBinary
 * and FromBinary cover the same 32 fields; the writer and reader share one wire order that is
 * unrelated to declaration order. Dates are encoded against a caller-supplied reference date that
 * all three methods take. Nested item lists and the two currency values are sized, written and
 * read by their own types or by base-class helpers. Equals and GetHashCode cover every field, so
 * two offers decoded from identical bytes compare equal.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Engine.Network;

using Messages.currency;
using Messages.item;

namespace Messages.store
{
  /// <summary>
  /// Store offer sent inside store messages; it has no message id of its own, so it only travels
  /// nested in list fields such as offersUpdated.
  /// </summary>
  public class RxStore_OfferItem : RxNetMessageBase , IEquatable<RxStore_OfferItem>
  {
    public string offerID;
    /// <summary>
    /// Starts as an empty list so a freshly built offer can be sized and written before any items
    /// are added; FromBinary later swaps in a new list rather than reusing this one.
    /// </summary>
    public System.Collections.Generic.List<RxItem_ItemDefinition> items = new System.Collections.Generic.List<RxItem_ItemDefinition>();
    public System.Collections.Generic.List<RxItem_ItemDefinition> guildMemberItems = new System.Collections.Generic.List<RxItem_ItemDefinition>();
    public System.Collections.Generic.List<RxItem_ItemDefinition> recurringItems = new System.Collections.Generic.List<RxItem_ItemDefinition>();
    public string iapProductID;
    /// <summary>
    /// Constructed up front because GetBinarySize, ToBinary and FromBinary all call straight into
    /// this object, so assigning null here makes each of them throw.
    /// </summary>
    public RxCurrency_Data price = new RxCurrency_Data();
    public RxCurrency_Data originalPrice = new RxCurrency_Data();
    public float saleAmount;
    public string displayID;
    public string displaySubtitle;
    public string displayDesc;
    public string displayImageBundle;
    public string displayImage;
    public string confirmDialogName;
    public int maxNumPurchases;
    public int vipPoints;
    public int recurringDeliveries;
    /// <summary>
    /// The only 64-bit field, so it accounts for the single 8 in the size constant.
    /// </summary>
    public long recurringIntervalInSeconds;
    public float refreshDurationSeconds;
    public RxStore_OfferRefreshType refreshType;
    public string limitedPurchaseGroup;
    public string goalCurrencyKey;
    public string goalOfferKey;
    /// <summary>
    /// Left unset, this is DateTime.MinValue, and it is still written through the reference-date
    /// encoding like any other value.
    /// </summary>
    public DateTime startTime;
    public DateTime endTime;
    public bool showBadge;
    public float adSDKRevenue;
    public bool isContextual;
    public bool refreshClientStoreOnPurchase;
    public bool showSpecialBanner;
    public string specialBannerTextId;
    public int voucherExpirationSeconds;
    /// <summary>
    /// Reports false because strings and lists vary in length, so each instance's length has to be
    /// computed by GetBinarySize.
    /// </summary>
    public override bool IsFixedSize {get { return fixedSize; } }
    public const bool fixedSize = false;
    /// <summary>
    /// The result is the variable parts (eleven strings, three item lists, two currency values and
    /// two dates) plus a 41-byte constant: seven 4-byte values give 28, the long gives 8, and
    /// refreshType plus the four bools give 5. Since it must match what ToBinary writes, call both
    /// with the same reference date.
    /// </summary>
    public override int GetBinarySize(DateTime __referenceDate)
    {
       // The constant tail counts the fixed-width fields: five 4-byte ints/floats (saleAmount,
       // adSDKRevenue, voucherExpirationSeconds, recurringDeliveries, refreshDurationSeconds) as
       // 4+4+4+4+4, one 8 for recurringIntervalInSeconds, 4 for maxNumPurchases and 4 for
       // vipPoints, and 1 each for refreshType and the four bools. Adding a fixed field means
       // adding its width here too.
       int __size = GetSize_String(offerID) + GetSize_object_array<RxItem_ItemDefinition>(items, __referenceDate) + GetSize_object_array<RxItem_ItemDefinition>(guildMemberItems, __referenceDate) + GetSize_object_array<RxItem_ItemDefinition>(recurringItems, __referenceDate) + GetSize_String(iapProductID) + price.GetBinarySize(__referenceDate) + originalPrice.GetBinarySize(__referenceDate) + GetSize_String(displayID) + GetSize_String(displaySubtitle) + GetSize_String(displayDesc) + GetSize_String(displayImageBundle) + GetSize_String(displayImage) + GetSize_String(confirmDialogName) + GetSize_String(limitedPurchaseGroup) + GetSize_String(goalCurrencyKey) + GetSize_String(goalOfferKey) + GetSize_RxDate(startTime, __referenceDate) + GetSize_RxDate(endTime, __referenceDate) + GetSize_String(specialBannerTextId) + 4 + 4 + 4 + 4 + 8 + 4 + 1 + 1 + 4 + 1 + 1 + 1 + 4;
       return  __size;
    }

    /// <summary>
    /// The wire order differs from declaration order and must match FromBinary field for field;
    /// reordering either side shifts every later read.
    /// </summary>
    public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
    {
    // showBadge is the first byte of an offer on the wire, and FromBinary expects a bool at this
    // position.
    Write_boolean( __data, showBadge ); 
    Write_float( __data, saleAmount ); 
    Write_float( __data, adSDKRevenue ); 
    Write_String( __data, offerID ); 
    Write_String( __data, confirmDialogName ); 
    Write_int32( __data, voucherExpirationSeconds ); 
    Write_String( __data, goalCurrencyKey ); 
    // originalPrice is written before price and is embedded inline, so its own ToBinary decides
    // how many bytes it occupies here.
    originalPrice.ToBinary(__data, __referenceDate); 
    Write_String( __data, iapProductID ); 
    price.ToBinary(__data, __referenceDate); 
    Write_int32( __data, recurringDeliveries ); 
    // refreshType is written as a single byte, so enum values above 255 are truncated on the wire.
    Write_uint8( __data, (byte)refreshType ); 
    Write_String( __data, displaySubtitle ); 
    // Writes 8 bytes, unlike the 4-byte ints around it; reading it as int32 would misalign every
    // later field.
    Write_int64( __data, recurringIntervalInSeconds ); 
    Write_String( __data, goalOfferKey ); 
    Write_boolean( __data, showSpecialBanner ); 
    Write_float( __data, refreshDurationSeconds ); 
    Write_String( __data, displayDesc ); 
    Write_int32( __data, maxNumPurchases ); 
    Write_boolean( __data, refreshClientStoreOnPurchase ); 
    // Dates are written relative to __referenceDate, so the reader must pass the same reference
    // date to get the same instant back.
    Write_RxDate(__data, startTime, __referenceDate); 
    // The three item lists are not written together: items comes after startTime and before
    // displayImageBundle, and guildMemberItems follows recurringItems, the reverse of declaration
    // order.
    Write_object_array<RxItem_ItemDefinition>( __data, items, __referenceDate); 
    Write_String( __data, displayImageBundle ); 
    Write_object_array<RxItem_ItemDefinition>( __data, recurringItems, __referenceDate); 
    Write_object_array<RxItem_ItemDefinition>( __data, guildMemberItems, __referenceDate); 
    Write_RxDate(__data, endTime, __referenceDate); 
    Write_int32( __data, vipPoints ); 
    Write_String( __data, specialBannerTextId ); 
    Write_String( __data, limitedPurchaseGroup ); 
    Write_String( __data, displayID ); 
    Write_String( __data, displayImage ); 
    // The last field; adding a new field after it in both ToBinary and FromBinary leaves every
    // earlier offset unchanged.
    Write_boolean( __data, isContextual ); 
    }

   /// <summary>
   /// Reads in exactly the ToBinary order. The item lists are replaced by freshly read lists, not
   /// filled in place. price and originalPrice are filled in place, so they must be non-null before
   /// reading.
   /// </summary>
   public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
   {
    // Fields are assigned as they are read with no rollback, so an exception partway through
    // leaves this object half updated: earlier fields hold new values, later ones keep the old
    // values.
    showBadge = Read_boolean( __data ); 
    saleAmount = Read_float( __data ); 
    adSDKRevenue = Read_float( __data ); 
    offerID = Read_String( __data ); 
    confirmDialogName = Read_String( __data ); 
    voucherExpirationSeconds = Read_int32( __data ); 
    goalCurrencyKey = Read_String( __data ); 
    // Reads into the existing currency object instead of replacing it, so any other code holding a
    // reference to originalPrice sees the new values.
    originalPrice.FromBinary(__data, __referenceDate); 
    iapProductID = Read_String( __data ); 
    price.FromBinary(__data, __referenceDate); 
    recurringDeliveries = Read_int32( __data ); 
    // The byte is cast straight to the enum without a range check, so unknown values pass through
    // as undefined enum members.
    refreshType = (RxStore_OfferRefreshType)Read_uint8( __data ); 
    displaySubtitle = Read_String( __data ); 
    recurringIntervalInSeconds = Read_int64( __data ); 
    goalOfferKey = Read_String( __data ); 
    showSpecialBanner = Read_boolean( __data ); 
    refreshDurationSeconds = Read_float( __data ); 
    displayDesc = Read_String( __data ); 
    maxNumPurchases = Read_int32( __data ); 
    refreshClientStoreOnPurchase = Read_boolean( __data ); 
    startTime = Read_RxDate(__data, __referenceDate); 
    // Assigns a new list, so an earlier list reference held elsewhere keeps the old items.
    items = Read_object_array<RxItem_ItemDefinition>( __data, __referenceDate); 
    displayImageBundle = Read_String( __data ); 
    recurringItems = Read_object_array<RxItem_ItemDefinition>( __data, __referenceDate); 
    guildMemberItems = Read_object_array<RxItem_ItemDefinition>( __data, __referenceDate); 
    // Must receive the same reference date that ToBinary used, or endTime decodes to a shifted
    // instant, and so does startTime above.
    endTime = Read_RxDate(__data, __referenceDate); 
    vipPoints = Read_int32( __data ); 
    specialBannerTextId = Read_String( __data ); 
    limitedPurchaseGroup = Read_String( __data ); 
    displayID = Read_String( __data ); 
    displayImage = Read_String( __data ); 
    // The reader stops right after this byte, so bytes that follow belong to whatever the caller
    // reads next.
    isContextual = Read_boolean( __data ); 
    }

    /// <summary>
    /// Lists fields in declaration order, not wire order, so this dump cannot be used to reason
    /// about byte layout.
    /// </summary>
    public override string ToString()
    {
      return "{ offerID = " + NullableToString(offerID) + 
      "; items = " + NullableToString(items) + 
      "; guildMemberItems = " + NullableToString(guildMemberItems) + 
      "; recurringItems = " + NullableToString(recurringItems) + 
      "; iapProductID = " + NullableToString(iapProductID) + 
      "; price = " + NullableToString(price) + 
      "; originalPrice = " + NullableToString(originalPrice) + 
      "; saleAmount = " + NullableToString(saleAmount) + 
      "; displayID = " + NullableToString(displayID) + 
      "; displaySubtitle = " + NullableToString(displaySubtitle) + 
      "; displayDesc = " + NullableToString(displayDesc) + 
      "; displayImageBundle = " + NullableToString(displayImageBundle) + 
      "; displayImage = " + NullableToString(displayImage) + 
      "; confirmDialogName = " + NullableToString(confirmDialogName) + 
      "; maxNumPurchases = " + NullableToString(maxNumPurchases) + 
      "; vipPoints = " + NullableToString(vipPoints) + 
      "; recurringDeliveries = " + NullableToString(recurringDeliveries) + 
      "; recurringIntervalInSeconds = " + NullableToString(recurringIntervalInSeconds) + 
      "; refreshDurationSeconds = " + NullableToString(refreshDurationSeconds) + 
      "; refreshType = " + NullableToString(refreshType) + 
      "; limitedPurchaseGroup = " + NullableToString(limitedPurchaseGroup) + 
      "; goalCurrencyKey = " + NullableToString(goalCurrencyKey) + 
      "; goalOfferKey = " + NullableToString(goalOfferKey) + 
      "; startTime = " + NullableToString(startTime) + 
      "; endTime = " + NullableToString(endTime) + 
      "; showBadge = " + NullableToString(showBadge) + 
      "; adSDKRevenue = " + NullableToString(adSDKRevenue) + 
      "; isContextual = " + NullableToString(isContextual) + 
      "; refreshClientStoreOnPurchase = " + NullableToString(refreshClientStoreOnPurchase) + 
      "; showSpecialBanner = " + NullableToString(showSpecialBanner) + 
      "; specialBannerTextId = " + NullableToString(specialBannerTextId) + 
      "; voucherExpirationSeconds = " + NullableToString(voucherExpirationSeconds) + 
     "; }";
    }

    /// <summary>
    /// Returns false for null, because the is check fails on null, and for any unrelated type;
    /// instances of subclasses pass the check.
    /// </summary>
    public override bool Equals(System.Object obj)
    {
      if (obj is RxStore_OfferItem)
      {
        return Equals( (RxStore_OfferItem)obj);
      }
      return false;
    }

    /// <summary>
    /// Lists are compared item by item. The same applies to the hash below, so Equals and
    /// GetHashCode stay consistent. A null other throws here.
    /// </summary>
    public bool Equals(RxStore_OfferItem other)
    {
      // The static object.Equals treats two null strings as equal and null versus non-null as
      // unequal, so no null guard is needed here.
      if (!object.Equals(offerID , other.offerID))
      {
        return false;
      }
      if (!RxNetMessageBase.Equals(items , other.items))
      {
        return false;
      }
      if (!RxNetMessageBase.Equals(guildMemberItems , other.guildMemberItems))
      {
        return false;
      }
      if (!RxNetMessageBase.Equals(recurringItems , other.recurringItems))
      {
        return false;
      }
      if (!object.Equals(iapProductID , other.iapProductID))
      {
        return false;
      }
      // object.Equals dispatches to the currency type's own Equals override once both sides are
      // non-null.
      if (!object.Equals(price , other.price))
      {
        return false;
      }
      if (!object.Equals(originalPrice , other.originalPrice))
      {
        return false;
      }
      // Boxing the float through object.Equals uses float.Equals, so two NaN values count as
      // equal, unlike with ==.
      if (!object.Equals(saleAmount , other.saleAmount))
      {
        return false;
      }
      if (!object.Equals(displayID , other.displayID))
      {
        return false;
      }
      if (!object.Equals(displaySubtitle , other.displaySubtitle))
      {
        return false;
      }
      if (!object.Equals(displayDesc , other.displayDesc))
      {
        return false;
      }
      if (!object.Equals(displayImageBundle , other.displayImageBundle))
      {
        return false;
      }
      if (!object.Equals(displayImage , other.displayImage))
      {
        return false;
      }
      if (!object.Equals(confirmDialogName , other.confirmDialogName))
      {
        return false;
      }
      if (!object.Equals(maxNumPurchases , other.maxNumPurchases))
      {
        return false;
      }
      if (!object.Equals(vipPoints , other.vipPoints))
      {
        return false;
      }
      if (!object.Equals(recurringDeliveries , other.recurringDeliveries))
      {
        return false;
      }
      if (!object.Equals(recurringIntervalInSeconds , other.recurringIntervalInSeconds))
      {
        return false;
      }
      if (!object.Equals(refreshDurationSeconds , other.refreshDurationSeconds))
      {
        return false;
      }
      if (!object.Equals(refreshType , other.refreshType))
      {
        return false;
      }
      if (!object.Equals(limitedPurchaseGroup , other.limitedPurchaseGroup))
      {
        return false;
      }
      if (!object.Equals(goalCurrencyKey , other.goalCurrencyKey))
      {
        return false;
      }
      if (!object.Equals(goalOfferKey , other.goalOfferKey))
      {
        return false;
      }
      // DateTime equality compares ticks only, so two times with the same ticks but different Kind
      // still match.
      if (!object.Equals(startTime , other.startTime))
      {
        return false;
      }
      if (!object.Equals(endTime , other.endTime))
      {
        return false;
      }
      if (!object.Equals(showBadge , other.showBadge))
      {
        return false;
      }
      if (!object.Equals(adSDKRevenue , other.adSDKRevenue))
      {
        return false;
      }
      if (!object.Equals(isContextual , other.isContextual))
      {
        return false;
      }
      if (!object.Equals(refreshClientStoreOnPurchase , other.refreshClientStoreOnPurchase))
      {
        return false;
      }
      if (!object.Equals(showSpecialBanner , other.showSpecialBanner))
      {
        return false;
      }
      if (!object.Equals(specialBannerTextId , other.specialBannerTextId))
      {
        return false;
      }
      if (!object.Equals(voucherExpirationSeconds , other.voucherExpirationSeconds))
      {
        return false;
      }
      // Reached only after all 32 fields matched; the checks return at the first difference.
      return true;
    }

    /// <summary>
    /// Every field that Equals compares is folded in here too, so equal offers always produce equal
    /// hashes.
    /// </summary>
    public override int GetHashCode()
    {
      // Standard 17/23 fold. unchecked lets the multiply wrap on overflow instead of throwing,
      // should the project compile with overflow checking.
      int hash = 17;
      unchecked
      {
        // First step as a worked example: 17 * 23 = 391, plus offerID's hash, and each later line
        // multiplies the running value by 23 again so field order affects the result.
        hash = hash * 23 + NullableGetHashCode(offerID);
        hash = hash * 23 + NullableGetHashCode(items);
        hash = hash * 23 + NullableGetHashCode(guildMemberItems);
        hash = hash * 23 + NullableGetHashCode(recurringItems);
        hash = hash * 23 + NullableGetHashCode(iapProductID);
        hash = hash * 23 + NullableGetHashCode(price);
        hash = hash * 23 + NullableGetHashCode(originalPrice);
        hash = hash * 23 + NullableGetHashCode(saleAmount);
        hash = hash * 23 + NullableGetHashCode(displayID);
        hash = hash * 23 + NullableGetHashCode(displaySubtitle);
        hash = hash * 23 + NullableGetHashCode(displayDesc);
        hash = hash * 23 + NullableGetHashCode(displayImageBundle);
        hash = hash * 23 + NullableGetHashCode(displayImage);
        hash = hash * 23 + NullableGetHashCode(confirmDialogName);
        hash = hash * 23 + NullableGetHashCode(maxNumPurchases);
        hash = hash * 23 + NullableGetHashCode(vipPoints);
        hash = hash * 23 + NullableGetHashCode(recurringDeliveries);
        hash = hash * 23 + NullableGetHashCode(recurringIntervalInSeconds);
        hash = hash * 23 + NullableGetHashCode(refreshDurationSeconds);
        hash = hash * 23 + NullableGetHashCode(refreshType);
        hash = hash * 23 + NullableGetHashCode(limitedPurchaseGroup);
        hash = hash * 23 + NullableGetHashCode(goalCurrencyKey);
        hash = hash * 23 + NullableGetHashCode(goalOfferKey);
        hash = hash * 23 + NullableGetHashCode(startTime);
        hash = hash * 23 + NullableGetHashCode(endTime);
        hash = hash * 23 + NullableGetHashCode(showBadge);
        hash = hash * 23 + NullableGetHashCode(adSDKRevenue);
        hash = hash * 23 + NullableGetHashCode(isContextual);
        hash = hash * 23 + NullableGetHashCode(refreshClientStoreOnPurchase);
        hash = hash * 23 + NullableGetHashCode(showSpecialBanner);
        hash = hash * 23 + NullableGetHashCode(specialBannerTextId);
        hash = hash * 23 + NullableGetHashCode(voucherExpirationSeconds);
      }
      // Because the hash covers mutable public fields, changing an offer after storing it in a
      // hash set or dictionary key leaves it under the wrong bucket.
      return hash;
    }
  }

}
