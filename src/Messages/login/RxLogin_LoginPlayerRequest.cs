/*
 * Login request message that carries a network name, a user name, an access token, a list of
 * client info records and one gukey. ToBinary writes the three strings, then the gukey, then the
 * list, and FromBinary must read them back in exactly that order. That order differs from the
 * order the fields are declared in. GetBinarySize has to predict the byte count ToBinary produces.
 * Equals and GetHashCode both use the same five fields, so requests that compare equal also hash
 * alike.
 */
using System;
using System.IO;
using Engine.Network;

//          user functions
//@begin=keep_header
// Insert here user code
//@end=keep_header

namespace Messages.login
{
    public class RxLogin_LoginPlayerRequest : RxNetMessageBase, IEquatable<RxLogin_LoginPlayerRequest>
    {
        /// <summary>
        /// Id returns this constant. The other message classes in this set each use a different
        /// value, for example 54028 and 53129.
        /// </summary>
        public const ushort messageId = 6;
        
        /// <summary>
        /// Variable size, because the three strings and the client list have no fixed length.
        /// </summary>
        public const bool fixedSize = false;
        
        
        //        properties
        public string network;
        public string userName;
        public string accessToken;
        /// <summary>
        /// Starts as an empty list, so a newly built request serializes an empty array. FromBinary
        /// assigns a freshly read list here rather than filling this one.
        /// </summary>
        public global::System.Collections.Generic.List<global::Messages.account.RxLogin_ClientInfo> clientInfo = new global::System.Collections.Generic.List<global::Messages.account.RxLogin_ClientInfo>() ;
        public RxGukey abandonedRumPlayerGukey ;
        
        //@begin=keep_body
        public RxLogin_LoginPlayerRequest()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        /// <summary>
        /// Asks the size helpers for each string and for the list, then adds 16 for the gukey, the
        /// only field without a size call. Elsewhere in this set, a message holding only a gukey
        /// declares binarySize 16, which matches that width.
        /// </summary>
        public override int GetBinarySize(DateTime __referenceDate)
        {
            return  GetSize_String(network) +
                    GetSize_String(userName) +
                    GetSize_String(accessToken) +
                    GetSize_object_array(clientInfo, __referenceDate) +
                    16;
        }

        //@begin=keep_method:Get_RxNetMessageBase_Id
        public override UInt16 Id
        {
            get { return messageId; }
        }
        //@end=keep_method

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            Write_String(__data, network);
            Write_String(__data, userName);
            Write_String(__data, accessToken);
            // The gukey is written before the list even though it is declared after it. FromBinary
            // reads in this same order, so any reordering must be made in both methods.
            Write_RxGukey(__data, abandonedRumPlayerGukey);
            Write_object_array(__data, clientInfo, __referenceDate);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            network = Read_String(__data);
            userName = Read_String(__data);
            accessToken = Read_String(__data);
            abandonedRumPlayerGukey = Read_RxGukey(__data);
            clientInfo = Read_object_array<Messages.account.RxLogin_ClientInfo>(__data, __referenceDate);
        }
        
        public override string ToString()
        {
            return "{ network = " + NullableToString(network) + 
                    "; userName = " + NullableToString(userName) + 
                    "; accessToken = " + NullableToString(accessToken) + 
                    "; abandonedRumPlayerGukey = " + NullableToString(abandonedRumPlayerGukey) + 
                    "; clientInfo = " + NullableToString(clientInfo) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxLogin_LoginPlayerRequest) return Equals((RxLogin_LoginPlayerRequest) obj);
            return false;
        }
        
        /// <summary>
        /// Compares fields in declaration order and returns false at the first mismatch. It returns
        /// true only if all five fields match.
        /// </summary>
        public bool Equals(RxLogin_LoginPlayerRequest other)
        {
            if(!Equals(network, other.network)) return false;
            if(!Equals(userName, other.userName)) return false;
            if(!Equals(accessToken, other.accessToken)) return false;
            if(!Equals(abandonedRumPlayerGukey, other.abandonedRumPlayerGukey)) return false;
            if(!Equals(clientInfo, other.clientInfo)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add wrap around on overflow instead of throwing an
            // OverflowException.
            unchecked
            {
                int result = 17; 
                // Each step computes result * 23 + field hash. After the first field the value is
                // 17 * 23 = 391 plus the hash of network.
                result = result * 23 + NullableGetHashCode(network);
                result = result * 23 + NullableGetHashCode(userName);
                result = result * 23 + NullableGetHashCode(accessToken);
                result = result * 23 + NullableGetHashCode(abandonedRumPlayerGukey);
                result = result * 23 + NullableGetHashCode(clientInfo);
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
