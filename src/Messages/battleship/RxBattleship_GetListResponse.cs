/*
 * Server reply that carries a list of platform battleship items after the fields RxServerResponse
 * serializes. Size, write and read each handle the base part first and the list second, so the
 * bytes are the base response followed by the encoded array, and all three methods must keep that
 * order. Equality and hashing chain the same way: base first, then the list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;

namespace Messages.battleship {
public class RxBattleship_GetListResponse : RxServerResponse, IEquatable<RxBattleship_GetListResponse>
{
    public const ushort messageId = 0x7ECF;   // 32463
    public const bool fixedSize = false;

    /// <summary>
    /// Starts as an empty list, so a reply that is never filled still serializes as an empty array.
    /// FromBinary assigns a newly read list rather than adding to this one, so earlier references
    /// to the old list do not see the decoded items.
    /// </summary>
    public List<RxItem_PlatformBattleshipItem> platformShips = new List<RxItem_PlatformBattleshipItem>();

    public RxBattleship_GetListResponse() {}

    public override bool IsFixedSize
    {
        get { return fixedSize; }
    }
    
    public override int GetBinarySize
    (
        DateTime __referenceDate
    )
    {
        // The size is not fixed and grows with the list. It is the base size plus whatever
        // GetSize_object_array reports for the current items.
        return
            base.GetBinarySize(__referenceDate) +
            GetSize_object_array(platformShips, __referenceDate);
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
        Write_object_array(__data, this.platformShips, __referenceDate);
    }
            
    public override void FromBinary
    (
        BinaryReader __data,
        DateTime __referenceDate
    )
    {
        base.FromBinary(__data, __referenceDate);
        this.platformShips = Read_object_array<RxItem_PlatformBattleshipItem>(__data, __referenceDate);
    }

    #region Object implementation
    public override string ToString()
    {
        string format = "{{ {0}platformShips = {1}; }}";

        return string.Format(
            format, 
            /*{0}*/ base.ToString(),
            /*{1}*/ NullableToString<RxItem_PlatformBattleshipItem>(this.platformShips)
        );
    }
    
    public override bool Equals(object obj)
    {
        if (obj is RxBattleship_GetListResponse)
            return Equals((RxBattleship_GetListResponse)obj);
        return false;
    }
    
    public bool Equals(RxBattleship_GetListResponse other)
    {
        if (!base.Equals(other)) return false;
        // This compares the list item by item.
        if (!RxNetMessageBase.Equals(this.platformShips, other.platformShips)) return false;
        return true;
    }
    
    public override int GetHashCode()
    {
        int hash = base.GetHashCode();
        // Folds the list hash into the base hash with the same multiply-by-23 step the other
        // messages use.
        hash = hash * 23 + NullableGetHashCode(this.platformShips);
        return hash;
    }
    #endregion
} // class RxBattleship_GetListResponse
} // namespace Messages.battleship
