/*
 * Server reply that lists building items after the RxServerResponse fields. Size, write and read
 * handle the base part first and the array second, so the bytes are the base response followed by
 * the encoded list, and all three must keep that order. Equality and hashing chain the same way.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;

namespace Messages.building {
public class RxBuilding_BuildingLoginDataResponse : RxServerResponse, IEquatable<RxBuilding_BuildingLoginDataResponse>
{
    public const ushort messageId = 0xDF04;   // 57092
    public const bool fixedSize = false;

    /// <summary>
    /// Empty by default, so an unfilled reply still serializes as an empty array. FromBinary
    /// assigns a newly read list rather than filling this one, so references held to the old list
    /// do not see the decoded items.
    /// </summary>
    public List<RxItem_BuildingItem> buildings = new List<RxItem_BuildingItem>();

    public RxBuilding_BuildingLoginDataResponse() {}

    public override bool IsFixedSize
    {
        get { return fixedSize; }
    }
    
    public override int GetBinarySize
    (
        DateTime __referenceDate
    )
    {
        // Grows with the list: the base size plus the array size computed from the current items.
        return
            base.GetBinarySize(__referenceDate) +
            GetSize_object_array(buildings, __referenceDate);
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
        Write_object_array(__data, this.buildings, __referenceDate);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        base.FromBinary(__data, __referenceDate);
        // Must come after the base read, since the array bytes follow the base response fields.
        this.buildings = Read_object_array<RxItem_BuildingItem>(__data, __referenceDate);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ {0}buildings = {1}; }}";

        return string.Format(
            format, 
            /*{0}*/ base.ToString(),
            /*{1}*/ NullableToString<RxItem_BuildingItem>(this.buildings)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBuilding_BuildingLoginDataResponse)
            return Equals((RxBuilding_BuildingLoginDataResponse)obj);
        return false;
    }
    
    public bool Equals(RxBuilding_BuildingLoginDataResponse other)
    {
        if (!base.Equals(other)) return false;
        // This compares the list item by item.
        if (!RxNetMessageBase.Equals(this.buildings, other.buildings)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        hash = hash * 23 + NullableGetHashCode(this.buildings);
        return hash;
    }
    #endregion
} // class RxBuilding_BuildingLoginDataResponse
} // namespace Messages.building
