using System.Xml.Serialization;

/// <summary>
/// One step of a tutorial script. TutorialXML reads each step as the TutorialCommand_* subclass its
/// element names, and each public field marked XmlAttribute is read from the attribute of the same
/// name. Fields marked XmlIgnore are state the manager keeps while the step runs. A step whose
/// IsBlocking is true holds the script until the manager ends it; any other step runs and the
/// script goes straight on to the next one.
/// </summary>
public class TutorialCommandBase
{
	/// <summary>
	/// Which side of its target an arrow or tooltip is drawn on.
	/// </summary>
	public enum Placement
	{
		Top,
		Right,
		Left,
		Bottom
	}

	/// <summary>
	/// The combat team a spawner index counts in.
	/// </summary>
	public enum EntityTeamType
	{
		Player,
		Enemy
	}

	/// <summary>
	/// Set while a step waits on a server reply; the manager holds the step until it clears.
	/// </summary>
	[XmlIgnore]
	public bool isWaiting = false;

	/// <summary>
	/// Set when the reply failed and the player chose to try again; the manager then runs the
	/// step once more.
	/// </summary>
	[XmlIgnore]
	public bool hasError = false;

	public virtual bool IsBlocking()
	{
		return false;
	}

	/// <summary>
	/// Called when the reply a step waits on has been dealt with.
	/// </summary>
	public void Unblock(bool withError)
	{
		hasError = withError;
		isWaiting = false;
	}
}
