/*
 * Answers a guild-war placement reward request with a response that adds no fields of its own.
 * Every override forwards to the base response, so this type's size, bytes, text form and equality
 * are those of the base. The message id is the only thing that distinguishes it from the other
 * empty responses.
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
	public class RxDebug_CheatGuildWarPlacementRewardsResponse : RxServerResponse, IEquatable<RxDebug_CheatGuildWarPlacementRewardsResponse>
	{
		
		/// <summary>
		/// The only difference from the other empty responses, since the body is the base alone.
		/// </summary>
		public const ushort messageId = 10637;
		
		public RxDebug_CheatGuildWarPlacementRewardsResponse()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		/// <summary>
		/// Variable because the base part's size is taken from the base class, not a constant.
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
			return obj is RxDebug_CheatGuildWarPlacementRewardsResponse
				&& Equals((RxDebug_CheatGuildWarPlacementRewardsResponse) obj);
		}
		
		public bool Equals(RxDebug_CheatGuildWarPlacementRewardsResponse other)
		{
			// Equality is decided entirely by the base comparison, since there are no fields here.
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
