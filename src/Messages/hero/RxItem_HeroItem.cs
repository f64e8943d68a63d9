/*
 * Extends the inventory item message with a hero key, stars, experience, rank, three flags and
 * three lists, and converts it to and from a binary stream. ToBinary writes the base item's fields
 * first and then this type's fields in a fixed order that is not the declaration order. FromBinary
 * must read in exactly that order, so the two methods always change together. The message is
 * variable-size, so GetBinarySize works out the length from the current string and list contents.
 * Equals, GetHashCode and ToString each start from the base item and then cover every field
 * declared here.
 */
using System;
using System.IO;
using Engine.Network;
using UnityEngine;
namespace Messages.hero
{
	/**
	* Messages.hero.RxItem_HeroItem
	**/
	public class RxItem_HeroItem : Messages.item.RxItem_InventoryItem, System.IEquatable<RxItem_HeroItem>
	{
		public string heroKey;
		public int stars;
		public long xp;
		/// <summary>
		/// Starts true only on an instance built in code; FromBinary overwrites it with the decoded
		/// value.
		/// </summary>
		public bool isActive = true;
		public bool isAscended;
		public int rank;
		/// <summary>
		/// The lists start empty rather than null, but FromBinary replaces each one with the list
		/// the reader returns instead of filling the existing one.
		/// </summary>
		public System.Collections.Generic.List<int> abilityUpgradeCount = new System.Collections.Generic.List<int>();
		public System.Collections.Generic.List<Messages.@base.RxFloatProperty> statAscensionCount = new System.Collections.Generic.List<Messages.@base.RxFloatProperty>();
		public System.Collections.Generic.List<Messages.equipment.RxEquipment_EquipmentSlot> equippedSlots = new System.Collections.Generic.List<Messages.equipment.RxEquipment_EquipmentSlot>();
		public bool isLocked;
		/// <summary>
		/// IsFixedSize reports this false value because the encoded length depends on heroKey and
		/// the three lists.
		/// </summary>
		public const bool fixedSize = false;
		public RxItem_HeroItem()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return fixedSize;
			}
		}
		/// <summary>
		/// Adds the helper-computed sizes of heroKey and the three lists to the constant 40.
		/// Adding, removing or widening a fixed-width field in ToBinary means this constant has to
		/// be revisited.
		/// </summary>
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return RxNetMessageBase.GetSize_String(this.heroKey) + RxNetMessageBase.GetSize_int32_array(this.abilityUpgradeCount) + RxNetMessageBase.GetSize_object_array<Messages.@base.RxFloatProperty>(this.statAscensionCount, __referenceDate) + RxNetMessageBase.GetSize_object_array<Messages.equipment.RxEquipment_EquipmentSlot>(this.equippedSlots, __referenceDate) + 40;
		}
		

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate)
		{
			// The base item's bytes come first. FromBinary matches this by calling base.FromBinary
			// before it reads any hero field.
			base.ToBinary(__data, __referenceDate);
			// Wire order is isAscended, isLocked, stars, xp, equippedSlots, heroKey,
			// statAscensionCount, isActive, rank, abilityUpgradeCount. Reordering here without the
			// same change in FromBinary shifts every later value; for example, writing xp before
			// stars would make the reader take the first four of xp's eight bytes as stars.
			RxNetMessageBase.Write_boolean(__data, this.isAscended);
			RxNetMessageBase.Write_boolean(__data, this.isLocked);
			RxNetMessageBase.Write_int32(__data, this.stars);
			RxNetMessageBase.Write_int64(__data, this.xp);
			// __referenceDate is handed on to each nested slot object's own serializer.
			RxNetMessageBase.Write_object_array<Messages.equipment.RxEquipment_EquipmentSlot>(__data, this.equippedSlots, __referenceDate);
			RxNetMessageBase.Write_String(__data, this.heroKey);
			RxNetMessageBase.Write_object_array<Messages.@base.RxFloatProperty>(__data, this.statAscensionCount, __referenceDate);
			RxNetMessageBase.Write_boolean(__data, this.isActive);
			RxNetMessageBase.Write_int32(__data, this.rank);
			RxNetMessageBase.Write_int32_array(__data, this.abilityUpgradeCount);
		}

		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// Each read overwrites its field in the same order ToBinary wrote it, including the
			// isActive default and the initial empty lists.
			this.isAscended = RxNetMessageBase.Read_boolean(__data);
			this.isLocked = RxNetMessageBase.Read_boolean(__data);
			this.stars = RxNetMessageBase.Read_int32(__data);
			this.xp = RxNetMessageBase.Read_int64(__data);
			this.equippedSlots = RxNetMessageBase.Read_object_array<Messages.equipment.RxEquipment_EquipmentSlot>(__data, __referenceDate);
			this.heroKey = RxNetMessageBase.Read_String(__data);
			this.statAscensionCount = RxNetMessageBase.Read_object_array<Messages.@base.RxFloatProperty>(__data, __referenceDate);
			this.isActive = RxNetMessageBase.Read_boolean(__data);
			this.rank = RxNetMessageBase.Read_int32(__data);
			this.abilityUpgradeCount = RxNetMessageBase.Read_int32_array(__data);
		}

		public override string ToString()
		{
			// Fields are listed in declaration order, not wire order.
			return "{ " + base.ToString() + "heroKey = " + RxNetMessageBase.NullableToString(this.heroKey) + "; stars = " + RxNetMessageBase.NullableToString(this.stars) + "; xp = " + RxNetMessageBase.NullableToString(this.xp) + "; isActive = " + RxNetMessageBase.NullableToString(this.isActive) + "; isAscended = " + RxNetMessageBase.NullableToString(this.isAscended) + "; rank = " + RxNetMessageBase.NullableToString(this.rank) + "; abilityUpgradeCount = " + RxNetMessageBase.NullableToString<int>(this.abilityUpgradeCount) + "; statAscensionCount = " + RxNetMessageBase.NullableToString<Messages.@base.RxFloatProperty>(this.statAscensionCount) + "; equippedSlots = " + RxNetMessageBase.NullableToString<Messages.equipment.RxEquipment_EquipmentSlot>(this.equippedSlots) + "; isLocked = " + RxNetMessageBase.NullableToString(this.isLocked) + "; }";
		}

		public override bool Equals(object obj)
		{
			// `is` is false for null and for unrelated types, so this returns false for them
			// instead of throwing; instances of subclasses pass the check.
			if (obj is Messages.hero.RxItem_HeroItem)
			{
				return this.Equals((Messages.hero.RxItem_HeroItem) obj);
			}
			return false;
		}

		/// <summary>
		/// The list fields are compared item by item.
		/// </summary>
		public bool Equals(RxItem_HeroItem other)
		{
			// The base item part must match before any hero field is looked at. Scalar fields are
			// then compared with object.Equals on their boxed values.
			if (!base.Equals(other))
				return false;
			if (!object.Equals(this.heroKey, other.heroKey))
				return false;
			if (!object.Equals(this.stars, other.stars))
				return false;
			if (!object.Equals(this.xp, other.xp))
				return false;
			if (!object.Equals(this.isActive, other.isActive))
				return false;
			if (!object.Equals(this.isAscended, other.isAscended))
				return false;
			if (!object.Equals(this.rank, other.rank))
				return false;
			if (!RxNetMessageBase.Equals(this.abilityUpgradeCount, other.abilityUpgradeCount))
				return false;
			if (!RxNetMessageBase.Equals(this.statAscensionCount, other.statAscensionCount))
				return false;
			if (!RxNetMessageBase.Equals(this.equippedSlots, other.equippedSlots))
				return false;
			if (!object.Equals(this.isLocked, other.isLocked))
				return false;
			return true;
		}

		public override int GetHashCode()
		{
			// Seeds from the base hash so that the base fields count too. It then folds in each
			// field with multiplier 23, in the order Equals checks them. In C#'s default unchecked
			// context the multiplication wraps on overflow rather than throwing.
			int hash = base.GetHashCode();
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.heroKey);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.stars);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.xp);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.isActive);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.isAscended);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.rank);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.abilityUpgradeCount);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.statAscensionCount);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.equippedSlots);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.isLocked);
			return hash;
		}

	}
}
