/*
 * Bare server reply that adds no fields to RxServerResponse. Every member defers to the base, so
 * the bytes, text, equality and hash are all the base response's. Only the Id separates it from
 * other bare replies such as RxBattleship_LockResponse.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.building {
public class RxBuilding_UpgradeResponse : RxServerResponse, IEquatable<RxBuilding_UpgradeResponse>
{
    public const ushort messageId = 0x9B9F;   // 39839
    public const bool fixedSize = false;

    public RxBuilding_UpgradeResponse() {}

    public override bool IsFixedSize
    {
        get { return RxBuilding_UpgradeResponse.fixedSize; }
    }
    
    public override int GetBinarySize
    (
        DateTime __referenceDate
    )
    {
        // Marked variable, and the size is taken from the base on each call rather than from a
        // constant.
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
        // Doubled braces are literal, so the text is the base text wrapped as "{ ... }".
        string format = "{{ {0}}}";

        return string.Format(
            format, 
            /*{0}*/ base.ToString()
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBuilding_UpgradeResponse)
            return Equals((RxBuilding_UpgradeResponse)obj);
        return false;
    }
    
    public bool Equals(RxBuilding_UpgradeResponse other)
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
} // class RxBuilding_UpgradeResponse
} // namespace Messages.building
