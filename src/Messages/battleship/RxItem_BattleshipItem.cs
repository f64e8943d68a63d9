/*
 * Inventory item extended with battleship data: a ship key string, a star count, experience and
 * two flags. ToBinary writes the inventory base first, then xp, stars, isAscended, isLocked and
 * finally shipKey, and FromBinary reads in exactly that order. This order differs from the
 * declaration order, and reordering one side without the other misreads every later field.
 * RxItem_PlatformBattleshipItem and RxBattleship_UpdateMessage both embed it.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.item;

namespace Messages.battleship {
public class RxItem_BattleshipItem : RxItem_InventoryItem, IEquatable<RxItem_BattleshipItem>
{
    #region Declarations
    public string shipKey;
    public int stars;
    public long xp;
    public bool isAscended;
    public bool isLocked;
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
        // Adds the string's encoded size to one constant that covers every fixed-width field, base
        // fields included, instead of calling base.GetBinarySize. RxItem_PlatformBattleshipItem
        // counts 21 for the same base fields, which leaves 14 here: 8 for xp, 4 for stars and 1
        // for each flag. The 35 must change whenever a fixed field is added, removed or resized.
        return
            GetSize_String(this.shipKey)
            + 35; /* fixed point */
    }

    public override void ToBinary
    (
        BinaryWriter __data,
        DateTime __referenceDate
    )
    {
        base.ToBinary(__data, __referenceDate);
        Write_int64(__data, this.xp);
        Write_int32(__data, this.stars);
        Write_boolean(__data, this.isAscended);
        Write_boolean(__data, this.isLocked);
        // The only variable-width field goes last, after all the fixed ones.
        Write_String(__data, this.shipKey);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        base.FromBinary(__data, __referenceDate);
        this.xp = Read_int64(__data);
        this.stars = Read_int32(__data);
        this.isAscended = Read_boolean(__data);
        this.isLocked = Read_boolean(__data);
        // Read last to mirror ToBinary.
        this.shipKey = Read_String(__data);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ {0}shipKey = {1}; stars = {2}; xp = {3}; isAscended = {4}; isLocked = {5}; }}";

        return string.Format(
            format, 
            /*{0}*/ base.ToString(),
            /*{1}*/ NullableToString(this.shipKey),
            /*{2}*/ NullableToString(this.stars),
            /*{3}*/ NullableToString(this.xp),
            /*{4}*/ NullableToString(this.isAscended),
            /*{5}*/ NullableToString(this.isLocked)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxItem_BattleshipItem)
            return Equals((RxItem_BattleshipItem)obj);
        return false;
    }
    
    public bool Equals(RxItem_BattleshipItem other)
    {
        // Base fields are compared first, so two items with different inventory data are unequal
        // whatever their ship fields hold.
        if (!base.Equals(other)) return false;
        if (!object.Equals(this.shipKey, other.shipKey)) return false;
        if (!object.Equals(this.stars, other.stars)) return false;
        if (!object.Equals(this.xp, other.xp)) return false;
        if (!object.Equals(this.isAscended, other.isAscended)) return false;
        if (!object.Equals(this.isLocked, other.isLocked)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        hash = hash * 23 + NullableGetHashCode(this.shipKey);
        hash = hash * 23 + NullableGetHashCode(this.stars);
        hash = hash * 23 + NullableGetHashCode(this.xp);
        hash = hash * 23 + NullableGetHashCode(this.isAscended);
        hash = hash * 23 + NullableGetHashCode(this.isLocked);
        return hash;
    }
    #endregion
} // class RxItem_BattleshipItem
} // namespace Messages.battleship
