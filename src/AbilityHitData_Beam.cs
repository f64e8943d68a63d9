using System.Xml.Serialization;

/// <summary>
/// A hit drawn as a beam from the attacker to the target, started at the launch event.
/// </summary>
public class AbilityHitData_Beam : AbilityHitData
{
	[XmlArray(ElementName = "beams")]
	[XmlArrayItem("beam", typeof(BeamVFXDataBlock))]
	public BeamVFXDataBlock[] BeamVFXData { get; set; } = new BeamVFXDataBlock[0];
}
