/*
 * Message with ID 3 that carries one connectData string, whose size and serialization come
 * entirely from the string helpers. Equality, hashing and ToString cover that single field.
 */
namespace Messages.login
{
	using System;
	using System.IO;
	using Engine.Network;
	
	public class RxLogin_ConnectMessage :RxNetMessageBase , IEquatable<RxLogin_ConnectMessage>
	{
		public const ushort messageId = 3;

		public string connectData;


		public const bool fixedSize = false;

		public RxLogin_ConnectMessage()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			// The size varies with whatever GetSize_String reports for connectData, and the
			// trailing 0 adds nothing. For example, 15 bytes from the helper means a 15-byte body.
			return 
				RxLogin_ConnectMessage.GetSize_String( connectData ) + 
				0;
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
			Write_String( __data, connectData);
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			connectData = Read_String( __data );
		}
		
		public override String ToString()
		{
			return "{ " + 
				"connectData = " + RxNetMessageBase.NullableToString( connectData ) +
				"; }";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxLogin_ConnectMessage)
			{
				return Equals( (RxLogin_ConnectMessage) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxLogin_ConnectMessage other  )
		{
			// Object.Equals on strings compares their contents, and two null strings count as
			// equal.
			if( false == Object.Equals( connectData, other.connectData ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( connectData );
			return hash;
		}
	}
}
