using System.Collections.Generic;
using UnityEngine;

// Shows the text of m_tokenId in the current language on this object's TextMesh.
// The texts come from Resources/Localization.txt: a header row "token<TAB>language...", then one row per token.
public class LocalizedText : MonoBehaviour {

	public string m_tokenId;
	public bool m_forceSysLanguage;

	private static Dictionary<string, Dictionary<string, string>> ms_texts;

	private void Start () {
		Refresh();
	}

	public void UpdateToken(string tokenId)
	{
		m_tokenId = tokenId;
		Refresh();
	}

	public void Refresh()
	{
		if (ms_texts == null)
			LoadTexts();

		// no language chosen yet: english
		Dictionary<string, string> texts;
		if (!ms_texts.TryGetValue(LanguageManager.CurrentLanguage, out texts))
			texts = ms_texts["english"];

		// a token missing from the data shows the token itself
		string text;
		GetComponent<TextMesh>().text = texts.TryGetValue(m_tokenId, out text) ? text : m_tokenId;
	}

	private static void LoadTexts()
	{
		ms_texts = new Dictionary<string, Dictionary<string, string>>(System.StringComparer.OrdinalIgnoreCase);
		string[] lines = Resources.Load<TextAsset>("Localization").text.Replace("\r", "").Split('\n');
		string[] languages = lines[0].Split('\t');
		for (int l = 1; l < languages.Length; l++)
			ms_texts[languages[l]] = new Dictionary<string, string>();

		for (int i = 1; i < lines.Length; i++)
		{
			string[] cells = lines[i].Split('\t');
			for (int l = 1; l < cells.Length; l++)
				ms_texts[languages[l]][cells[0]] = cells[l];
		}
	}
}
