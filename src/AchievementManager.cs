/*
 * Reads the achievement table from the AchievementData JSON text asset when the singleton is
 * created. For each id it gives four tiers of target counts, awards and names, plus an info text.
 * id n reads entry n-1, so id 0 or an id past the table's end throws. Names and info are looked up
 * through LocaliztionManager in the current language.
 */
using UnityEngine;

/// <summary>
/// 成就資料表 (Resources/AchievementData)，id 1..8，每種四階。
/// </summary>
public class AchievementManager : Singleton<AchievementManager>
{
    AchievementData[] Data = JsonUtility.FromJson<AllAchievementData>(Resources.Load<TextAsset>("AchievementData").text).AchievementData;

    public int Times1(int id) { return Data[id - 1].Times1; }
    public int Times2(int id) { return Data[id - 1].Times2; }
    public int Times3(int id) { return Data[id - 1].Times3; }
    public int Times4(int id) { return Data[id - 1].Times4; }

    public float Award1(int id) { return Data[id - 1].Award1; }
    public float Award2(int id) { return Data[id - 1].Award2; }
    public float Award3(int id) { return Data[id - 1].Award3; }
    public float Award4(int id) { return Data[id - 1].Award4; }

    public string Name1(int id) { return Text(Data[id - 1].Name1); }
    public string Name2(int id) { return Text(Data[id - 1].Name2); }
    public string Name3(int id) { return Text(Data[id - 1].Name3); }
    public string Name4(int id) { return Text(Data[id - 1].Name4); }

    // 說明文字，{0} 放目標次數
    public string Info(int id) { return Text(Data[id - 1].Info); }

    /// <summary>
    /// Uses the localization dictionary's indexer, so an ID missing from the table throws instead
    /// of returning empty text.
    /// </summary>
    string Text(uint id) { return Singleton<LocaliztionManager>.Instance.LocaliztionText(id); }
}
