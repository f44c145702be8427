using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text table asset; Init makes its entries the ones __ looks up.
/// </summary>
[CreateAssetMenu(fileName = "I18n", menuName = "Data/I18n", order = 0)]
public class I18n : ScriptableObject
{
    public I18nEntry[] entries;

    static Dictionary<string, string> texts = new Dictionary<string, string>();

    public void Init()
    {
        texts.Clear();
        foreach (var e in entries)
        {
            texts[e.key] = e.text;
        }
    }

    /// <summary>
    /// The key's text with args put in by string.Format, for example "Day {0}" with 3 gives "Day 3";
    /// an unknown key is returned as it is.
    /// </summary>
    public static string __(string key, params object[] args)
    {
        string text;
        if (key != null && texts.TryGetValue(key, out text))
        {
            return string.Format(text, args);
        }
        return key;
    }
}

[Serializable]
public class I18nEntry
{
    public string key;
    public string text;
}
