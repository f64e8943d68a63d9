/*
 * Acknowledges an equipment request with a response that has no fields of its own. Each override
 * forwards to the base response, so its size, bytes, text and equality match the base. Only the
 * message id distinguishes it.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.debug
{
	/// <summary>
	/// Response...
	/// </summary>
	public class RxDebug_CheatEquipmentResponse : RxServerResponse, IEquatable<RxDebug_CheatEquipmentResponse>
	{
		
		/// <summary>
		/// The only thing separating this response from the base, since its body adds nothing.
		/// </summary>
		public const ushort messageId = 14608;
		
		public RxDebug_CheatEquipmentResponse()
		{
		}
		
		public override bool IsFixedSize
		{
			get { return fixedSize; }
		}
		
		/// <summary>
		/// Variable because the size comes from the base class rather than a constant.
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
			// No separator follows the base text because there are no fields of its own to append.
			return "{ " + base.ToString()
				+ "}";
		}
		
		public override bool Equals(object obj)
		{
			return obj is RxDebug_CheatEquipmentResponse
				&& Equals((RxDebug_CheatEquipmentResponse) obj);
		}
		
		public bool Equals(RxDebug_CheatEquipmentResponse other)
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
