/*
 * Carries the device, client and session details of a login as a variable-size binary message.
 * GetBinarySize, ToBinary and FromBinary must agree. The writer emits fields in a fixed wire order
 * that differs from the declaration order, and the reader consumes them in exactly that order, so
 * changing one side alone shifts every later field. Equality and hashing cover all seventeen
 * fields, so instances that compare equal also hash alike. ToString lists fields in declaration
 * order, not wire order.
 */
using System;
using System.IO;
using Engine.Network;

namespace Messages.account
{
    public class RxLogin_ClientInfo : RxNetMessageBase, IEquatable<RxLogin_ClientInfo>
    {
        public string deviceType;
        public string deviceClass;
        public string screenResolution;
        public string os;
        public string osVersion;
        public string clientBuildVersion;
        public string clientBundleID;
        public string systemLanguage;
        public string socialNetwork;
        public string socialNetworkUserId;
        public string deviceAdvertisingId;
        public string ipAddress;
        public string countryCode;
        /// <summary>
        /// Only this field, enabledNotifications and sessionID are not strings. Their sizes are not
        /// measured per value but folded into the constant in GetBinarySize.
        /// </summary>
        public Int64 connectTimestamp;
        public string timeZoneOffset;
        public bool enabledNotifications;
        public RxGukey sessionID;

        /// <summary>
        /// Kept in step with IsFixedSize. Both say false because the string fields make the encoded
        /// length depend on content.
        /// </summary>
        public const bool fixedSize = false;

        public RxLogin_ClientInfo() 
        {
            
        }

        public override bool IsFixedSize { get { return false; } }

        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Sums the measured size of each of the 14 string fields and adds 25 for the three
            // non-string fields (connectTimestamp, enabledNotifications, sessionID), whose size is
            // not measured per value. If one of those three changes type, the constant must change
            // with it. Example: if the strings together take 120 bytes, the result is 145.
            return 
                GetSize_String(deviceType) +
                GetSize_String(deviceClass) +
                GetSize_String(screenResolution) +
                GetSize_String(os) +
                GetSize_String(osVersion) +
                GetSize_String(clientBuildVersion) +
                GetSize_String(clientBundleID) +
                GetSize_String(systemLanguage) +
                GetSize_String(socialNetwork) +
                GetSize_String(socialNetworkUserId) +
                GetSize_String(deviceAdvertisingId) +
                GetSize_String(ipAddress) +
                GetSize_String(countryCode) +
                GetSize_String(timeZoneOffset) + 25;
        }

