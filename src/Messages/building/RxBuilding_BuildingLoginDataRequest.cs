/*
 * Empty fixed-size request that writes and reads no bytes and is told apart only by its Id.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.building {
public class RxBuilding_BuildingLoginDataRequest : RxNetMessageBase, IEquatable<RxBuilding_BuildingLoginDataRequest>
{
    public const ushort messageId = 0xF08F;   // 61583
    /// <summary>
    /// Zero to match the empty ToBinary and FromBinary. GetBinarySize returns this directly.
    /// </summary>
    public const int binarySize = 0;
    public const bool fixedSize = true;

    public RxBuilding_BuildingLoginDataRequest() {}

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

        // Produces "{ }" because doubled braces are literal in string.Format.
        return string.Format(format);
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBuilding_BuildingLoginDataRequest)
            return Equals((RxBuilding_BuildingLoginDataRequest)obj);
        return false;
    }
    
    /// <summary>
    /// With no fields, every instance equals every other. The constant hash of 17 keeps hashing
    /// consistent with that.
    /// </summary>
    public bool Equals(RxBuilding_BuildingLoginDataRequest other)
    {
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = 17;
        return hash;
    }
    #endregion
} // class RxBuilding_BuildingLoginDataRequest
} // namespace Messages.building
