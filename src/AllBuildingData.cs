/// <summary>
/// Serializable wrapper holding an array of BuildingData records in one field.
/// </summary>
[System.Serializable]
public struct AllBuildingData
{
    public BuildingData[] BuildingData;
}
