/*
 * Serializable pair of a Level number and an Exp integer.
 */
using System;

[Serializable]
public struct LevelData
{
    public int Level;
    public int Exp;
}
