/*
 * Request message, id 10466, that names the team to remove by a single key and nothing else. Its
 * size is the fixed constant 16, IsFixedSize reports true, and none of the serialization methods
 * use the reference date.
 */
using System;
using System.IO;
using Engine.Network;


namespace Messages.team
{


    //=========================================================================
    // Usage: RxTeam_RemoveTeamRequest.cs
    // This file is generated. Please don't modify it.
    //=========================================================================




    public class RxTeam_RemoveTeamRequest : RxNetMessageBase , IEquatable<RxTeam_RemoveTeamRequest>
    {
       
        public const UInt16 messageId = 10466;


        // Data fields:

        public RxGukey teamID;


        // Information:

        public const int binarySize = 16;
        public const Boolean fixedSize = true;

        
        public override Boolean IsFixedSize => fixedSize;        
        public override Int32 GetBinarySize( DateTime __referenceDate
        ) {
            // Returned without looking at teamID, so the key written by Write_RxGukey has to take
            // exactly 16 bytes for the declared size to match the stream.
            return binarySize;
        }

        
        public override UInt16 Id => messageId;
        public override void ToBinary( BinaryWriter __data, DateTime __referenceDate
        ) {
            Write_RxGukey(__data, teamID);
        }


        public override void FromBinary( BinaryReader __data, DateTime __referenceDate
        ) {
            teamID = Read_RxGukey(__data);
        }


        public override String ToString() {
            return "{ "
                + "teamID = " + NullableToString(teamID) + "; "
                + "}";
        }


        public override Boolean Equals(Object obj) {
            return (obj is RxTeam_RemoveTeamRequest)
                ? Equals((RxTeam_RemoveTeamRequest)obj)
                : false;
        }


        public Boolean Equals(RxTeam_RemoveTeamRequest other) {
            if(!Object.Equals(teamID, other.teamID)) return false;
            
            return true;
        }


        public override Int32 GetHashCode() {
            unchecked {
                var hash = 17;
                // With seed 17 the result is 391 plus the key's hash.
                hash = hash * 23 + NullableGetHashCode(teamID);
                return hash;
            }
        }
    }
}
