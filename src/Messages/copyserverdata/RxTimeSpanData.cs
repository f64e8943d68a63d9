/*
 * Holds four strings that describe a keyed time span and its repeat behavior, and serializes them
 * with the RxNetMessageBase string helpers. The binary layout runs in reverse of the declaration
 * order: repeatBehavior, startTime, endTime, key. FromBinary reads in that same order. Equals
 * compares all four fields, and GetHashCode folds them with the 17/23 scheme.
 */
using System;
using System.IO;
using Engine.Network;
using Messages;
using Messages.copyserverdata;
namespace Messages.copyserverdata
{
	public class RxTimeSpanData : RxNetMessageBase, System.IEquatable<RxTimeSpanData>
	{
		public string key;
		public string endTime;
		public string startTime;
		public string repeatBehavior;
		public const bool fixedSize = false;
		public RxTimeSpanData()
		{
		}
		public override bool IsFixedSize
		{
			get
			{
				return RxTimeSpanData.fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Sum of four variable-length string sizes; because fixedSize is false, it has to be
			// recomputed after any field changes.
			return 0 + RxNetMessageBase.GetSize_String(this.key) + RxNetMessageBase.GetSize_String(this.endTime) + RxNetMessageBase.GetSize_String(this.startTime) + RxNetMessageBase.GetSize_String(this.repeatBehavior);
		}
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// This write order is the wire contract. A new field must go at the same position here
			// and in FromBinary, and also into GetBinarySize, or every later field shifts on read.
			RxNetMessageBase.Write_String(__data, this.repeatBehavior);
			RxNetMessageBase.Write_String(__data, this.startTime);
			RxNetMessageBase.Write_String(__data, this.endTime);
			RxNetMessageBase.Write_String(__data, this.key);
		}
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			this.repeatBehavior = RxNetMessageBase.Read_String(__data);
			this.startTime = RxNetMessageBase.Read_String(__data);
			this.endTime = RxNetMessageBase.Read_String(__data);
			this.key = RxNetMessageBase.Read_String(__data);
		}
		public override string ToString()
		{
			return "{ key = " + RxNetMessageBase.NullableToString(this.key) + "; endTime = " + RxNetMessageBase.NullableToString(this.endTime) + "; startTime = " + RxNetMessageBase.NullableToString(this.startTime) + "; repeatBehavior = " + RxNetMessageBase.NullableToString(this.repeatBehavior) + "; }";
		}
		public override bool Equals(object obj)
		{
			return obj is RxTimeSpanData && this.Equals((RxTimeSpanData)obj);
		}
		public bool Equals(RxTimeSpanData other)
		{
			return object.Equals(this.key, other.key) && object.Equals(this.endTime, other.endTime) && object.Equals(this.startTime, other.startTime) && object.Equals(this.repeatBehavior, other.repeatBehavior);
		}
		public override int GetHashCode()
		{
			// With field hashes a, b, c and d, the result is (((17*23+a)*23+b)*23+c)*23+d. The
			// order follows the declarations, not the wire order; it only has to cover the same
			// fields as Equals.
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.key);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.endTime);
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.startTime);
			return hash * 23 + RxNetMessageBase.NullableGetHashCode(this.repeatBehavior);
		}
	}
}
