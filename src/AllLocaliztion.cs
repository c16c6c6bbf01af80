/// <summary>
/// Serializable wrapper holding an array of Localiztion rows in one field.
/// </summary>
[System.Serializable]
public struct AllLocaliztion
{
    public Localiztion[] LocaliztionData;
}
