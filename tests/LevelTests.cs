/*
 * Plays scenes through the simulated engine: level select, finishing and dying, pause and restart,
 * the menu button, and the promo dialog. Results are read from objects found in the loaded scene,
 * from the save file, and from Time.timeScale. Player searches inactive objects too, because a
 * dead player is deactivated. Start is the position the Level1 scene is expected to put the player
 * back to.
 */
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Passing true includes inactive objects, so the player is still found after death hides it.
    /// </summary>
    static PlayerController Player => Object.FindObjectOfType<PlayerController>(true);
    static readonly Vector3 Start = new Vector3(2, 1, 0);

    [Fact]
    public void LevelSelectShowsOpenLevelsAndATapLoadsOne()
    {
        World.New();
        var data = new Data();
        data.Levels.Add(new LevelData { Id = 2 });
        SaveHelper.Save("Data.bin", data);
        World.Load("Levels");
        // Only level 2 is saved, and the label found as Text#2 is expected to read 2.
        Assert.Equal("2", Program.Find("Text#2").GetComponent<Text>().text);

        // Tapping the panel found as Panel(Clone)#3 must leave the scene on Levels. Tapping #2
        // loads Level2 and makes it current.
        World.Tap("Panel(Clone)#3");
        Assert.Equal("Levels", World.Scene);
        World.Tap("Panel(Clone)#2");
        Assert.Equal("Level2", World.Scene);
        Assert.Equal(2, GameManager.GetCurrentLevel());
    }

    [Fact]
    public void FinishingALevelOpensAndSavesTheNext()
    {
        World.New("Level1");
        // Ending level 1 must do all of the following: freeze time, make level 2 current and save
        // it as open, show the completed dialog, and send a progress event.
        Messenger.Invoke("OnGameEnded");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(2, GameManager.GetCurrentLevel());
        Assert.NotNull(World.Saved.FindLevelDataById(2));
        Assert.True(World.Shown("CompletedDialog"));
        Assert.Contains("Progress/LevelCompleted", Analytics.sent);
    }

    [Fact]
    public void AfterTheLastLevelOrInTheGeneratorNoLevelOpens()
    {
        World.New("Level4");
        // Level 4 is treated as the last, so no level opens and NextLevelId is -1.
        GameManager.SetCurrentLevel(4);
        Messenger.Invoke("OnGameEnded");
        Assert.Equal(-1, GameManager.Data.NextLevelId);

        // In the Generator the end shows its own dialog and opens nothing. Level 2 therefore stays
        // absent even with current level 1.
        World.Load("Generator");
        GameManager.SetCurrentLevel(1);
        Messenger.Invoke("OnGameEnded");
        Assert.True(World.Shown("CompletedGeneratorDialog"));
        Assert.Null(GameManager.FindLevelDataById(2));
    }

    [Fact]
    public void DeathScattersThePlayerAndATapBringsItBack()
    {
        World.New("Level1");
        // The player is moved off the start, so the respawn check proves a reset. The scattered
        // part is then compared with this death position.
        Player.transform.position = new Vector3(5, 3, 0);
        Messenger.Invoke("OnPlayerDied");
        Assert.Equal(1, GameManager.GetDieCount());
        Assert.False(Player.gameObject.activeSelf);
        Assert.Equal(new Vector3(5, 3, 0), Program.Find("Part#2").transform.position);
        Assert.True(Object.FindObjectOfType<ParticleSystem>().isPlaying);
        Assert.True(Object.FindObjectOfType<LevelHelper>().die.isPlaying);

        World.Tap("BigRespawn");
        // Wait(0) still runs one frame, giving the respawn time to reactivate the player before
        // the checks.
        World.Wait(0);
        Assert.True(Player.gameObject.activeSelf);
        Assert.Equal(Start, Player.transform.position);
        // The camera is expected to jump to the start along with the player.
        Assert.Equal(Start, CameraFollow.Instance.transform.position);
    }

    [Fact]
    public void OneDeathAllowsOneRespawnAndSoundOffPlaysNoDeathSound()
    {
        World.New("Level1");
        GameManager.SetSound(false);
        var listener = Scenes.Add<Listener>("Listener");
        Messenger.RegisterAll(listener);
        // A tap before any death must not respawn. After the one death only the first of two taps
        // counts, so the listener sees exactly one OnPlayerRespawned.
        World.Tap("BigRespawn");
        Messenger.Invoke("OnPlayerDied");
        World.Tap("BigRespawn");
        World.Tap("BigRespawn");
        Assert.Equal(1, listener.count);
        // With sound off, the death sound must not be playing.
        Assert.False(Object.FindObjectOfType<LevelHelper>().die.isPlaying);
    }

    [Fact]
    public void PauseStopsTimeShowsTheSettingsAndSavesTheToggles()
    {
        World.New("Level1");
        World.Tap("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, World.Slider("MusicSlider").value);
        // Moving the slider alone writes the save; there is no explicit save call.
        World.Slider("SoundSlider").value = 0;
        Assert.False(World.Saved.Sound);

        World.Tap("Resume");
        Assert.Equal(1, Time.timeScale);
        Assert.False(World.Shown("PauseDialog"));
    }

    [Fact]
    public void RestartPutsThePlayerBackAtItsStartAliveOrDead()
    {
        World.New("Level1");
        Player.transform.position = new Vector3(5, 3, 0);
        World.Tap("Pause");
        // Restart while alive just moves the player back. After a death it also reactivates the
        // player once a frame has run.
        World.Tap("Restart");
        Assert.Equal(Start, Player.transform.position);

        Messenger.Invoke("OnPlayerDied");
        World.Tap("Pause");
        World.Tap("Restart");
        World.Wait(0);
        Assert.True(Player.gameObject.activeSelf);
        Assert.Equal(Start, CameraFollow.Instance.transform.position);
    }

    [Fact]
    public void MenuLeavesForLevelsOrFromTheGeneratorForMenu()
    {
        World.New("Level1");
        World.Tap("Pause");
        // From a level, the menu button leads to level select. From the Generator it leads to Menu
        // and resets complexity to 0.
        World.Tap("Menu");
        Assert.Equal("Levels", World.Scene);

        World.Load("Generator");
        World.Tap("Pause");
        World.Tap("Menu");
        Assert.Equal("Menu", World.Scene);
        Assert.Equal(0, LevelHelper.complexity);
    }

    [Fact]
    public void PromoShowsOnceOnLevelFourAndBothButtonsRestore()
    {
        World.New("Level1");
        Assert.False(World.Shown("PromoDialog"));
        // The promo is expected only on level 4, so the current level is set before loading.
        GameManager.SetCurrentLevel(4);
        World.Load("Level4");
        Assert.True(World.Shown("PromoDialog"));
        // While the promo shows, audio is muted. Click prints output containing promo.example and
        // restores both time and volume.
        Assert.Equal(0, AudioListener.volume);
        Assert.Contains("promo.example", World.Output(() => World.Tap("Click")));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(1, AudioListener.volume);

        // A second load does not show the promo again. Setting firstLevelSelect makes it show once
        // more, and Close restores time as Click did.
        World.Load("Level4");
        Assert.False(World.Shown("PromoDialog"));
        GameManager.Instance.firstLevelSelect = true;
        World.Load("Level4");
        World.Tap("Close");
        Assert.Equal(1, Time.timeScale);
        Assert.False(World.Shown("PromoDialog"));
    }
}
