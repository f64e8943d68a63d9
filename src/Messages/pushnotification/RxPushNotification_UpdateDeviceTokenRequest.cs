/*
 * Carries a device token and a platform string as a variable-length message. GetBinarySize only
 * adds the two string sizes, so its order does not matter. ToBinary writes platform before
 * deviceToken, and FromBinary reads them back in that same order. Equals and GetHashCode compare
 * and mix both fields.
 */
using System;
using System.IO;

namespace Messages.pushnotification
{
	public class RxPushNotification_UpdateDeviceTokenRequest : Engine.Network.RxNetMessageBase, System.IEquatable<RxPushNotification_UpdateDeviceTokenRequest>
	{
		public System.String deviceToken;
		public System.String platform;

		public RxPushNotification_UpdateDeviceTokenRequest()
         : base()
        {
			
		}
		
		public const ushort messageId = 29639;
		public const bool fixedSize = false;
		
		public override bool IsFixedSize
		{
			get
			{
				return false;
			}
		}
		
		public override int GetBinarySize(System.DateTime __referenceDate)
		{
			return GetSize_String(deviceToken) + GetSize_String(platform);
		}
		
		public override ushort Id { get { return messageId; } }
		
		
		/// <summary>
		/// Platform goes first on the wire, unlike the declaration order. FromBinary must keep
		/// exactly this order, or the two strings come back swapped.
		/// </summary>
		public override void ToBinary(BinaryWriter __data, System.DateTime __referenceDate) {
			Write_String(__data, platform);
			Write_String(__data, deviceToken);
		}
		
		public override void FromBinary(BinaryReader __data, System.DateTime __referenceDate) {
			platform = Read_String(__data);
			deviceToken = Read_String(__data);
		}
		
		public override string ToString() { return "{ deviceToken = " + NullableToString(deviceToken) + "; platform = " + NullableToString(platform) + "; }"; }
		
		public override bool Equals(object obj)
		{
			if (obj is RxPushNotification_UpdateDeviceTokenRequest)
			{
				return Equals((RxPushNotification_UpdateDeviceTokenRequest) obj);
			}
			return false;
		}
		
		public bool Equals(RxPushNotification_UpdateDeviceTokenRequest other)
		{
			if (!object.Equals(this.deviceToken, other.deviceToken))
			{
				return false;
			}
			if (!object.Equals(this.platform, other.platform))
			{
				return false;
			}
			return true;
		}
		
		public override int GetHashCode()
		{
			// Mixing two fields from the 17 seed gives (17 * 23 + a) * 23 + b = 8993 + 23a + b,
			// where a and b are the hashes of deviceToken and platform.
			int __result = 17;
			__result = __result * 23 + NullableGetHashCode(this.deviceToken);
			__result = __result * 23 + NullableGetHashCode(this.platform);
			return __result;
		}
	}
}
