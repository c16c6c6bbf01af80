/*
 * Loads every localized row into a dictionary keyed by ID when the singleton is created.
 * LocaliztionText picks the column for PlayerPrefsManager.NowLanguage each time it is called, so a
 * language change takes effect on the next lookup.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多語系文字 (Resources/Localiztion)，依 PlayerPrefsManager.NowLanguage 取欄位。
/// </summary>
public class LocaliztionManager : Singleton<LocaliztionManager>
{
    static List<TextLocalization> TextLocalizationList = new List<TextLocalization>();

    Dictionary<uint, Localiztion> LocaliztionDictionary = new Dictionary<uint, Localiztion>();

    public LocaliztionManager()
    {
        foreach (Localiztion data in JsonUtility.FromJson<AllLocaliztion>(Resources.Load<TextAsset>("Localiztion").text).LocaliztionData)
            LocaliztionDictionary[data.ID] = data;
    }

    public static void AddTextLocalization(TextLocalization t)
    {
        TextLocalizationList.Add(t);
    }

    public string LocaliztionText(uint id)
    {
        // An unknown id throws KeyNotFoundException.
        Localiztion data = LocaliztionDictionary[id];
        switch (PlayerPrefsManager.NowLanguage)
        {
            case "ZH_TW": return data.ZH_TW;
            case "ZH_CH": return data.ZH_CH;
            case "JA": return data.JA;
            case "KO": return data.KO;
            // Any other language code, including an unset one, falls back to English.
            default: return data.EN;
        }
    }
}
