/*
 * Response carrying a success flag and a failure reason string. Other responses here derive from
 * it and call its GetBinarySize, ToBinary and FromBinary first, so these two fields lead the body
 * of every such derived response. On the wire failReasonStr comes before success, the reverse of
 * declaration order.
 */
using System;
using System.IO;
using Engine.Network;

//          user functions
//@begin=keep_header
// Insert here user code
//@end=keep_header

namespace Messages.message
{
    public class RxServerResponse : RxNetMessageBase, IEquatable<RxServerResponse>
    {
        public const ushort messageId = 53129;
        
        /// <summary>
        /// Variable size, because failReasonStr is a string.
        /// </summary>
        public const bool fixedSize = false;
        
        
        //        properties
        public bool success;
        public string failReasonStr;
        
        //@begin=keep_body
        public RxServerResponse()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // The string's encoded size plus 1 byte for the success flag.
            return  GetSize_String(failReasonStr) + 1;
        }

        //@begin=keep_method:Get_RxNetMessageBase_Id
        public override UInt16 Id
        {
            get { return messageId; }
        }
        //@end=keep_method

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The string is written first, then the bool. FromBinary reads in the same order, and
            // derived classes append their own fields after these two.
            Write_String(__data, failReasonStr);
            Write_boolean(__data, success);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            failReasonStr = Read_String(__data);
            success = Read_boolean(__data);
        }
        
        public override string ToString()
        {
            return "{ success = " + NullableToString(success) + 
                    "; failReasonStr = " + NullableToString(failReasonStr) + 
                    "; }";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxServerResponse) return Equals((RxServerResponse) obj);
            return false;
        }
        
        /// <summary>
        /// Compares success first, then failReasonStr. It returns true only if both match.
        /// </summary>
        public bool Equals(RxServerResponse other)
        {
            if(!Equals(success, other.success)) return false;
            if(!Equals(failReasonStr, other.failReasonStr)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // Starts at 17 and folds in each field as result * 23 + hash. After success the
                // value is 391 plus that flag's hash.
                int result = 17; 
                result = result * 23 + NullableGetHashCode(success);
                result = result * 23 + NullableGetHashCode(failReasonStr);
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
