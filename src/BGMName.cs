/// <summary>
/// BGM名称
/// </summary>
/// <remarks>需要修改在SoundMgr</remarks>
public enum BGMName
{
	/// <summary>
	/// None is 0 so an unset value plays nothing.
	/// </summary>
	None = 0,
	Stage1,
}
