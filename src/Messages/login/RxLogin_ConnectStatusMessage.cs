/*
 * Message with ID 4 that reports a connection status as an RxLogin_LoginStatus code plus a status
 * string. The code is written first as a single byte, the string follows, and FromBinary reads
 * them back in that order. The size varies with the string, with one extra byte for the code.
 */
namespace Messages.login
{
	using System;
	using System.IO;
	using Engine.Network;
	
	public class RxLogin_ConnectStatusMessage :RxNetMessageBase , IEquatable<RxLogin_ConnectStatusMessage>
	{
		public const ushort messageId = 4;

		public RxLogin_LoginStatus statusCode;
		public string statusString;


		public const bool fixedSize = false;

		public RxLogin_ConnectStatusMessage()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			return 
				RxLogin_ConnectStatusMessage.GetSize_String( statusString ) + 
				1 + 
				0;
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			// The status enum is narrowed to one byte here and cast back in FromBinary. A code
			// that needs more than 8 bits would not survive the round trip.
			Write_uint8( __data, (byte)statusCode);
			Write_String( __data, statusString);
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			statusCode = (RxLogin_LoginStatus)( Read_uint8( __data ) );
			statusString = Read_String( __data );
		}
		
		public override String ToString()
		{
			return "{ " + 
				"statusCode = " + RxNetMessageBase.NullableToString( statusCode ) +
				"; statusString = " + RxNetMessageBase.NullableToString( statusString ) +
				"; }";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxLogin_ConnectStatusMessage)
			{
				return Equals( (RxLogin_ConnectStatusMessage) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxLogin_ConnectStatusMessage other  )
		{
			if( false == Object.Equals( statusCode, other.statusCode ) ) { return false; }
			if( false == Object.Equals( statusString, other.statusString ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( statusCode );
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( statusString );
			return hash;
		}
	}
}
