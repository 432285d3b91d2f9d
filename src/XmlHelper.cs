using UnityEngine;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Reads and writes the XmlSerializer data classes, from a Resources text asset or from a file.
/// </summary>
public static class XmlHelper
{
	public static T LoadXmlResourceFile<T>(string resourcePath)
	{
		TextAsset textAsset = (TextAsset)Resources.Load(resourcePath, typeof(TextAsset));
		using(StringReader reader = new StringReader(textAsset.text))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}
	}
	
	public static T LoadXmlFile<T>(string filePath)
	{
		using(FileStream stream = File.OpenRead(filePath))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(stream);
		}
	}
	
	public static void SaveXmlFile<T>(string filePath, T data)
	{
		using(FileStream stream = File.Create(filePath))
		{
			new XmlSerializer(typeof(T)).Serialize(stream, data);
		}
	}
}
