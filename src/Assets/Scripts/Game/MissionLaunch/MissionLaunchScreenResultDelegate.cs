using Assets.Scripts.Game.MissionLaunch;

/// <summary>
/// Called when the mission launch screen closes: whether the launch went ahead, and what the
/// player chose.
/// </summary>
public delegate void MissionLaunchScreenResultDelegate(bool missionLaunchSuccess, MissionLaunchScreenResult missionLaunchResponse);
