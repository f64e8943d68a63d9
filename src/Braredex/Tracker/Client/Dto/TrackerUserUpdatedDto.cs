/*
 * Serializes a user update: the nested user, any sequence of deposits as an array, and the reason
 * as its integer value, which is dropped when it is zero.
 */
using System.Collections.Generic;
using Braredex.Tracker.Client.JsonWriter;
using Braredex.Tracker.Client.ValueObjects;


namespace Braredex.Tracker.Client.Dto
{
    public class TrackerUserUpdatedDto : ITrackerDto
    {
        public TrackerUserDto User;
        public IEnumerable<TrackerDepositDto> Deposits;
        public TrackerUserUpdateReason Reason;

        public void ToJson(ISimpleJsonWriter writer)
        {
            writer
            .Write("u", User)
            .Write("d", Deposits)
            .Write("r", (int)Reason);
        }
    }
}
