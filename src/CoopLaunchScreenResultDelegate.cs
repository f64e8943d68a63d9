/// <summary>
/// Called when a co-op launch closes: whether it went ahead, and the teams that take part.
/// </summary>
public delegate void CoopLaunchScreenResultDelegate(bool missionLaunchSuccess, CoopLaunchScreenResult missionLaunchResponse);
