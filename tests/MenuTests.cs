/*
 * Checks the menu's music, ad button and settings dialog, the choice of scene text by UI culture,
 * and the LotoDialog wheel. Loto builds the dialog by hand. Scenes.Set fills its arrow, animation,
 * preview and text fields. The dialog then starts hidden with time stopped, so resuming can be
 * observed.
 */
using System.Globalization;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class MenuTests
{
    [Fact]
    public void MenuPlaysTheMusicWhenItIsOnAndTheAdOpensThePromo()
    {
        World.New("Menu");
        Assert.True(Object.FindObjectOfType<Music>().GetComponent<AudioSource>().isPlaying);
        // Tapping the ad is expected to print output containing promo.example.
        Assert.Contains("promo.example", World.Output(() => World.Tap("Ad")));
    }

    [Fact]
    public void SettingsPauseShowAndSaveTheToggles()
    {
        World.New("Menu");
        World.Tap("Settings");
        // Opening the settings stops time until Back is tapped.
        Assert.Equal(0, Time.timeScale);
        // Blood is off on a fresh save. Each slider change must reach the save at once, and
        // turning music off stops the music source.
        Assert.Equal(0, World.Slider("BloodSlider").value);
        World.Slider("BloodSlider").value = 1;
        World.Slider("MusicSlider").value = 0;
        Assert.True(World.Saved.Blood);
        Assert.False(World.Saved.Music);
        Assert.False(Object.FindObjectOfType<Music>().GetComponent<AudioSource>().isPlaying);

        World.Tap("Back");
        Assert.Equal(1, Time.timeScale);
        Assert.False(World.Shown("SettingsDialog"));
    }

    [Fact]
    public void TextShowsTheSystemLanguagesTranslationOrStaysWithoutOne()
    {
        try
        {
            // A Russian UI culture must give the translated title. German, which has no
            // translation here, keeps the English text.
            CultureInfo.CurrentUICulture = new CultureInfo("ru-RU");
            World.New("Level1");
            Assert.Equal("Коснись, чтобы вернуться", Program.Find("Title").GetComponent<TextMesh>().text);
            CultureInfo.CurrentUICulture = new CultureInfo("de-DE");
            World.Load("Level1");
            Assert.Equal("Tap to respawn", Program.Find("Title").GetComponent<TextMesh>().text);
        }
        finally
        {
            // The invariant culture is restored even on failure, so later tests are not affected.
            CultureInfo.CurrentUICulture = CultureInfo.InvariantCulture;
        }
    }
}

public class LotoTests
{
    static LotoDialog Loto()
    {
        World.New("Menu");
        LotoDialog loto = Scenes.Add<LotoDialog>("LotoDialog");
        Scenes.Set(loto, "arrow", (RectTransform)new GameObject("Arrow").transform);
        Scenes.Set(loto, "anim", loto.gameObject.AddComponent<Animation>());
        Scenes.Set(loto, "preview", Scenes.Add<Image>("Preview", loto.transform));
        Scenes.Set(loto, "text", Scenes.Add<Text>("Text", loto.transform));
        loto.gameObject.SetActive(false);
        // Time is stopped as if a dialog had paused the game, which lets OnResume be checked to
        // restart it.
        Time.timeScale = 0;
        return loto;
    }

    [Fact]
    public void AWinUnlocksASkinNotOwnedAndSavesIt()
    {
        LotoDialog loto = Loto();
        GameManager.Data.Skins.Add(new SkinData { Id = 1 });
        bool called = false;
        // In this test Show(1, ...) is a win. About 11 seconds of frames is enough for the spin to
        // end and the callback to run.
        loto.Show(1, true, () => called = true);
        World.Wait(11);

        Assert.True(called);
        // Skin 1 was owned beforehand, so the second saved skin is the prize. It must differ from
        // 1 and be shown by both name and sprite.
        SkinViewData won = GameManager.FindSkinViewDataById(World.Saved.Skins[1].Id);
        Assert.NotEqual(1, won.Id);
        Assert.Equal(won.GetName(), Program.Find("Text").GetComponent<Text>().text);
        Assert.Same(won.Sprite, Program.Find("Preview").GetComponent<Image>().sprite);

        loto.OnResume();
        Assert.Equal(1, Time.timeScale);
        Assert.False(World.Shown("LotoDialog"));
    }

    [Fact]
    public void ALossRunsNoCallbackAndOnlyAFinishedAdSpinsAgain()
    {
        LotoDialog loto = Loto();
        bool called = false;
        loto.Show(0, true, () => called = true);
        World.Wait(11);
        Assert.False(called);
        Assert.Empty(GameManager.Data.Skins);

        Transform arrow = Program.Find("Arrow").transform;
        Vector3 stopped = arrow.eulerAngles;
        // Trying again with no ad ready, or with a skipped or failed ad, must leave the arrow
        // where it stopped. Only a finished ad spins it again.
        loto.OnTryAgain();
        foreach (ShowResult result in new[] { ShowResult.Skipped, ShowResult.Failed })
        {
            Advertisement.MakeReadyForTest("rewardedVideo", result);
            loto.OnTryAgain();
        }
        World.Wait(2);
        Assert.Equal(stopped, arrow.eulerAngles);

        Advertisement.MakeReadyForTest("rewardedVideo", ShowResult.Finished);
        loto.OnTryAgain();
        World.Wait(2);
        Assert.NotEqual(stopped, arrow.eulerAngles);
    }
}
