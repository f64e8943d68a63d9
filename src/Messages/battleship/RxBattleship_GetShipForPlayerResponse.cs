/*
 * Server reply that appends one platform battleship item after the RxServerResponse fields. Size,
 * write and read each go to the base first and then to the embedded item, so the bytes are the
 * base response followed by the item, and the three must stay in step.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.battleship {
public class RxBattleship_GetShipForPlayerResponse : RxServerResponse, IEquatable<RxBattleship_GetShipForPlayerResponse>
{
    public const ushort messageId = 0xFD75;   // 64885
    public const bool fixedSize = false;

    /// <summary>
    /// Created up front because FromBinary decodes into this existing instance instead of
    /// allocating one. A null here would make sizing, writing and reading throw.
    /// </summary>
    public RxItem_PlatformBattleshipItem platformShip = new RxItem_PlatformBattleshipItem();

    public RxBattleship_GetShipForPlayerResponse() {}

    public override bool IsFixedSize
    {
        get { return fixedSize; }
    }
    
    public override int GetBinarySize
    (
        DateTime __referenceDate
    )
    {
        // Variable because the item's own size depends on its contents, such as the ship key
        // string inside it.
        return
            base.GetBinarySize(__referenceDate) +
            this.platformShip.GetBinarySize(__referenceDate);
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
        this.platformShip.ToBinary(__data, __referenceDate);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        base.FromBinary(__data, __referenceDate);
        // Reads in place, after the base has consumed its bytes from the same reader.
        this.platformShip.FromBinary(__data, __referenceDate);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ {0}platformShip = {1}; }}";

        return string.Format(
            format, 
            /*{0}*/ base.ToString(),
            /*{1}*/ NullableToString(this.platformShip)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBattleship_GetShipForPlayerResponse)
            return Equals((RxBattleship_GetShipForPlayerResponse)obj);
        return false;
    }
    
    public bool Equals(RxBattleship_GetShipForPlayerResponse other)
    {
        if (!base.Equals(other)) return false;
        // object.Equals reaches RxItem_PlatformBattleshipItem's Equals override, so the item is
        // compared field by field, not by reference.
        if (!object.Equals(this.platformShip, other.platformShip)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        hash = hash * 23 + NullableGetHashCode(this.platformShip);
        return hash;
    }
    #endregion
} // class RxBattleship_GetShipForPlayerResponse
} // namespace Messages.battleship
