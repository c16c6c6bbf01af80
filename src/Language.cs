/// <summary>
/// Five language codes, valued EN = 0 through KO = 4; Localiztion has one string field for each.
/// </summary>
public enum Language
{
	EN,
	ZH_TW,
	ZH_CH,
	JA,
	KO,
}
