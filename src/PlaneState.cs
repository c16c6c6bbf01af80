[System.Serializable]
public struct PlaneState
{
    /// <summary>
    /// 0 空格, 1 盒子, 2 積木
    /// </summary>
    public int ObjectType; 
    /// <summary>
    /// 0 普通箱, 1 禮物箱, 2 大禮物箱
    /// </summary>
    public int BoxType;    
    /// <summary>
    /// Level of the object held in this plane cell.
    /// </summary>
    public int Level;
}
