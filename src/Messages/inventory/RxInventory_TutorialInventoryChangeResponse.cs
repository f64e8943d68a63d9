/*
 * Extends RxServerResponse with four RxGukey lists for heroes and equipment added and removed,
 * under message id 10264. Base fields come first on the wire, then the four lists in an order that
 * differs from their declaration. Size, write, read, equality and hash each chain to the base type
 * before handling the lists, and the write and read orders must stay identical.
 */
using Engine.Network;
using System.IO;
using System;

using System.Collections.Generic;
using Messages.message;
namespace Messages.inventory
{
	public class RxInventory_TutorialInventoryChangeResponse : RxServerResponse, IEquatable<RxInventory_TutorialInventoryChangeResponse>
	{
		/// <summary>
		/// All four lists start empty so a new response can be sized and written before anything is
		/// added; FromBinary replaces each reference with the list it reads.
		/// </summary>
		public List<RxGukey> addedHeroes = new List<RxGukey>();
		public List<RxGukey> removedHeroes = new List<RxGukey>();
		public List<RxGukey> addedEquipment = new List<RxGukey>();
		public List<RxGukey> removedEquipment = new List<RxGukey>();
		
		public const ushort messageId = 10264;
		public const bool fixedSize = false;
		
		public RxInventory_TutorialInventoryChangeResponse() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			// The sum does not depend on order, so the list terms can stay in declaration order
			// even though the wire order differs.
			return base.GetBinarySize(__referenceDate) + GetSize_RxGukey_array(addedHeroes) + GetSize_RxGukey_array(removedHeroes) + GetSize_RxGukey_array(addedEquipment) + GetSize_RxGukey_array(removedEquipment);
		}
		
		public override ushort Id => messageId;
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			// Wire order is removedEquipment, addedHeroes, removedHeroes, addedEquipment, and
			// FromBinary reads them in that same sequence.
			Write_RxGukey_array(__data, removedEquipment);
			Write_RxGukey_array(__data, addedHeroes);
			Write_RxGukey_array(__data, removedHeroes);
			Write_RxGukey_array(__data, addedEquipment);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			removedEquipment = Read_RxGukey_array(__data);
			addedHeroes = Read_RxGukey_array(__data);
			removedHeroes = Read_RxGukey_array(__data);
			addedEquipment = Read_RxGukey_array(__data);
		}
		
		public override string ToString() {
			// Text follows declaration order, not wire order, and the base text runs straight into
			// the first field name with no separator.
			return "{ " + base.ToString()+ "addedHeroes = " + NullableToString(addedHeroes) + "; removedHeroes = " + NullableToString(removedHeroes) + "; addedEquipment = " + NullableToString(addedEquipment) + "; removedEquipment = " + NullableToString(removedEquipment) + "; }";
		}
		
		public override bool Equals(System.Object obj) {
			if (obj is RxInventory_TutorialInventoryChangeResponse) {
				return Equals((RxInventory_TutorialInventoryChangeResponse)obj);
			}
			return false;
		}
		public bool Equals(RxInventory_TutorialInventoryChangeResponse other) {
			if (!(base.Equals(other))) {
				return false;
			}
			// This compares the lists item by item.
			if (!(RxNetMessageBase.Equals(addedHeroes, other.addedHeroes))) {
				return false;
			}
			if (!(RxNetMessageBase.Equals(removedHeroes, other.removedHeroes))) {
				return false;
			}
			if (!(RxNetMessageBase.Equals(addedEquipment, other.addedEquipment))) {
				return false;
			}
			if (!(RxNetMessageBase.Equals(removedEquipment, other.removedEquipment))) {
				return false;
			}
			return true;
		}
		public override int GetHashCode() {
			unchecked {
				// Seeding from the base hash folds the inherited fields in before the four lists.
				var hashCode = base.GetHashCode();
				hashCode = (hashCode * 23) + NullableGetHashCode(addedHeroes);
				hashCode = (hashCode * 23) + NullableGetHashCode(removedHeroes);
				hashCode = (hashCode * 23) + NullableGetHashCode(addedEquipment);
				hashCode = (hashCode * 23) + NullableGetHashCode(removedEquipment);
				return hashCode;
			}
		}
	}
}
