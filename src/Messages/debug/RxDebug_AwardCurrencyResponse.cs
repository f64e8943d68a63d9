/*
 * Carries a server response that adds one nested currency-update message to the base response
 * fields. Sizing, writing and reading each handle the base part first and then hand off to the
 * nested message. The bytes are therefore the base fields followed by the nested message's own
 * layout, and sender and receiver must keep that order. Text, equality and hashing follow the same
 * two-part pattern.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.debug
{
	/// <summary>
	/// This is a general response to let a debugger know a cheat was accepted and processed.  Returns the new currency total
    /// that the account has now.
	/// </summary>
	public class RxDebug_AwardCurrencyResponse : RxServerResponse, IEquatable<RxDebug_AwardCurrencyResponse>
	{
		/// <summary>
		/// Created when the response is built, so GetBinarySize, ToBinary and FromBinary can call
		/// into it directly; if it is later set to null, those three calls would fail on it.
		/// </summary>
		public Messages.account.RxAccount_CurrencyUpdateMessage currencyUpdateMessage = new Messages.account.RxAccount_CurrencyUpdateMessage();
		
		public const ushort messageId = 5158;
		
		public RxDebug_AwardCurrencyResponse()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		/// <summary>
		/// Marked variable-size because the total depends on the nested message's size as well as
		/// the base part.
		/// </summary>
		public const bool fixedSize = false;
		
		public override int GetBinarySize(DateTime __referenceDate)
		{
			return base.GetBinarySize(__referenceDate)
				+ currencyUpdateMessage.GetBinarySize(__referenceDate)
			;
		}
		
		public override ushort Id
		{
			get { return messageId; }
		}
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
		{
			// Base part goes first; FromBinary reads in the same order, so reordering either
			// method alone would misread the stream.
			base.ToBinary(__data, __referenceDate);
			currencyUpdateMessage.ToBinary(__data, __referenceDate);
		}
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
		{
			base.FromBinary(__data, __referenceDate);
			currencyUpdateMessage.FromBinary(__data, __referenceDate);
		}
		
		public override string ToString()
		{
			return "{ " + base.ToString()
				+ "currencyUpdateMessage = " + RxNetMessageBase.NullableToString(currencyUpdateMessage)
				+ "; }";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_AwardCurrencyResponse
				&& Equals((RxDebug_AwardCurrencyResponse) obj);
		}
		
		public bool Equals(RxDebug_AwardCurrencyResponse other)
		{
			if(!base.Equals(other)) { return false; }
			// object.Equals accepts null on either side and otherwise defers to the nested
			// message's own Equals.
			if(!object.Equals(currencyUpdateMessage, other.currencyUpdateMessage)) { return false; }
			
			return true;
		}
		
		public override int GetHashCode()
		{
			int result = base.GetHashCode();
			// Folds the nested message's hash onto the base hash with the multiplier 23, matching
			// the two parts compared in Equals.
			result = result*23 + RxNetMessageBase.NullableGetHashCode(currencyUpdateMessage);
			return result;
		}
	}
}
