using System.Xml.Serialization;

/// <summary>
/// One FX cue of an ability or hit. As an ability fx event it waits for the named animation event
/// (eventName, eventTargetCount times) and plays on the target when target is "target", otherwise
/// on the attacker.
/// </summary>
public abstract class FXBaseDataBlock
{
	[XmlAttribute("event")]
	public string eventName = "hit";
	[XmlAttribute("event_count")]
	public int eventTargetCount = 0;
	[XmlAttribute("target")]
	public string target = "attacker";
}
