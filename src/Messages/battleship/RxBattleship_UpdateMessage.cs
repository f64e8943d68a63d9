/*
 * Notice that carries one full battleship item and nothing else. Its size, bytes and decoded state
 * are all those of the embedded RxItem_BattleshipItem. Because FromBinary decodes into the
 * existing ship object, the field initializer is what lets a freshly constructed message be read.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.battleship {
public class RxBattleship_UpdateMessage : RxNetMessageBase, IEquatable<RxBattleship_UpdateMessage>
{
    #region Declarations
    public RxItem_BattleshipItem ship = new RxItem_BattleshipItem();
    #endregion // Declarations
    
    public const ushort messageId = 0xA958;   // 43352
    public const bool fixedSize = false;

    public RxBattleship_UpdateMessage() {}

    public override bool IsFixedSize
    {
        get { return fixedSize; }
    }
    
    public override int GetBinarySize
    (
        DateTime __referenceDate
    )
    {
        // Variable because the item's size includes its ship key string.
        return
            this.ship.GetBinarySize(__referenceDate);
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
        this.ship.ToBinary(__data, __referenceDate);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        // Decodes in place into the existing item, overwriting its fields.
        this.ship.FromBinary(__data, __referenceDate);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ ship = {0}; }}";

        return string.Format(
            format, 
            /*{0}*/ NullableToString(this.ship)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBattleship_UpdateMessage)
            return Equals((RxBattleship_UpdateMessage)obj);
        return false;
    }
    
    public bool Equals(RxBattleship_UpdateMessage other)
    {
        // Goes through RxItem_BattleshipItem's Equals, so two updates match only when every item
        // field matches, base fields included.
        if (!object.Equals(this.ship, other.ship)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = 17;
        hash = hash * 23 + NullableGetHashCode(this.ship);
        return hash;
    }
    #endregion
} // class RxBattleship_UpdateMessage
} // namespace Messages.battleship
