/*
 * Empty fixed-size reply with no payload. Unlike the other responses here, it extends
 * RxNetMessageBase directly rather than RxServerResponse, so it carries none of the
 * server-response fields and writes zero bytes.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.battleship {
public class RxBattleship_LoginDataResponse : RxNetMessageBase, IEquatable<RxBattleship_LoginDataResponse>
{
    public const ushort messageId = 0x7917;   // 30999
    /// <summary>
    /// Kept at zero to match the empty ToBinary. Adding a field means updating this too, because
    /// GetBinarySize returns it without measuring.
    /// </summary>
    public const int binarySize = 0;
    public const bool fixedSize = true;

    public RxBattleship_LoginDataResponse() {}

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
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
    }

    #region Object implementation
    public override string ToString()
    {
            string format = "{{ }}";

        return string.Format(format);
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBattleship_LoginDataResponse)
            return Equals((RxBattleship_LoginDataResponse)obj);
        return false;
    }
    
    /// <summary>
    /// Always true because there is nothing to compare. The constant hash of 17 keeps GetHashCode
    /// consistent with this.
    /// </summary>
    public bool Equals(RxBattleship_LoginDataResponse other)
    {
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = 17;
        return hash;
    }
    #endregion
} // class RxBattleship_LoginDataResponse
} // namespace Messages.battleship
