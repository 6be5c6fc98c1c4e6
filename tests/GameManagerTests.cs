/*
 * Checks the game's saved progress from start to finish. Each test starts a fresh world and drives
 * the static GameManager through coins, skins, levels and chests. It then reads the save file back
 * through World.Saved to see what actually reached disk. Loading the Menu scene is expected to
 * read Data.bin before the asserts run.
 */
using System.Linq;
using System.Text.Json;
using Xunit;

public class GameManagerTests
{
    [Fact]
    public void AwakeLoadsTheSaveAddsTheScenesLevelsAndSaveWritesIt()
    {
        // No scene is loaded here, so the save can be written before anything reads it. The later
        // Menu load must then pick up those 7 coins.
        World.New();
        SaveHelper.Save("Data.bin", new Data { Coins = 7 });
        World.Load("Menu");
        Assert.Equal(7, GameManager.GetCoins());
        // Level 1 is found although it was never opened, so the load is expected to add it.
        Assert.NotNull(GameManager.FindLevelDataById(1));

        GameManager.OpenLevel(3);
        GameManager.Save();
        // Opening level 3 and saving gives ids 1 then 3, in that order.
        Assert.Equal(new[] { 1, 3 }, World.Saved.Levels.Select(l => l.Id));
    }

    [Fact]
    public void SaveHelperGivesTheDefaultWithoutAFileAndBringsBackWhatASaveWrote()
    {
        World.New();
        var fallback = new Data();
        // With no file, the very fallback object must come back, which Assert.Same checks by
        // reference.
        Assert.Same(fallback, SaveHelper.Load<Data>("Data.bin", fallback));

        var data = new Data { Coins = 5, CurrentSkinId = 2, NextLevelId = -1, segmentId = 3, Music = true, Blood = true };
        data.Levels.Add(new LevelData { Id = 2, Diamonds = 3 });
        data.Skins.Add(new SkinData { Id = 1 });
        data.Chests.Add(4);
        SaveHelper.Save("Data.bin", data);
        // IncludeFields makes both serializations include public fields as well as properties.
        // Every value set above must therefore survive the round trip.
        var options = new JsonSerializerOptions { IncludeFields = true };
        Assert.Equal(JsonSerializer.Serialize(data, options), JsonSerializer.Serialize(World.Saved, options));
    }

    [Fact]
    public void SkinsCostCoinsAndARandomSkinIsOneNotOwned()
    {
        World.New("Menu");
        // A fresh save has no coins, so buying skin 1 fails. After 150 coins it succeeds and
        // leaves 50, so skin 1 costs 100 here.
        Assert.False(GameManager.OpenSkin(1));
        GameManager.AddCoins(150);
        Assert.True(GameManager.OpenSkin(1));
        Assert.Equal(50, GameManager.GetCoins());
        Assert.Equal(2, GameManager.FreeSkins);

        // Random skins come out in any order, so the ids are sorted before comparing.
        var won = new[] { GameManager.OpenRandomSkin().Id, GameManager.OpenRandomSkin().Id };
        Assert.Equal(new[] { 2, 3 }, won.OrderBy(id => id));
        Assert.Equal(0, GameManager.FreeSkins);
    }

    [Fact]
    public void LevelsAndChestsOpenOnceAndTheBestDiamondsStay()
    {
        World.New("Menu");
        GameManager.OpenLevel(1);
        // Level 1 is already added by the load, and chest 5 is opened twice, yet each list must
        // hold one entry.
        GameManager.OpenChest(5);
        GameManager.OpenChest(5);
        Assert.Single(GameManager.Data.Levels);
        Assert.Single(GameManager.Data.Chests);

        GameManager.OpenNextLevel();
        Assert.NotNull(GameManager.FindLevelDataById(2));
        Assert.Equal(2, GameManager.GetNextLevelId());
        // Level 4 is expected to have no next level, so the next id reads -1.
        GameManager.SetCurrentLevel(4);
        Assert.Equal(-1, GameManager.GetNextLevelId());

        GameManager.UpdateLevel(1, 3);
        // A worse result of 2 must not replace the best of 3.
        GameManager.UpdateLevel(1, 2);
        Assert.Equal(3, GameManager.FindLevelDataById(1).Diamonds);
    }
}
