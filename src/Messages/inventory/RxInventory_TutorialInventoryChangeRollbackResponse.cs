/*
 * Carries the same four RxGukey lists as the tutorial change response on top of RxServerResponse,
 * under message id 64469. Base fields go first, then the lists in an order unlike both their
 * declaration and the change response's. Every operation chains to the base type before the lists,
 * and ToBinary and FromBinary must keep one shared order.
 */
using Engine.Network;
using System.IO;
using System;

using System.Collections.Generic;
using Messages.message;
namespace Messages.inventory
{
	public class RxInventory_TutorialInventoryChangeRollbackResponse : RxServerResponse, IEquatable<RxInventory_TutorialInventoryChangeRollbackResponse>
	{
		/// <summary>
		/// Empty lists let a new instance be sized and written at once; reading replaces these
		/// references with the lists decoded from the stream.
		/// </summary>
		public List<RxGukey> addedHeroes = new List<RxGukey>();
		public List<RxGukey> removedHeroes = new List<RxGukey>();
		public List<RxGukey> addedEquipment = new List<RxGukey>();
		public List<RxGukey> removedEquipment = new List<RxGukey>();
		
		public const ushort messageId = 64469;
		public const bool fixedSize = false;
		
		public RxInventory_TutorialInventoryChangeRollbackResponse() { }
		
		public override bool IsFixedSize => fixedSize;
		public override int GetBinarySize(DateTime __referenceDate) {
			// Addition ignores order, so listing terms by declaration here still matches the bytes
			// written in wire order.
			return base.GetBinarySize(__referenceDate) + GetSize_RxGukey_array(addedHeroes) + GetSize_RxGukey_array(removedHeroes) + GetSize_RxGukey_array(addedEquipment) + GetSize_RxGukey_array(removedEquipment);
		}
		
		public override ushort Id => messageId;
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			// Wire order is addedHeroes, removedEquipment, addedEquipment, removedHeroes, which
			// differs from RxInventory_TutorialInventoryChangeResponse, so code reading one layout
			// cannot read the other.
			Write_RxGukey_array(__data, addedHeroes);
			Write_RxGukey_array(__data, removedEquipment);
			Write_RxGukey_array(__data, addedEquipment);
			Write_RxGukey_array(__data, removedHeroes);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			// Reads in the same sequence ToBinary writes; a mismatch would put each list's keys
			// into the wrong field.
			addedHeroes = Read_RxGukey_array(__data);
			removedEquipment = Read_RxGukey_array(__data);
			addedEquipment = Read_RxGukey_array(__data);
			removedHeroes = Read_RxGukey_array(__data);
		}
		
		public override string ToString() {
			return "{ " + base.ToString()+ "addedHeroes = " + NullableToString(addedHeroes) + "; removedHeroes = " + NullableToString(removedHeroes) + "; addedEquipment = " + NullableToString(addedEquipment) + "; removedEquipment = " + NullableToString(removedEquipment) + "; }";
		}
		
		public override bool Equals(System.Object obj) {
			if (obj is RxInventory_TutorialInventoryChangeRollbackResponse) {
				return Equals((RxInventory_TutorialInventoryChangeRollbackResponse)obj);
			}
			return false;
		}
		public bool Equals(RxInventory_TutorialInventoryChangeRollbackResponse other) {
			if (!(base.Equals(other))) {
				return false;
			}
			// These checks compare the lists item by item.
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
				// The base hash seeds the result, then each list is folded in with multiplier 23
				// in declaration order.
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
