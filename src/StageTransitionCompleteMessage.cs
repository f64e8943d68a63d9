/// <summary>
/// Sent once the stage banner has faded and the stage can be fought.
/// </summary>
public class StageTransitionCompleteMessage : EventManagerEvent { public StageTransitionCompleteMessage() { okToIgnoreJson = true; } }
