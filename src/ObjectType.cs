/// <summary>
/// 格子上的東西: 0 空格, 1 盒子, 2 積木
/// </summary>
public enum ObjectType
{
    Empty = 0,
    Box = 1,
    Building = 2
}
