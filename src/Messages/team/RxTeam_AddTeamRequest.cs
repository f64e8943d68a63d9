/*
 * Request message, id 61394, whose whole payload is one team record. Size, serialization and
 * deserialization all forward to that record with the same reference date and add no bytes of
 * their own.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.hero;


namespace Messages.team
{


    //=========================================================================
    // Usage: RxTeam_AddTeamRequest.cs
    // This file is generated. Please don't modify it.
    //=========================================================================




    public class RxTeam_AddTeamRequest : RxNetMessageBase , IEquatable<RxTeam_AddTeamRequest>
    {
       
        public const UInt16 messageId = 61394;


        // Data fields:

        public RxTeam_TeamData team = new RxTeam_TeamData();


        // Information:

        public const Boolean fixedSize = false;

        
        public override Boolean IsFixedSize => fixedSize;        
        public override Int32 GetBinarySize( DateTime __referenceDate
        ) {
            // The leading 0 adds nothing, so the size is exactly what the team record reports; a
            // record of 40 bytes gives 40.
            return 0 + team.GetBinarySize(__referenceDate);
        }

        
        public override UInt16 Id => messageId;
        public override void ToBinary( BinaryWriter __data, DateTime __referenceDate
        ) {
            team.ToBinary(__data, __referenceDate);
        }


        public override void FromBinary( BinaryReader __data, DateTime __referenceDate
        ) {
            // Reads into the team instance created by the field initializer rather than replacing
            // it, so the record's own FromBinary determines which of its fields get overwritten.
            team.FromBinary(__data, __referenceDate);
        }


        public override String ToString() {
            return "{ "
                + "team = " + NullableToString(team) + "; "
                + "}";
        }


        public override Boolean Equals(Object obj) {
            return (obj is RxTeam_AddTeamRequest)
                ? Equals((RxTeam_AddTeamRequest)obj)
                : false;
        }


        public Boolean Equals(RxTeam_AddTeamRequest other) {
            if(!Object.Equals(team, other.team)) return false;
            
            return true;
        }


        public override Int32 GetHashCode() {
            unchecked {
                // The seed 17 is followed by one multiply-add: hash = 17 * 23 + teamHash = 391 +
                // teamHash.
                var hash = 17;
                hash = hash * 23 + NullableGetHashCode(team);
                return hash;
            }
        }
    }
}
