using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Looks up the game's texts in Resources/Localization.txt: a header line "key" followed by one
/// language code per column, then one tab-separated line per key. Init picks the column of the
/// locale's language, else "en". A key that is not in the file is returned as it is.
/// </summary>
public class CustomLocalizer : MonoBehaviour
{
    Dictionary<string, string> strings = new Dictionary<string, string>();

    public void Init(string locale)
    {
        string[] lines = Resources.Load<TextAsset>("Localization").text.Replace("\r", "").Split('\n');
        List<string> header = new List<string>(lines[0].Split('\t'));

        // "en_US" and "en-US" both give "en".
        int column = header.IndexOf(locale.Split('_', '-')[0].ToLowerInvariant());
        if (column < 1)
        {
            column = header.IndexOf("en");
        }

        strings.Clear();
        for (int i = 1; i < lines.Length; i++)
        {
            string[] cells = lines[i].Split('\t');
            if (cells.Length > column)
            {
                strings[cells[0]] = cells[column];
            }
        }
    }

    public string GetLocalizedString(string key)
    {
        string value;
        return strings.TryGetValue(key, out value) ? value : key;
    }
}
