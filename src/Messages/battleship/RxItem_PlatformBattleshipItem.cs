/*
 * Inventory item that wraps a second, complete battleship item. Its bytes are this item's own
 * inventory fields followed by the embedded ship's full encoding, which itself begins with another
 * set of inventory fields. Reading decodes into the existing ship object, so that field must stay
 * non-null.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.item;

namespace Messages.battleship {
public class RxItem_PlatformBattleshipItem : RxItem_InventoryItem, IEquatable<RxItem_PlatformBattleshipItem>
{
    #region Declarations
    public RxItem_BattleshipItem ship = new RxItem_BattleshipItem();
    #endregion // Declarations
    
    public const bool fixedSize = false;

    public override bool IsFixedSize
    {
        get { return fixedSize; }
    }
    
    public override int GetBinarySize
    (
        DateTime __referenceDate
    )
    {
        // The 21 counts this item's own base inventory fields, and the embedded ship reports its
        // size separately, including its own base portion. If GetSize_String reports s for the
        // ship key, the total is s + 35 + 21 = s + 56.
        return
            this.ship.GetBinarySize(__referenceDate)
            + 21; /* fixed point */
    }

    public override void ToBinary
    (
        BinaryWriter __data,
        DateTime __referenceDate
    )
    {
        base.ToBinary(__data, __referenceDate);
        this.ship.ToBinary(__data, __referenceDate);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        base.FromBinary(__data, __referenceDate);
        // The base fields must be consumed first, because the ship's bytes follow them directly.
        this.ship.FromBinary(__data, __referenceDate);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ {0}ship = {1}; }}";

        return string.Format(
            format, 
            /*{0}*/ base.ToString(),
            /*{1}*/ NullableToString(this.ship)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxItem_PlatformBattleshipItem)
            return Equals((RxItem_PlatformBattleshipItem)obj);
        return false;
    }
    
    public bool Equals(RxItem_PlatformBattleshipItem other)
    {
        if (!base.Equals(other)) return false;
        if (!object.Equals(this.ship, other.ship)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        hash = hash * 23 + NullableGetHashCode(this.ship);
        return hash;
    }
    #endregion
} // class RxItem_PlatformBattleshipItem
} // namespace Messages.battleship
