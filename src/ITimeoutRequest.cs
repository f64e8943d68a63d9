/// <summary>
/// A request that CommsManager queues by reply type, starts, ticks toward its timeout while it
/// heads its queue, and cancels on disconnect.
/// </summary>
public interface ITimeoutRequest
{
    bool RequestsTapShield { get; }

    bool IsStarted { get; }

    bool IsTimedOut { get; }

    /// <summary>
    /// Seconds counted so far, out of TimeoutTime.
    /// </summary>
    float TimeElapsed { get; }

    float TimeoutTime { get; }

    /// <summary>
    /// The message ID of the reply this request waits for.
    /// </summary>
    ushort responseTypeID { get; }

    void StartRequest();

    void CancelRequest();

    /// <summary>
    /// Called once a frame while the request heads its queue.
    /// </summary>
    void Update();
}
