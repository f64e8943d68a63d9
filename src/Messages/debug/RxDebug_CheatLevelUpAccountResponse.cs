/*
 * Acknowledges a level-up request with a response that adds no fields of its own. All overrides
 * forward to the base response, so size, bytes, text and equality equal the base's. The message id
 * alone tells it apart from the other empty responses.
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
	public class RxDebug_CheatLevelUpAccountResponse : RxServerResponse, IEquatable<RxDebug_CheatLevelUpAccountResponse>
	{
		
		/// <summary>
		/// The sole difference from the other empty responses, since the body is just the base.
		/// </summary>
		public const ushort messageId = 61183;
		
		public RxDebug_CheatLevelUpAccountResponse()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		/// <summary>
		/// Variable because the size comes from the base class instead of a constant.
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
			return "{ " + base.ToString()
				+ "}";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatLevelUpAccountResponse
				&& Equals((RxDebug_CheatLevelUpAccountResponse) obj);
		}
		
		public bool Equals(RxDebug_CheatLevelUpAccountResponse other)
		{
			// Equality rests entirely on the base comparison, since no fields are added.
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
