/*
 * Acknowledges an item-award request with a response that adds no fields of its own. Every
 * override forwards to the base response. Its bytes, size, text and equality are therefore exactly
 * those of the base, and only the message id tells it apart from its sibling responses.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.debug
{
	/// <summary>
	/// Response
	/// </summary>
	public class RxDebug_CheatAwardItemsResponse : RxServerResponse, IEquatable<RxDebug_CheatAwardItemsResponse>
	{
		
		/// <summary>
		/// This id is the only thing that distinguishes the response, since its body is identical
		/// to the base.
		/// </summary>
		public const ushort messageId = 10716;
		
		public RxDebug_CheatAwardItemsResponse()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		/// <summary>
		/// Reported as variable size because the size comes from base.GetBinarySize rather than
		/// from a constant here.
		/// </summary>
		public const bool fixedSize = false;
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate)
			;
		}
		
		public override ushort Id
		{
			get { return messageId; }
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			base.ToBinary(__data, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString()
		{
			// Closes with "}" straight after the base text, without the "; " separator used by
			// classes that add fields.
			return "{ " + base.ToString()
				+ "}";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatAwardItemsResponse
				&& Equals((RxDebug_CheatAwardItemsResponse) obj);
		}
		
		public bool Equals(RxDebug_CheatAwardItemsResponse other)
		{
			if(!base.Equals(other)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int result = base.GetHashCode();
			return result;
		}
	}
}
