/*
 * Defines a payload-free message on top of RxServerResponse whose identifier comes from the Id
 * override. Serialization and comparison pass straight to the base, so its bytes and equality
 * follow any change made there.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.ignorelist
{
	/// <summary>
	/// Adds no fields to RxServerResponse; size, body, equality and hash are all inherited. Only
	/// messageId differs. fixedSize is false because the base decides the size.
	/// </summary>
	public class RxIgnoreList_RemoveIgnoreResponse : Messages.message.RxServerResponse, System.IEquatable<RxIgnoreList_RemoveIgnoreResponse>
	{
		/// <summary>
		/// Id returns this value. Being a const, it is copied into any code that references
		/// messageId directly, and that code must be recompiled after a change.
		/// </summary>
		public const ushort messageId = 64183;
		
		public const bool fixedSize = false;
		public RxIgnoreList_RemoveIgnoreResponse()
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
			return base.GetBinarySize(__referenceDate);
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
			base.ToBinary(__data, __referenceDate);
		}

		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		/// <summary>
		/// This wraps the base text in braces and appends nothing of its own.
		/// </summary>
		public override string ToString()
		{
			return "{ " + base.ToString() + "}";
		}

		/// <summary>
		/// Null or a non-matching type returns false before the typed Equals runs.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Messages.ignorelist.RxIgnoreList_RemoveIgnoreResponse)
			{
				return this.Equals((Messages.ignorelist.RxIgnoreList_RemoveIgnoreResponse) obj);
			}
			return false;
		}

		public bool Equals(RxIgnoreList_RemoveIgnoreResponse other)
		{
			if (!base.Equals(other))
				return false;
			return true;
		}

		/// <summary>
		/// The hash equals the base hash, consistent with Equals comparing only base state.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			return hash;
		}

	}
}
