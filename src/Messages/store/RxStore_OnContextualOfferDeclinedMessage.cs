/*
 * Wraps one contextual offer ID string as a variable-size network message. GetBinarySize, ToBinary
 * and FromBinary all handle only that one string through base-class helpers, so the size, the
 * bytes written and the bytes read all come from the same field. Equality and hashing also depend
 * only on the ID.
 */
using System;
using System.IO; 

using Engine.Network;

namespace Messages.store
{
  public class RxStore_OnContextualOfferDeclinedMessage : RxNetMessageBase , IEquatable<RxStore_OnContextualOfferDeclinedMessage>
  {
    public string contextualOfferID;
    public override bool IsFixedSize {get { return fixedSize; } }
    /// <summary>
    /// Not fixed size, because the encoded length follows the string's length.
    /// </summary>
    public const bool fixedSize = false;
    public override int GetBinarySize(DateTime __referenceDate)
    {
       // The size is just the encoded size of the ID, and the reference date is unused.
       int __size = GetSize_String(contextualOfferID);
       return  __size;
    }
    public const ushort messageId = 26561;
    public override ushort Id { get { return messageId; } }

    public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
    {
    Write_String( __data, contextualOfferID ); 
    }

   public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
   {
    // Replaces whatever ID the instance held before with the value read from the stream.
    contextualOfferID = Read_String( __data ); 
    }

    public override string ToString()
    {
      return "{ contextualOfferID = " + NullableToString(contextualOfferID) + 
     "; }";
    }

    public override bool Equals(System.Object obj)
    {
      if (obj is RxStore_OnContextualOfferDeclinedMessage)
      {
        return Equals( (RxStore_OnContextualOfferDeclinedMessage)obj);
      }
      return false;
    }

    public bool Equals(RxStore_OnContextualOfferDeclinedMessage other)
    {
      // object.Equals treats two null IDs as equal and a null ID as unequal to a non-null one.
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
        // unchecked lets the multiply-add wrap on overflow; if the ID hashed to 5, the result
        // would be 17*23+5 = 396.
        hash = hash * 23 + NullableGetHashCode(contextualOfferID);
      }
      return hash;
    }
  }

}
