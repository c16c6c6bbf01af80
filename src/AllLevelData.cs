/// <summary>
/// Serializable wrapper holding an array of LevelData records in one field.
/// </summary>
[System.Serializable]
public struct AllLevelData
{
    public LevelData[] LevelData;
}
