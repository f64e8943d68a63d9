/*
 * Carries one reward payload: lists of equipment, jewel, hero and currency rewards, a list of
 * updated heroes, and hero and account XP amounts. ToBinary and FromBinary encode and decode these
 * seven fields in one fixed order through the base message helpers. GetBinarySize reports the
 * encoded length ahead of writing. Equals and GetHashCode cover the same seven fields, so two
 * instances with equal contents compare equal.
 */
namespace Messages.reward {
		
		public class RxReward_RewardDefinition : Engine.Network.RxNetMessageBase, System.IEquatable<RxReward_RewardDefinition> {
			#region fields
			/// <summary>
			/// Every list starts empty rather than null, so a freshly constructed instance encodes
			/// as five empty arrays. heroRewards and updatedHeroes share an element type and differ
			/// only by their position in the stream.
			/// </summary>
			public System.Collections.Generic.List<Messages.equipment.RxItem_EquipmentItem> equipmentRewards = new System.Collections.Generic.List<Messages.equipment.RxItem_EquipmentItem>();public System.Collections.Generic.List<Messages.equipment.RxItem_JewelItem> jewelRewards = new System.Collections.Generic.List<Messages.equipment.RxItem_JewelItem>();public System.Collections.Generic.List<Messages.hero.RxItem_HeroItem> heroRewards = new System.Collections.Generic.List<Messages.hero.RxItem_HeroItem>();public System.Collections.Generic.List<Messages.currency.RxCurrency_Pair> currencyAwarded = new System.Collections.Generic.List<Messages.currency.RxCurrency_Pair>();public System.Collections.Generic.List<Messages.hero.RxItem_HeroItem> updatedHeroes = new System.Collections.Generic.List<Messages.hero.RxItem_HeroItem>();public long heroXPReward;public long accountXPReward;
			#endregion
			#region constructor
			public RxReward_RewardDefinition() {}
			#endregion
			/// <summary>
			/// The encoded length is not fixed because it grows with the number and size of the
			/// list elements.
			/// </summary>
			public const bool fixedSize = false;
			public override bool IsFixedSize { get { return fixedSize; } }
			#region methods

			/// <summary>
			/// The constant 16 covers the two int64 XP fields at 8 bytes each, and each list adds
			/// its own encoded size.
			/// </summary>
			public override int GetBinarySize(System.DateTime __referenceDate) {
				return GetSize_object_array(equipmentRewards, __referenceDate) +
					GetSize_object_array(jewelRewards, __referenceDate) +
					GetSize_object_array(heroRewards, __referenceDate) +
					GetSize_object_array(currencyAwarded, __referenceDate) +
					GetSize_object_array(updatedHeroes, __referenceDate)+16;
			}
			/// <summary>
			/// The write order interleaves the XP values between the arrays and differs from the
			/// field declaration order. FromBinary reads in exactly this sequence, so any
			/// reordering here must be mirrored there.
			/// </summary>
			public override void ToBinary(System.IO.BinaryWriter __data, System.DateTime __referenceDate) {
				Write_object_array(__data, currencyAwarded, __referenceDate);
				Write_int64(__data, heroXPReward);
				Write_object_array(__data, equipmentRewards, __referenceDate);
				Write_int64(__data, accountXPReward);
				Write_object_array(__data, jewelRewards, __referenceDate);
				Write_object_array(__data, heroRewards, __referenceDate);
				Write_object_array(__data, updatedHeroes, __referenceDate);
			}
			
			/// <summary>
			/// Mirrors the ToBinary sequence step for step and replaces each list with the one
			/// decoded from the stream.
			/// </summary>
			public override void FromBinary(System.IO.BinaryReader __data, System.DateTime __referenceDate) {
				currencyAwarded = Read_object_array<Messages.currency.RxCurrency_Pair>(__data, __referenceDate);
				heroXPReward = Read_int64(__data);
				equipmentRewards = Read_object_array<Messages.equipment.RxItem_EquipmentItem>(__data, __referenceDate);
				accountXPReward = Read_int64(__data);
				jewelRewards = Read_object_array<Messages.equipment.RxItem_JewelItem>(__data, __referenceDate);
				heroRewards = Read_object_array<Messages.hero.RxItem_HeroItem>(__data, __referenceDate);
				updatedHeroes = Read_object_array<Messages.hero.RxItem_HeroItem>(__data, __referenceDate);
			}
			
			public override string ToString() {
				return "{ equipmentRewards = " + NullableToString(equipmentRewards) + "; jewelRewards = " + NullableToString(jewelRewards) + "; heroRewards = " + NullableToString(heroRewards) + "; currencyAwarded = " + NullableToString(currencyAwarded) + "; updatedHeroes = " + NullableToString(updatedHeroes) + "; heroXPReward = " + NullableToString(heroXPReward) + "; accountXPReward = " + NullableToString(accountXPReward) + "; }";
			}
			
			public override bool Equals(object obj) {
				// Any object that is not of this type, including null, compares unequal.
				if (obj is RxReward_RewardDefinition) return Equals((RxReward_RewardDefinition)obj);
				return false;
			}
			
			/// <summary>
			/// The lists are compared through the base helper and the XP values through
			/// object.Equals, and the method returns false at the first field that differs.
			/// </summary>
			public bool Equals(RxReward_RewardDefinition other) {
				if (!Engine.Network.RxNetMessageBase.Equals(equipmentRewards, other.equipmentRewards)) return false;
				if (!Engine.Network.RxNetMessageBase.Equals(jewelRewards, other.jewelRewards)) return false;
				if (!Engine.Network.RxNetMessageBase.Equals(heroRewards, other.heroRewards)) return false;
				if (!Engine.Network.RxNetMessageBase.Equals(currencyAwarded, other.currencyAwarded)) return false;
				if (!Engine.Network.RxNetMessageBase.Equals(updatedHeroes, other.updatedHeroes)) return false;
				if (!object.Equals(heroXPReward, other.heroXPReward)) return false;
				if (!object.Equals(accountXPReward, other.accountXPReward)) return false;
				return true;
			}
			
			/// <summary>
			/// Folds the hash of each field with seed 17 and multiplier 23 in a fixed order. It
			/// uses the same seven fields as Equals, so equal instances hash alike.
			/// </summary>
			public override int GetHashCode() {
				int __ret = 17;
				__ret = __ret*23 + NullableGetHashCode(equipmentRewards);
				__ret = __ret*23 + NullableGetHashCode(jewelRewards);
				__ret = __ret*23 + NullableGetHashCode(heroRewards);
				__ret = __ret*23 + NullableGetHashCode(currencyAwarded);
				__ret = __ret*23 + NullableGetHashCode(updatedHeroes);
				__ret = __ret*23 + NullableGetHashCode(heroXPReward);
				__ret = __ret*23 + NullableGetHashCode(accountXPReward);
				return __ret;
			}
			#endregion
		}
	}
