/// <summary>
/// Receives the outcome of a CommsManager request: success with the reply, or failure (timeout,
/// cancel or disconnect) with a null reply.
/// </summary>
public delegate void CommsManagerNetMessageResponse<ResponseType>(bool success, ResponseType response);
