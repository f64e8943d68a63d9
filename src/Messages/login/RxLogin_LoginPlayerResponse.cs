/*
 * Login response that adds no fields of its own. Size, serialization, text, equality and hashing
 * all delegate to RxServerResponse, so its body is exactly that class's failReasonStr followed by
 * success. Only Id differs: it returns 54028 instead of 53129, which lets a receiver tell the two
 * apart.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.message;

//          user functions
//@begin=keep_header
// Insert here user code
//@end=keep_header

namespace Messages.login
{
    public class RxLogin_LoginPlayerResponse : RxServerResponse, IEquatable<RxLogin_LoginPlayerResponse>
    {
        public const ushort messageId = 54028;
        
        /// <summary>
        /// Variable size, because the inherited failReasonStr is a string.
        /// </summary>
        public const bool fixedSize = false;
        
        
        //@begin=keep_body
        public RxLogin_LoginPlayerResponse()
        {
        }
        //@end=keep_body
        
        public override bool IsFixedSize
        {
            get { return fixedSize; }
        }
        
        public override int GetBinarySize(DateTime __referenceDate)
        {
            // Adds nothing to the base size, since this class has no extra fields.
            return  base.GetBinarySize(__referenceDate);
        }

        //@begin=keep_method:Get_RxNetMessageBase_Id
        public override UInt16 Id
        {
            get { return messageId; }
        }
        //@end=keep_method

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            // The base class writes the entire body. FromBinary mirrors this with base.FromBinary.
            base.ToBinary(__data, __referenceDate);
        }
        
        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
        }
        
        public override string ToString()
        {
            // Wraps the base text in a second pair of braces, giving "{ { success = ...;
            // failReasonStr = ...; }}".
            return "{ " + base.ToString() + 
                    "}";
        }
        
        public override bool Equals(object obj)
        {
            if(obj is RxLogin_LoginPlayerResponse) return Equals((RxLogin_LoginPlayerResponse) obj);
            return false;
        }
        
        public bool Equals(RxLogin_LoginPlayerResponse other)
        {
            // The argument's static type makes this bind to
            // RxServerResponse.Equals(RxServerResponse), which compares success and failReasonStr.
            if (!base.Equals(other)) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // The base hash is used unchanged, which stays consistent with equality resting
                // only on the base fields.
                int result = base.GetHashCode(); 
                return result;
            }
        }
    }
}
//          user functions
//@begin=keep_footer
// Insert here user code
//@end=keep_footer
