/*
 * Picks the game language and serves translated strings. On Awake it persists across scenes and
 * builds a "language-country" string from Android's java.util.Locale. On first launch, or when
 * that string differs from the saved one, it maps the device language to a GameLanguage and saves
 * it; otherwise it reuses the saved choice. That language's JSON under Resources/Localization
 * fills the dictionary Translate reads. PrevLanguage and NextLanguage cycle the language, reload
 * the text and raise onLocalizationUpdated.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class LocalizationController : MonoBehaviour
{
    public bool isDebug;
    public GameLanguage debugLanguage;

    public Font font_default;
    public Font font_japanese;

    public static Action onLocalizationUpdated;

    private static Dictionary<string, string> localizedTextDict;
    public static GameLanguage currentLanguage;
    private static Dictionary<string,string> localizaedTextDict;
    private static LocalizationController instance;


    /// <summary>
    /// Calls Locale.getDefault().getCountry() through JNI. It returns the empty string when the
    /// default locale is null; the using blocks release the Java references.
    /// </summary>
    public static string GetCountryCode()
    {
        string countryCode = string.Empty;

        using (AndroidJavaClass cls = new AndroidJavaClass("java.util.Locale"))
        {
            if (cls != null)
            {
                using (AndroidJavaObject defaultLocale = cls.CallStatic<AndroidJavaObject>("getDefault"))
                {
                    if (defaultLocale != null)
                    {
                        countryCode = defaultLocale.Call<string>("getCountry");
                        Debug.Log("GetCountryCode" + countryCode);
                    }
                    else
                    {
                        Debug.Log("GetCountryCode null");
                    }
                }
            }
            else
            {
                Debug.Log("cls null");
            }
        }
        return countryCode;
    }

    /// <summary>
    /// Same lookup via getLanguage(), e.g. "pt" for Portuguese.
    /// </summary>
    public static string GetLanguageCode()
    {
        string languageCode = string.Empty;
        
        using (AndroidJavaClass cls = new AndroidJavaClass("java.util.Locale"))
        {
            if (cls != null)
            {
                using (AndroidJavaObject defaultLocale = cls.CallStatic<AndroidJavaObject>("getDefault"))
                {
                    if (defaultLocale != null)
                    {
                        languageCode = defaultLocale.Call<string>("getLanguage");
                        Debug.Log("GetLanguageCode" + languageCode);
                    }
                    else
                    {
                        Debug.Log("GetLanguageCode null");
                    }
                }
            }
            else
            {
                Debug.Log("cls null");
            }
        }
        return languageCode;
    }

    /// <summary>
    /// Stores itself as the shared instance that GetFont reads, then runs Init.
    /// </summary>
    void Awake(){
        DontDestroyOnLoad(gameObject);
        instance = this;
        Init();
    }


    static void Init()
    {
        string countryCode = GetCountryCode();
        string languageCode = GetLanguageCode();


        if (!string.IsNullOrEmpty(countryCode))
        {
            countryCode = countryCode.ToLower();
        }

        if (!string.IsNullOrEmpty(languageCode))
        {
            languageCode = languageCode.ToLower();
        }

        // Example: language "PT" and country "BR" give "pt-br"; two empty codes give "-".
        string systemLanguage = languageCode + "-" + countryCode;
        Debug.Log("systemLanguage: " + systemLanguage);
        Debug.Log("currentSystemLanguage: " + GameData.currentSystemLanguage);

        Debug.Log(GameData.didFirstLaunch);

        // A changed device locale re-detects the language and overrides a language picked in-game;
        // otherwise the saved pick stays.
        if (GameData.didFirstLaunch == false || GameData.currentSystemLanguage != systemLanguage)
        {
            GameData.currentSystemLanguage = systemLanguage;

            currentLanguage = GetDeviceGameLanguage();
            GameData.currentLanguage = currentLanguage;
        }
        else
        {
            currentLanguage = GameData.currentLanguage;
        }
        Debug.Log(currentLanguage);

        LoadText();
    }

    /// <summary>
    /// Wraps from the first language to the last.
    /// </summary>
    public static void PrevLanguage(){
        // GameLanguage.Length is used as the number of languages, so stepping back from index 0
        // gives -1, which wraps to Length - 1.
        int index = (int)currentLanguage;
        index--;
        index = index == -1 ? (int)GameLanguage.Length - 1 : index;
        currentLanguage = (GameLanguage)index;
        GameData.currentLanguage = currentLanguage;

        LoadText();
        if (onLocalizationUpdated != null)
        {
            onLocalizationUpdated();
        }
    }

    /// <summary>
    /// Wraps from the last language back to the first.
    /// </summary>
    public static void NextLanguage()
    {
        int index = (int)currentLanguage;
        index++;
        // Stepping past the last index, Length - 1, wraps to 0.
        index = index < (int)GameLanguage.Length ? index : 0;
        currentLanguage = (GameLanguage)index;
        GameData.currentLanguage = currentLanguage;

        LoadText();
        if (onLocalizationUpdated != null)
        {
            onLocalizationUpdated();
        }
    }

    public static string Translate(string key)
    {
        // Loads on first use if no text is loaded yet, for example when called before any Awake.
        if (localizedTextDict == null)
        {
            Init();
        }

        // A missing or empty entry returns the key itself with a warning, so untranslated text
        // shows the raw key.
        if (!localizedTextDict.ContainsKey(key) || string.IsNullOrEmpty(localizedTextDict[key]))
        {
            Debug.LogWarning("Cannot find key: [" + key + "]");
            return key;
        }

        return localizedTextDict[key];
    }

    public static float GetFontSizeMultiplier(){
        // Chinese, Korean and Russian give 0.5, Japanese 0.6, and every other language 1.
        switch(currentLanguage){
            case GameLanguage.ChineseSimplified:
            case GameLanguage.ChineseTraditional:
            case GameLanguage.Korean:
            case GameLanguage.Russian:
                return 0.5f;
            case GameLanguage.Japanese:
                return 0.6f;
            default:
                return 1;
        }
    }

    /// <summary>
    /// Reads fonts from the instance set in Awake, so a LocalizationController must have awoken
    /// first.
    /// </summary>
    public static Font GetFont()
    {
        switch (currentLanguage)
        {
            case GameLanguage.Japanese:
                return instance.font_japanese;
            default:
                return instance.font_default;
        }
    }

    static void LoadText()
    {
        // A new dictionary on each call, so keys from the previous language don't linger.
        localizedTextDict = new Dictionary<string, string>();
        // The asset name is the enum name, e.g. Localization/Japanese.
        JSONObject data = new JSONObject(Resources.Load<TextAsset>("Localization/" + currentLanguage.ToString()).text);


        List<JSONObject> valueList = data.list;
        List<string> keyList = data.keys;

        // Pairs keys and values by index. Dictionary.Add throws if a key repeats.
        for (int i = 0; i < keyList.Count; i++)
        {
            // Turns literal backslash-n sequences into real line breaks.
            localizedTextDict.Add(keyList[i], valueList[i].str.Replace("\\n", "\n"));
        }
    }

    /// <summary>
    /// Checks Application.systemLanguage group by group and returns on the first match. Languages
    /// with no match fall through to the locale codes at the end, then to English.
    /// </summary>
    static GameLanguage GetDeviceGameLanguage()
    {
        Debug.Log("System Language: " + Application.systemLanguage);

        string countryCode = GetCountryCode();
        string languageCode = GetLanguageCode();

        if (!string.IsNullOrEmpty(countryCode))
        {
            countryCode = countryCode.ToLower();
        }

        if (!string.IsNullOrEmpty(languageCode))
        {
            languageCode = languageCode.ToLower();
        }

        


        switch (Application.systemLanguage)
        {
            case SystemLanguage.Italian:
                return GameLanguage.Italian;
            case SystemLanguage.Japanese:
                return GameLanguage.Japanese;
            case SystemLanguage.Korean:
                return GameLanguage.Korean;
            default:
                break;
        }

        switch (Application.systemLanguage)
        {
            case SystemLanguage.German:
                return GameLanguage.German;
            case SystemLanguage.French:
                return GameLanguage.French;
            default:
                break;
        }

        switch (Application.systemLanguage)
        {
            // Generic and Traditional Chinese rely on the country code; only Simplified maps
            // directly.
            case SystemLanguage.Chinese:
            case SystemLanguage.ChineseTraditional:
                {
                    // Mainland China's country code gives Simplified. Any other value for Chinese
                    // gives Traditional.
                    if (countryCode == "cn")
                    {
                        return GameLanguage.ChineseSimplified;
                    }

                    return GameLanguage.ChineseTraditional;
                }
            case SystemLanguage.ChineseSimplified:
                return GameLanguage.ChineseSimplified;

            default:
                break;
        }

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Russian:
                return GameLanguage.Russian;
            default:
                break;
        }

        switch (Application.systemLanguage)
        {
            case SystemLanguage.English:
                return GameLanguage.English;
            case SystemLanguage.Spanish:
                return GameLanguage.Spanish;
            default:
                break;
        }

        switch (Application.systemLanguage)
        {
            case SystemLanguage.Portuguese:
                // Country "br" picks Brazilian Portuguese; any other country, including empty,
                // picks Portugal.
                return countryCode == "br" ? GameLanguage.PortugeseBrazil : GameLanguage.PortugesePortugal;
            default:
                Debug.Log("Language: " + countryCode +"-"+ languageCode);
                // When the system language matched none of the groups, a locale language code of
                // "pt" still selects Portuguese by the same country rule.
                if (languageCode == "pt")
                {
                    if (countryCode == "br")
                    {
                        return GameLanguage.PortugeseBrazil;
                    }
                    else
                    {
                        return GameLanguage.PortugesePortugal;
                    }
                }

                // Compared after lowercasing, so "Hans" also matches.
                if (countryCode == "hans")
                {
                    return GameLanguage.ChineseSimplified;
                }

                // Every other case ends in English.
                return GameLanguage.English;
        }
    }
}
