/*
 * Declares a field-free message over RxServerResponse that exposes its own identifier through Id.
 * Writing, reading, sizing, printing and comparison all hand off to the base, so both ends need
 * the same base layout for the body to parse.
 */
using System;
using System.IO;
using Engine.Network;
namespace Messages.ignorelist
{
	/// <summary>
	/// Everything is inherited from RxServerResponse except messageId. The size is not fixed here
	/// because it comes from base.GetBinarySize, not a constant.
	/// </summary>
	public class RxIgnoreList_ClearIgnoreListResponse : Messages.message.RxServerResponse, System.IEquatable<RxIgnoreList_ClearIgnoreListResponse>
	{
		/// <summary>
		/// The Id override returns this value. As a const, it is copied into any caller that names
		/// messageId, and that caller needs rebuilding if it changes.
		/// </summary>
		public const ushort messageId = 64910;

		public const bool fixedSize = false;
		public RxIgnoreList_ClearIgnoreListResponse()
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

		/// <summary>
		/// This reads exactly what ToBinary wrote through the base, so no extra bytes follow.
		/// </summary>
		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}

		public override string ToString()
		{
			return "{ " + base.ToString() + "}";
		}

		public override bool Equals(object obj)
		{
			if (obj is Messages.ignorelist.RxIgnoreList_ClearIgnoreListResponse)
			{
				return this.Equals((Messages.ignorelist.RxIgnoreList_ClearIgnoreListResponse) obj);
			}
			return false;
		}

		public bool Equals(RxIgnoreList_ClearIgnoreListResponse other)
		{
			if (!base.Equals(other))
				return false;
			return true;
		}

		/// <summary>
		/// This matches base.GetHashCode because no field of its own enters Equals.
		/// </summary>
		public override int GetHashCode()
		{
			int hash = base.GetHashCode();
			return hash;
		}

	}
}
