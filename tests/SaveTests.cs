using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void ProgressIsSavedAndLoadedBack()
    {
        World.New();
        World.Load("Menu");
        GameManager.OpenLevel(3);
        GameManager.AddCoins(50);
        GameManager.Save();

        Engine.Reset();
        World.Load("Menu");

        Assert.NotNull(GameManager.FindLevelDataById(3));
        Assert.Equal(50, GameManager.GetCoins());
    }
}
