/*
 * Reports the result of sending a gift. After the base response fields it carries a list of
 * recipient strings and a DateTime. The date is encoded relative to the __referenceDate argument,
 * so sizing, writing and reading it all depend on that argument. ToBinary and FromBinary both use
 * the order base, then list, then date.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Engine.Network;
using Messages.message;

namespace Messages.friends {
	public class RxFriends_SendGiftResponse : RxServerResponse, IEquatable<RxFriends_SendGiftResponse> {
		public const UInt16 messageId = 58224;
		public const Boolean fixedSize = false;
		/// <summary>
		/// Written with Write_RxDate and read with Read_RxDate relative to __referenceDate, so the
		/// decoded value depends on the reference date given to FromBinary.
		/// </summary>
		public DateTime lastGiftRollover;
		public List<String> giftsRecipientsForDay = new List<String>();
	
		public RxFriends_SendGiftResponse() {
		}
		
		
		public override Boolean IsFixedSize {
			get {
				return fixedSize;
			}
		}
		
		
		/// <summary>
		/// GetSize_RxDate also receives the reference date, so the size is computed for the same
		/// date that ToBinary will use.
		/// </summary>
		public override Int32 GetBinarySize(DateTime __referenceDate) {
			return base.GetBinarySize(__referenceDate)
				 + GetSize_RxDate(lastGiftRollover, __referenceDate)
				 + GetSize_String_array(giftsRecipientsForDay);
		}
		
		
		public override UInt16 Id {
			get {
				return messageId;
			}
		}
	
		
		public override void ToBinary(BinaryWriter __data, DateTime __referenceDate) {
			base.ToBinary(__data, __referenceDate);
			Write_String_array(__data, giftsRecipientsForDay);
			Write_RxDate(__data, lastGiftRollover, __referenceDate);
		}
		
		
		public override void FromBinary(BinaryReader __data, DateTime __referenceDate) {
			base.FromBinary(__data, __referenceDate);
			// The list must be read before the date because ToBinary writes it first.
			giftsRecipientsForDay = Read_String_array(__data);
			lastGiftRollover = Read_RxDate(__data, __referenceDate);
		}
		
		
		public override String ToString() {
			return "{ " + base.ToString() 
				+ "lastGiftRollover = " + NullableToString(lastGiftRollover) 
				 + "; giftsRecipientsForDay = " + NullableToString<String>(giftsRecipientsForDay)
				
				 + "; }";
		}
		
		
		public override Boolean Equals(System.Object obj) {
			if (obj is RxFriends_SendGiftResponse) {
				return Equals((RxFriends_SendGiftResponse)obj);
			}
			
			return false;
		}
		
		
		/// <summary>
		/// Provides a comparison between two serialized messages.
		/// </summary>
		/// <param name="other">Message to compare to.</param>
		/// <returns><c>true</c> when the messages have identical serializations, <c>false</c> otherwise.</returns>
		public Boolean Equals(RxFriends_SendGiftResponse other) {
			if (!base.Equals(other)) {
				return false;
			}
			// Object.Equals on two boxed DateTime values compares them by value rather than by
			// reference.
			if (!Object.Equals(lastGiftRollover, other.lastGiftRollover)) {
				return false;
			}
			// RxNetMessageBase.Equals is used because List<T>.Equals only tests for the same
			// instance.
			if (!RxNetMessageBase.Equals(giftsRecipientsForDay, other.giftsRecipientsForDay)) {
				return false;
			}
			
			return true;
		}
		
		
		public override int GetHashCode() {
			int hashCode = base.GetHashCode();
			hashCode = hashCode * 23 + NullableGetHashCode(lastGiftRollover);
			hashCode = hashCode * 23 + NullableGetHashCode(giftsRecipientsForDay);
			return hashCode;
		}
	}
}
