using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the texts of one language. GameManager picks the language at start; the texts come from
/// Resources/Localization/&lt;language&gt;, a JSON list of key and value pairs.
/// </summary>
public class LocalizationManager : Singleton<LocalizationManager>
{
    private Dictionary<string, string> _localizedText = new Dictionary<string, string>();
    private string _missingTextString = "Localized text not found";

    public void LoadLocalizedText(string language)
    {
        _localizedText = new Dictionary<string, string>();

        TextAsset file = Resources.Load<TextAsset>("Localization/" + language);
        if (file == null)
        {
            Debug.LogError("Cannot find the localization file " + language);
            return;
        }

        LocalizationData data = JsonUtility.FromJson<LocalizationData>(file.text);
        for (int i = 0; i < data.items.Length; i++)
        {
            _localizedText[data.items[i].key] = data.items[i].value;
        }
    }

    /// <summary>
    /// A key with no text logs a warning and shows a marker with the key, so the gap is visible.
    /// </summary>
    public string GetLocalizedValue(string key)
    {
        string result;
        if (_localizedText.TryGetValue(key, out result))
            return result;

        Debug.LogWarning("No localized text for " + key);
        return _missingTextString + ": " + key;
    }
}

[System.Serializable]
public class LocalizationData
{
    public LocalizationItem[] items;
}

[System.Serializable]
public class LocalizationItem
{
    public string key;
    public string value;
}
