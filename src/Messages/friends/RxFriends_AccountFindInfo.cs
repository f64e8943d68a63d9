/*
 * Network message carrying an account's gukey and screen name, with binary serialization, size
 * calculation, equality and hashing over both fields. FromBinary and ToBinary both handle the
 * screen name first and the gukey second. That order is the wire format, so it must match on both
 * sides, and it differs from the order the fields are declared in.
 */
using System;
using System.IO;
using Engine.Network;



namespace Messages.friends
{


	/// <summary>
	/// Provides basic account info when account information is requested.
	/// </summary>
	public class RxFriends_AccountFindInfo : RxNetMessageBase, System.IEquatable<RxFriends_AccountFindInfo>
	{
		/// <summary>
		/// Account Guid.
		/// </summary>
		public RxGukey gukey;
		/// <summary>
		/// The name of the account, often a player-selected pretty name.
		/// </summary>
		public string screenName;
	
	#region Basic
	#region Fields and Properties
		/// <summary>
		/// Not fixed size because the screen name has a variable length.
		/// </summary>
		public const bool fixedSize = false;
	
		public override bool IsFixedSize { get { return fixedSize; } }
	#endregion
	#region Generic BinarySerializable Implementation
	#region Reading
		public override void FromBinary (BinaryReader __data, DateTime __referenceDate)
		{
			screenName = Read_String(__data);
			gukey = Read_RxGukey(__data);
		}
	#endregion	
	#region Writing
		public override void ToBinary (BinaryWriter __data, DateTime __referenceDate)
		{
			Write_String(__data, screenName);
			Write_RxGukey(__data, gukey);
		}
	#endregion
	#endregion
	#endregion


	#region Size
		public override int GetBinarySize (DateTime __referenceDate)
		{
			int size = 0;
			size += GetSize_String(screenName);
			// The gukey is counted as a constant 16 bytes, the size of a Guid.
			size += 16; //gukey
		
			return size;
		}
	#endregion		
	#region String Representation
		public override string ToString () {
			return "{ gukey = " + NullableToString(gukey) + "; " + "screenName = " + NullableToString(screenName) + "; }";
		}	
	#endregion	
	#region Equality
		public override bool Equals (object obj)
		{
			if (obj is global::Messages.friends.RxFriends_AccountFindInfo)
			    return Equals ((global::Messages.friends.RxFriends_AccountFindInfo)obj);
			return false;
		}
		
		/// <summary>
		/// Returns true if all fields equal those for another instance.
		/// </summary>
		public bool Equals(RxFriends_AccountFindInfo other)
		{
			// Fields are compared with object.Equals, so two null values count as equal.
			if (!object.Equals(this.gukey, other.gukey)){ return false; }
			if (!object.Equals(this.screenName, other.screenName)){ return false; }
			return true;
		}
	#endregion	
	#region Hash Code
		public override int GetHashCode ()
		{
			// The usual 17/23 multiply-and-add mix over the same fields Equals compares, so equal
			// instances hash alike.
			int hash = 17;
			hash = hash * 23 + NullableGetHashCode(gukey);
			hash = hash * 23 + NullableGetHashCode(screenName);
		
			return hash;
		}
	#endregion	
	}
}
