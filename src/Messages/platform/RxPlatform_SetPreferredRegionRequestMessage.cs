/*
 * Defines a request message whose only payload is a region id string, written and read with the
 * base's string helpers, so its size varies with the string.
 */
using System;

namespace Messages.platform
{
	public class RxPlatform_SetPreferredRegionRequestMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxPlatform_SetPreferredRegionRequestMessage>
	{
		public string regionId;

		public const ushort messageId = 9859;

		public const bool fixedSize = false;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return (
			  GetSize_String(this.regionId)
			);
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			// The single string is the whole payload; GetBinarySize must match exactly what this
			// write produces, so both use the same string helper family.
			Write_String(__data, this.regionId);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			this.regionId = Read_String(__data);
		}

		public override string ToString()
		{
			return "{ " + "regionId = " + NullableToString(this.regionId) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPlatform_SetPreferredRegionRequestMessage)
			{
				return Equals((RxPlatform_SetPreferredRegionRequestMessage)obj);
			}
			return false;
		}

		public bool Equals(RxPlatform_SetPreferredRegionRequestMessage other)
		{
			// Two null region ids compare equal here.
			if (!object.Equals(this.regionId, other.regionId))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// The result is 391 plus the region id's hash from NullableGetHashCode.
			hash = hash * 23 + NullableGetHashCode(this.regionId);
			return hash;
		}
	}
}
