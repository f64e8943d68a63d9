/*
 * Extends the common server response with a list of RxGukey keys. The base response's fields are
 * written and read first, and the list follows. Size, equality, hashing and text all call the base
 * implementation before adding the list.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.ignorelist
{
	public class RxIgnoreList_GetIgnoreListResponse : Messages.message.RxServerResponse, System.IEquatable<RxIgnoreList_GetIgnoreListResponse>
	{
		public const ushort messageId = 28814;

		/// <summary>
		/// Starts empty, so serializing a fresh response writes an empty list. FromBinary replaces
		/// it with the decoded list.
		/// </summary>
		public System.Collections.Generic.List<RxGukey> ignoreList = new System.Collections.Generic.List<RxGukey>();

		public const bool fixedSize = false;
		public RxIgnoreList_GetIgnoreListResponse()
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
			// Unlike the fixed-size requests, the size here is the base response's size plus the
			// encoded list, so it grows with the number of keys.
			return base.GetBinarySize(__referenceDate) + RxNetMessageBase.GetSize_RxGukey_array(this.ignoreList);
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
			// Base first, so the byte layout matches FromBinary, which reads the base fields
			// before the list.
			base.ToBinary(__data, __referenceDate);
			RxNetMessageBase.Write_RxGukey_array(__data, this.ignoreList);
		}

		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			// The list is taken from the stream after the base fields, so a base layout change
			// moves where it starts.
			this.ignoreList = RxNetMessageBase.Read_RxGukey_array(__data);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "ignoreList = " + RxNetMessageBase.NullableToString<RxGukey>(this.ignoreList) + "; }";
		}

		public override bool Equals(object obj)
		{
			if (obj is Messages.ignorelist.RxIgnoreList_GetIgnoreListResponse)
			{
				return this.Equals((Messages.ignorelist.RxIgnoreList_GetIgnoreListResponse) obj);
			}
			return false;
		}

		public bool Equals(RxIgnoreList_GetIgnoreListResponse other)
		{
			if (!base.Equals(other))
				return false;
			if (!RxNetMessageBase.Equals(this.ignoreList, other.ignoreList))
				return false;
			return true;
		}

		public override int GetHashCode()
		{
			// Seeds from the base hash instead of 17 so that the response fields count too.
			int hash = base.GetHashCode();
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode(this.ignoreList);
			return hash;
		}

	}
}
