/*
 * Bare server reply that adds nothing to RxServerResponse. Size, write, read, text, equality and
 * hash all defer to the base, so its bytes are exactly the base response's. Only messageId sets it
 * apart from other bare replies such as RxBuilding_UpgradeResponse.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.battleship {
public class RxBattleship_LockResponse : RxServerResponse, IEquatable<RxBattleship_LockResponse>
{
    public const ushort messageId = 0x5D25;   // 23845
    public const bool fixedSize = false;

    public RxBattleship_LockResponse() {}

    public override bool IsFixedSize
    {
        get { return fixedSize; }
    }
    
    public override int GetBinarySize
    (
        DateTime __referenceDate
    )
    {
        return
            base.GetBinarySize(__referenceDate);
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
        base.ToBinary(__data, __referenceDate);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        base.FromBinary(__data, __referenceDate);
    }

    #region Object implementation
    public override string ToString()
    {
        // Doubled braces are literal in string.Format, so a base text of "x; " renders as "{ x;
        // }".
        string format = "{{ {0}}}";

        return string.Format(
            format, 
            /*{0}*/ base.ToString()
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBattleship_LockResponse)
            return Equals((RxBattleship_LockResponse)obj);
        return false;
    }
    
    public bool Equals(RxBattleship_LockResponse other)
    {
        // With no fields of its own, two replies are equal exactly when their base parts are.
        if (!base.Equals(other)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        return hash;
    }
    #endregion
} // class RxBattleship_LockResponse
} // namespace Messages.battleship
