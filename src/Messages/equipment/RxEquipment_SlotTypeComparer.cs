using System.Collections.Generic;

namespace Messages.equipment
{
	/// <summary>
	/// Equality of RxEquipment_SlotType values, for the hash sets that hold equipment filters.
	/// </summary>
	public class RxEquipment_SlotTypeComparer : IEqualityComparer<RxEquipment_SlotType>
	{
		public bool Equals(RxEquipment_SlotType x, RxEquipment_SlotType y)
		{
			return x == y;
		}

		public int GetHashCode(RxEquipment_SlotType obj)
		{
			return (int)obj;
		}
	}
}
