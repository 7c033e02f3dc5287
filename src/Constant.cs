/*
 * Holds game-wide mutable state in static fields, along with the PlayerPrefs key names, the scene
 * names and per-level objective text. It also provides helpers that store three on/off settings in
 * PlayerPrefs as 1 or 0. Scene loads do not reset the static values, but only those three settings
 * are written to PlayerPrefs.
 */
using UnityEngine;
public static class Constant
{

    #region "Intergers"
    // int
    public static int selectedCar = 1;

    public static int currentLevel = 1;
    public static int currentLevelGangster = 1;
    public static int Selected_Level = 1;
    public static int reasonOfLevelFail = 0;
    public static int NextLevelUnlockValue = 300;

    public static int totalCars = 5;
    public static int unlockedCars = 1;

    public static int currentPlayerMode = 0;
    public static int EnemyTaskLevelBase = 0;
    public static int LevelBaseCoins = 0;
    public static int currentCar = 0;
    #endregion

    #region "Strings"
    // strings

    public static string level = "Level";
    public static string levelGangster = "LevelGangster";

    public static string MenuMusic = "MenuMusic";
    public static string Sound = "Sound";
    public static string RateUs = "RateUs";
    public static string PlayerCoins = "Coins";

    /// <summary>
    /// CurrentScene starts equal to GameplayScreen, but as a mutable static it can be reassigned
    /// during play while GameplayScreen keeps its value.
    /// </summary>
    public static string CurrentScene = "GamePlay_Zee";

    public static string HomeScreen = "MainMenu";
    public static string GameplayScreen = "GamePlay_Zee";

    public static string ObjectiveLvl1 = "\nHit obstacles to gain points within given time!"+
    "Change Car to regain health";

    /// <summary>
    /// Levels 2 through 10 share identical text, and each string starts with a newline character.
    /// </summary>
    public static string ObjectiveLvl2 = "\nHit obstacles to gain points within given time!";
    public static string ObjectiveLvl3 = "\nHit obstacles to gain points within given time!";
    public static string ObjectiveLvl4 = "\nHit obstacles to gain points within given time!";
    public static string ObjectiveLvl5 = "\nHit obstacles to gain points within given time!";
    public static string ObjectiveLvl6 = "\nHit obstacles to gain points within given time!";
    public static string ObjectiveLvl7 = "\nHit obstacles to gain points within given time!";
    public static string ObjectiveLvl8 = "\nHit obstacles to gain points within given time!";
    public static string ObjectiveLvl9 = "\nHit obstacles to gain points within given time!";
    public static string ObjectiveLvl10 = "\nHit obstacles to gain points within given time!";

    #endregion

    #region "Booleans"
    public static bool Isnext = false;
    public static bool IsNeXtLevelUnlock = false;
    #endregion


    #region "Bools"

    // Settings Screen sounds
    public static void SetMusicStatus(bool state)
    {
        // Stores true as 1 and false as 0 under the MenuMusic key. PlayerPrefs writes to disk on
        // save or quit, not on every call.
        PlayerPrefs.SetInt(Constant.MenuMusic, (state ? 1 : 0));
    }
    public static bool GetMusicStatus()
    {
        // GetInt returns 0 for a missing key, so music reads as off until SetMusicStatus(true) has
        // run. Any stored value other than 1 also reads as off.
        if (PlayerPrefs.GetInt(Constant.MenuMusic) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    // Settings Sounds
    public static void SetSoundStatus(bool state)
    {
        PlayerPrefs.SetInt(Constant.Sound, (state ? 1 : 0));
    }
    public static bool GetSoundStatus()
    {
        // As with music, an unset key reads as 0, so sound defaults to off.
        if (PlayerPrefs.GetInt(Constant.Sound) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    // Rate us status
    public static void SetRateUsStatus(bool state)
    {
        PlayerPrefs.SetInt(Constant.RateUs, (state ? 1 : 0));
    }
    public static bool GetRateUsStatus()
    {
        // An unset key reads as 0, so the rate-us status starts false.
        if (PlayerPrefs.GetInt(Constant.RateUs) == 1)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    #endregion
}
