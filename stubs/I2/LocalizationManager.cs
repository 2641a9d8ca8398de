// Stand-in for I2 Localization's LocalizationManager.
// The texts come from the game's terms table Resources/terms.csv: a header `term,English,Swedish`,
// then one term per line; fields holding commas are quoted with double quotes ("" for a quote).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		public delegate void OnLocalizeCallback();

		public static event OnLocalizeCallback OnLocalizeEvent;

		static string _currentLanguage = "English";
		static List<string> _languages;
		static Dictionary<string, string[]> _terms;

		// Setting it switches the language and raises OnLocalizeEvent.
		public static string CurrentLanguage
		{
			get { return _currentLanguage; }
			set
			{
				_currentLanguage = value;
				if (OnLocalizeEvent != null)
					OnLocalizeEvent();
			}
		}

		// The term's text in the current language (English when the language has no column);
		// a term missing from the table gives the term itself.
		public static string GetTermTranslation(string Term)
		{
			Load();
			string[] row;
			if (Term == null || !_terms.TryGetValue(Term, out row))
			{
				Debug.LogWarning("Missing localization term: " + Term);
				return Term;
			}
			int column = _languages.IndexOf(_currentLanguage);
			if (column < 0)
				column = 0;
			return column < row.Length ? row[column] : "";
		}

		// For the host: back to English with no subscribers; the table is read again on next use.
		public static void Reset()
		{
			_currentLanguage = "English";
			OnLocalizeEvent = null;
			_languages = null;
			_terms = null;
		}

		static void Load()
		{
			if (_terms != null)
				return;
			_languages = new List<string>();
			_terms = new Dictionary<string, string[]>();

			TextAsset asset = Resources.Load("terms") as TextAsset;
			if (asset == null)
			{
				Debug.LogError("Localization: Resources/terms.csv not found");
				return;
			}

			string[] lines = asset.text.Replace("\r", "").Split('\n');
			List<string> header = SplitCsvLine(lines[0]);
			for (int i = 1; i < header.Count; i++)
				_languages.Add(header[i]);

			for (int i = 1; i < lines.Length; i++)
			{
				if (lines[i].Trim().Length == 0)
					continue;
				List<string> fields = SplitCsvLine(lines[i]);
				_terms[fields[0]] = fields.GetRange(1, fields.Count - 1).ToArray();
			}
		}

		static List<string> SplitCsvLine(string line)
		{
			List<string> fields = new List<string>();
			StringBuilder field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < line.Length; i++)
			{
				char c = line[i];
				if (quoted)
				{
					if (c == '"' && i + 1 < line.Length && line[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else if (c == '"')
						quoted = false;
					else
						field.Append(c);
				}
				else if (c == '"')
					quoted = true;
				else if (c == ',')
				{
					fields.Add(field.ToString());
					field.Clear();
				}
				else
					field.Append(c);
			}
			fields.Add(field.ToString());
			return fields;
		}
	}
}
