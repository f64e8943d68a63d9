using Assets.Scripts.Game.MissionLaunch;

/// <summary>
/// Called when an arena or tournament launch closes: whether it went ahead, and the team chosen
/// with the battle built against the opponent.
/// </summary>
public delegate void ArenaLaunchScreenResultDelegate(bool missionLaunchSuccess, ArenaLaunchScreenResult missionLaunchResponse);
