/*
 * Reads and writes text files. User files live under the persistent data path and can be written; app
 * files ship with the game under StreamingAssets and are only read. A missing file reads as an empty
 * string.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

public static class FileManager
{
	public static string LoadUserFile(string fileName)
	{
		return Read(Path.Combine(Application.persistentDataPath, fileName));
	}

	public static string LoadAppFile(string fileName)
	{
		return Read(Path.Combine(Application.streamingAssetsPath, fileName));
	}

	/// <summary>
	/// Writes into subFolder of the user folder, appending or replacing; with backup set, the previous file
	/// is kept beside it as .bak. onSaved, when given, is told whether the write succeeded.
	/// </summary>
	public static void SaveUserFile(string fileName, string content, bool append, string subFolder, Action<bool> onSaved, bool backup)
	{
		string path = Path.Combine(Application.persistentDataPath, subFolder, fileName);
		try
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			if (backup && File.Exists(path)) File.Copy(path, path + ".bak", true);
			if (append) File.AppendAllText(path, content); else File.WriteAllText(path, content);
		}
		catch (IOException e)
		{
			Debug.LogError("FileManager.SaveUserFile " + path + ": " + e.Message);
			if (onSaved != null) onSaved(false);
			return;
		}
		if (onSaved != null) onSaved(true);
	}

	public static void DeleteUserFile(string fileName)
	{
		File.Delete(Path.Combine(Application.persistentDataPath, fileName));
	}

	private static string Read(string path)
	{
		return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
	}
}

/// <summary>
/// Turns objects into XML text and back with XmlSerializer.
/// </summary>
public static class XML
{
	public static T DeserializeObject<T>(string xml)
	{
		using (var reader = new StringReader(xml))
		{
			return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
		}
	}

	public static string SerializeObject<T>(T value)
	{
		using (var writer = new StringWriter())
		{
			new XmlSerializer(typeof(T)).Serialize(writer, value);
			return writer.ToString();
		}
	}
}
