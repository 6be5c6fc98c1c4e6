/*
 * Holds the player's progress and settings as plain serializable lists and fields; the Find
 * methods search them by id, giving null for a missing level or skin and false for a missing
 * chest.
 */
using System;
using System.Collections.Generic;

// The player's saved progress and settings.
[Serializable]
public class Data
{
    public List<LevelData> Levels = new List<LevelData>();
    public List<SkinData> Skins = new List<SkinData>();
    public List<int> Chests = new List<int>();
    public int Coins;
    public int СurrentLevelId;
    public int CurrentSkinId;
    public int NextLevelId;
    public int segmentId = -1;
    public bool Music;
    public bool Sound;
    public bool Blood;

    public LevelData FindLevelDataById(int levelId)
    {
        return Levels.Find(level => level.Id == levelId);
    }

    public SkinData FindSkinDataById(int skinId)
    {
        return Skins.Find(skin => skin.Id == skinId);
    }

    public bool FindChestDataById(int id)
    {
        return Chests.Contains(id);
    }
}
