using System;
using System.IO;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	/// <summary>
	/// Server will try to build a list of suggested friends list for a player.
	/// </summary>
	public class RxFriends_SuggestFriendsRequest : RxNetMessageBase, IEquatable<RxFriends_SuggestFriendsRequest> {
		public const UInt16 messageId = 36664;
		/// <summary>
		/// Not fixed size, because locale is a string of varying length.
		/// </summary>
		public const Boolean fixedSize = false;
	
		public RxFriends_SuggestFriendsRequest() {
		}
		
		
		public override Boolean IsFixedSize {
			get {
				return fixedSize;
			}
		}
		
		
		public override Int32 GetBinarySize(DateTime __referenceDate) {
			// The size is the locale string alone, since requests carry no base response part.
			return GetSize_String(locale);
		}
		
		
		public override UInt16 Id {
			get {
				return messageId;
			}
		}
	
		/// <summary>
		/// Locale to use for suggested users.
		/// </summary>
		public String locale;
		
		/// <summary>
		/// The locale is the whole body, and FromBinary reads back exactly this one string.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			Write_String(__data, locale);
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			locale = Read_String(__data);
		}
		
		
		public override String ToString() {
			return "{ locale = " + NullableToString(locale) 
				 + "; }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriends_SuggestFriendsRequest) {
				return Equals((RxFriends_SuggestFriendsRequest)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriends_SuggestFriendsRequest other) {
			// Uses string value equality, so requests with the same locale text are equal, and two
			// null locales are equal too.
			if (!Object.Equals(locale, other.locale)) {
				return false;
			}
			
			return true;
		}
		
		
		public override int GetHashCode() {
			int hashCode = 17;
			hashCode = hashCode * 23 + NullableGetHashCode(locale);
			return hashCode;
		}
	}
}
