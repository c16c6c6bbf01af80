/*
 * Serializable achievement record holding an ID, four uint Name values, a uint Info, and parallel
 * sets of four Times and four Award values.
 */
using UnityEngine;

[System.Serializable]
public struct AchievementData
{
    public int ID;
    public uint Name1;
    public uint Name2;
    public uint Name3;
    public uint Name4;
    public uint Info;
    public int Times1;
    public int Times2;
    public int Times3;
    public int Times4;
    public float Award1;
    public float Award2;
    public float Award3;
    public float Award4;
}
