/*
 * Request with message ID 39260 that carries a single log-level byte and is serialized as exactly
 * one byte, a fixed size of 1. Equality and hashing depend only on that byte.
 */
namespace Messages.log
{
	using System;
	using System.IO;
	using Engine.Network;
	
	public class RxLog_RequestLogLevel :RxNetMessageBase , IEquatable<RxLog_RequestLogLevel>
	{
		public const ushort messageId = 39260;

		/// <summary>
		/// Write_uint8 writes this byte as it is, so any value from 0 to 255 goes through without a
		/// range check.
		/// </summary>
		public byte level;


		/// <summary>
		/// One byte for level. If a field is added to ToBinary, this constant must change with it.
		/// </summary>
		public const int binarySize = 1;
		public const bool fixedSize = true;

		public RxLog_RequestLogLevel()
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
			Write_uint8( __data, level);
		}

		public override void FromBinary( BinaryReader __data, DateTime __referenceDate )
		{
			level = Read_uint8( __data );
		}
		
		public override String ToString()
		{
			return "{ " + 
				"level = " + RxNetMessageBase.NullableToString( level ) +
				"; }";
		}
		
		public override bool Equals( System.Object obj )
		{
			if(obj is RxLog_RequestLogLevel)
			{
				return Equals( (RxLog_RequestLogLevel) obj );
			}
			
			return false;
		}
		
		public bool Equals( RxLog_RequestLogLevel other  )
		{
			if( false == Object.Equals( level, other.level ) ) { return false; }
			return true;
		}

		public override int GetHashCode()
		{
			int hash = 17;
			hash = hash * 23 + RxNetMessageBase.NullableGetHashCode( level );
			return hash;
		}
	}
}
