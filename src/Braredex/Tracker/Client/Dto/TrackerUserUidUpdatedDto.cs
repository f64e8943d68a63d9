/*
 * Serializes a uid change for one app and network as the old and new uid under ou and nu. A zero
 * app or network id is omitted.
 */
using Braredex.Tracker.Client.JsonWriter;

namespace Braredex.Tracker.Client.Dto
{
    public class TrackerUserUidUpdatedDto : ITrackerDto
    {
        public int AppId;
        public int NetId;
        public string CurrentUid;
        public string NewUid;

        public void ToJson(ISimpleJsonWriter writer)
        {
            writer
            .Write("a", AppId)
            .Write("n", NetId)
            .Write("ou", CurrentUid)
            .Write("nu", NewUid);
        }
    }
}
