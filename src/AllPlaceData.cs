/// <summary>
/// Serializable wrapper holding an array of PlaceData records in one field.
/// </summary>
[System.Serializable]
public struct AllPlaceData
{
    public PlaceData[] PlaceData;
}
