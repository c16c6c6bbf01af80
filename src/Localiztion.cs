/// <summary>
/// Serializable localization row: a uint ID plus one string field named after each Language member.
/// </summary>
[System.Serializable]
public struct Localiztion
{
    public uint ID;
    public string EN;
    public string ZH_TW;
    public string ZH_CH;
    public string JA;
    public string KO;
}
