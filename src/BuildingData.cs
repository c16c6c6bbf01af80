/*
 * Serializable building record: an ID, a uint Name, and float Earn and Cost.
 */
using UnityEngine;

[System.Serializable]
public struct BuildingData
{
    public int ID;
    public uint Name;
    public float Earn;
    public float Cost;
}
