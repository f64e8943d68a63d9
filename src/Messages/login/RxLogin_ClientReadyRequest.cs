/*
 * Empty request with message ID 7. It has a fixed size of zero bytes, serialization that does
 * nothing, equality that is always true and a constant hash of 17, so only its ID sets it apart
 * from other messages.
 */
namespace Messages.login
{
	using System;
	using System.IO;
	using Engine.Network;
	
	public class RxLogin_ClientReadyRequest :RxNetMessageBase , IEquatable<RxLogin_ClientReadyRequest>
	{
		/// <summary>
		/// This is the value that Id returns. No body bytes carry any other information, so
		/// changing it changes how this empty message is recognized.
		/// </summary>
		public const ushort messageId = 7;




		public const int binarySize = 0;
		public const bool fixedSize = true;

		public RxLogin_ClientReadyRequest()
		{
		}
		
		public override bool IsFixedSize { get { return fixedSize; } }

		public override int GetBinarySize( DateTime __referenceDate )
		{
			return binarySize;
		}

		public override UInt16 Id { get { return messageId; } }

		public override void ToBinary( BinaryWriter __data, DateTime __referenceDate )
		{
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
		}
		
		public override String ToString()
		{
			return "{ " + 
				"}";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxLogin_ClientReadyRequest)
			{
				return Equals( (RxLogin_ClientReadyRequest) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxLogin_ClientReadyRequest other  )
		{
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}
}
