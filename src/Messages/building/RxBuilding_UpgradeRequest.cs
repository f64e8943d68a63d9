/*
 * Fixed-size request that names one target by RxGukey. ToBinary writes only that key and
 * FromBinary reads only it, with no base fields.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.building {
public class RxBuilding_UpgradeRequest : RxNetMessageBase, IEquatable<RxBuilding_UpgradeRequest>
{
    #region Declarations
    public RxGukey targetId;
    #endregion // Declarations
    
    public const ushort messageId = 0xE0CD;   // 57549
    /// <summary>
    /// A single key, the same 16 that RxBattleship_RemovedMessage counts for its one RxGukey.
    /// GetBinarySize returns this without measuring, so it must change with the layout.
    /// </summary>
    public const int binarySize = 16;
    public const bool fixedSize = true;

    public RxBuilding_UpgradeRequest() {}

    public override bool IsFixedSize
    {
        get { return RxBuilding_UpgradeRequest.fixedSize; }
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
        Write_RxGukey(__data, this.targetId);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        this.targetId = Read_RxGukey(__data);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ targetId = {0}; }}";

        return string.Format(
            format, 
            /*{0}*/ NullableToString(this.targetId)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBuilding_UpgradeRequest)
            return Equals((RxBuilding_UpgradeRequest)obj);
        return false;
    }
    
    public bool Equals(RxBuilding_UpgradeRequest other)
    {
        if (!object.Equals(this.targetId, other.targetId)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        // For a key hash h, the result is 17*23 + h, which is 391 + h.
        int hash = 17;
        hash = hash * 23 + NullableGetHashCode(this.targetId);
        return hash;
    }
    #endregion
} // class RxBuilding_UpgradeRequest
} // namespace Messages.building
