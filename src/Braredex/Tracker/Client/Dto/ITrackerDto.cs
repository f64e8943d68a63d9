/*
 * Contract for tracker payloads that write themselves out through a supplied JSON writer.
 */
using Braredex.Tracker.Client.JsonWriter;

namespace Braredex.Tracker.Client.Dto
{
    public interface ITrackerDto
    {
        void ToJson(ISimpleJsonWriter writer);
    }
}
