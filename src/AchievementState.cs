/*
 * Serializable state holding one Times integer and four Get integers.
 */
using UnityEngine;

[System.Serializable]
public struct AchievementState
{
    public int Times;
    public int Get1;
    public int Get2;
    public int Get3;
    public int Get4;
}
