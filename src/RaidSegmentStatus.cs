/// <summary>
/// Where one raid segment stands against the raid's cutoff time. REQUESTED is a segment whose
/// result has been asked of the server and has not come back yet.
/// </summary>
public enum RaidSegmentStatus
{
    REQUESTED,
    UNRAIDED,
    INPROGRESS,
    RAIDED
}
