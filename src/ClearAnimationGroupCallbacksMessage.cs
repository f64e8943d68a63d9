/// <summary>
/// Tells the visual script controller to drop the completion callbacks of the groups it holds.
/// </summary>
public class ClearAnimationGroupCallbacksMessage : EventManagerEvent { public ClearAnimationGroupCallbacksMessage() { okToIgnoreJson = true; } }
