/*
 * Holds a guild war schedule entry as three strings: an ID, a start time and an end time. The
 * static string helpers of RxNetMessageBase convert it to and from binary form. GetBinarySize
 * gives the byte count, ToBinary writes the fields, and FromBinary must read them back in exactly
 * the order they were written. Equals and GetHashCode both use all three fields, compared by
 * value.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.copyserverdata;
namespace Messages.copyserverdata
{
	public class RxGuildWarScheduleData : RxNetMessageBase, System.IEquatable<RxGuildWarScheduleData>
	{
		public string scheduleID;
		public string endTime;
		public string startTime;
		/// <summary>
		/// False because each string's encoded length depends on its content, so GetBinarySize has
		/// to compute the size per instance.
		/// </summary>
		public const bool fixedSize = false;
		public RxGuildWarScheduleData()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxGuildWarScheduleData.fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// The sum does not depend on field order, so it stays correct even though ToBinary
			// writes endTime before scheduleID.
			return 0 + RxNetMessageBase.GetSize_String(this.scheduleID) + RxNetMessageBase.GetSize_String(this.endTime) + RxNetMessageBase.GetSize_String(this.startTime);
		}
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// The wire order is endTime, scheduleID, startTime, not the declaration order.
			// FromBinary reads in the same sequence, and changing one without the other would swap
			// the values when the message is received.
			RxNetMessageBase.Write_String(__data, this.endTime);
			RxNetMessageBase.Write_String(__data, this.scheduleID);
			RxNetMessageBase.Write_String(__data, this.startTime);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			this.endTime = RxNetMessageBase.Read_String(__data);
			this.scheduleID = RxNetMessageBase.Read_String(__data);
			this.startTime = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			return "{ scheduleID = " + RxNetMessageBase.NullableToString(this.scheduleID) + "; endTime = " + RxNetMessageBase.NullableToString(this.endTime) + "; startTime = " + RxNetMessageBase.NullableToString(this.startTime) + "; }";
		}
		public override bool Equals(object obj)
		{
			return obj is RxGuildWarScheduleData && this.Equals((RxGuildWarScheduleData)obj);
		}
		public bool Equals(RxGuildWarScheduleData other)
		{
			return object.Equals(this.scheduleID, other.scheduleID) && object.Equals(this.endTime, other.endTime) && object.Equals(this.startTime, other.startTime);
		}
		public override int GetHashCode()
		{
			// Folds the field hashes as ((17*23 + h(scheduleID))*23 + h(endTime))*23 +
			// h(startTime) in int arithmetic, which wraps on overflow unless the build enables
			// checked arithmetic.
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.scheduleID);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.endTime);
			return hash * 23 + RxNetMessageBase.NullableGetHashCode(this.startTime);
		}
	}
}
