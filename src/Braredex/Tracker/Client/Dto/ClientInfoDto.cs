/*
 * Serializes a client's platform, version, device name, advertising id and user agent as
 * short-keyed members through the shared writer. A null string or a zero platform id is omitted.
 */
using Braredex.Tracker.Client.JsonWriter;
using Braredex.Tracker.Client.ValueObjects;

namespace Braredex.Tracker.Client.Dto
{
    public class ClientInfoDto : ITrackerDto
    {
        public TrackerPlatformId PlatformId;
        public string PlatformVersion;
        public string DeviceName;
        public string DeviceAdvertisingId;
        public string UserAgent;

        public void ToJson(ISimpleJsonWriter writer)
        {
            writer
            .Write("i", (int)PlatformId)
            .Write("v", PlatformVersion)
            .Write("n", DeviceName)
            .Write("a", DeviceAdvertisingId)
            .Write("ua", UserAgent);
        }
    }
}
