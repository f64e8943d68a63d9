/*
 * Defines a network message that carries no payload: it writes and reads nothing, reports a fixed
 * binary size of zero, and every instance equals every other with the same hash, so the message id
 * alone identifies it.
 */
using System;
using System.IO; 

using Engine.Network;

namespace Messages.store
{
  public class RxStore_OffersAddedMessage : RxNetMessageBase , IEquatable<RxStore_OffersAddedMessage>
  {
    public override bool IsFixedSize {get { return fixedSize; } }
    /// <summary>
    /// Fixed size is true because there are no fields, and binarySize 0 matches what GetBinarySize
    /// returns.
    /// </summary>
    public const bool fixedSize = true;
    public const int binarySize = 0;
    /// <summary>
    /// The reference date is ignored because there is nothing to encode.
    /// </summary>
    public override int GetBinarySize(DateTime __referenceDate)
    {
       int __size = 0;
       return __size;
    }
    public const ushort messageId = 49510;
    public override ushort Id { get { return messageId; } }

    public override void ToBinary( BinaryWriter __data, DateTime __referenceDate)
    {
    }

    public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
    {
    }

    public override string ToString()
    {
      return "{ }";
    }

    public override bool Equals(System.Object obj)
    {
      if (obj is RxStore_OffersAddedMessage)
      {
        return Equals( (RxStore_OffersAddedMessage)obj);
      }
      return false;
    }

    /// <summary>
    /// No fields exist to compare, so this returns true.
    /// </summary>
    public bool Equals(RxStore_OffersAddedMessage other)
    {
      return true;
    }

    public override int GetHashCode()
    {
      // A constant hash keeps GetHashCode consistent with Equals, which treats all instances as
      // equal.
      int hash = 17;
      return hash;
    }
  }

}
