/*
 * Defines a message with no data of its own, layered over the RxServerResponse body, that reports
 * its own identifier through Id. Each member forwards to the base, so any change to the base
 * layout or comparison changes this message without an edit here.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.ignorelist
{
	/// <summary>
	/// Adds no fields: body, size, equality and hash all come from RxServerResponse, and only
	/// messageId tells it apart. fixedSize is false because the size is whatever base.GetBinarySize
	/// reports.
	/// </summary>
	public class RxIgnoreList_AddIgnoreResponse : Messages.message.RxServerResponse, System.IEquatable<RxIgnoreList_AddIgnoreResponse>
	{
		/// <summary>
		/// Id reads this value. Because it is a const, any code that names messageId directly keeps
		/// a copy of it and must be rebuilt if it changes.
		/// </summary>
		public const ushort messageId = 43257;
		
		public const bool fixedSize = false;
		public RxIgnoreList_AddIgnoreResponse()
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

		public override string ToString()
		{
			return "{ " + base.ToString() + "}";
		}

		/// <summary>
		/// A null or differently typed obj fails the is test and yields false.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Messages.ignorelist.RxIgnoreList_AddIgnoreResponse)
			{
				return this.Equals((Messages.ignorelist.RxIgnoreList_AddIgnoreResponse) obj);
			}
			return false;
		}

		public bool Equals(RxIgnoreList_AddIgnoreResponse other)
		{
			if (!base.Equals(other))
				return false;
			return true;
		}

		/// <summary>
		/// This is the base hash unchanged, which fits Equals checking only base state.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			return hash;
		}

	}
}
