/*
 * Notice that carries one building item and nothing else. Size, writing and reading all go to the
 * embedded RxItem_BuildingItem, so the message's bytes are exactly the item's. FromBinary decodes
 * into the existing building object, so the field initializer is needed before reading.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.building {
public class RxBuilding_UpdateMessage : RxNetMessageBase, IEquatable<RxBuilding_UpdateMessage>
{
    #region Declarations
    public RxItem_BuildingItem building = new RxItem_BuildingItem();
    #endregion // Declarations
    
    public const ushort messageId = 0xB895;   // 47253
    public const bool fixedSize = false;

    public RxBuilding_UpdateMessage() {}

    public override bool IsFixedSize
    {
        // Reads the class constant through its type name, which gives the same false that
        // fixedSize holds.
        get { return RxBuilding_UpdateMessage.fixedSize; }
    }
    
    public override int GetBinarySize
    (
        DateTime __referenceDate
    )
    {
        return
            this.building.GetBinarySize(__referenceDate);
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
        this.building.ToBinary(__data, __referenceDate);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        // Overwrites the existing item's fields rather than replacing the object.
        this.building.FromBinary(__data, __referenceDate);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ building = {0}; }}";

        return string.Format(
            format, 
            /*{0}*/ NullableToString(this.building)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBuilding_UpdateMessage)
            return Equals((RxBuilding_UpdateMessage)obj);
        return false;
    }
    
    public bool Equals(RxBuilding_UpdateMessage other)
    {
        // Goes to the item's Equals through object.Equals, which also treats two null items as
        // equal.
        if (!object.Equals(this.building, other.building)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + NullableGetHashCode(this.building);
        return hash;
    }
    #endregion
} // class RxBuilding_UpdateMessage
} // namespace Messages.building
