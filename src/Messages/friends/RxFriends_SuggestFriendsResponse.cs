/*
 * Returns the server's suggested friends as a list of RxFriends_FriendInfo objects placed after
 * the base response fields. Every operation handles the base part first and then the list, and
 * each passes the reference date to the elements. Equality and hashing combine the base result
 * with the list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	/// <summary>
	/// Response with list of suggested friends for a player.
	/// </summary>
	public class RxFriends_SuggestFriendsResponse : RxServerResponse, IEquatable<RxFriends_SuggestFriendsResponse> {
		public const UInt16 messageId = 18337;
		public const Boolean fixedSize = false;
		/// <summary>
		/// FromBinary replaces this list wholesale. The initializer keeps it from being null on a
		/// message that has not been read.
		/// </summary>
		public List<RxFriends_FriendInfo> accountInfos = new List<RxFriends_FriendInfo>();
	
		public RxFriends_SuggestFriendsResponse() {
		}
		
		
		public override Boolean IsFixedSize {
			get {
				return fixedSize;
			}
		}
		
		
		/// <summary>
		/// The size varies with the number and contents of the entries, which is why fixedSize is
		/// false.
		/// </summary>
		public override Int32 GetBinarySize(DateTime __referenceDate) {
			return base.GetBinarySize(__referenceDate)
				 + GetSize_object_array<RxFriends_FriendInfo>(accountInfos, __referenceDate);
		}
		
		
		public override UInt16 Id {
			get {
				return messageId;
			}
		}
	
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			Write_object_array<RxFriends_FriendInfo>(__data, accountInfos, __referenceDate);
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			// The list has to be read after the base fields because ToBinary writes it after them.
			accountInfos = Read_object_array<RxFriends_FriendInfo>(__data, __referenceDate);
		}
		
		
		public override String ToString() {
			return "{ " + base.ToString() 
				+ "accountInfos = " + NullableToString<RxFriends_FriendInfo>(accountInfos) + "; }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriends_SuggestFriendsResponse) {
				return Equals((RxFriends_SuggestFriendsResponse)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriends_SuggestFriendsResponse other) {
			if (!base.Equals(other)) {
				return false;
			}
			// List<T>.Equals would only compare references, so the list is compared through
			// RxNetMessageBase.Equals instead.
			if (!RxNetMessageBase.Equals(accountInfos, other.accountInfos)) {
				return false;
			}
			
			return true;
		}
		
		
		public override int GetHashCode() {
			// Combines the base hash with the list's hash as hash * 23 + listHash.
			int hashCode = base.GetHashCode();
			hashCode = hashCode * 23 + NullableGetHashCode(accountInfos);
			return hashCode;
		}
	}
}
