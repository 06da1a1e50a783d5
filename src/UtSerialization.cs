using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads the game's serialized data objects (such as the store catalogue, ItemsInStoreData) from
/// the XML that their classes' XML attributes describe.
/// </summary>
public static class UtSerialization
{
	public static T DeserializeBinary<T>(byte[] inBytes)
	{
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		return (T)serializer.Deserialize(new MemoryStream(inBytes));
	}
}
