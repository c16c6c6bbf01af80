/// <summary>
/// 盒子種類(禮物類型)
/// </summary>
public enum BoxType
{
	/// <summary>
	/// Values 0 to 2 match PlaneState.BoxType.
	/// </summary>
	Common,//普通
	NormalGift,//普通禮物
	BigGift//大禮物
}
