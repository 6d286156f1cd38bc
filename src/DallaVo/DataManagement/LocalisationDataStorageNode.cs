using System;
using System.Collections.Generic;
using System.Reflection;
using DallaVo.Localisation;
using UnityEngine;
namespace DallaVo.DataManagement
{
	/// <summary>
	/// Loads its sheet from Resources/Localisation/&lt;sheet&gt;: a header line "key", "en", then a
	/// column per language, and one key a line, tab-separated, "\n" written for a new line. Each
	/// key takes the cell of Locale.Language, or the English one when that column or cell is
	/// missing.
	/// </summary>
	public abstract class LocalisationDataStorageNode : DataStorageNode, ILocalisationConverter
	{
		const string Folder = "Localisation/";
		const string DefaultLanguage = "en";

		readonly Dictionary<string, string> texts = new Dictionary<string, string>();

		protected LocalisationDataStorageNode()
		{
			string sheet = GetType().GetCustomAttribute<SheetAttribute>().name;
			string[] lines = Resources.Load<TextAsset>(Folder + sheet).text.Split('\n');
			string[] header = lines[0].TrimEnd('\r').Split('\t');
			int english = Array.IndexOf(header, DefaultLanguage);
			int language = Array.IndexOf(header, Locale.Language);
			for (int i = 1; i < lines.Length; i++)
			{
				string[] cells = lines[i].TrimEnd('\r').Split('\t');
				if (cells[0].Length == 0)
				{
					continue;
				}

				string text = language >= 0 && language < cells.Length && cells[language].Length > 0 ? cells[language] : cells[english];
				texts[cells[0]] = text.Replace("\\n", "\n");
			}
		}

		public string ConvertLocalisationText(string key)
		{
			string text;
			return texts.TryGetValue(key, out text) ? text : key;
		}
	}
}
