/*
 * Empty message with ID 5. Nothing is written or read, its fixed size is 0, every instance equals
 * every other and the hash is always 17, so receivers can recognize it only by its ID.
 */
namespace Messages.login
{
	using System;
	using System.IO;
	using Engine.Network;
	
	public class RxLogin_HangUpMessage :RxNetMessageBase , IEquatable<RxLogin_HangUpMessage>
	{
		public const ushort messageId = 5;




		/// <summary>
		/// Zero because ToBinary writes nothing, and IsFixedSize reports the size as fixed.
		/// </summary>
		public const int binarySize = 0;
		public const bool fixedSize = true;

		public RxLogin_HangUpMessage()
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
			if(obj is RxLogin_HangUpMessage)
			{
				return Equals( (RxLogin_HangUpMessage) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxLogin_HangUpMessage other  )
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
