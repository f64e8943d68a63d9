/*
 * Answers a double-XP request with a response that carries no fields of its own. Each override
 * delegates to the base response, so its size, bytes, text form and equality are the base's. The
 * class differs from the other empty responses only by its message id.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.debug
{
	/// <summary>
	/// Activates double XP for the amound of time in the request. Essentially invokes SetTimeLockUseTitanHotItemHappy.  Has the same cooldown restrictions on it that the TitanHotItemHappy has.
	/// </summary>
	public class RxDebug_CheatDoubleXPResponse : RxServerResponse, IEquatable<RxDebug_CheatDoubleXPResponse>
	{
		
		/// <summary>
		/// The only value that sets this response apart from the other empty responses.
		/// </summary>
		public const ushort messageId = 14535;
		
		public RxDebug_CheatDoubleXPResponse()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		/// <summary>
		/// Variable because the base part's size comes from the base class rather than a constant.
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
			// Ends with "}" directly after the base text, since no fields of its own are appended.
			return "{ " + base.ToString()
				+ "}";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatDoubleXPResponse
				&& Equals((RxDebug_CheatDoubleXPResponse) obj);
		}
		
		public bool Equals(RxDebug_CheatDoubleXPResponse other)
		{
			if(!base.Equals(other)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			// Uses the base hash unchanged, consistent with Equals checking only the base part.
			int result = base.GetHashCode();
			return result;
		}
	}
}
