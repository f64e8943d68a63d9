/*
 * Empty fixed-size request: it has no fields, writes and reads no bytes, and is identified only by
 * its Id.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.battleship {
public class RxBattleship_LoginDataRequest : RxNetMessageBase, IEquatable<RxBattleship_LoginDataRequest>
{
    public const ushort messageId = 0xA945;   // 43333
    /// <summary>
    /// Zero because ToBinary and FromBinary are both empty. GetBinarySize returns this directly.
    /// </summary>
    public const int binarySize = 0;
    public const bool fixedSize = true;

    public RxBattleship_LoginDataRequest() {}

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

        // The doubled braces make the result "{ }".
        return string.Format(format);
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBattleship_LoginDataRequest)
            return Equals((RxBattleship_LoginDataRequest)obj);
        return false;
    }
    
    /// <summary>
    /// With no state, every instance equals every other. The constant hash of 17 in GetHashCode
    /// keeps equal objects on the same hash.
    /// </summary>
    public bool Equals(RxBattleship_LoginDataRequest other)
    {
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = 17;
        return hash;
    }
    #endregion
} // class RxBattleship_LoginDataRequest
} // namespace Messages.battleship
