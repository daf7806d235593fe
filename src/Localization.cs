using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Game texts by key for the current language, from Resources/Lang/&lt;code&gt; (key=value lines).
/// A missing key reads as the key itself.
/// </summary>
public static class Localization
{
    public static string langCode = "eng";

    static Dictionary<string, string> texts = new Dictionary<string, string>();

    public static void setLanguageCode(string code)
    {
        langCode = code;
        texts = new Dictionary<string, string>();
        TextAsset file = Resources.Load<TextAsset>("Lang/" + code);
        if (file == null)
        {
            return;
        }
        foreach (string line in file.text.Split('\n'))
        {
            int eq = line.IndexOf('=');
            if (eq > 0)
            {
                texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).TrimEnd('\r');
            }
        }
    }

    public static string getLocalizedString(string key)
    {
        string text;
        return texts.TryGetValue(key, out text) ? text : key;
    }

    public static string getLocalizedBullet(string key)
    {
        return getLocalizedString(key);
    }
}
