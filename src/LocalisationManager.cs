using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Texts by key from the table Resources/Localisation/Localisation (a key column, then one column per
/// language named as in LanguageType); a key with no text in the language gives the English text, an
/// unknown key gives the key itself.
/// </summary>
public class LocalisationManager : SingletonMonoBehaviour<LocalisationManager>
{
	private const string TEXTS_PATH = "Localisation/Localisation";
	private const string LOGO_PATH = "Localisation/logo_";

	public LanguageType languageType;
	public Sprite pictureIco;

	private readonly Dictionary<string, string> texts = new Dictionary<string, string>();

	public int RealLanguageIndex
	{
		get { return (int)languageType; }
	}

	protected override void Awake()
	{
		base.Awake();
		var systemLanguage = Application.systemLanguage;
		bool isChinese = systemLanguage == SystemLanguage.Chinese
			|| systemLanguage == SystemLanguage.ChineseSimplified
			|| systemLanguage == SystemLanguage.ChineseTraditional;
		languageType = isChinese ? LanguageType.Chinese : LanguageType.English;
		pictureIco = Resources.Load<Sprite>(LOGO_PATH + languageType);
		LoadTexts();
	}

	public string GetTextByKey(string key)
	{
		string text;
		if (key != null && texts.TryGetValue(key, out text))
		{
			return text;
		}
		return key;
	}

	private void LoadTexts()
	{
		var table = Resources.Load<TextAsset>(TEXTS_PATH);
		if (table == null)
		{
			CustomDebug.LogError("Localisation table not found: " + TEXTS_PATH);
			return;
		}

		string[,] grid = CSVReader.SplitCsvGrid(table.text);
		int columns = grid.GetUpperBound(0);
		int rows = grid.GetUpperBound(1);
		int englishColumn = 1;
		int languageColumn = englishColumn;
		for (int x = 1; x < columns; x++)
		{
			if (grid[x, 0] == languageType.ToString())
			{
				languageColumn = x;
			}
		}

		for (int y = 1; y < rows; y++)
		{
			string key = grid[0, y];
			if (string.IsNullOrEmpty(key))
			{
				continue;
			}

			string text = grid[languageColumn, y];
			if (string.IsNullOrEmpty(text))
			{
				text = grid[englishColumn, y] ?? string.Empty;
			}
			texts[key] = text.Replace("\\n", "\n");
		}
	}
}
