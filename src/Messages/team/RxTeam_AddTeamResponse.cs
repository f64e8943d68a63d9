/*
 * Server response to adding a team, with id 43725. It carries the common server-response fields
 * from the base class followed by one team record. Size, writing, reading, text form, equality and
 * hashing each handle the base part first and then the team, so the base payload comes before the
 * team on the wire.
 */
using System;
using System.IO;
using Engine.Network;
using Messages.hero;
using Messages.message;


namespace Messages.team
{


    //=========================================================================
    // Usage: RxTeam_AddTeamResponse.cs
    // This file is generated. Please don't modify it.
    //=========================================================================




    public class RxTeam_AddTeamResponse : RxServerResponse , IEquatable<RxTeam_AddTeamResponse>
    {
       
        /// <summary>
        /// The new modifier hides the base class's messageId constant. Id below returns this value,
        /// but code that reads the constant through the base type gets the base's id instead.
        /// </summary>
        public new const UInt16 messageId = 43725;


        // Data fields:

        public RxTeam_TeamData team = new RxTeam_TeamData();


        // Information:

        public const Boolean fixedSize = false;

        
        public override Boolean IsFixedSize => fixedSize;        
        public override Int32 GetBinarySize( DateTime __referenceDate
        ) {
            return base.GetBinarySize(__referenceDate)
                + team.GetBinarySize(__referenceDate)
                ;
        }

        
        public override UInt16 Id => messageId;
        public override void ToBinary( BinaryWriter __data, DateTime __referenceDate
        ) {
            base.ToBinary(__data, __referenceDate);
            team.ToBinary(__data, __referenceDate);
        }


        public override void FromBinary( BinaryReader __data, DateTime __referenceDate
        ) {
            base.FromBinary(__data, __referenceDate);
            // Must mirror ToBinary: base fields first, then the team, read into the existing
            // instance.
            team.FromBinary(__data, __referenceDate);
        }


        public override String ToString() {
            return "{ "
               + base.ToString()
                + "team = " + NullableToString(team) + "; "
                + "}";
        }


        public override Boolean Equals(Object obj) {
            return (obj is RxTeam_AddTeamResponse)
                ? Equals((RxTeam_AddTeamResponse)obj)
                : false;
        }


        public Boolean Equals(RxTeam_AddTeamResponse other) {
            if(!base.Equals(other)) return false;
            if(!Object.Equals(team, other.team)) return false;
            
            return true;
        }


        public override Int32 GetHashCode() {
            unchecked {
                // Starts from the base hash instead of 17, so two responses that differ only in
                // base fields hash differently.
                var hash = base.GetHashCode();
                hash = hash * 23 + NullableGetHashCode(team);                
                return hash;
            }
        }
    }
}
