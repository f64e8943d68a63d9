/*
 * Writes a device's OS and hardware strings under the keys os and hardware, and leaves out either
 * one when it is null.
 */
using Braredex.Tracker.Client.JsonWriter;

namespace Braredex.Tracker.Client.Dto
{
    public class FbDeviceDto : ITrackerDto
    {
        public string Os;
        public string Hardware;

        public void ToJson(ISimpleJsonWriter writer)
        {
            writer
            .Write("os", Os)
            .Write("hardware", Hardware);
        }
    }
}
