/*
 * The game's texts, read once from the app file Localization.xml: <Localization><Text key="...">text</Text>...
 * T falls back to the key itself; XmlTaglocalization, used for tags named in XML settings, falls back to an
 * empty string so that callers can keep their own text.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

public static class Localization
{
	private static Dictionary<string, string> texts;

	internal static bool TryGet(string key, out string text)
	{
		if (texts == null)
		{
			string xml = FileManager.LoadAppFile("Localization.xml");
			texts = xml == string.Empty ? new Dictionary<string, string>()
				: XDocument.Parse(xml).Root.Elements("Text").ToDictionary(e => (string)e.Attribute("key"), e => e.Value);
		}
		return texts.TryGetValue(key ?? string.Empty, out text);
	}

	public static string T(string key)
	{
		string text;
		return TryGet(key, out text) ? text : key;
	}
}

public static class XmlTaglocalization
{
	public static string GetLocalizationTextFromTag(string tag)
	{
		string text;
		return Localization.TryGet(tag, out text) ? text : string.Empty;
	}
}
