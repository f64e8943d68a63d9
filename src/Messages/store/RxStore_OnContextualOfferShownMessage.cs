/*
 * Carries one contextual offer ID string in a variable-size network message with id 9179. Its
 * sizing, writing and reading each go through base-class string helpers on that single field, so
 * they stay in step. Equals and GetHashCode also look only at the ID.
 */
using System;
using System.IO; 

using Engine.Network;

namespace Messages.store
{
  public class RxStore_OnContextualOfferShownMessage : RxNetMessageBase , IEquatable<RxStore_OnContextualOfferShownMessage>
  {
    public string contextualOfferID;
    public override bool IsFixedSize {get { return fixedSize; } }
    /// <summary>
    /// Marked variable size since the string's encoded length varies.
    /// </summary>
    public const bool fixedSize = false;
    public override int GetBinarySize(DateTime __referenceDate)
    {
       // The string helper supplies the whole size, and the reference date plays no part.
       int __size = GetSize_String(contextualOfferID);
       return  __size;
    }
    public const ushort messageId = 9179;
    public override ushort Id { get { return messageId; } }

    public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
    {
    Write_String( __data, contextualOfferID ); 
    }

   public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
   {
    // The ID read here overwrites any earlier value.
    contextualOfferID = Read_String( __data ); 
    }

    public override string ToString()
    {
      // NullableToString is used so that a null ID can still be printed.
      return "{ contextualOfferID = " + NullableToString(contextualOfferID) + 
     "; }";
    }

    public override bool Equals(System.Object obj)
    {
      if (obj is RxStore_OnContextualOfferShownMessage)
      {
        return Equals( (RxStore_OnContextualOfferShownMessage)obj);
      }
      return false;
    }

    public bool Equals(RxStore_OnContextualOfferShownMessage other)
    {
      // A pair of null IDs counts as equal under object.Equals.
      if (!object.Equals(contextualOfferID , other.contextualOfferID))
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
        // The seed 17 and factor 23 combine with the ID's hash; unchecked lets large values wrap
        // instead of throwing.
        hash = hash * 23 + NullableGetHashCode(contextualOfferID);
      }
      return hash;
    }
  }

}
