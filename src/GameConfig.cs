using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loaded on first access from a Resources asset named "GameConfig". Returns null if that asset is
/// missing.
/// </summary>
public class GameConfig : ScriptableObject
{
    private static GameConfig _instance;
    public static GameConfig instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = Resources.Load("GameConfig") as GameConfig;
            }
            return _instance;
        }
    }

    /// <summary>
    /// Returns the iOS build info on iOS and the Android build info on every other platform.
    /// </summary>
    public BuildInfo currentBuildInfo{
        get{
#if UNITY_IOS
            return iOSBuildInfo;
#else
            return androidBuildInfo;
#endif
        }
    }

    public int targetFrameRate = 30;

    public float characterMoveSpeed = 350;

    public BuildInfo iOSBuildInfo;
    public BuildInfo androidBuildInfo;
    public string suppoerMail;

    public Color color_grey;

    public List<SystemLanguage> gameLanguages;

    public List<TextAsset> chapterDatas;

    public bool isUnlockAllChapter;
    
}
