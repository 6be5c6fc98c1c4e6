// The scenes that the game names, built from the game's own classes with their fields set as the
// editor holds them. The engine stand-in wakes the objects once a scene is built.
using System.Reflection;
using CreativeSpore.SuperTilemapEditor;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Register maps each scene name to a builder, and each builder makes its objects with Add, fills
/// private fields by name with Set and hooks buttons and sliders to the game's handlers.
/// SceneManager.LoadScene sets Engine.loading while a builder runs, so no Awake runs until every
/// field is filled.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Handed to GameManager's _levels field in Managers; Register gives each Scene name a builder,
    /// so each level here can be loaded by that name.
    /// </summary>
    public static readonly LevelViewData[] Levels =
    {
        new LevelViewData { Id = 1, Text = "1", Scene = "Level1" },
        new LevelViewData { Id = 2, Text = "2", Scene = "Level2" },
        new LevelViewData { Id = 3, Text = "3", Scene = "Level3" },
        new LevelViewData { Id = 4, Text = "4", Scene = "Level4" },
    };

    public static readonly SkinViewData[] Skins =
    {
        new SkinViewData { Id = 1, Price = 100, Name = "Ninja", Sprite = new Sprite { name = "ninja" } },
        new SkinViewData { Id = 2, Price = 200, Name = "Robot", Sprite = new Sprite { name = "robot" } },
        new SkinViewData { Id = 3, Price = 300, Name = "Ghost", Sprite = new Sprite { name = "ghost" } },
    };

    /// <summary>
    /// Must run before the first LoadScene, which reads builders[sceneName] and throws for a name
    /// that has no builder.
    /// </summary>
    public static void Register()
    {
        SceneManager.builders["Menu"] = Menu;
        SceneManager.builders["Levels"] = LevelSelect;
        foreach (LevelViewData level in Levels)
        {
            // All four level scenes build the same objects with generator false; only the active
            // scene's name tells them apart.
            SceneManager.builders[level.Scene] = () => Level(false);
        }
        SceneManager.builders["Generator"] = () => Level(true);
    }

    // GameManager and Music are made once; the game keeps them across scene loads.
    static void Managers()
    {
        // LoadScene destroys every root object not marked kept, so an earlier manager is found
        // here only if something kept it; otherwise a fresh one starts from the Data below.
        if (Object.FindObjectOfType<GameManager>() == null)
        {
            // A new game: level 1 is current and the only entry in Levels, music and sound are on,
            // and blood and coins keep their defaults of false and 0.
            var data = new Data { СurrentLevelId = 1, Music = true, Sound = true };
            data.Levels.Add(new LevelData { Id = 1 });
            // Set returns its target typed as T, so the chain keeps setting fields on the
            // GameManager; a field name it lacks makes SetValue throw.
            GameManager manager = Set(Set(Set(Add<GameManager>("GameManager"), "data", data), "_levels", Levels), "_skins", Skins);
            manager.firstLevelSelect = true;
        }
        if (Object.FindObjectOfType<Music>() == null)
        {
            Music music = Add<Music>("Music");
            Set(music, "music", music.gameObject.AddComponent<AudioSource>());
        }
    }

    static void Menu()
    {
        Managers();
        MenuHelper menu = Add<MenuHelper>("MenuHelper");
        SettingsDialog settings = Dialog<SettingsDialog>("SettingsDialog");
        // The listener is settings.OnMusicChanged, so a slide line that changes the value calls it
        // once; setting the same value again calls nothing.
        settings.music = Slider("MusicSlider", settings.transform, settings.OnMusicChanged);
        settings.sound = Slider("SoundSlider", settings.transform, settings.OnSoundChanged);
        settings.blood = Slider("BloodSlider", settings.transform, settings.OnBloodChanged);
        Button("Back", settings.transform, settings.OnBack);
        // A root button: tapping it calls settings.Show, which activates the hidden dialog and
        // runs its Init.
        Button("Settings", null, settings.Show);
        Button("Ad", null, menu.AdClick);
    }

    static void LevelSelect()
    {
        Managers();
        Levels levels = Add<Levels>("Levels");
        Set(levels, "container", Add<ScrollRect>("Scroll", levels.transform).transform);

        // The panel prefab, an asset out of the scene's view.
        var prefabs = new GameObject("Prefabs");
        // Made inactive before the Panel is added, so neither Awaken nor the screen printer
        // reaches this template; a copy from Instantiate has no parent and so comes up active.
        prefabs.SetActive(false);
        Panel panel = Add<Panel>("Panel", prefabs.transform);
        Text text = Add<Text>("Text", panel.transform);
        text.gameObject.SetActive(false);
        Set(Set(panel, "text", text), "locker", Add<RectTransform>("Lock", panel.transform).gameObject);
        // When the panel is instantiated, UnityEventBase.Copy rebinds this listener from the
        // template Panel to the copy's Panel, so each copy's tap runs its own LoadLevel.
        panel.gameObject.AddComponent<MessageInvoker>().onUp.AddListener(panel.LoadLevel);
        Set(levels, "panel", panel.gameObject);
    }

    static void Level(bool generator)
    {
        Managers();
        LevelHelper helper = Add<LevelHelper>("LevelHelper");
        helper.generator = generator;
        helper.die = helper.gameObject.AddComponent<AudioSource>();
        Transform parts = new GameObject("Parts").transform;
        for (int i = 0; i < 3; i++)
        {
            Add<Rigidbody2D>("Part", parts);
        }
        parts.gameObject.SetActive(false);
        // Head is added after Parts was deactivated; the chain fills dead with the Blood particle
        // system, head with the Head object and parts with the Parts object.
        Set(Set(Set(helper, "dead", Add<ParticleSystem>("Blood")), "head", Add<Rigidbody2D>("Head", parts).gameObject), "parts", parts.gameObject);

        PlayerController player = Add<PlayerController>("Player");
        player.gameObject.tag = "Player";
        // PlayerController's RequireComponent attribute adds nothing when AddComponent runs, so
        // the Rigidbody2D that Reset reads is added by hand.
        player.gameObject.AddComponent<Rigidbody2D>();
        // Set before Awake runs, since Awake waits for the build to end, so PlayerController
        // records (2, 1, 0) as its start position.
        player.transform.position = new Vector3(2, 1, 0);
        Add<CameraFollow>("Camera");
        Add<BigRespawn>("BigRespawn");
        MessageInvoker pause = Add<MessageInvoker>("Pause");
        pause.eventName = "OnPaused";
        pause.onUp.AddListener(pause.Invoke);

        NextMeshText title = Add<NextMeshText>("Title");
        title.gameObject.AddComponent<TextMesh>().text = "Tap to respawn";
        title.Translations = new[]
        {
            new NextMeshText.Translation { Language = SystemLanguage.English, Text = "Tap to respawn" },
            new NextMeshText.Translation { Language = SystemLanguage.Russian, Text = "Коснись, чтобы вернуться" },
        };

        PauseDialog pauseDialog = Dialog<PauseDialog>("PauseDialog");
        pauseDialog.music = Slider("MusicSlider", pauseDialog.transform, pauseDialog.OnMusicChanged);
        pauseDialog.sound = Slider("SoundSlider", pauseDialog.transform, pauseDialog.OnSoundChanged);
        Button("Resume", pauseDialog.transform, pauseDialog.OnResume);
        Button("Restart", pauseDialog.transform, pauseDialog.OnRestart);
        Button("Menu", pauseDialog.transform, pauseDialog.OnMenu);
        PromoDialog promo = Dialog<PromoDialog>("PromoDialog");
        Button("Close", promo.transform, promo.OnClose);
        Button("Click", promo.transform, promo.OnClick);

        if (!generator)
        {
            Dialog<CompletedDialog>("CompletedDialog");
            return;
        }
        Dialog<CompletedGeneratorDialog>("CompletedGeneratorDialog");
        MapGenerator map = Add<MapGenerator>("Map");
        map.tilemap = map.gameObject.AddComponent<Tilemap>();
        map.mapSizeX = 8;
        map.mapSizeY = 5;
        map.wallXSize = map.wallYSize = map.noneXSize = map.noneYSize = map.rectOffset = 1;
    }

    // Sets a serialized field, a private one too, as the engine's serializer does.
    public static T Set<T>(T target, string field, object value)
    {
        typeof(T).GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
        return target;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        return gameObject.AddComponent<T>();
    }

    static T Dialog<T>(string name) where T : Component, new()
    {
        T dialog = Add<T>(name);
        // Hidden at once; DialogSingleton.Instance still finds it through FindObjectOfType(true),
        // and its Awake waits until Show activates it.
        dialog.gameObject.SetActive(false);
        return dialog;
    }

    static void Button(string name, Transform parent, UnityAction onTap)
    {
        Add<MessageInvoker>(name, parent).onUp.AddListener(onTap);
    }

    static Slider Slider(string name, Transform parent, UnityAction<float> onChanged)
    {
        Slider slider = Add<Slider>(name, parent);
        slider.onValueChanged.AddListener(onChanged);
        return slider;
    }
}
