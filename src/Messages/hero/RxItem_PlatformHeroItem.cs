/*
 * Nests a complete hero item and a list of platform equipment items inside an outer inventory
 * item, and serializes all three in sequence. The stream holds the outer item's base fields, then
 * the nested hero's full encoding, which carries its own base fields, then the equipment list.
 * FromBinary reads them back in that order. Equality and hashing combine the base part, the nested
 * hero and the list.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.hero
{
	public class RxItem_PlatformHeroItem : Messages.item.RxItem_InventoryItem, System.IEquatable<RxItem_PlatformHeroItem>
	{
		/// <summary>
		/// Created up front because FromBinary decodes into this existing instance rather than
		/// replacing it. If it were null, ToBinary, FromBinary and GetBinarySize would throw when
		/// they call into it.
		/// </summary>
		public RxItem_HeroItem hero = new RxItem_HeroItem();

		/// <summary>
		/// Unlike hero, this list is replaced wholesale by FromBinary.
		/// </summary>
		public System.Collections.Generic.List<Messages.equipment.RxItem_PlatformEquipmentItem> equippedEquipment = new System.Collections.Generic.List<Messages.equipment.RxItem_PlatformEquipmentItem>();

		public const bool fixedSize = false;
		public RxItem_PlatformHeroItem()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Delegates the hero part to hero.GetBinarySize, then adds the equipment list's size
			// and the constant 21.
			return this.hero.GetBinarySize(__referenceDate) + RxNetMessageBase.GetSize_object_array<Messages.equipment.RxItem_PlatformEquipmentItem>(this.equippedEquipment, __referenceDate) + 21;
		}
		

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			// The nested hero's ToBinary writes its own base inventory fields before its hero
			// fields, so inventory fields appear twice in the stream: once for the outer item and
			// once for the hero.
			this.hero.ToBinary(__data, __referenceDate);
			RxNetMessageBase.Write_object_array<Messages.equipment.RxItem_PlatformEquipmentItem>(__data, this.equippedEquipment, __referenceDate);
		}

		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			this.hero.FromBinary(__data, __referenceDate);
			this.equippedEquipment = RxNetMessageBase.Read_object_array<Messages.equipment.RxItem_PlatformEquipmentItem>(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "hero = " + RxNetMessageBase.NullableToString(this.hero) + "; equippedEquipment = " + RxNetMessageBase.NullableToString<Messages.equipment.RxItem_PlatformEquipmentItem>(this.equippedEquipment) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is Messages.hero.RxItem_PlatformHeroItem)
			{
				return this.Equals((Messages.hero.RxItem_PlatformHeroItem) obj);
			}
			return false;
		}

		public bool Equals(RxItem_PlatformHeroItem other)
		{
			if (!base.Equals(other))
				return false;
			// object.Equals calls the hero's Equals override, so the nested hero is compared field
			// by field rather than by reference.
			if (!object.Equals(this.hero, other.hero))
				return false;
			if (!RxNetMessageBase.Equals(this.equippedEquipment, other.equippedEquipment))
				return false;
			return true;
		}

		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.hero);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.equippedEquipment);
			return hash;
		}

	}
}
