/*
 * Carries the server's answer to a guild war opponent lookup: the base response data, then an
 * opponent player summary, that opponent's full PVP team and an int named nodeVersionNumber.
 * ToBinary and FromBinary walk the fields in the same fixed order, base part first, and
 * GetBinarySize adds up the same pieces so a caller can size a buffer before writing. Equals and
 * GetHashCode both cover the base data plus all three fields, so two responses that compare equal
 * also hash alike.
 */
using System;
using System.IO;

using Engine.Network;
using Messages.message;
using Messages.account;
using Messages.pvp;

namespace Messages.guildwar
{
    public class RxGuildWar_GetOpponentResponse : RxServerResponse, IEquatable<RxGuildWar_GetOpponentResponse>
    {
        /// <summary>
        /// Both nested objects start non-null so a fresh response can be sized, written or printed
        /// without setup, and FromBinary fills these same instances instead of replacing them.
        /// </summary>
        public RxAccount_PlayerSummary opponent = new RxAccount_PlayerSummary();
        public RxPVP_FullTeam team = new RxPVP_FullTeam();
        
        public int nodeVersionNumber;
        

        public const ushort messageId = 64198;

        public const Boolean fixedSize = false;

        public override Boolean IsFixedSize { get { return fixedSize; } }

        public override int GetBinarySize(DateTime __referenceDate) { return base.GetBinarySize(__referenceDate)
        	+ opponent.GetBinarySize(__referenceDate)
        	+ team.GetBinarySize(__referenceDate)
        	+ sizeof(int); }

        public override ushort Id { get { return messageId; } }

        public override void ToBinary(BinaryWriter __data, DateTime __referenceDate)
        {
            base.ToBinary(__data, __referenceDate);

            // On the wire nodeVersionNumber comes right after the base data and before the
            // opponent, unlike the declaration order; FromBinary reads in this same order, so a
            // change here must be made in both methods.
            Write_int32(__data, nodeVersionNumber);
            opponent.ToBinary(__data, __referenceDate);
            team.ToBinary(__data, __referenceDate);

            
        }

        public override void FromBinary(BinaryReader __data, DateTime __referenceDate)
        {
            base.FromBinary(__data, __referenceDate);

            nodeVersionNumber = Read_int32(__data);
            opponent.FromBinary(__data, __referenceDate);
            team.FromBinary(__data, __referenceDate);

            
        }

        public override String ToString() {
            return "{ "
            	+ base.ToString()
            	+ "opponent" + " = " + NullableToString(opponent) + "; "
        		+ "team" + " = " + NullableToString(team) + "; "
				+ "nodeVersionNumber" + " = " + NullableToString(nodeVersionNumber)
            	+ "; }"
            ;
        }

        public override Boolean Equals(System.Object obj)
        {
            if (obj is RxGuildWar_GetOpponentResponse)
            {
                return Equals((RxGuildWar_GetOpponentResponse)obj);
            }
            return false;
        }

        public Boolean Equals(RxGuildWar_GetOpponentResponse other)
        {
            if (!base.Equals(other)) return false;
            if (!object.Equals(this.opponent, other.opponent)) return false;
            if (!object.Equals(this.team, other.team)) return false;
            if (!object.Equals(this.nodeVersionNumber, other.nodeVersionNumber)) return false;
            return true;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                int result = base.GetHashCode();
                // Each field folds in as result * 23 + its hash inside unchecked, so a large sum
                // wraps around instead of throwing.
                result = result * 23 + NullableGetHashCode(opponent);
                result = result * 23 + NullableGetHashCode(team);
                result = result * 23 + NullableGetHashCode(nodeVersionNumber);
                return result;
            }
        }

        
    }
}
