/*
 * Request with an empty body, identified only by its Id. ToBinary and FromBinary neither write nor
 * read any bytes. Because there are no fields, every instance equals every other and all share one
 * hash.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.ignorelist
{
	public class RxIgnoreList_ClearIgnoreListRequest : RxNetMessageBase, System.IEquatable<RxIgnoreList_ClearIgnoreListRequest>
	{
		public const ushort messageId = 27986;

		/// <summary>
		/// Zero, matching the empty ToBinary and FromBinary, so the encoded message is just
		/// whatever framing carries the Id.
		/// </summary>
		public const int binarySize = 0;
		
		public const bool fixedSize = true;
		public RxIgnoreList_ClearIgnoreListRequest()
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
			if (obj is Messages.ignorelist.RxIgnoreList_ClearIgnoreListRequest)
			{
				return this.Equals((Messages.ignorelist.RxIgnoreList_ClearIgnoreListRequest) obj);
			}
			return false;
		}

		public bool Equals(RxIgnoreList_ClearIgnoreListRequest other)
		{
			// Returns true without looking at other, so even a null argument counts as equal.
			// Equals(object) still rejects null and other types.
			return true;
		}

		public override int GetHashCode()
		{
			// A constant hash is consistent with Equals, which treats all instances as equal.
			int hash = 17;
			return hash;
		}

	}
}
