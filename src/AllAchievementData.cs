/// <summary>
/// Serializable wrapper holding an array of AchievementData records in one field.
/// </summary>
[System.Serializable]
public struct AllAchievementData
{
    public AchievementData[] AchievementData;
}
