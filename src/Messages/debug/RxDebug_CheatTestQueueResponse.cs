/*
 * Answers a queue test request with a response that has no fields of its own. Each override
 * forwards to the base response, so its size, bytes, text form and equality are all the base's.
 * The message id is the only thing that distinguishes it from the other empty responses.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.debug
{
	/// <summary>
	/// Response type for queue test, no message members
	/// </summary>
	public class RxDebug_CheatTestQueueResponse : RxServerResponse, IEquatable<RxDebug_CheatTestQueueResponse>
	{
		
		/// <summary>
		/// The only value distinguishing this response, since the body is the base alone.
		/// </summary>
		public const ushort messageId = 13348;
		
		public RxDebug_CheatTestQueueResponse()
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
			return "{ " + base.ToString()
				+ "}";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatTestQueueResponse
				&& Equals((RxDebug_CheatTestQueueResponse) obj);
		}
		
		public bool Equals(RxDebug_CheatTestQueueResponse other)
		{
			if(!base.Equals(other)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			// The base hash is used unchanged, matching Equals, which checks only the base part.
			int result = base.GetHashCode();
			return result;
		}
	}
}
