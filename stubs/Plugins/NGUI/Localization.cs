// Stands in for NGUI: Localization, which reads the table in Resources/Localization ("KEY,language,language...").
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Localization
{
    private static string[] _languages;
    private static Dictionary<string, string[]> _table;
    private static string _language;

    public static string[] knownLanguages
    {
        get
        {
            Load();
            return _languages;
        }
    }

    /// <summary>
    /// The language kept in PlayerPrefs "Language", else the table's first; only a known one can be chosen.
    /// </summary>
    public static string language
    {
        get
        {
            if (_language == null)
            {
                string saved = PlayerPrefs.GetString("Language", knownLanguages[0]);
                _language = Array.IndexOf(knownLanguages, saved) >= 0 ? saved : knownLanguages[0];
            }
            return _language;
        }
        set
        {
            if (Array.IndexOf(knownLanguages, value) >= 0)
            {
                _language = value;
                PlayerPrefs.SetString("Language", value);
            }
        }
    }

    /// <summary>
    /// The key's text in the current language; an unknown key is returned as it is.
    /// </summary>
    public static string Get(string key)
    {
        Load();
        string[] texts;
        return _table.TryGetValue(key, out texts) ? texts[Array.IndexOf(_languages, language)] : key;
    }

    private static void Load()
    {
        if (_table != null)
        {
            return;
        }
        string[] lines = Resources.Load<TextAsset>("Localization").text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        _languages = lines[0].Substring(lines[0].IndexOf(',') + 1).Split(',');
        _table = new Dictionary<string, string[]>();
        for (int i = 1; i < lines.Length; ++i)
        {
            int comma = lines[i].IndexOf(',');
            _table[lines[i].Substring(0, comma)] = lines[i].Substring(comma + 1).Split(',');
        }
    }
}
