using UnityEngine;

/// <summary>
/// Everything the game keeps between sessions. SaveManager writes it as JSON through JsonUtility,
/// which reads public fields only; keys missing from an older save keep the defaults below.
/// </summary>
[System.Serializable]
public class SaveData
{
    #region Options
    public bool MusicOn = true;
    public bool SoundOn = true;
    public bool LowGraphics;
    public bool InvertControls;
    #endregion

    #region Progress
    public bool hasPlayTutorial;
    public bool shownRateUs;
    // A local save without this flag is thrown away by a release build.
    public bool ReleaseVersion = true;
    public int NumGems;
    public int NumJumps;
    public int NumColorChanges;
    public float PlayTime;
    public int levelsBuyed;
    // Names match the LevelObject IDs, in chain order: the tutorial, then six levels a world.
    public LevelData[] levels = new LevelData[]
    {
        new LevelData { Name = "TUTORIAL", unlocked = true },
        new LevelData { Name = "HEAVEN", unlocked = true },
        new LevelData { Name = "EARTH" },
        new LevelData { Name = "LIMBO" },
        new LevelData { Name = "PURGATORY" },
        new LevelData { Name = "INFERNO" },
        new LevelData { Name = "ABYSS" },
        new LevelData { Name = "HAMLET" },
        new LevelData { Name = "VILLAGE" },
        new LevelData { Name = "TOWN" },
        new LevelData { Name = "CITY" },
        new LevelData { Name = "METROPOLIS" },
        new LevelData { Name = "MEGALOPOLIS" },
        new LevelData { Name = "ORBIT" },
        new LevelData { Name = "MOON" },
        new LevelData { Name = "NEBULA" },
        new LevelData { Name = "GALAXY" },
        new LevelData { Name = "QUASAR" },
        new LevelData { Name = "COSMOS" }
    };
    #endregion

    #region Purchases
    public bool NoAdsBought;
    public bool explorerBought;
    public bool collectorBought;
    public bool World3Bought;
    #endregion

    #region Skins
    // Both unlock lists are indexed by skin ID; the first skin of each is free.
    public int equipedSkin;
    public int equippedPlayerSkin;
    public bool[] skinIdUnlocked = new bool[] { true, false, false, false, false, false, false, false, false, false };
    public bool[] playerSkinIdUnlocked = new bool[] { true };
    #endregion

    #region Gifts
    // The next time each gift can be claimed; a past date means it is ready.
    public string dateToGift = "2000-01-01T00:00:00";
    public string dateToBuyGift = "2000-01-01T00:00:00";
    #endregion

    #region Check
    public string VersionString = "";
    public string hashOfContents = "";
    #endregion

    #region Achievements
    public int ItWasAnAccident;
    public int NoWayItsImpossible;
    public int Sadistic;
    public int NaturalSelection;
    public int Chameleon;
    public int DarwinFan;
    public int Restless;
    public int CrazySprings;
    public int Kangaroo;
    public int Lazy;
    public int Cheater;
    public int World1;
    public int World1Pro;
    public int World2;
    public int World2Pro;
    public int World3;
    public int World3Pro;

    public bool Newbie;
    public bool Heaven;
    public bool Earth;
    public bool Limbo;
    public bool Purgatory;
    public bool Inferno;
    public bool Abyss;
    public bool HeavenPro;
    public bool EarthPro;
    public bool LimboPro;
    public bool PurgatoryPro;
    public bool InfernoPro;
    public bool AbyssPro;
    public bool HyperSwitch;
    public bool HyperSwitchPro;
    public bool Hamlet;
    public bool Village;
    public bool Town;
    public bool City;
    public bool Metropolis;
    public bool Megalopolis;
    public bool HamletPro;
    public bool VillagePro;
    public bool TownPro;
    public bool CityPro;
    public bool MetropolisPro;
    public bool MegalopolisPro;
    #endregion
}
