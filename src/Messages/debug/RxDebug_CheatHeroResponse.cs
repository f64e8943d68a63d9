/*
 * Answers a hero request with a response that has no fields of its own. Every override delegates
 * to the base response, so its size, wire layout, text form and equality are the base's. The
 * message id alone separates it from the other empty responses.
 */
using System;
using System.IO;
using System.Linq;
using Engine.Network;
using Messages.message;

namespace Messages.debug
{
	/// <summary>
	/// Response from cheat request to give hero stuff and such, no message
	/// </summary>
	public class RxDebug_CheatHeroResponse : RxServerResponse, IEquatable<RxDebug_CheatHeroResponse>
	{
		
		/// <summary>
		/// The only value distinguishing this response, since its body is the base alone.
		/// </summary>
		public const ushort messageId = 19444;
		
		public RxDebug_CheatHeroResponse()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		/// <summary>
		/// Variable because the size is taken from base.GetBinarySize rather than a constant.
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
			// Closes with "}" directly after the base text, since there are no fields to append.
			return "{ " + base.ToString()
				+ "}";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatHeroResponse
				&& Equals((RxDebug_CheatHeroResponse) obj);
		}
		
		public bool Equals(RxDebug_CheatHeroResponse other)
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
