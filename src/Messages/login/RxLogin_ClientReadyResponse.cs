/*
 * Empty reply with message ID 54497 that has the same shape as RxLogin_ClientReadyRequest. It has
 * no payload, a binary size of zero, and ToBinary and FromBinary that do nothing. All instances
 * compare equal and hash to 17.
 */
namespace Messages.login
{
	using System;
	using System.IO;
	using Engine.Network;
	
	public class RxLogin_ClientReadyResponse :RxNetMessageBase , IEquatable<RxLogin_ClientReadyResponse>
	{
		public const ushort messageId = 54497;




		public const int binarySize = 0;
		public const bool fixedSize = true;

		public RxLogin_ClientReadyResponse()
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
			if(obj is RxLogin_ClientReadyResponse)
			{
				return Equals( (RxLogin_ClientReadyResponse) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxLogin_ClientReadyResponse other  )
		{
			// There are no fields to compare, so any two instances are equal, which matches the
			// constant hash below.
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			return hash;
		}
	}
}
