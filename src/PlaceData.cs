/// <summary>
/// Serializable record per Level: PlaceX and PlaceY integers, two camera sizes and a float
/// position.
/// </summary>
[System.Serializable]
public struct PlaceData
{
    public int Level;
    public int PlaceX;
    public int PlaceY;
    public float CameraSize;
    public float CameraSizeForX;
    public float PosX;
    public float PosY;
}
