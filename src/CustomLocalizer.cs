using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up the game's texts in Resources/Localization.txt: a header line "key", then one column
/// per language code, then one tab-separated line per key. Init picks the column of the locale's
/// language, else "en". A key that is not in the file is returned as it is.
/// </summary>
public class CustomLocalizer : MonoBehaviour
{
    Dictionary<string, string> strings = new Dictionary<string, string>();
    bool loaded = false;

    public void Init(string locale)
    {
        strings.Clear();
        loaded = true;

        TextAsset asset = Resources.Load<TextAsset>("Localization");
        if (asset == null || string.IsNullOrEmpty(asset.text))
        {
            Debug.LogError("CustomLocalizer: Localization text not found");
            return;
        }

        string[] lines = asset.text.Replace("\r", "").Split('\n');
        string[] header = lines[0].Split('\t');

        // "en_US" and "en-US" both give "en".
        string language = locale == null ? "" : locale.Trim();
        int cut = language.IndexOfAny(new char[] { '_', '-' });
        if (cut >= 0)
        {
            language = language.Substring(0, cut);
        }
        language = language.ToLowerInvariant();

        int column = FindColumn(header, language);
        if (column < 0)
        {
            column = FindColumn(header, "en");
        }
        if (column < 0)
        {
            column = 1;
        }
        int english = FindColumn(header, "en");

        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            if (cells.Length < 2 || cells[0].Length == 0)
            {
                continue;
            }
            string value = column < cells.Length ? cells[column] : "";
            // A missing translation falls back to the English text.
            if (value.Length == 0 && english > 0 && english < cells.Length)
            {
                value = cells[english];
            }
            strings[cells[0]] = value;
        }
    }

    static int FindColumn(string[] header, string language)
    {
        for (int i = 1; i < header.Length; i++)
        {
            if (header[i].Trim().ToLowerInvariant() == language)
            {
                return i;
            }
        }
        return -1;
    }

    public string GetLocalizedString(string key)
    {
        if (!loaded)
        {
            Init("en");
        }
        string value;
        if (key != null && strings.TryGetValue(key, out value))
        {
            return value;
        }
        return key;
    }
}
