/*
 * Defines a two-flag permissions record and an update message that embeds it. The record writes
 * each flag as one byte, qa first then developer, giving a constant size of 2. The update message
 * writes nothing but the record, so its own constant size of 2 must track the record's.
 */
using System;

namespace Messages.permissions
{
	/// <summary>
	/// Has no Id of its own and is embedded in RxPermissions_PermissionsUpdateMessage.
	/// </summary>
	public class RxPermissions_PermissionsData : Engine.Network.RxNetMessageBase, System.IEquatable<RxPermissions_PermissionsData>
	{
		public bool qaPermissions;

		public bool developerPermissions;

		public const int binarySize = 2;

		public const bool fixedSize = true;

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			// qaPermissions is byte 0 and developerPermissions is byte 1; FromBinary reads them
			// back in this order.
			Write_boolean(__data, this.qaPermissions);
			Write_boolean(__data, this.developerPermissions);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			this.qaPermissions = Read_boolean(__data);
			this.developerPermissions = Read_boolean(__data);
		}

		public override string ToString()
		{
			return "{ " + "qaPermissions = " + NullableToString(this.qaPermissions) + "; " + "developerPermissions = " + NullableToString(this.developerPermissions) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPermissions_PermissionsData)
			{
				return Equals((RxPermissions_PermissionsData)obj);
			}
			return false;
		}

		public bool Equals(RxPermissions_PermissionsData other)
		{
			// Both flags must match; object.Equals on two booleans compares their values.
			if (!object.Equals(this.qaPermissions, other.qaPermissions))
			{
				return false;
			}
			if (!object.Equals(this.developerPermissions, other.developerPermissions))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(this.qaPermissions);
			hash = hash * 23 + NullableGetHashCode(this.developerPermissions);
			return hash;
		}
	}

	public class RxPermissions_PermissionsUpdateMessage : Engine.Network.RxNetMessageBase, System.IEquatable<RxPermissions_PermissionsUpdateMessage>
	{
		public const ushort messageId = 65484;

		/// <summary>
		/// Hard-coded to the embedded record's 2 bytes instead of asking the record. If the record
		/// gains fields, this constant and fixedSize must change with it.
		/// </summary>
		public const int binarySize = 2;

		public const bool fixedSize = true;

		public RxPermissions_PermissionsData permissions = new RxPermissions_PermissionsData();

		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}

		public override ushort Id { get { return messageId; } }

		public override void ToBinary(System.IO.BinaryWriter __data, DateTime __referenceDate)
		{
			this.permissions.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary(System.IO.BinaryReader __data, DateTime __referenceDate)
		{
			// Reads into the existing permissions instance, which the field initializer creates,
			// rather than allocating a new one.
			this.permissions.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + "permissions = " + NullableToString(this.permissions) + "; " + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is RxPermissions_PermissionsUpdateMessage)
			{
				return Equals((RxPermissions_PermissionsUpdateMessage)obj);
			}
			return false;
		}

		public bool Equals(RxPermissions_PermissionsUpdateMessage other)
		{
			if (!object.Equals(this.permissions, other.permissions))
			{
				return false;
			}
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// The hash is 391 plus the record's hash, and the record's hash is itself built from
			// 17 and both flags.
			hash = hash * 23 + NullableGetHashCode(this.permissions);
			return hash;
		}
	}
}
