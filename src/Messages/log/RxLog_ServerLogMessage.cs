/*
 * Message with ID 14436 that carries a severity byte, a title string and a details string. It
 * serializes title, then details, then severity, which differs from both the declaration order and
 * the ToString order, and FromBinary follows the same sequence. The severity constants run from
 * TRACE at 0 to ERROR at 4, with NONE set apart at 255.
 */
namespace Messages.log
{
	using System;
	using System.IO;
	using Engine.Network;
	
	public class RxLog_ServerLogMessage :RxNetMessageBase , IEquatable<RxLog_ServerLogMessage>
	{
		public const ushort messageId = 14436;

		public const byte INFO = 2;
		public const byte NONE = 255;
		public const byte TRACE = 0;
		public const byte WARNING = 3;
		public const byte ERROR = 4;
		public const byte DEBUG = 1;
		
		/// <summary>
		/// This is a plain byte, not an enum. Nothing here limits it to the named constants, so any
		/// value from 0 to 255 is written and read back unchanged.
		/// </summary>
		public byte severity;
		public string title;
		public string details;






		public const bool fixedSize = false;

		public RxLog_ServerLogMessage()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			// The two strings' sizes plus 1 for severity. For example, string sizes of 7 and 20
			// give 28.
			return 
				RxLog_ServerLogMessage.GetSize_String( title ) + 
				RxLog_ServerLogMessage.GetSize_String( details ) +
				1
			;
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			// Severity goes last on the wire, so FromBinary must read title, details and severity
			// in exactly this order.
			Write_String( __data, title);
			Write_String( __data, details);
			Write_uint8( __data, severity);
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			title = Read_String( __data );
			details = Read_String( __data );
			severity = Read_uint8( __data );
		}
		
		public override String ToString()
		{
			return "{ " +
				"severity = " + RxNetMessageBase.NullableToString( severity ) + 
				"; title = " + RxNetMessageBase.NullableToString( title ) + 
				"; details = " + RxNetMessageBase.NullableToString( details ) + 
				"; }";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxLog_ServerLogMessage)
			{
				return Equals( (RxLog_ServerLogMessage) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxLog_ServerLogMessage other  )
		{
			if( false == Object.Equals( severity, other.severity ) ) { return false; }
			if( false == Object.Equals( title, other.title ) ) { return false; }
			if( false == Object.Equals( details, other.details ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( severity );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( title );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( details );
			return hash;
		}
	}
}
