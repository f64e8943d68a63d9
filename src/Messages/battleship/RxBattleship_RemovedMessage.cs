/*
 * Fixed-size notice that carries a single RxGukey, written by ToBinary and read back by FromBinary
 * with no base fields around it. Its size constant gives the 16 bytes that the other fixed
 * messages here count for each key.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.battleship {
public class RxBattleship_RemovedMessage : RxNetMessageBase, IEquatable<RxBattleship_RemovedMessage>
{
    #region Declarations
    public RxGukey uniqueID;
    #endregion // Declarations
    
    public const ushort messageId = 0x645B;   // 25691
    /// <summary>
    /// One RxGukey and nothing else. The other fixed sizes here (17, 24 and 32) build on this 16.
    /// </summary>
    public const int binarySize = 16;
    public const bool fixedSize = true;

    public RxBattleship_RemovedMessage() {}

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
        Write_RxGukey(__data, this.uniqueID);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        this.uniqueID = Read_RxGukey(__data);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ uniqueID = {0}; }}";

        return string.Format(
            format, 
            /*{0}*/ NullableToString(this.uniqueID)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBattleship_RemovedMessage)
            return Equals((RxBattleship_RemovedMessage)obj);
        return false;
    }
    
    public bool Equals(RxBattleship_RemovedMessage other)
    {
        // object.Equals returns true when both keys are null and otherwise defers to the key's own
        // Equals.
        if (!object.Equals(this.uniqueID, other.uniqueID)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        // For a key whose hash is h, the result is 17*23+h, which is 391+h.
        int hash = 17;
        hash = hash * 23 + NullableGetHashCode(this.uniqueID);
        return hash;
    }
    #endregion
} // class RxBattleship_RemovedMessage
} // namespace Messages.battleship
