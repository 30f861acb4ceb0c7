/*
 * Static store for player progress and settings, kept in PlayerPrefs. Bools are saved as their
 * "True"/"False" text and read back with bool.Parse; ints use PlayerPrefs ints. Every getter
 * through the helpers writes its default when the key is missing, so reading a value also saves
 * it. Per-chapter, per-level, per-event and per-achievement values get keys built from a prefix
 * and the given id. The music, sound and colour-blind setters raise a callback after saving. The
 * last game's result and time live only in memory.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameData
{
    /// <summary>
    /// Zero counts as a win and only negatives as a loss; before anything assigns lastGameResult it
    /// is 0, so this reads true.
    /// </summary>
    public static bool isLastGameWin{
        get{
            return lastGameResult >= 0;
        }
    }

    /// <summary>
    /// Gives true for every chapter and level while the config unlocks all chapters. Otherwise it
    /// gives true once a result of 0 or more is stored; a missing key reads as -1, which counts as
    /// no result.
    /// </summary>
    public static bool HasGameResult(string chapterID, int levelIndex)
    {
        if (GameConfig.instance.isUnlockAllChapter)
        {
            return true;
        }
        if (GetGameResult(chapterID, levelIndex) < 0)
        {
            return false;
        }
        return true;
    }

    public static void SetGameResult(string chapterID, int levelIndex, int result, bool isForce = false)
    {
        // Example: chapter "2", level 3 uses key "GameResult_2_3".
        string key = "GameResult_" + chapterID + "_" + levelIndex;
        SetPlayerPref_Int(key, result);
    }

    public static int GetGameResult(string chapterID, int levelIndex)
    {
        string key = "GameResult_" + chapterID + "_" + levelIndex;
        // A missing key is saved as -1 and returned as -1.
        return GetPlayerPref_Int(key, -1);
    }

    /// <summary>
    /// Defaults to 0 on first read, as does currentLevelIndex.
    /// </summary>
    public static int currentChapterIndex
    {
        get
        {
            string key = "CurrentChapterIndex";
            return GetPlayerPref_Int(key, 0);
        }
        set
        {
            string key = "CurrentChapterIndex";
            SetPlayerPref_Int(key, value);
        }
    }

    public static int currentLevelIndex
    {
        get
        {
            string key = "CurrentLevelIndex";
            return GetPlayerPref_Int(key, 0);
        }
        set
        {
            string key = "CurrentLevelIndex";
            SetPlayerPref_Int(key, value);
        }
    }

    /// <summary>
    /// Reading consumes the flag. The getter saves false after reading, so a stored true is
    /// returned once per assignment. The first read with no key stores "False".
    /// </summary>
    public static bool didInGame
    {
        get
        {
            string key = "DidInGame";
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetString(key, "" + false);
            }
            bool value = bool.Parse(PlayerPrefs.GetString(key));
            // Assigns through the setter, which stores "False".
            didInGame = false;
            return (value);
        }
        set
        {
            string key = "DidInGame";
            PlayerPrefs.SetString(key, "" + value);
        }
    }

    public static bool IsChapterCompleted(string id){
        string key = "Chapter_" + id + "_IsCompleted";
        return GetPlayerPref_Bool(key, false);
    }

    public static void SetChapterCompleted(string id){
        string key = "Chapter_" + id + "_IsCompleted";
        SetPlayerPref_Bool(key, true);
    }

    /// <summary>
    /// Same string format as the bool helpers, but reading does not clear it.
    /// </summary>
    public static bool isLoginedPlatformSocial
    {
        get
        {
            string key = "IsLoginedPlatformSocial";
            if (!PlayerPrefs.HasKey(key))
            {
                PlayerPrefs.SetString(key, "" + false);
            }
            bool value = bool.Parse(PlayerPrefs.GetString(key));
            return (value);
        }
        set
        {
            string key = "IsLoginedPlatformSocial";
            PlayerPrefs.SetString(key, "" + value);
        }
    }

    public static bool didFirstTimeLoginPlatformSocial{
        get{
            string key = "DidFirstTimeLoginPlatformSocial";
            return GetPlayerPref_Bool(key, false);
        }
        set{
            string key = "DidFirstTimeLoginPlatformSocial";
            SetPlayerPref_Bool(key,value);
        }
    }

    public static bool didFirstLaunch
    {
        get
        {
            string key = "DidFirstLaunch";
            return GetPlayerPref_Bool(key, false);
        }
        set
        {
            string key = "DidFirstLaunch";
            SetPlayerPref_Bool(key, value);
        }
    }

    /// <summary>
    /// Not saved, so both start at 0 on every launch.
    /// </summary>
    public static int lastGameResult;
    public static float lastGameTime;

    public static bool didFirstShowChapter
    {
        get
        {
            string key = "DidFirstShowChapter";
            return GetPlayerPref_Bool(key, false);
        }
        set
        {
            string key = "DidFirstShowChapter";
            SetPlayerPref_Bool(key, value);
        }
    }

    public static bool didFirstPlay
    {
        get
        {
            string key = "DidFirstPlay";
            return GetPlayerPref_Bool(key, false);
        }
        set
        {
            string key = "DidFirstPlay";
            SetPlayerPref_Bool(key, value);
        }
    }

    public static bool didViewCredit
    {
        get
        {
            string key = "DidViewCredit";
            return GetPlayerPref_Bool(key, false);
        }
        set
        {
            string key = "DidViewCredit";
            SetPlayerPref_Bool(key, value);
        }
    }

    public static int numDieCrash
    {
        get
        {
            string key = "NumDieCrash";
            return GetPlayerPref_Int(key, 0);
        }
        set
        {
            string key = "NumDieCrash";
            SetPlayerPref_Int(key, value);
        }
    }

    public static int numDieAlone
    {
        get
        {
            string key = "NumDieAlone";
            return GetPlayerPref_Int(key, 0);
        }
        set
        {
            string key = "NumDieAlone";
            SetPlayerPref_Int(key, value);
        }
    }

    public static int numFootprint
    {
        get
        {
            string key = "NumFootprint";
            return GetPlayerPref_Int(key, 0);
        }
        set
        {
            string key = "NumFootprint";
            SetPlayerPref_Int(key, value);
        }
    }

    /// <summary>
    /// One flag per event name; it can only be set to true, never cleared here.
    /// </summary>
    public static bool DidReportFirstEvent(string eventName)
    {
        string key = "DidReportFirstEvent_" + eventName;
        return GetPlayerPref_Bool(key, false);
    }

    public static void SetReportFirstEvent(string eventName)
    {
        string key = "DidReportFirstEvent_" + eventName;
        SetPlayerPref_Bool(key, true);
    }

    public static bool DidReviewChapter(string chapterID){
        string key = "DidReviewChapter_" + chapterID;
        return GetPlayerPref_Bool(key, false);
    }

    public static void SetReviewChapter(string chapterID){
        string key = "DidReviewChapter_" + chapterID;
        SetPlayerPref_Bool(key, true);
    }

    public static bool IsAchievementUnlocked(string code){
        string key = "Achievement_" + code;
        return GetPlayerPref_Bool(key, false);
    }

    public static void UnlockAchievement(string code){
        string key = "Achievement_" + code;
        SetPlayerPref_Bool(key, true);
    }

    /// <summary>
    /// Invoked after the new value is saved, so handlers that read isBGM see it. It fires on every
    /// assignment, even when the value is unchanged.
    /// </summary>
    public static Action onMusicSettingUpdated;
    public static bool isBGM
    {
        get
        {
            string key = "IsBGM";
            return GetPlayerPref_Bool(key, true);
        }
        set
        {
            string key = "IsBGM";
            SetPlayerPref_Bool(key, value);

            if (onMusicSettingUpdated != null)
            {
                onMusicSettingUpdated();
            }
        }
    }

    public static Action onSFXSettingUpdated;
    public static bool isSFX
    {
        get
        {
            string key = "IsSFX";
            return GetPlayerPref_Bool(key, true);
        }
        set
        {
            string key = "IsSFX";
            SetPlayerPref_Bool(key, value);

            if (onSFXSettingUpdated != null)
            {
                onSFXSettingUpdated();
            }
        }
    }

    public static Action onColorBlindSettingUpdated;
    /// <summary>
    /// Defaults to false, while isBGM and isSFX default to true.
    /// </summary>
    public static bool isColorBlind
    {
        get
        {
            string key = "IsColorBlind";
            return GetPlayerPref_Bool(key, false);
        }
        set
        {
            string key = "IsColorBlind";
            SetPlayerPref_Bool(key, value);

            if (onColorBlindSettingUpdated != null)
            {
                onColorBlindSettingUpdated();
            }
        }
    }

    /// <summary>
    /// Empty on first read. LocalizationController compares it with the device locale to spot a
    /// change.
    /// </summary>
    public static string currentSystemLanguage
    {
        get
        {
            string key = "CurrentSystemLanguage";
            return GetPlayerPref_String(key, string.Empty);
        }
        set
        {
            string key = "CurrentSystemLanguage";
            SetPlayerPref_String(key, value);
        }
    }

    /// <summary>
    /// Saved as the enum name. With no key, the empty string is passed to Helper.ParseEnum.
    /// </summary>
    public static GameLanguage currentLanguage{
        get{
            string key = "CurrentLanguage";
            return Helper.ParseEnum<GameLanguage>(GetPlayerPref_String(key, string.Empty));
        }
        set{
            string key = "CurrentLanguage";
            SetPlayerPref_String(key, value.ToString());
        }
    }

    /// <summary>
    /// When the key is missing, the default is written first, so the parse always reads text
    /// produced by SetPlayerPref_Bool.
    /// </summary>
    static bool GetPlayerPref_Bool(string key, bool defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            SetPlayerPref_Bool(key, defaultValue);
        }
        bool value = bool.Parse(PlayerPrefs.GetString(key));
        return (value);
    }

    static void SetPlayerPref_Bool(string key, bool value)
    {
        PlayerPrefs.SetString(key, value.ToString());
    }

    /// <summary>
    /// The missing-key default is saved before reading, so later reads return it even if the
    /// default argument changes.
    /// </summary>
    static int GetPlayerPref_Int(string key, int defaultValue)
    {
        if (!PlayerPrefs.HasKey(key))
        {
            SetPlayerPref_Int(key, defaultValue);
        }
        return PlayerPrefs.GetInt(key);
    }

    static void SetPlayerPref_Int(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
    }

    /// <summary>
    /// "" + defaultValue turns a null default into an empty string before it is saved.
    /// </summary>
    static String GetPlayerPref_String(string key, string defaultValue = "")
    {
        if (!PlayerPrefs.HasKey(key))
        {
            SetPlayerPref_String(key, "" +defaultValue);
        }
        return PlayerPrefs.GetString(key);
    }

    static void SetPlayerPref_String(string key, string value)
    {
        PlayerPrefs.SetString(key, value);
    }

    static List<string> cloudSyncedKeyList = new List<string>();
}
