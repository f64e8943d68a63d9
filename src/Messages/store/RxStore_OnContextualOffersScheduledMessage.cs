/*
 * Carries a list of contextual offers as a variable-size network message. Sizing, writing and
 * reading each pass the list and the reference date to the base-class object-array helpers, so all
 * three handle the elements in the same way. Reading replaces the list with the one the helper
 * returns. Equality and hashing depend only on the list.
 */
using System;
using System.Collections.Generic;
using System.IO; 

using Engine.Network;

using Messages.store;

namespace Messages.store
{
  public class RxStore_OnContextualOffersScheduledMessage : RxNetMessageBase , IEquatable<RxStore_OnContextualOffersScheduledMessage>
  {
    /// <summary>
    /// Starts as an empty list rather than null, so a newly built message already holds a list.
    /// </summary>
    public System.Collections.Generic.List<RxStore_ContextualOffer> contextualOffers = new System.Collections.Generic.List<RxStore_ContextualOffer>();
    public override bool IsFixedSize {get { return fixedSize; } }
    /// <summary>
    /// Not fixed size, because the byte count depends on how many offers there are and on their
    /// contents.
    /// </summary>
    public const bool fixedSize = false;
    public override int GetBinarySize(DateTime __referenceDate)
    {
       // The reference date goes to the helper here just as it does in ToBinary, so the computed
       // size matches what is written.
       int __size = GetSize_object_array<RxStore_ContextualOffer>(contextualOffers, __referenceDate);
       return  __size;
    }
    public const ushort messageId = 54489;
    public override ushort Id { get { return messageId; } }

    public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
    {
    Write_object_array<RxStore_ContextualOffer>( __data, contextualOffers, __referenceDate); 
    }

   public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
   {
    // Assigns a new list from the reader, so references held to the old list no longer point at
    // this message's data.
    contextualOffers = Read_object_array<RxStore_ContextualOffer>( __data, __referenceDate); 
    }

    public override string ToString()
    {
      return "{ contextualOffers = " + NullableToString(contextualOffers) + 
     "; }";
    }

    public override bool Equals(System.Object obj)
    {
      if (obj is RxStore_OnContextualOffersScheduledMessage)
      {
        return Equals( (RxStore_OnContextualOffersScheduledMessage)obj);
      }
      return false;
    }

    /// <summary>
    /// The list is compared item by item.
    /// </summary>
    public bool Equals(RxStore_OnContextualOffersScheduledMessage other)
    {
      if (!RxNetMessageBase.Equals(contextualOffers , other.contextualOffers))
      {
        return false;
      }
      return true;
    }

    public override int GetHashCode()
    {
      int hash = 17;
      unchecked
      {
        // The list's hash comes from NullableGetHashCode and is folded into the seed with wrapping
        // arithmetic.
        hash = hash * 23 + NullableGetHashCode(contextualOffers);
      }
      return hash;
    }
  }

}
