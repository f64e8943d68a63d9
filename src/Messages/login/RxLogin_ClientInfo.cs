/*
 * Describes the client to the server as a network message: device, OS, build, bundle, language and
 * social-network strings, a notifications flag and a session identifier of type RxGukey. Fields go
 * onto the wire in an order that differs from their declaration order, so ToBinary and FromBinary
 * must be kept in step with each other rather than with the field list. Equals and GetHashCode use
 * declaration order, which has no effect on the wire format.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.login {
	public class RxLogin_ClientInfo : RxNetMessageBase, IEquatable<RxLogin_ClientInfo> {
		public const bool fixedSize = false;

		public string deviceType;
		public string deviceClass;
		public string os;
		public string clientBuildVersion;
		public string clientBundleID;
		public string systemLanguage;
		public string socialNetwork;
		public string socialNetworkUserId;
		public bool enabledNotifications;
		/// <summary>
		/// Gets no size helper in GetBinarySize; its bytes are part of the fixed constant there.
		/// </summary>
		public RxGukey sessionID;

		public RxLogin_ClientInfo () {
		}

		public override bool IsFixedSize {
			get { return RxLogin_ClientInfo.fixedSize; }
		}

		public override int GetBinarySize (System.DateTime __referenceDate) {
			// The eight strings are sized one by one; the 17 at the end accounts for the two
			// fields with no helper call, enabledNotifications and sessionID, so adding a
			// fixed-width field means raising that constant.
			return 0
				+ GetSize_String (deviceType)
				+ GetSize_String (deviceClass)
				+ GetSize_String (os)
				+ GetSize_String (clientBuildVersion)
				+ GetSize_String (clientBundleID)
				+ GetSize_String (systemLanguage)
				+ GetSize_String (socialNetwork)
				+ GetSize_String (socialNetworkUserId)

				+ 17;
		}

		public override void ToBinary (BinaryWriter __data, System.DateTime __referenceDate) {
			// Wire order is os, socialNetworkUserId, enabledNotifications, sessionID,
			// clientBuildVersion, systemLanguage, deviceClass, deviceType, clientBundleID,
			// socialNetwork; reordering here without the same change in FromBinary shifts every
			// later read.
			Write_String (__data, os);
			Write_String (__data, socialNetworkUserId);
			Write_boolean (__data, enabledNotifications);
			Write_RxGukey (__data, sessionID);
			Write_String (__data, clientBuildVersion);
			Write_String (__data, systemLanguage);
			Write_String (__data, deviceClass);
			Write_String (__data, deviceType);
			Write_String (__data, clientBundleID);
			Write_String (__data, socialNetwork);
		}

		public override void FromBinary (BinaryReader __data, System.DateTime __referenceDate) {
			// Must read in exactly the order ToBinary writes; swapping two string reads would
			// still parse but put values into the wrong fields.
			os = Read_String (__data);
			socialNetworkUserId = Read_String (__data);
			enabledNotifications = Read_boolean (__data);
			sessionID = Read_RxGukey (__data);
			clientBuildVersion = Read_String (__data);
			systemLanguage = Read_String (__data);
			deviceClass = Read_String (__data);
			deviceType = Read_String (__data);
			clientBundleID = Read_String (__data);
			socialNetwork = Read_String (__data);
		}

		public override string ToString() {
			return "{ " 
				+ "deviceType = " + NullableToString(deviceType) + "; " 
				+ "deviceClass = " + NullableToString(deviceClass) + "; " 
				+ "os = " + NullableToString(os) + "; " 
				+ "clientBuildVersion = " + NullableToString(clientBuildVersion) + "; " 
				+ "clientBundleID = " + NullableToString(clientBundleID) + "; " 
				+ "systemLanguage = " + NullableToString(systemLanguage) + "; " 
				+ "socialNetwork = " + NullableToString(socialNetwork) + "; " 
				+ "socialNetworkUserId = " + NullableToString(socialNetworkUserId) + "; " 
				+ "enabledNotifications = " + NullableToString(enabledNotifications) + "; " 
				+ "sessionID = " + NullableToString(sessionID) + "; " 
			+ "}";
		}
		
		public override bool Equals(object obj) {
			if(obj is RxLogin_ClientInfo) {
				return Equals((RxLogin_ClientInfo) obj);
			}
			
			return false;
		}
		
		public bool Equals(RxLogin_ClientInfo other) {
			if(!object.Equals(deviceType, other.deviceType)) { return false; }
			if(!object.Equals(deviceClass, other.deviceClass)) { return false; }
			if(!object.Equals(os, other.os)) { return false; }
			if(!object.Equals(clientBuildVersion, other.clientBuildVersion)) { return false; }
			if(!object.Equals(clientBundleID, other.clientBundleID)) { return false; }
			if(!object.Equals(systemLanguage, other.systemLanguage)) { return false; }
			if(!object.Equals(socialNetwork, other.socialNetwork)) { return false; }
			if(!object.Equals(socialNetworkUserId, other.socialNetworkUserId)) { return false; }
			if(!object.Equals(enabledNotifications, other.enabledNotifications)) { return false; }
			// sessionID is compared through object.Equals, so the result depends on how RxGukey
			// defines equality.
			if(!object.Equals(sessionID, other.sessionID)) { return false; }
			return true;
		}
		
		public override int GetHashCode() {
			int result = 17;
			result = result * 23 + NullableGetHashCode(deviceType);
			result = result * 23 + NullableGetHashCode(deviceClass);
			result = result * 23 + NullableGetHashCode(os);
			result = result * 23 + NullableGetHashCode(clientBuildVersion);
			result = result * 23 + NullableGetHashCode(clientBundleID);
			result = result * 23 + NullableGetHashCode(systemLanguage);
			result = result * 23 + NullableGetHashCode(socialNetwork);
			result = result * 23 + NullableGetHashCode(socialNetworkUserId);
			result = result * 23 + NullableGetHashCode(enabledNotifications);
			result = result * 23 + NullableGetHashCode(sessionID);
			return result;
		}
	}
}
