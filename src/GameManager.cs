/*
 * Holds the player's progress in a Data object that is loaded from and saved to a binary file,
 * together with the level and skin catalogues set in the inspector, and exposes both through
 * static methods on the singleton instance. Awake loads the saved Data, using the inspector Data
 * as the default, and merges in any levels from that default that the save lacks. Gameplay code
 * then calls the Open, Update, Set and AddCoins methods, which change memory only; progress
 * reaches disk only when Save is called. Level order follows the order of the _levels array.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : ISSingleton<GameManager>
{
    [SerializeField]
    private Data data;
    [SerializeField]
    private int dieCount;
    [SerializeField]
    private int coinCount;
    
    [SerializeField]
    private LevelViewData[] _levels;
    [SerializeField]
    private SkinViewData[] _skins;

    /// <summary>
    /// Read by LevelHelper.Start and cleared there when the promo dialog is shown.
    /// </summary>
    public bool firstLevelSelect = false;

    private const string SaveFileName = "Data.bin";

    /// <summary>
    /// Catalogue size minus owned count; e.g. 10 catalogue skins and 3 owned skins give 7.
    /// </summary>
    public static int FreeSkins
    {
        get
        {
            return Instance._skins.Length - Instance.data.Skins.Count;
        }
    }

    public static Data Data
    {
        get { return Instance.data; }
    }


    /// <summary>
    /// Scans the whole catalogue for the current level id. On a match it returns -1 if that entry
    /// is last, and otherwise remembers the following id. Example with ids [1, 2, 3]: current 2
    /// gives 3, current 3 gives -1, and an id not in the catalogue also gives -1.
    /// </summary>
    public static int GetNextLevelId()
    {
        int nextId = -1;
        for (int i = 0; i < Instance._levels.Length; i++)
        {
            if (Instance._levels[i].Id == GetCurrentLevel())
            {
                if (i + 1 >= Instance._levels.Length)
                {
                    return nextId; // Уровней больше нет пора новых хуячить
                }
                nextId = Instance._levels[i + 1].Id;
            }
        }

        return nextId;
    }

    /// <summary>
    /// Same scan as GetNextLevelId, but it opens the following level instead of returning its id,
    /// and returns without opening anything when the current level is last.
    /// </summary>
    public static void OpenNextLevel()
    {
        int nextId = 0;
        for (int i = 0; i < Instance._levels.Length; i++)
        {
            if (Instance._levels[i].Id == GetCurrentLevel())
            {
                if (i + 1 >= Instance._levels.Length)
                {
                    return; // Уровней больше нет пора новых хуячить
                }
                nextId = Instance._levels[i + 1].Id;
            }
        }

        OpenLevel(nextId);
    }

    /// <summary>
    /// Adds the chest id once; an id already in Data.Chests is ignored.
    /// </summary>
    public static void OpenChest(int id)
    {
        if (FindChestDataById(id))
        {
            return;
        }
        Instance.data.Chests.Add(id);
    }

    /// <summary>
    /// Buys a skin. When coins are below the price it returns false and changes nothing; otherwise
    /// it deducts the price and records ownership. E.g. 100 coins and price 40 leave 60, and 40
    /// coins still buy a skin priced 40.
    /// </summary>
    public static bool OpenSkin(int skinId)
    {
        SkinViewData viewdata = FindSkinViewDataById(skinId);
        if (Instance.data.Coins < viewdata.Price)
        {
            return false;
        }
        Instance.data.Coins -= viewdata.Price;
        Instance.data.Skins.Add(new SkinData { Id = skinId});
        return true;
    }
    
    /// <summary>
    /// Adds a LevelData with 0 diamonds only when no entry for the id exists, so reopening a level
    /// keeps its diamond record.
    /// </summary>
    public static void OpenLevel(int levelId)
    {
        var data = FindLevelDataById(levelId);

        if (data != null)
        {
            return; // Level is not unique
        }
        print("Уровень уникален. Открываю!");
        data = new LevelData { Id = levelId, Diamonds = 0};
        Instance.data.Levels.Add(data);
        
        print("Уровень открыт!");
    }

    /// <summary>
    /// Keeps the best result: stored 2 and new 3 store 3, while new 1 leaves 2. Expects the level
    /// to have been opened already.
    /// </summary>
    public static void UpdateLevel(int levelId, int diamonds)
    {
        var levelData = Instance.data.FindLevelDataById(levelId);

        if (levelData.Diamonds < diamonds)
        {
            levelData.Diamonds = diamonds;
        }
    }

    /// <summary>
    /// Gathers catalogue skins whose id is not in Data.Skins and picks one uniformly with the int
    /// Random.Range, whose upper bound is exclusive. It marks the pick as owned without charging
    /// coins. Needs at least one unowned skin.
    /// </summary>
    public static SkinViewData OpenRandomSkin()
    {
        List<SkinViewData> viewDatas = new List<SkinViewData>();
        foreach (SkinViewData viewdata in Instance._skins)
        {
            bool skinIsUnique = true;

            foreach (SkinData skindata in Instance.data.Skins)
            {
                if (viewdata.Id == skindata.Id)
                {
                    skinIsUnique = false;
                    break;
                }
            }

            if (skinIsUnique)
            {
                viewDatas.Add(viewdata);
            }
        }

        SkinViewData selectedSkin = viewDatas[Random.Range(0, viewDatas.Count)];
        Instance.data.Skins.Add(new SkinData { Id = selectedSkin.Id });
        return selectedSkin;
    }

    public static SkinData FindSkinDataById(int skinId)
    {
        return Instance.data.FindSkinDataById(skinId);
    }

    public static LevelData FindLevelDataById(int levelId)
    {
        return Instance.data.FindLevelDataById(levelId);
    }

    public static bool FindChestDataById(int id)
    {
        return Instance.data.FindChestDataById(id);
    }

    // Looking for a SkinViewData object by given skinId
    public static SkinViewData FindSkinViewDataById(int skinId)
    {
        SkinViewData skinViewData = null;

        foreach (var viewData in Instance._skins)
        {
            if (viewData.Id != skinId)
            {
                continue;
            }

            skinViewData = viewData;
            break;
        }

        // Stays null when no catalogue skin has the id; otherwise holds the first match.
        return skinViewData;
    }

    // Looking for a LevelViewData object by given levelId
    public static LevelViewData FindLevelViewDataById(int levelId)
    {
        foreach (LevelViewData viewData in Instance._levels)
        {
            if (viewData.Id != levelId)
            {
                continue;
            }

            return viewData;
        }

        // Reached only when the id is not in the catalogue.
        return null;
    }
    
    public static int GetCoins()
    {
        return Instance.data.Coins;
    }

    public static LevelViewData[] GetLevels()
    {
        return Instance._levels;
    }

    public static SkinViewData[] GetSkins()
    {
        return Instance._skins;
    }
    
    public static int GetCurrentLevel()
    {
        return Instance.data.СurrentLevelId;
    }

    public static void SetCurrentSkin(int skinId)
    {
        Instance.data.CurrentSkinId = skinId;
    }

    public static int GetCurrentSkin()
    {
        return Instance.data.CurrentSkinId;
    }

    public static void SetCurrentLevel(int levelId)
    {
        Instance.data.СurrentLevelId = levelId;
    }

    private void Awake()
    {
        // When no save file exists, the loader returns the inspector Data object itself, so the
        // merge below finds every level and adds nothing.
        var savedData = SaveHelper.Load<Data>(SaveFileName, /*default*/ data);
        
        // A save made before levels were added to the default Data gains those levels here, with
        // only the id set.
        foreach (LevelData ld in data.Levels)
        {
            if (savedData.FindLevelDataById(ld.Id) != null)
            {
                continue;
            }
            savedData.Levels.Add(new LevelData() { Id = ld.Id});
        }

        data = savedData;
        print("Skins Avalible: " + FreeSkins);
        
        // -1 marks a Data that has no analytics segment yet. A segment from 0 to 4 is drawn once
        // and reported, and it stays fixed after Save writes it.
        if (data.segmentId == -1)
        {
            data.segmentId = Random.Range(0, 5);
            MyAnalytics.CustomEvent("Progress/GameInitialized", new Dictionary<string, object>
            {
                {"segment_id",data.segmentId}
            });
        }
    }

    /// <summary>
    /// Writes the whole Data to the save file; the setters above change memory only, so progress is
    /// kept only if this runs.
    /// </summary>
    public static void Save()
    {
        SaveHelper.Save(SaveFileName, Instance.data);
    }

    public static void AddCoins(int i) {
        Instance.data.Coins += i;
    }

    public static bool GetMusic()
    {
        return Instance.data.Music;
    }
    
    public static void SetMusic(bool music)
    {
        Instance.data.Music = music;
    }

    public static bool GetSound()
    {
        return Instance.data.Sound;
    }
    
    public static void SetSound(bool sound)
    {
        Instance.data.Sound = sound;
    }

    public static bool GetBlood()
    {
        return Instance.data.Blood;
    }
    
    public static void SetBlood(bool blood)
    {
        Instance.data.Blood = blood;
    }

    public static int GetDieCount()
    {
        return Instance.dieCount;
    }
    
    public static void SetDieCount(int value)
    {
        Instance.dieCount = value;
    }

    public static int GetCoinCount()
    {
        return Instance.coinCount;
    }
    
    public static void SetCoinCount(int value)
    {
        Instance.coinCount = value;
    }
}