        /// <summary>
        /// The order here is the wire contract, not the declaration order. osVersion comes first
        /// and sessionID last, with enabledNotifications and connectTimestamp interleaved among the
        /// strings. FromBinary mirrors it line for line.
        /// </summary>
        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_String(__data, osVersion);
            Write_String(__data, deviceType);
            Write_String(__data, clientBundleID);
            Write_String(__data, os);
            Write_String(__data, deviceAdvertisingId);
            // The boolean sits between two strings, so moving it means moving its read in
            // FromBinary to the same position.
            Write_boolean(__data, enabledNotifications);
            Write_String(__data, systemLanguage);
            Write_String(__data, countryCode);
            Write_String(__data, clientBuildVersion);
            Write_String(__data, socialNetwork);
            Write_String(__data, socialNetworkUserId);
            Write_String(__data, ipAddress);
            Write_String(__data, timeZoneOffset);
            // The timestamp is written between timeZoneOffset and deviceClass, not next to the
            // other non-string fields.
            Write_int64(__data, connectTimestamp);
            Write_String(__data, deviceClass);
            Write_String(__data, screenResolution);
            Write_RxGukey(__data, sessionID);
        }

        /// <summary>
        /// Reads fields in the same order ToBinary writes them. Every field is assigned, so reusing
        /// an instance keeps nothing from the previous message.
        /// </summary>
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            osVersion = Read_String(__data);
            deviceType = Read_String(__data);
            clientBundleID = Read_String(__data);
            os = Read_String(__data);
            deviceAdvertisingId = Read_String(__data);
            enabledNotifications = Read_boolean(__data);
            systemLanguage = Read_String(__data);
            countryCode = Read_String(__data);
            clientBuildVersion = Read_String(__data);
            socialNetwork = Read_String(__data);
            socialNetworkUserId = Read_String(__data);
            ipAddress = Read_String(__data);
            timeZoneOffset = Read_String(__data);
            connectTimestamp = Read_int64(__data);
            deviceClass = Read_String(__data);
            screenResolution = Read_String(__data);
            sessionID = Read_RxGukey(__data);
        }

        /// <summary>
        /// Follows declaration order, so the text does not show the order in which bytes appear on
        /// the wire.
        /// </summary>
        public override string ToString()
        {
            return "{ deviceType = " + NullableToString(deviceType) + "; deviceClass = " + NullableToString(deviceClass) + "; screenResolution = " + NullableToString(screenResolution) + "; os = " + NullableToString(os) + "; osVersion = " + NullableToString(osVersion) + "; clientBuildVersion = " + NullableToString(clientBuildVersion) + "; clientBundleID = " + NullableToString(clientBundleID) + "; systemLanguage = " + NullableToString(systemLanguage) + "; socialNetwork = " + NullableToString(socialNetwork) + "; socialNetworkUserId = " + NullableToString(socialNetworkUserId) + "; deviceAdvertisingId = " + NullableToString(deviceAdvertisingId) + "; ipAddress = " + NullableToString(ipAddress) + "; countryCode = " + NullableToString(countryCode) + "; connectTimestamp = " + NullableToString(connectTimestamp) + "; timeZoneOffset = " + NullableToString(timeZoneOffset) + "; enabledNotifications = " + NullableToString(enabledNotifications) + "; sessionID = " + NullableToString(sessionID) + "; }";
        }

        /// <summary>
        /// Returns false for null or for any other type, including other message classes, before
        /// delegating to the typed overload.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is RxLogin_ClientInfo)
                return Equals((RxLogin_ClientInfo)obj);
            else
                return false;
        }

        /// <summary>
        /// Stops at the first field that differs. object.Equals compares strings by value and
        /// treats two nulls as equal, and the boxed int64 and bool are compared by value.
        /// </summary>
        public bool Equals(RxLogin_ClientInfo other)
        {
            if (!object.Equals(deviceType, other.deviceType)) return false;
            if (!object.Equals(deviceClass, other.deviceClass)) return false;
            if (!object.Equals(screenResolution, other.screenResolution)) return false;
            if (!object.Equals(os, other.os)) return false;
            if (!object.Equals(osVersion, other.osVersion)) return false;
            if (!object.Equals(clientBuildVersion, other.clientBuildVersion)) return false;
            if (!object.Equals(clientBundleID, other.clientBundleID)) return false;
            if (!object.Equals(systemLanguage, other.systemLanguage)) return false;
            if (!object.Equals(socialNetwork, other.socialNetwork)) return false;
            if (!object.Equals(socialNetworkUserId, other.socialNetworkUserId)) return false;
            if (!object.Equals(deviceAdvertisingId, other.deviceAdvertisingId)) return false;
            if (!object.Equals(ipAddress, other.ipAddress)) return false;
            if (!object.Equals(countryCode, other.countryCode)) return false;
            if (!object.Equals(connectTimestamp, other.connectTimestamp)) return false;
            if (!object.Equals(timeZoneOffset, other.timeZoneOffset)) return false;
            if (!object.Equals(enabledNotifications, other.enabledNotifications)) return false;
            if (!object.Equals(sessionID, other.sessionID)) return false;

            return true;
        }

        /// <summary>
        /// Seeds with 17, then for each field multiplies the running value by 23 before adding that
        /// field's hash. Field order therefore matters: exchanging the values of two fields usually
        /// changes the result. In C#'s default unchecked context the multiplication wraps on
        /// overflow instead of throwing. It hashes the same fields Equals compares, which keeps
        /// equal instances at equal hashes.
        /// </summary>
        public override int GetHashCode()
        {
            int result = 17;

            result = result * 23 + NullableGetHashCode(deviceType);
            result = result * 23 + NullableGetHashCode(deviceClass);
            result = result * 23 + NullableGetHashCode(screenResolution);
            result = result * 23 + NullableGetHashCode(os);
            result = result * 23 + NullableGetHashCode(osVersion);
            result = result * 23 + NullableGetHashCode(clientBuildVersion);
            result = result * 23 + NullableGetHashCode(clientBundleID);
            result = result * 23 + NullableGetHashCode(systemLanguage);
            result = result * 23 + NullableGetHashCode(socialNetwork);
            result = result * 23 + NullableGetHashCode(socialNetworkUserId);
            result = result * 23 + NullableGetHashCode(deviceAdvertisingId);
            result = result * 23 + NullableGetHashCode(ipAddress);
            result = result * 23 + NullableGetHashCode(countryCode);
            result = result * 23 + NullableGetHashCode(connectTimestamp);
            result = result * 23 + NullableGetHashCode(timeZoneOffset);
            result = result * 23 + NullableGetHashCode(enabledNotifications);
            result = result * 23 + NullableGetHashCode(sessionID);

            return result;
        }
    }
}
