/*
 * Defines three performance messages: a ping request and a ping response that carry no payload,
 * and a report holding an average ping time and a region string. The empty pair have zero binary
 * size, do nothing when written or read, and compare equal to any instance of the same type; only
 * their Ids tell them apart. The report is variable-size because of its string.
 */
using System;

namespace Messages.performance
{
	/// <summary>
	/// Zero-byte request carrying Id 63755 only.
	/// </summary>
	public class RxPerformance_PingRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPerformance_PingRequest>
	{
		public const ushort messageId = 63755;

		public const int binarySize = 0;

		public const bool fixedSize = true;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPerformance_PingRequest)
			{
				return Equals((RxPerformance_PingRequest)obj);
			}
			return false;
		}

		public bool Equals(RxPerformance_PingRequest other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}

	/// <summary>
	/// Same empty layout as the request; the two differ only in type and Id.
	/// </summary>
	public class RxPerformance_PingResponse : Engine.Network.RxNetMessageBase, System.IEquatable<RxPerformance_PingResponse>
	{
		public const ushort messageId = 62816;

		public const int binarySize = 0;

		public const bool fixedSize = true;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPerformance_PingResponse)
			{
				return Equals((RxPerformance_PingResponse)obj);
			}
			return false;
		}

		public bool Equals(RxPerformance_PingResponse other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}

	public class RxPerformance_ReportAveragePingTime : Engine.Network.RxNetMessageBase, System.IEquatable<RxPerformance_ReportAveragePingTime>
	{
		/// <summary>
		/// Declared before clientRegion but written after it; the wire order is set by ToBinary,
		/// not by field order.
		/// </summary>
		public float pingAverage;

		public string clientRegion;

		public const ushort messageId = 16710;

		public const bool fixedSize = false;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			// Size is the string's encoded size plus 4 bytes for the single-precision float.
			return (
			  GetSize_String(this.clientRegion)
			+ 4);
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			// Region string first, then the float. FromBinary must read in the same order, or the
			// float would be taken from string bytes.
			Write_String(__data, this.clientRegion);
			Write_float(__data, this.pingAverage);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			this.clientRegion = Read_String(__data);
			this.pingAverage = Read_float(__data);
		}

		public override string ToString()
		{
			return "{ " + "pingAverage = " + NullableToString(this.pingAverage) + "; " + "clientRegion = " + NullableToString(this.clientRegion) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPerformance_ReportAveragePingTime)
			{
				return Equals((RxPerformance_ReportAveragePingTime)obj);
			}
			return false;
		}

		public bool Equals(RxPerformance_ReportAveragePingTime other)
		{
			// object.Equals boxes the floats and uses float.Equals, which counts NaN as equal to
			// NaN, unlike the == operator.
			if (!object.Equals(this.pingAverage, other.pingAverage))
			{
				return false;
			}
			if (!object.Equals(this.clientRegion, other.clientRegion))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// With hash h1 for the average and h2 for the region, the result is (391 + h1) * 23 +
			// h2.
			hash = hash * 23 + NullableGetHashCode(this.pingAverage);
			hash = hash * 23 + NullableGetHashCode(this.clientRegion);
			return hash;
		}
	}
}
