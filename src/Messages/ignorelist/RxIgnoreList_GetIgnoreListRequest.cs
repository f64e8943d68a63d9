/*
 * Request with no payload, distinguished from other messages only by its Id. Nothing is written or
 * read, the size is zero, and any two instances compare equal with the same hash.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.ignorelist
{
	public class RxIgnoreList_GetIgnoreListRequest : RxNetMessageBase, System.IEquatable<RxIgnoreList_GetIgnoreListRequest>
	{
		public const ushort messageId = 60104;

		/// <summary>
		/// Zero bytes, so GetBinarySize stays at zero whatever the instance; adding a field would
		/// require changing this, ToBinary and FromBinary together.
		/// </summary>
		public const int binarySize = 0;
		
		public const bool fixedSize = true;
		public RxIgnoreList_GetIgnoreListRequest()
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
		}

		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
		}

		public override string ToString()
		{
			return "{ }";
		}

		public override bool Equals(object obj)
		{
			if (obj is Messages.ignorelist.RxIgnoreList_GetIgnoreListRequest)
			{
				return this.Equals((Messages.ignorelist.RxIgnoreList_GetIgnoreListRequest) obj);
			}
			return false;
		}

		/// <summary>
		/// other is never read, so this returns true even for null.
		/// </summary>
		public bool Equals(RxIgnoreList_GetIgnoreListRequest other)
		{
			return true;
		}

		public override int GetHashCode()
		{
			// Every instance hashes to 17, in step with Equals treating all instances alike.
			int hash = 17;
			return hash;
		}

	}
}
