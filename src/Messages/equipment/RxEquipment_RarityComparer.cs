using System.Collections.Generic;

namespace Messages.equipment
{
	/// <summary>
	/// Equality of RxEquipment_Rarity values, for the hash sets that hold equipment filters.
	/// </summary>
	public class RxEquipment_RarityComparer : IEqualityComparer<RxEquipment_Rarity>
	{
		public bool Equals(RxEquipment_Rarity x, RxEquipment_Rarity y)
		{
			return x == y;
		}

		public int GetHashCode(RxEquipment_Rarity obj)
		{
			return (int)obj;
		}
	}
}
