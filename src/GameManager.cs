/*
 * Keeps the game's screen state machine and moves level progress between the scene's levelObjects
 * and the saved LevelData array. Awake registers OnLoad and OnSave with SaveManager. OnLoad copies
 * saved records onto levelObjects, matching by name, and OnSave copies them back. Each Invoke
 * method accepts only certain current states, records the previous state and runs the listeners
 * registered for that screen. The listener lists are created in Awake, so an Add call made before
 * Awake throws on a null list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameManager : Singleton<GameManager>
{
    #region Fields
    /// <summary>
    /// Serialized, so the starting state can be set in the Inspector; the Invoke methods compare
    /// against it.
    /// </summary>
    [SerializeField]
    private State _state;
    [SerializeField]
    private State _previousState;
    /// <summary>
    /// One listener list per screen. No method here removes entries, and a function added twice
    /// runs twice.
    /// </summary>
    private List<ListenerFunction> _onMainMenuList;
    private List<ListenerFunction> _onLevelSelectorList;
    private List<ListenerFunction> _onWorldSelectorList;
    private List<ListenerFunction> _onTutorialList;
    private List<ListenerFunction> _onGameList;
    private List<ListenerFunction> _onEndGameList;
    public LevelObject[] levelObjects;
    /// <summary>
    /// Number of pending Unlock calls on the "HEAVEN" level. It is set by LoadedOldVersion and
    /// applied and cleared in the next OnLoad.
    /// </summary>
    private int levelsToUnlock;
    #endregion

    #region GameCycle
    void Awake()
    {
        base.Awake();
        _onMainMenuList = new List<ListenerFunction>();
        _onLevelSelectorList = new List<ListenerFunction>();
        _onWorldSelectorList = new List<ListenerFunction>();
        _onTutorialList = new List<ListenerFunction>();
        _onGameList = new List<ListenerFunction>();
        _onEndGameList = new List<ListenerFunction>();

        SaveManager.Instance.AddOnLoadListener(OnLoad);
        SaveManager.Instance.AddOnSaveListener(OnSave);
        Application.targetFrameRate = 60;

        // Picks Spanish text for Spanish, Catalan or Basque system languages, and English for
        // every other language.
        string language = Application.systemLanguage.ToString();
        if (language.Equals("Spanish") || language.Equals("Catalan") || language.Equals("Basque"))
            LocalizationManager.Instance.LoadLocalizedText("Spanish");
        else
            LocalizationManager.Instance.LoadLocalizedText("English");
    }
    #endregion

    #region Methods
    /// <summary>
    /// Percentaje, MaxStars and LevelScore are replaced only when nStars is at least the stored
    /// MaxStars. A run that ties the star count still overwrites the stored score, even a higher
    /// one: stored 2 stars and 900 points, then a new 2-star run with 500 points, stores 500.
    /// NumTries is always overwritten with the passed value.
    /// </summary>
    public void FillLevelData(LevelObject levelObject, float percentaje, int nStars, int nTries, int score)
    {
        if (nStars >= levelObject.MaxStars)
        {
            levelObject.Percentaje = percentaje;
            levelObject.MaxStars = nStars;
            levelObject.LevelScore = score;
        }

        levelObject.NumTries = nTries;
        SaveManager.Instance.SaveCloud(false);
    }
    /// <summary>
    /// Adds the run's counts to the saved totals. The achievements then receive the cumulative
    /// totals, not the per-run numbers. Gems feed no achievement here.
    /// </summary>
    public void FillSaveData(int nGems, int nJumps, int nColorChange)
    {
        SaveManager.Instance.saveData.NumGems += nGems;
        SaveManager.Instance.saveData.NumJumps += nJumps;
        SaveManager.Instance.saveData.NumColorChanges += nColorChange;

        AchievementManager am = AchievementManager.Instance;
        int numColor = SaveManager.Instance.saveData.NumColorChanges;
        int numJumps = SaveManager.Instance.saveData.NumJumps;
        am.SetNaturalSelectionValue(numColor);
        am.CheckNaturalSelection();
        am.SetChameleonValue(numColor);
        am.CheckChameleon();
        am.SetDarwinFanValue(numColor);
        am.CheckDarwinFan();
        am.SetRestlessValue(numJumps);
        am.CheckRestless();
        am.SetCrazySpringsValue(numJumps);
        am.CheckCrazySprings();
        am.SetKangarooValue(numJumps);
        am.CheckKangaroo();
    }

    void OnLoad()
    {
        SaveManager saveManager = SaveManager.Instance;

        // Runs before the level copy below, so the collector unlock reaches levelObjects on this
        // same load.
        if (saveManager.saveData.collectorBought)
        {
            for (int i = 0; i < saveManager.saveData.skinIdUnlocked.Length; i++)
            {
                saveManager.saveData.skinIdUnlocked[i] = true;
            }
            for (int i = 0; i < saveManager.saveData.playerSkinIdUnlocked.Length; i++)
            {
                saveManager.saveData.playerSkinIdUnlocked[i] = true;
            }
            for(int i = 0; i < saveManager.saveData.levels.Length; i++)
            {
                saveManager.saveData.levels[i].unlocked = true;
            }
        }

        LevelData[] savedLD = SaveManager.Instance.saveData.levels;

        // A fresh SaveData supplies the current level list. When the lengths differ, saved records
        // are carried over by Name: new levels keep SaveData's defaults, and saved levels no
        // longer listed are dropped. Lists of equal length are never migrated, even if their names
        // differ.
        SaveData newS = new SaveData();
        LevelData[] newLD = newS.levels;
        
        if(newLD.Length != savedLD.Length)
        {
            for (int i = 0; i < newLD.Length; i++)
            {
                for (int j = 0; j < savedLD.Length; j++)
                {
                    if (newLD[i].Name.Equals(savedLD[j].Name))
                    {
                        newLD[i].unlocked = savedLD[j].unlocked;
                        newLD[i].Percentaje = savedLD[j].Percentaje;
                        newLD[i].NumTries = savedLD[j].NumTries;
                        newLD[i].MaxStars = savedLD[j].MaxStars;
                        newLD[i].LevelScore = savedLD[j].LevelScore;
                        break;
                    }
                }
            }
            savedLD = newLD;
            SaveManager.Instance.saveData.levels = savedLD;
        }
        

        // Level objects with no saved record whose Name equals their ID keep their current values.
        for (int i = 0; i < levelObjects.Length; i++)
        {
            for(int j=0; j < savedLD.Length; j++)
            {
                if (levelObjects[i].ID.Equals(savedLD[j].Name))
                {
                    levelObjects[i].unlocked = savedLD[j].unlocked;
                    levelObjects[i].Percentaje = savedLD[j].Percentaje;
                    levelObjects[i].NumTries = savedLD[j].NumTries;
                    levelObjects[i].MaxStars = savedLD[j].MaxStars;
                    levelObjects[i].LevelScore = savedLD[j].LevelScore;
                    break;
                }
            }
        }
      
        // levelsToUnlock is only set by LoadedOldVersion; each step calls Unlock on the "HEAVEN"
        // level object once, then levelsBuyed and levelsToUnlock are reset to 0 so a later load
        // does not unlock again.
        if(levelsToUnlock > 0)
        {
            // If no level object has ID "HEAVEN", nothing is unlocked, but both counters are still
            // reset to 0.
            for (int i = 0; i < levelObjects.Length; i++)
            {
                if (levelObjects[i].ID.Equals("HEAVEN"))
                {
                    for (int j = 0; j < levelsToUnlock; j++)
                        levelObjects[i].Unlock();
                    break;
                }
            }

            saveManager.saveData.levelsBuyed = 0;
            levelsToUnlock = 0;
        }
    }


    /// <summary>
    /// Unlock count is the current GetLevelsUnlocked result plus 2, applied on the next OnLoad. For
    /// example, levelsBuyed 1 plus three completed levels gives 6 Unlock calls.
    /// </summary>
    public void LoadedOldVersion()
    {
        levelsToUnlock = GetLevelsUnlocked() + 2;
        Debug.Log("Levels Unlocked: " + levelsToUnlock);
    }

    /// <summary>
    /// Reverse of OnLoad's copy. Only save entries with a matching level ID are updated; the rest
    /// keep their stored values.
    /// </summary>
    void OnSave()
    {
        LevelData[] savedLD = SaveManager.Instance.saveData.levels;

        for (int i = 0; i < savedLD.Length; i++)
        {
            for (int j = 0; j < levelObjects.Length; j++)
            {
                if (savedLD[i].Name.Equals(levelObjects[j].ID))
                {
                    savedLD[i].unlocked = levelObjects[j].unlocked;
                    savedLD[i].Percentaje = levelObjects[j].Percentaje;
                    savedLD[i].NumTries = levelObjects[j].NumTries;
                    savedLD[i].MaxStars = levelObjects[j].MaxStars;
                    savedLD[i].LevelScore = levelObjects[j].LevelScore;
                    break;
                }
            }
        }
    }

    public void AddOnMainMenuFunction(ListenerFunction function)
    {
        _onMainMenuList.Add(function);
    }

    /// <summary>
    /// Only reachable from the splash or EndGame. From any other state the call returns without
    /// changing state or running listeners.
    /// </summary>
    public void InvokeOnMainMenu()
    {
        if (_state != State.OnStartSplash && _state != State.EndGame)
            return;

        _previousState = _state;
        _state = State.MainMenu;

        for (int i = 0; i < _onMainMenuList.Count; i++)
        {
            _onMainMenuList[i].Invoke();
        }
    }

    public void AddOnLevelSelectorFunction(ListenerFunction function)
    {
        _onLevelSelectorList.Add(function);
    }

    /// <summary>
    /// A repeat call while already in LevelSelector is ignored, since LevelSelector is not in the
    /// allowed list.
    /// </summary>
    public void InvokeOnLevelSelector()
    {
        if (_state != State.OnStartSplash && _state != State.Game && _state != State.WorldSelector && _state!= State.EndGame && _state != State.MainMenu)
            return;

        _previousState = _state;
        _state = State.LevelSelector;

        for (int i = 0; i < _onLevelSelectorList.Count; i++)
        {
            _onLevelSelectorList[i].Invoke();
        }
    }

    public void AddOnOnWorldSelectorFunction(ListenerFunction function)
    {
        _onWorldSelectorList.Add(function);
    }

    /// <summary>
    /// Mirrors InvokeOnLevelSelector, with LevelSelector allowed instead of WorldSelector. Calling
    /// it while already in WorldSelector is ignored.
    /// </summary>
    public void InvokeOnWorldSelector()
    {
        if (_state != State.OnStartSplash && _state != State.Game && _state != State.LevelSelector && _state != State.EndGame && _state != State.MainMenu)
            return;

        _previousState = _state;
        _state = State.WorldSelector;

        for (int i = 0; i < _onWorldSelectorList.Count; i++)
        {
            _onWorldSelectorList[i].Invoke();
        }
    }

    public void AddOnTutorialFunction(ListenerFunction function)
    {
        _onTutorialList.Add(function);
    }

    /// <summary>
    /// Reachable only from the splash or MainMenu.
    /// </summary>
    public void InvokeOnTutorial()
    {
        if (_state != State.OnStartSplash && _state != State.MainMenu)
            return;

        _previousState = _state;
        _state = State.Tutorial;

        for (int i = 0; i < _onTutorialList.Count; i++)
        {
            _onTutorialList[i].Invoke();
        }
    }

    public void AddOnGameFunction(ListenerFunction function)
    {
        _onGameList.Add(function);
    }

    /// <summary>
    /// Unlike the menu transitions, listeners run before the state changes, so GetState inside a
    /// listener still returns the state being left, such as LevelSelector. Calling it again while
    /// in Game is ignored.
    /// </summary>
    public void InvokeOnGame()
    {
        if (_state != State.LevelSelector && _state != State.EndGame && _state!= State.MainMenu)
            return;
      
        for (int i = 0; i < _onGameList.Count; i++)
        {
            _onGameList[i].Invoke();
        }

        _previousState = _state;
        _state = State.Game;
    }

    public void AddOnEndGameFunction(ListenerFunction function)
    {
        _onEndGameList.Add(function);
    }

    /// <summary>
    /// Like InvokeOnGame, listeners run while GetState still reports Game, and only afterwards does
    /// the state become EndGame.
    /// </summary>
    public void InvokeOnEndGame()
    {
        if (_state != State.Game)
            return;

        for (int i = 0; i < _onEndGameList.Count; i++)
        {
            _onEndGameList[i].Invoke();
        }

        _previousState = _state;
        _state = State.EndGame;     
    }

    public State GetState()
    {
        return _state;
    }
    /// <summary>
    /// Skips every transition check and leaves _previousState and all listeners untouched.
    /// </summary>
    public void SetState(State newState)
    {
        _state = newState;
    }
    public State GetPreviousState()
    {
        return _previousState;
    }

    /// <summary>
    /// Starts from levelsBuyed and adds one for each level from index 1 onward whose Percentaje is
    /// exactly 1.0; index 0 is never counted. With levelsBuyed 2 and percentages [1, 1, 0.5, 1],
    /// the result is 2 + 2 = 4.
    /// </summary>
    public int GetLevelsUnlocked()
    {
        int numUnlocked = SaveManager.Instance.saveData.levelsBuyed;  
        LevelData[] levelsData = SaveManager.Instance.saveData.levels;

        for (int i = 1; i < levelsData.Length; i++)
        {
            if (levelsData[i].Percentaje == 1.0f)
                numUnlocked += 1;
        }

        return numUnlocked;
    }

   

    #endregion

}
