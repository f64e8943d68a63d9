using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Turns cached XML text into game data objects. Building an XmlSerializer is slow, so one is
/// kept per type. The file name only labels errors: text that fails to deserialize is logged
/// with it and gives null.
/// </summary>
public class XmlDeserializerInstance
{
    private Dictionary<Type, XmlSerializer> _serializers = new Dictionary<Type, XmlSerializer>();

    public T Load<T>(string file, string xml) where T : class
    {
        XmlSerializer serializer;
        if (!_serializers.TryGetValue(typeof(T), out serializer))
        {
            serializer = new XmlSerializer(typeof(T));
            _serializers[typeof(T)] = serializer;
        }

        try
        {
            using (StringReader reader = new StringReader(xml))
            {
                return serializer.Deserialize(reader) as T;
            }
        }
        catch (InvalidOperationException e)
        {
            RxLog.Error("XML deserialization failed for <" + file + ">: " + e.ToString(), RxLog.ReportingMethod.LocalAndRemote);
            return null;
        }
    }
}
