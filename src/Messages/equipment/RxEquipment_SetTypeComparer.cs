using System.Collections.Generic;

namespace Messages.equipment
{
	/// <summary>
	/// Equality of RxEquipment_SetType values, for the hash sets that hold equipment filters.
	/// </summary>
	public class RxEquipment_SetTypeComparer : IEqualityComparer<RxEquipment_SetType>
	{
		public bool Equals(RxEquipment_SetType x, RxEquipment_SetType y)
		{
			return x == y;
		}

		public int GetHashCode(RxEquipment_SetType obj)
		{
			return (int)obj;
		}
	}
}
