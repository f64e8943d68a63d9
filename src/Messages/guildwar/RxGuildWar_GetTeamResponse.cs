/*
 * Carries the server's reply to a guild war team request: the base response data followed by one
 * full PVP team. Writing and reading both put the base part first and the team after it, and
 * GetBinarySize sums those two sizes, so these three methods must change together.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.message;
using Messages.pvp;

namespace Messages.guildwar
{
    public class RxGuildWar_GetTeamResponse : RxServerResponse, IEquatable<RxGuildWar_GetTeamResponse>
    {
        /// <summary>
        /// Created up front so an unfilled response can still be sized and written; FromBinary
        /// reads into this same instance.
        /// </summary>
        public RxPVP_FullTeam team = new RxPVP_FullTeam();
        

        public const ushort messageId = 16432;

        public const Boolean fixedSize = false;

        public override Boolean IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate)
        	+ team.GetBinarySize(__referenceDate)
        	; }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);
            team.ToBinary(__data, __referenceDate);
            
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);
            team.FromBinary(__data, __referenceDate);
            
        }

        public override String ToString() {
            return "{ "
            	+ base.ToString()
            	+ "team" + " = " + NullableToString(team) + "; "
            	+ "}"
            ;
        }

        public override Boolean Equals(System.Object obj)
        {
            if (obj is RxGuildWar_GetTeamResponse)
            {
                return Equals((RxGuildWar_GetTeamResponse)obj);
            }
            return false;
        }

        public Boolean Equals(RxGuildWar_GetTeamResponse other)
        {
            if (!base.Equals(other)) return false;
            if (!object.Equals(this.team, other.team)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starting from the base hash keeps the hash in step with Equals, which also
                // checks the base part before the team.
                int result = base.GetHashCode();
                result = result * 23 + NullableGetHashCode(team);
                return result;
            }
        }

        
    }
}
