using UnityEngine;
using System.Collections;

/// <summary>
/// The game's texts from Resources/lang.txt, a key=text line each.
/// </summary>
public class Lang : Singleton<Lang> {

    Hashtable texts;

    /// <summary>
    /// An unknown key comes back as it is.
    /// </summary>
    public string getString(string key) {
        if (texts == null) {
            texts = new Hashtable();
            foreach (string line in Resources.Load<TextAsset>("lang").text.Split('\n')) {
                int split = line.IndexOf('=');
                if (split > 0)
                    texts[line.Substring(0, split)] = line.Substring(split + 1).Trim();
            }
        }
        if (texts.ContainsKey(key))
            return (string)texts[key];
        return key;
    }
}
