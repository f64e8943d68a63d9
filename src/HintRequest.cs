/// <summary>
/// Asks the mission for a hint on the current turn.
/// </summary>
public class HintRequest : EventManagerEvent { public HintRequest() { okToIgnoreJson = true; } }
