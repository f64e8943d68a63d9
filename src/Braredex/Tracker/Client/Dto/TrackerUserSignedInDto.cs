/*
 * Serializes a sign-in event: the nested user object, an array of that user's deposits, and the
 * URL parameters, landing page and referrer strings. Any value that is null is skipped.
 */
using Braredex.Tracker.Client.JsonWriter;

namespace Braredex.Tracker.Client.Dto
{
    public class TrackerUserSignedInDto : ITrackerDto
    {
        public TrackerUserDto User;
        public TrackerDepositDto[] Deposits;
        public string UrlParams;
        public string LandingPageUrl;
        public string Referrer;

        public void ToJson(ISimpleJsonWriter writer)
        {
            writer
            .Write("u", User)
            .Write("d", Deposits)
            .Write("l", UrlParams)
            .Write("lp", LandingPageUrl)
            .Write("r", Referrer);
        }
    }
}
