/*
 * Fixed-size request that carries two RxGukey values and no base fields. ToBinary writes
 * playerGukey and then shipGukey, and FromBinary reads them back in that order. Swapping either
 * side alone would silently swap the two keys for the receiver.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.battleship {
public class RxBattleship_GetShipForPlayerRequest : RxNetMessageBase, IEquatable<RxBattleship_GetShipForPlayerRequest>
{
    #region Declarations
    public RxGukey playerGukey;
    public RxGukey shipGukey;
    #endregion // Declarations
    
    public const ushort messageId = 0x12DE;   // 4830
    /// <summary>
    /// Must equal what ToBinary writes: two RxGukey values at the 16 bytes that
    /// RxBattleship_RemovedMessage counts for its single key.
    /// </summary>
    public const int binarySize = 32;
    public const bool fixedSize = true;

    public RxBattleship_GetShipForPlayerRequest() {}

    public override bool IsFixedSize
    {
        get { return fixedSize; }
    }
    
    public override int GetBinarySize
    (
        DateTime __referenceDate
    )
    {
        return binarySize;
    }

    public override ushort Id
    {
        get { return messageId; }
    }
    
    public override void ToBinary
    (
        BinaryWriter __data,
        DateTime __referenceDate
    )
    {
        // The order here fixes the byte layout and must match the reads in FromBinary.
        Write_RxGukey(__data, this.playerGukey);
        Write_RxGukey(__data, this.shipGukey);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        this.playerGukey = Read_RxGukey(__data);
        this.shipGukey = Read_RxGukey(__data);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ playerGukey = {0}; shipGukey = {1}; }}";

        return string.Format(
            format, 
            /*{0}*/ NullableToString(this.playerGukey),
            /*{1}*/ NullableToString(this.shipGukey)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBattleship_GetShipForPlayerRequest)
            return Equals((RxBattleship_GetShipForPlayerRequest)obj);
        return false;
    }
    
    public bool Equals(RxBattleship_GetShipForPlayerRequest other)
    {
        if (!object.Equals(this.playerGukey, other.playerGukey)) return false;
        if (!object.Equals(this.shipGukey, other.shipGukey)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        // Starts from 17 and folds in each key as hash*23+h. For example, key hashes 1 and 2 give
        // 17*23+1 = 392, then 392*23+2 = 9018.
        int hash = 17;
        hash = hash * 23 + NullableGetHashCode(this.playerGukey);
        hash = hash * 23 + NullableGetHashCode(this.shipGukey);
        return hash;
    }
    #endregion
} // class RxBattleship_GetShipForPlayerRequest
} // namespace Messages.battleship
