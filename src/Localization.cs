using UnityEngine;
using System.Collections.Generic;

// Texts in the player's language, from Resources/Localization/<language>.txt in key=text lines.
public static class Localization 
{
	// the parsed table, read once
	private static Dictionary<string, string> texts;

	// the text for key, or the key itself when there is none
	public static string GetText(string key)
	{
		if(texts == null)
		{
			texts = new Dictionary<string, string>();
			TextAsset file = Resources.Load<TextAsset>("Localization/" + Application.systemLanguage);
			if(file != null)
			{
				foreach(string line in file.text.Split('\n'))
				{
					// split at the first '=' only, so texts may hold one
					int split = line.IndexOf('=');
					if(split > 0)
						texts[line.Substring(0, split)] = line.Substring(split + 1).TrimEnd('\r');
				}
			}
		}

		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
