/// <summary>
/// Sound名稱
/// </summary>
/// <remarks>需要修改在SoundMgr</remarks>
public enum SoundName
{
	/// <summary>
	/// Zero is also default(SoundName); the names after it count up to OpenBox = 12.
	/// </summary>
	None = 0,
	TapBox,
	BoxDrop,
	FuseBuilding,
	NewBuilding,
	NewGround,
	BuildingEarnMoney,
	Confetti,
	Buttons,
	ShopButtons,
	SpinStart,
	SpinStop,
	OpenBox
}
