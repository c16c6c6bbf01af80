/*
 * Loads the PlaceData JSON table once, when the singleton is created. It answers per-level lookups
 * at index level - 1 for camera size, camera position and the level's new ground tile, and Place
 * turns grid cells into world positions.
 */
using UnityEngine;

/// <summary>
/// 地面位置與鏡頭 (Resources/PlaceData，等級 1..40)。
/// 地面每排三塊，間距 4.5，往下排列；PlaceX 是欄 (-1..1)，PlaceY 是排 (0 起)。
/// </summary>
public class PlaceManager : Singleton<PlaceManager>
{
    PlaceData[] Data = JsonUtility.FromJson<AllPlaceData>(Resources.Load<TextAsset>("PlaceData").text).PlaceData;

    public float CameraSize(int level) { return Data[level - 1].CameraSize; }

    public Vector2 Pos(int level) { return new Vector2(Data[level - 1].PosX, Data[level - 1].PosY); }

    // 一開始的六塊地: 兩排三塊
    public Vector2[] GetDefaultPlace()
    {
        Vector2[] place = new Vector2[6];
        for (int i = 0; i < 6; i++) place[i] = Place(i % 3 - 1, i / 3);
        return place;
    }

    // 該等級新增的地面位置
    public Vector2 GetVector2(int level) { return Place(Data[level - 1].PlaceX, Data[level - 1].PlaceY); }

    /// <summary>
    /// For example, column 1, row 1 gives (4.5, -2.5).
    /// </summary>
    static Vector2 Place(int x, int y) { return new Vector2(x * 4.5f, 2f - y * 4.5f); }
}
