/*
 * Fixed-size request that pairs a ship key with a lock flag. ToBinary writes the key and then the
 * flag, and FromBinary reads them in the same order. GetBinarySize returns binarySize without
 * measuring, so that constant must follow any change to the layout.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.battleship {
public class RxBattleship_LockRequest : RxNetMessageBase, IEquatable<RxBattleship_LockRequest>
{
    #region Declarations
    public RxGukey shipID;
    public bool isLocked;
    #endregion // Declarations
    
    public const ushort messageId = 0x5F25;   // 24357
    /// <summary>
    /// Sixteen for the RxGukey, as RxBattleship_RemovedMessage counts for one key, plus one for the
    /// flag.
    /// </summary>
    public const int binarySize = 17;
    public const bool fixedSize = true;

    public RxBattleship_LockRequest() {}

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
        // The flag comes after the key, so a reader must take the full key first.
        Write_boolean(__data, this.isLocked);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        this.shipID = Read_RxGukey(__data);
        this.isLocked = Read_boolean(__data);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ shipID = {0}; isLocked = {1}; }}";

        return string.Format(
            format, 
            /*{0}*/ NullableToString(this.shipID),
            /*{1}*/ NullableToString(this.isLocked)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBattleship_LockRequest)
            return Equals((RxBattleship_LockRequest)obj);
        return false;
    }
    
    public bool Equals(RxBattleship_LockRequest other)
    {
        if (!object.Equals(this.shipID, other.shipID)) return false;
        if (!object.Equals(this.isLocked, other.isLocked)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        // Seeds with binarySize, whose value of 17 matches the literal seed the other messages
        // use. Changing the layout constant would also change every hash this method produces.
        int hash = binarySize;
        hash = hash * 23 + NullableGetHashCode(this.shipID);
        hash = hash * 23 + NullableGetHashCode(this.isLocked);
        return hash;
    }
    #endregion
} // class RxBattleship_LockRequest
} // namespace Messages.battleship
