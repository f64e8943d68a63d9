/*
 * Serializes a tracked player's profile: identity, social and invite data, visit history, game
 * progress, and nested client and device records, all under short keys through the shared writer.
 * Nullable and reference fields are written only when set, and zero numbers are skipped, so a
 * partly filled user produces a smaller object. Each key is fixed per field and must stay unique
 * within the object, because the writer does not check for duplicates.
 */
using System;
using Braredex.Tracker.Client.JsonWriter;

namespace Braredex.Tracker.Client.Dto
{
    public class TrackerUserDto : ITrackerDto
    {
        public string Uid;
        public int App;
        public int Net;
        public int Cluster;
        public long InGameId;
        public string SocialId;
        public string InviterSocialId;
        public bool InvitedByLink;
        public bool IsActiveSession;
        public DateTime? RegDate;
        public DateTime? LastVisitDate;
        public DateTime? LastVisitDatePrev;
        public string LastVisitIp;
        public string FullName;
        public int? Level;
        public int? WizardStep;
        public long? ClanId;
        public string Locale;
        public string Email;
        public int? CrystalBalance;

        public string Browser;
        public string Os;

        /// <summary>
        /// Written as a JSON array in which null entries appear as the literal null instead of
        /// being dropped.
        /// </summary>
        public int?[] AgeRange;
        public string Sex;
        public string ThirdPartyId;

        public FbDeviceDto[] Devices;

        /// <summary>
        /// Both client info records nest as sub-objects under ci and pci, and a null one is
        /// omitted.
        /// </summary>
        public ClientInfoDto ClientInfo;
        public ClientInfoDto ClientInfoPrev;


        public void ToJson(ISimpleJsonWriter writer)
        {
            writer
            .Write("u", Uid)
            .Write("a", App)
            .Write("n", Net)
            .Write("t", Cluster)
            .Write("d", InGameId)
            .Write("s", SocialId)
            .Write("j", InviterSocialId)
            .Write("b", InvitedByLink)
            .Write("ae", IsActiveSession)
            .Write("r", RegDate)
            .Write("v", LastVisitDate)
            .Write("v2", LastVisitDatePrev)
            .Write("ip", LastVisitIp)
            .Write("ci", ClientInfo)
            .Write("pci", ClientInfoPrev)
            .Write("f", FullName)
            .Write("l", Level)
            .Write("w", WizardStep)
            .Write("c", ClanId)
            .Write("o", Locale)
            .Write("m", Email)
            .Write("gm", CrystalBalance)
            .Write("de", Devices)
            .Write("ar", AgeRange)
            .Write("x", Sex)
            .Write("tpi", ThirdPartyId)
            .Write("bn", Browser)
            .Write("os", Os);
        }
    }
}
