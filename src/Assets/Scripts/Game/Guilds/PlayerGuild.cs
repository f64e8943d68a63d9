/*
 * Wraps a server guild record: each property reads, and most also write, the same field on that
 * record, and a dictionary of member player IDs is filled once from its members list in the
 * constructor. Later changes to members are not reflected in membersByID.
 */
using Messages.guild;
using System.Collections.Generic;

namespace Assets.Scripts.Game.Guilds
{
    public class PlayerGuild
    {
        /// <summary>
        /// Every property delegates to this record; only the constructor assigns it.
        /// </summary>
        private RxGuild baseData = null;
        public Dictionary<string, bool> membersByID = new Dictionary<string, bool>();

        public PlayerGuild(RxGuild guildData)
        {
            baseData = guildData;

            //Update the member hash
            foreach (RxGuildMembership member in guildData.members)
            {
                // Add throws ArgumentException if a playerID repeats, and a null members list
                // makes the loop throw before construction finishes.
                membersByID.Add(member.playerID, true);
            }
        }

        public RxGukey guildID
        {
            get { return baseData.guildID; }
        }

        public int xp
        {
            get { return baseData.xp; }
            set { baseData.xp = value; }
        }

        public int maxMembers
        {
            get { return baseData.maxMembers; }
        }

        public string name
        {
            get { return baseData.name; }
            set { baseData.name = value; }
        }

        public string announcement
        {
            get { return baseData.announcement; }
            set { baseData.announcement = value; }
        }

        public string motto
        {
            get { return baseData.motto; }
            set { baseData.motto = value; }
        }

        public string emblemID
        {
            get { return baseData.emblemID; }
            set { baseData.emblemID = value; }
        }

        public bool open
        {
            get { return baseData.open; }
            set { baseData.open = value; }
        }

        public string queuedGuildWarScheduleID
        {
            get { return baseData.queuedGuildWarScheduleID; }
            set { baseData.queuedGuildWarScheduleID = value; }
        }

        public List<RxGuildMembership> members
        {
            get { return baseData.members; }
        }
    }
}
