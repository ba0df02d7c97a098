// Stand-in for NGUI's Localization: the English text for a key from Resources/Localization.txt
// (a "KEY,English" header, then "key,text" lines); the key itself when it has none.
using System;
using System.Collections.Generic;
using System.IO;

public static class Localization
{
    static Dictionary<string, string> texts;

    public static string Get(string key)
    {
        if (texts == null)
        {
            texts = new Dictionary<string, string>();
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization.txt");
            if (File.Exists(file))
                foreach (string line in File.ReadAllLines(file))
                    if (line.IndexOf(',') > 0) texts[line.Substring(0, line.IndexOf(','))] = line.Substring(line.IndexOf(',') + 1);
        }
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }
}
