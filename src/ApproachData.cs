using System.Xml.Serialization;

/// <summary>
/// Makes an ability run up to its target: the attacker covers ApproachPerc of the way (scaled by
/// the target's approach multiplier) and runs back to its spot over ResetTime seconds.
/// </summary>
public class ApproachData
{
	[XmlAttribute("perc")]
	public float ApproachPerc = 0.8f;
	[XmlAttribute("reset_time")]
	public float ResetTime = 0.3f;
}
