/*
 * A level's id and diamond count, as kept in Data.Levels.
 */
using System;

[Serializable]
public class LevelData
{
    public int Id;
    public int Diamonds;
}
