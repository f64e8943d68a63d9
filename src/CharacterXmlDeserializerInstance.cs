/// <summary>
/// Deserializes character XML, which every hero and enemy loads again whenever its abilities are
/// rebuilt. It keeps its own serializer apart from the generic one; LoadXML routes CharacterXML
/// here and everything else to GameDataManager.genericXmlDeserializer.
/// </summary>
public class CharacterXmlDeserializerInstance : XmlDeserializerInstance
{
}
