/*
 * Static store of the current profile's player state. It loads options from the profile file,
 * applies or zeroes the saved arrays of resources, stars, awards, artefacts, skills and quests,
 * and writes everything back as "Key:value" lines. Update must run before Apply, because Apply
 * reads the isCorrectLoadData flag that Update sets. Outside the main menu, saves are only
 * scheduled: Save(int) records a deadline in timeSave and raises isWaitingSave, and the full
 * Save() clears that flag when it writes.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Player
{
    public static string PreviousNameEnterGame = string.Empty;
    public static bool hintTimePeriod = false;
    private const float TimePeriodSave = 5.0f;
    public static bool isCorruptedData = false, isDelaySave = false, isWaitingSave = false;
    /// <summary>
    /// Labels for the save kinds passed to Save(int); that method itself only distinguishes kind 0.
    /// </summary>
    static string[] TypeSave = new string[11]
        { 
              "Опции", "Ресурсы", "Награды", "Артефакты", "Навыки", "По умолчанию", "Сюжетная линия", " Квесты", "Дополнительные данные", " Туман", " Новые элементы в альманахе" 
        };
    public static bool isApplySave = false;
    public static float timeSave = 0f;
    public static bool isCorrectLoadData = false;
    public static int Level = 1;

    /// <summary>
    /// The current profile's name, which Save and Update use to pick the file.
    /// </summary>
    public static string Name
    {
        get 
        {
            return MySaveData.MainDataGame.Current; 
        }
    }

    /// <summary>
    /// Forgets the remembered last-entered profile when it is the one being deleted, then deletes
    /// that profile's data.
    /// </summary>
    public static void Remove(string name)
    {
        if (PreviousNameEnterGame.Equals(name)) PreviousNameEnterGame = string.Empty;
        MySaveData.DataGame.Delete(name);
    }
    public static void isCheckChangedOptions(bool isChangeProfiles)
    {
        // Changed options or a profile change rewrite the main data. Changed options without a
        // profile change also request a full save of kind 0, which writes at once only in the main
        // menu.
        bool isChange = mOptions.isChange;
        if (isChange ||  isChangeProfiles) MySaveData.MainDataGame.Save();
        if (!isChangeProfiles &&  isChange) Save(0);
    }
    #region Apply and Save and Static Method Data
    /// <summary>
    /// Применяет данные приватных переменных
    /// </summary>
    public static void Apply()
    {
        // Update sets this only when the file loaded and was not corrupted. Otherwise every array
        // is reset and a save of kind 5 is requested.
        if (isCorrectLoadData)
        {
            resourcesPlayer.ApplySave = MySaveData.DataGame.GetArray<int>("Resources", false);
            mFinishBattle.ApplySave = MySaveData.DataGame.GetArray<int>("StarsWinBattle", false);
            mAwards.ApplySave = MySaveData.DataGame.GetArray<int>("Awards", false);
            mCollections.ApplySave = MySaveData.DataGame.GetArray<int>("Artefacts", false);
            mSkills.ApplySave = MySaveData.DataGame.GetArray<int>("Skills", false);
            listQuests.ApplySave = MySaveData.DataGame.GetArray<int>("Quests", false);
        }
        else
        {
            Clear();          
            Save(5);
        }
        // Refreshes the displays in both branches, after the data are in place.
        resourcesPlayer.updateLabels(-1, 0);
        mLevelInfo.updateInfo(1, 0, 0);
    }

    /// <summary>
    /// Сохраняет все!
    /// </summary>
    public static void Save() 
    {
        isWaitingSave = false;
        // isDelaySave keeps a nested call from writing while a save string is still being built.
        // It is cleared on leaving, so sequential calls all write.
        if (!isDelaySave)
        {
            isDelaySave = true; string save;
            // Volumes are stored as whole percentages, sound first: 0.75 is written as 75, and
            // Update reads it back as 75 * 0.01.
            int[] volume = new int[2] { Mathf.RoundToInt(mOptions.volumeSound * 100), Mathf.RoundToInt(mOptions.volumeMusic * 100) };

            save = "FullScreen:" + mOptions.isFullScreen + MySaveData.DataGame.NewLine
                + "GameCursor:" + mOptions.isGameCursor + MySaveData.DataGame.NewLine
                + "Volume:" + volume[0] + "," + volume[1] + MySaveData.DataGame.NewLine;

            // In a running game the live state is serialized. Elsewhere the progress strings
            // already loaded into DataGame are copied unchanged, so saving options from a menu
            // keeps the game progress. Each entry is one "Key:value" line, and the last one,
            // Stones, has no trailing line break.
            if (Manager.isStartingGame)
            {
                save += "Resources:" + resourcesPlayer.Save + MySaveData.DataGame.NewLine
                    + "StarsWinBattle:" + mFinishBattle.Save + MySaveData.DataGame.NewLine
                    + "Awards:" + mAwards.Save + MySaveData.DataGame.NewLine
                    + "Skills:" + mSkills.Save + MySaveData.DataGame.NewLine
                    + "Artefacts:" + mCollections.Save + MySaveData.DataGame.NewLine
                    + "SavePointStoryLine:" + IslandWorld.SavePoint + MySaveData.DataGame.NewLine
                    + "Quests:" + listQuests.Save + MySaveData.DataGame.NewLine
                    + "ConnectedIslands:" + IslandWorld.Save + MySaveData.DataGame.NewLine
                    + "Fog:" + FogOfWar.Save + MySaveData.DataGame.NewLine
                    + "AlmanachNewEntity:" + mAlmanach.SaveNewEntity + MySaveData.DataGame.NewLine
                    + "AlmanachDiscoveredTurrets:" + mAlmanach.SaveDiscoveredTurrets + MySaveData.DataGame.NewLine
                    + "AlmanachDiscoveredMonsters:" + mAlmanach.SaveDiscoveredMonsters + MySaveData.DataGame.NewLine
                    + "Stones:" + IslandWorld.SaveStones;
            }
            else
            {
                save += "Resources:" + MySaveData.DataGame.GetString("Resources", false) + MySaveData.DataGame.NewLine
                     + "StarsWinBattle:" + MySaveData.DataGame.GetString("StarsWinBattle", false) + MySaveData.DataGame.NewLine
                     + "Awards:" + MySaveData.DataGame.GetString("Awards", false) + MySaveData.DataGame.NewLine
                     + "Skills:" + MySaveData.DataGame.GetString("Skills", false) + MySaveData.DataGame.NewLine
                     + "Artefacts:" + MySaveData.DataGame.GetString("Artefacts", false) + MySaveData.DataGame.NewLine
                     + "SavePointStoryLine:" + MySaveData.DataGame.GetString("SavePointStoryLine", false) + MySaveData.DataGame.NewLine
                     + "Quests:" + MySaveData.DataGame.GetString("Quests", false) + MySaveData.DataGame.NewLine
                     + "ConnectedIslands:" + MySaveData.DataGame.GetString("ConnectedIslands", false) + MySaveData.DataGame.NewLine
                     + "Fog:" + MySaveData.DataGame.GetString("Fog", false) + MySaveData.DataGame.NewLine
                     + "AlmanachNewEntity:" + MySaveData.DataGame.GetString("AlmanachNewEntity", false) + MySaveData.DataGame.NewLine
                     + "AlmanachDiscoveredTurrets:" + MySaveData.DataGame.GetString("AlmanachDiscoveredTurrets", false) + MySaveData.DataGame.NewLine
                     + "AlmanachDiscoveredMonsters:" + MySaveData.DataGame.GetString("AlmanachDiscoveredMonsters", false) + MySaveData.DataGame.NewLine
                     + "Stones:" + MySaveData.DataGame.GetString("Stones", false);
            }

            // The whole file is written at once under the current profile name.
            MySaveData.DataGame.Save(Name, false, save);
        }
        isDelaySave = false;
    }
    public static void Save(int type) 
    {
        // In the main menu only kind 0 writes immediately and other kinds are dropped. In game, a
        // request sets the deadline five seconds of real time ahead, and further requests while
        // one is pending keep the first deadline.
        if (Manager.isMainMenu)
        {
            if (type == 0) Save();
        }
        else
        {
            if (isWaitingSave) return;
            timeSave = Time.realtimeSinceStartup + TimePeriodSave;
            isWaitingSave = true;
        }
    }

    static List<int> SaveDebugInfo = new List<int>();

    /// <summary>
    /// Очищает данные переменных
    /// </summary>
    public static void Clear()
    {
        // The resource array is always zeroed to eight entries. The other arrays, fog, island
        // connections and the almanac are reset only in a running game, and both pending-save
        // flags are cleared.
        IslandWorld.SavePoint = 0;
        resourcesPlayer.ApplySave = new int[8];

        if (Manager.isStartingGame)
        {
            mFinishBattle.ApplySave = new int[18];
            mAwards.ApplySave = new int[35];
            mCollections.ApplySave = new int[56];
            mSkills.ApplySave = new int[39];
            listQuests.ApplySave = new int[10];
            FogOfWar.Save = string.Empty;
            IslandWorld.Save = string.Empty;
            mAlmanach.Reset();
        }
        isDelaySave = false;
        isWaitingSave = false;
        Level = 1;
    }
    #endregion

    #region Загрузка данных (статическая, без слоя Static)
    /// <summary>
    /// Загружает данные и по результату меняет массив для метода Apply
    /// </summary>
    public static void Update()
    {
        MySaveData.DataGame.LoadFile load = MySaveData.DataGame.Load(Name, false, false);
        isCorruptedData = load.isCorrupted;
        // isCorrectLoadData starts false on each call, so a failed or corrupted load makes the
        // next Apply reset the profile.
        isCorrectLoadData = false;

        if (load.isLoad && !load.isCorrupted)
        {
            // Only options and story progress are read here; the progress arrays wait for Apply.
            mOptions.isFullScreen = MySaveData.DataGame.GetBool("FullScreen", false);
            mOptions.isGameCursor = MySaveData.DataGame.GetBool("GameCursor", false);

            int[] vol = MySaveData.DataGame.GetArray<int>("Volume", false);
            mOptions.volumeMusic = vol[1] * 0.01f;
            mOptions.volumeSound = vol[0] * 0.01f;

            IslandWorld.SavePoint = MySaveData.DataGame.GetInt32("SavePointStoryLine", false);

            isCorrectLoadData = true;
        }
        else
        {
            // Defaults for a missing or corrupted file: fullscreen, game cursor, both volumes at
            // half and story progress at zero. Options are applied in either case.
            mOptions.isFullScreen = true;
            mOptions.isGameCursor = true;
            mOptions.volumeMusic = 0.5f;
            mOptions.volumeSound = 0.5f;
            IslandWorld.SavePoint = 0;
        }
        mOptions.Apply();
    }
    #endregion

    #region Work with Resources
    
    /// <summary>
    /// Количество монет
    /// </summary>
    public static int Money
    {
        get { return resourcesPlayer.Count((int)GameResources.Gold); }
        // Negative amounts are ignored rather than clamped, leaving the count unchanged.
        set { if (value >= 0) resourcesPlayer.Set((int)GameResources.Gold, value); }
    }
    /// <summary>
    /// Количество огненных шаров
    /// </summary>
    public static int Fireball
    {
        get { return resourcesPlayer.Count((int)GameResources.Fireball); }
        set { if (value >= 0) resourcesPlayer.Set((int)GameResources.Fireball, value); }
    }
    /// <summary>
    /// Количество опыта
    /// </summary>
    public static int Exp
    {
        get { return resourcesPlayer.Count((int)GameResources.Exp); }
        set { if (value >= 0) resourcesPlayer.Set((int)GameResources.Exp, value); }
    }
    /// <summary>
    /// Количество реагентов
    /// </summary>
    public static int Reagent
    {
        get { return resourcesPlayer.Count((int)GameResources.Reagent); }
        set
        {
            if (value >= 0)
            {
                // While the octopus quest is in progress, the change from the current amount is
                // reported to the story line. Raising reagents from 3 to 7 passes 4, and lowering
                // them passes a negative number.
                if (listQuests.Get(listQuests.listIdQuest.DestroyOctopus).isProcessing)
                {
                    int m = value - Reagent;
                    if (value < 0) value = 0;
                    IslandWorld.UpdateStoryLine(IslandWorld.TypeUpdateStoryLine.QuestProcessing, (int)GameResources.Reagent, m * 1f);
                }
                resourcesPlayer.Set((int)GameResources.Reagent, value);
            }
        }
    }

    /// <summary>
    /// Holds all resource counts. The properties and methods in this region read or change it
    /// through Count, Set and Add, while Apply and Clear replace its contents through ApplySave.
    /// </summary>
    static InfoPlayer resourcesPlayer = new InfoPlayer();

    /// <summary>
    /// Возвращает количество игрового ресурса
    /// </summary>
    /// <param name="type">Номер типа</param>
    /// <returns></returns>
    public static int CountResource(GameResources type)
    {
        return resourcesPlayer.Count(type);
    }
    /// <summary>
    /// Возвращает количество игрового ресурса ( 0.0 = Gold ; 1.0 = exp ; 2.0 = skill points ; 3.0 = mana ; 4.0 = stars ; 5.0 = fireball )
    /// </summary>
    /// <param name="index">Номер типа</param>
    /// <returns></returns>
    public static int CountResource(int index)
    {
        return resourcesPlayer.Count(index);
    }
    public static string txtMoney(int count = -1)
    {
        if (count < 0) count = Money;
        string m = count.ToString(), temp = string.Empty;
        int countI = m.Length;
        // Walks the digits from the right and inserts a space before every third one but the
        // first digit: 1234567 becomes "1 234 567", 300000 "300 000". A negative count shows
        // Money instead.
        for (int i = countI - 1; i > -1; i--)
        {
            temp = m[i] + temp;
            if ((countI - i) % 3 == 0 && i > 0) temp = " " + temp;
        }
        return temp;
    }


    /// <summary>
    /// Добавить игровые ресурсы
    /// </summary>
    /// <param name="type">Тип</param>
    /// <param name="count">Количество типа</param>
    public static void AddResource(GameResources type, int count)
    {
        resourcesPlayer.Add(type, count);
    }
    public static void AddResources(mInfoResource[] resources, bool add)
    {
        // A null array adds nothing; with add false each count is subtracted instead.
        int length = 0;
        if (resources != null) length = resources.Length;
        for (int i = 0; i < length; i++)
            resourcesPlayer.Add(resources[i].id, add ? resources[i].count : -resources[i].count);
    }
    /// <summary>
    /// Добавить игровые ресурсы ( 0.0 = Gold ; 1.0 = exp ; 2.0 = skill points ; 3.0 = mana ; 4.0 = stars ; 5.0 = fireball )
    /// </summary>
    /// <param name="index">Тип</param>
    /// <param name="count">Количество типа</param>
    public static void AddResource(int index, int count)
    {
        resourcesPlayer.Add(index, count);
    }
    #endregion
}
