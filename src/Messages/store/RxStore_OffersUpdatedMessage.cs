/*
 * Wraps three lists of changed store offers into one message with id 4531. Its size is the sum of
 * the three encoded arrays. ToBinary and FromBinary process the lists in a shared order that puts
 * the limited offers first, and equality and hashing compare all three lists.
 */
using System;
using System.Collections.Generic;
using System.IO; 

using Engine.Network;

using Messages.store;

namespace Messages.store
{
  /// <summary>
  /// Carries three lists of changed offers. Any of them may be empty, and an empty list still
  /// writes its array header.
  /// </summary>
  public class RxStore_OffersUpdatedMessage : RxNetMessageBase , IEquatable<RxStore_OffersUpdatedMessage>
  {
    /// <summary>
    /// Begins empty so the message can be sized and sent without setting every list; FromBinary
    /// replaces it with a new list.
    /// </summary>
    public System.Collections.Generic.List<RxStore_OfferItem> offersUpdated = new System.Collections.Generic.List<RxStore_OfferItem>();
    public System.Collections.Generic.List<RxStore_LimitedOffer> limitedOffersUpdated = new System.Collections.Generic.List<RxStore_LimitedOffer>();
    public System.Collections.Generic.List<RxStore_ContextualOffer> contextualOffersUpdated = new System.Collections.Generic.List<RxStore_ContextualOffer>();
    /// <summary>
    /// False because each list's length, and each offer's strings, change the encoded size.
    /// </summary>
    public override bool IsFixedSize {get { return fixedSize; } }
    public const bool fixedSize = false;
    /// <summary>
    /// Has no fixed header bytes; the size is exactly the three arrays back to back, so it depends
    /// on each element's own GetBinarySize.
    /// </summary>
    public override int GetBinarySize(DateTime __referenceDate)
    {
       int __size = GetSize_object_array<RxStore_OfferItem>(offersUpdated, __referenceDate) + GetSize_object_array<RxStore_LimitedOffer>(limitedOffersUpdated, __referenceDate) + GetSize_object_array<RxStore_ContextualOffer>(contextualOffersUpdated, __referenceDate);
       return  __size;
    }
    /// <summary>
    /// The id this message reports through Id.
    /// </summary>
    public const ushort messageId = 4531;
    public override ushort Id { get { return messageId; } }

    /// <summary>
    /// The limited offers go first on the wire even though offersUpdated is declared first.
    /// FromBinary reads in the same order, and both must change together.
    /// </summary>
    public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
    {
    // The reader must see the limited offers first, so this list is written before offersUpdated.
    Write_object_array<RxStore_LimitedOffer>( __data, limitedOffersUpdated, __referenceDate); 
    Write_object_array<RxStore_OfferItem>( __data, offersUpdated, __referenceDate); 
    Write_object_array<RxStore_ContextualOffer>( __data, contextualOffersUpdated, __referenceDate); 
    }

   public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
   {
    // Each list is replaced rather than filled, so references held to the previous lists keep the
    // old offers.
    limitedOffersUpdated = Read_object_array<RxStore_LimitedOffer>( __data, __referenceDate); 
    offersUpdated = Read_object_array<RxStore_OfferItem>( __data, __referenceDate); 
    contextualOffersUpdated = Read_object_array<RxStore_ContextualOffer>( __data, __referenceDate); 
    }

    public override string ToString()
    {
      return "{ offersUpdated = " + NullableToString(offersUpdated) + 
      "; limitedOffersUpdated = " + NullableToString(limitedOffersUpdated) + 
      "; contextualOffersUpdated = " + NullableToString(contextualOffersUpdated) + 
     "; }";
    }

    /// <summary>
    /// null and other types fall through to false, since the is test fails for them.
    /// </summary>
    public override bool Equals(System.Object obj)
    {
      if (obj is RxStore_OffersUpdatedMessage)
      {
        return Equals( (RxStore_OffersUpdatedMessage)obj);
      }
      return false;
    }

    /// <summary>
    /// The lists are compared item by item.
    /// </summary>
    public bool Equals(RxStore_OffersUpdatedMessage other)
    {
      // Stops at the first list that differs; an other of null throws here rather than returning
      // false.
      if (!RxNetMessageBase.Equals(offersUpdated , other.offersUpdated))
      {
        return false;
      }
      if (!RxNetMessageBase.Equals(limitedOffersUpdated , other.limitedOffersUpdated))
      {
        return false;
      }
      if (!RxNetMessageBase.Equals(contextualOffersUpdated , other.contextualOffersUpdated))
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// Uses the same 17/23 fold as the offer type, over the three lists in declaration order.
    /// </summary>
    public override int GetHashCode()
    {
      int hash = 17;
      unchecked
      {
        hash = hash * 23 + NullableGetHashCode(offersUpdated);
        hash = hash * 23 + NullableGetHashCode(limitedOffersUpdated);
        hash = hash * 23 + NullableGetHashCode(contextualOffersUpdated);
      }
      return hash;
    }
  }

}
