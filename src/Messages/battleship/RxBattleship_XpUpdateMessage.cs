/*
 * Fixed-size notice that pairs a ship key with a new experience total. The key is written first
 * and the 64-bit value second, and FromBinary reads them in the same order. GetBinarySize returns
 * binarySize rather than measuring.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.battleship {
public class RxBattleship_XpUpdateMessage : RxNetMessageBase, IEquatable<RxBattleship_XpUpdateMessage>
{
    #region Declarations
    public RxGukey shipID;
    /// <summary>
    /// Read and written as a signed 64-bit integer, matching the xp field of RxItem_BattleshipItem.
    /// </summary>
    public long newXp;
    #endregion // Declarations
    
    public const ushort messageId = 0x7489;   // 29833
    /// <summary>
    /// Sixteen for the RxGukey, as counted by RxBattleship_RemovedMessage, plus 8 for the 64-bit
    /// value.
    /// </summary>
    public const int binarySize = 24;
    public const bool fixedSize = true;

    public RxBattleship_XpUpdateMessage() {}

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
        Write_RxGukey(__data, this.shipID);
        Write_int64(__data, this.newXp);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        this.shipID = Read_RxGukey(__data);
        this.newXp = Read_int64(__data);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ shipID = {0}; newXp = {1}; }}";

        return string.Format(
            format, 
            /*{0}*/ NullableToString(this.shipID),
            /*{1}*/ NullableToString(this.newXp)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBattleship_XpUpdateMessage)
            return Equals((RxBattleship_XpUpdateMessage)obj);
        return false;
    }
    
    public bool Equals(RxBattleship_XpUpdateMessage other)
    {
        if (!object.Equals(this.shipID, other.shipID)) return false;
        if (!object.Equals(this.newXp, other.newXp)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = 17;
        // Seeds with 17, then folds in each field as hash*23+h. The multiplication wraps rather
        // than failing in the default unchecked context.
        hash = hash * 23 + NullableGetHashCode(this.shipID);
        hash = hash * 23 + NullableGetHashCode(this.newXp);
        return hash;
    }
    #endregion
} // class RxBattleship_XpUpdateMessage
} // namespace Messages.battleship
