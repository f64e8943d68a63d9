/*
 * Request carrying one RxGukey, targetGukey, under its own message Id, and laid out the same way
 * as the add request. It is fixed-size, so GetBinarySize returns a constant without measuring.
 * Equality and hashing use only targetGukey.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.ignorelist
{
	public class RxIgnoreList_RemoveIgnoreRequest : RxNetMessageBase, System.IEquatable<RxIgnoreList_RemoveIgnoreRequest>
	{
		public const ushort messageId = 4097;

		public RxGukey targetGukey;

		/// <summary>
		/// Must match what ToBinary writes, the single RxGukey, because GetBinarySize returns it
		/// directly.
		/// </summary>
		public const int binarySize = 16;
		
		public const bool fixedSize = true;
		public RxIgnoreList_RemoveIgnoreRequest()
		{
		}

		public override bool IsFixedSize
		{
			get
			{
				return fixedSize;
			}
		}
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return binarySize;
		}
		

		public override ushort Id
		{
			get
			{
				return messageId;
			}
		}

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate)
		{
			RxNetMessageBase.Write_RxGukey(__data, this.targetGukey);
		}

		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
			this.targetGukey = RxNetMessageBase.Read_RxGukey(__data);
		}

		public override string ToString()
		{
			return "{ targetGukey = " + RxNetMessageBase.NullableToString(this.targetGukey) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is Messages.ignorelist.RxIgnoreList_RemoveIgnoreRequest)
			{
				return this.Equals((Messages.ignorelist.RxIgnoreList_RemoveIgnoreRequest) obj);
			}
			return false;
		}

		public bool Equals(RxIgnoreList_RemoveIgnoreRequest other)
		{
			// other has no null check, so a null argument throws when other.targetGukey is read;
			// Equals(object) avoids this by returning false for null.
			if (!object.Equals(this.targetGukey, other.targetGukey))
				return false;
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			// With one field the hash is 17 times 23 plus the key's hash.
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.targetGukey);
			return hash;
		}

	}
}
