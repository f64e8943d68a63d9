/*
 * Extends the server region record with co-op state: a co-op task plus counts of floors defeated
 * and attempted. Serialization appends these after the base region's data, writing the two counts
 * before the task, and FromBinary must read them in that same order. Equality and hashing go
 * through the base region first, then add the three fields.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;

namespace Messages.region
{
	public class RxWorldMap_CoopRegion : RxWorldMap_ServerRegion, IEquatable<RxWorldMap_CoopRegion>
	{
		/// <summary>
		/// Created up front because ToBinary, GetBinarySize and FromBinary all call into it
		/// directly; FromBinary fills this same instance.
		/// </summary>
		public coop.RxCoop_CoopTask coopTask = new coop.RxCoop_CoopTask();
		public int floorsDefeated;
		public int floorsAttempted;

		public const bool fixedSize = false;
		override public bool IsFixedSize { get { return false; } }

		public RxWorldMap_CoopRegion() {}

		override public int GetBinarySize(DateTime __referenceDate)
		{
			// The constant 8 is the two int32 counters. The task reports its own size, which is
			// added separately.
			return base.GetBinarySize(__referenceDate) +
					coopTask.GetBinarySize(__referenceDate) +
					8;
		}

		override public void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
			Write_int32(__data, floorsDefeated);
			Write_int32(__data, floorsAttempted);
			coopTask.ToBinary(__data, __referenceDate);
		}

		override public void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			floorsDefeated = Read_int32(__data);
			floorsAttempted = Read_int32(__data);
			coopTask.FromBinary(__data, __referenceDate);
		}

		override public string ToString()
		{
			return "{ " + base.ToString() + "coopTask = " + NullableToString(coopTask) +
					"; floorsDefeated = " + NullableToString(floorsDefeated) +
					"; floorsAttempted = " + NullableToString(floorsAttempted) +
					"; }";
		}

		override public bool Equals(object obj)
		{
			if (obj is RxWorldMap_CoopRegion)
				return Equals((RxWorldMap_CoopRegion)obj);
			return false;
		}

		public bool Equals(RxWorldMap_CoopRegion other)
		{
			if (!base.Equals(other)) return false;
			if (!object.Equals(coopTask, other.coopTask)) return false;
			if (!object.Equals(floorsDefeated, other.floorsDefeated)) return false;
			if (!object.Equals(floorsAttempted, other.floorsAttempted)) return false;
			return true;
		}

		override public int GetHashCode()
		{
			int hash = base.GetHashCode();
			hash = hash * 23 + NullableGetHashCode(coopTask);
			hash = hash * 23 + NullableGetHashCode(floorsDefeated);
			hash = hash * 23 + NullableGetHashCode(floorsAttempted);
			return hash;
		}
	}
}
