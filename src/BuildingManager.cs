/*
 * Reads the building table from the BuildingData JSON asset. id n maps to entry n-1, so valid ids
 * run from 1 to Max(). Names are localized at call time.
 */
using UnityEngine;

/// <summary>
/// 建築資料表 (Resources/BuildingData)，id 從 1 開始。
/// </summary>
public class BuildingManager : Singleton<BuildingManager>
{
    BuildingData[] Data = JsonUtility.FromJson<AllBuildingData>(Resources.Load<TextAsset>("BuildingData").text).BuildingData;

    public int Max() { return Data.Length; }

    public float Earn(int id) { return Data[id - 1].Earn; }

    public float Cost(int id) { return Data[id - 1].Cost; }

    public string Name(int id) { return Singleton<LocaliztionManager>.Instance.LocaliztionText(Data[id - 1].Name); }
}
