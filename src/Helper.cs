using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Conversions between values and the text forms the data files use, data loading from Resources,
/// and screen and angle helpers.
/// </summary>
public static class Helper
{
    private static readonly int[] romanValues = { 1000, 900, 500, 400, 100, 90, 50, 40, 10, 9, 5, 4, 1 };
    private static readonly string[] romanSymbols = { "M", "CM", "D", "CD", "C", "XC", "L", "XL", "X", "IX", "V", "IV", "I" };

    /// <summary>
    /// Width over height of the screen.
    /// </summary>
    public static float aspectRatio
    {
        get
        {
            return (float)Screen.width / Screen.height;
        }
    }

    /// <summary>
    /// The UI's width when its height is 1080, e.g. 1920 on a 16:9 screen.
    /// </summary>
    public static float uiScreenWidth
    {
        get
        {
            return 1080f * aspectRatio;
        }
    }

    /// <summary>
    /// Parses an enum member by its exact name. Null, empty text or a name that is no member gives
    /// default(T), so an unset language is the first GameLanguage, English.
    /// </summary>
    public static T ParseEnum<T>(string value) where T : struct, Enum
    {
        if (string.IsNullOrEmpty(value) || !Enum.IsDefined(typeof(T), value))
        {
            return default(T);
        }

        return (T)Enum.Parse(typeof(T), value);
    }

    /// <summary>
    /// "x,y" in invariant culture, exact enough to read back the same floats.
    /// </summary>
    public static string Vector2ToString(Vector2 vector)
    {
        return FloatToString(vector.x) + "," + FloatToString(vector.y);
    }

    /// <summary>
    /// Reads "x,y"; any other text (a single number, an empty string, null) gives Vector2.zero.
    /// </summary>
    public static Vector2 StringToVector2(string text)
    {
        float[] values = ParseFloats(text, 2);
        if (values == null)
        {
            return Vector2.zero;
        }

        return new Vector2(values[0], values[1]);
    }

    public static string Vector3ToString(Vector3 vector)
    {
        return FloatToString(vector.x) + "," + FloatToString(vector.y) + "," + FloatToString(vector.z);
    }

    /// <summary>
    /// Reads "x,y,z"; any other text gives Vector3.zero.
    /// </summary>
    public static Vector3 StringToVector3(string text)
    {
        float[] values = ParseFloats(text, 3);
        if (values == null)
        {
            return Vector3.zero;
        }

        return new Vector3(values[0], values[1], values[2]);
    }

    /// <summary>
    /// "RRGGBB" in upper case; alpha is not written.
    /// </summary>
    public static string ColorToHex(Color color)
    {
        return ChannelToHex(color.r) + ChannelToHex(color.g) + ChannelToHex(color.b);
    }

    /// <summary>
    /// Reads "RRGGBB" (a leading '#' is allowed) as an opaque colour. Throws FormatException on
    /// other text.
    /// </summary>
    public static Color HexToColor(string hex)
    {
        string digits = hex == null ? string.Empty : hex.Trim().TrimStart('#');
        int rgb;
        if (digits.Length != 6 || !int.TryParse(digits, NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out rgb))
        {
            throw new FormatException("Not an RRGGBB colour: \"" + hex + "\"");
        }

        return new Color(((rgb >> 16) & 0xFF) / 255f, ((rgb >> 8) & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
    }

    /// <summary>
    /// Joins the items with '|'.
    /// </summary>
    public static string SerializeList(List<string> list)
    {
        return string.Join("|", list);
    }

    /// <summary>
    /// Adds the '|'-separated items of the text to the given list; an empty text adds nothing.
    /// </summary>
    public static void DeserializeList(string text, List<string> list)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }

        list.AddRange(text.Split('|'));
    }

    public static Chapter ReadChapterData(TextAsset textAsset)
    {
        return Chapter.Parse(new JSONObject(textAsset.text));
    }

    /// <summary>
    /// Every chapter file under Resources/Data/ChapterData, in file name order, each with its index
    /// in the list.
    /// </summary>
    public static List<Chapter> ReadChapterData()
    {
        List<Chapter> chapterList = new List<Chapter>();

        foreach (TextAsset textAsset in Resources.LoadAll<TextAsset>("Data/ChapterData"))
        {
            Chapter chapter = ReadChapterData(textAsset);
            chapter.index = chapterList.Count;
            chapterList.Add(chapter);
        }

        return chapterList;
    }

    /// <summary>
    /// The collider shape saved for the sprite in Resources/Data/ColliderInfo, or null when none
    /// is saved.
    /// </summary>
    public static ColliderInfo ReadColliderInfoData(string spriteName)
    {
        TextAsset textAsset = Resources.Load<TextAsset>("Data/ColliderInfo/" + spriteName);
        if (textAsset == null)
        {
            return null;
        }

        return ColliderInfo.Parse(new JSONObject(textAsset.text));
    }

    /// <summary>
    /// The achievements listed in Resources/Data/AchievementData (a JSON array); empty when the file
    /// is missing.
    /// </summary>
    public static List<AchievementInfo> ReadAchievementData()
    {
        List<AchievementInfo> achievementList = new List<AchievementInfo>();

        TextAsset textAsset = Resources.Load<TextAsset>("Data/AchievementData");
        if (textAsset == null)
        {
            return achievementList;
        }

        foreach (JSONObject json in new JSONObject(textAsset.text).list)
        {
            achievementList.Add(AchievementInfo.Parse(json));
        }

        return achievementList;
    }

    /// <summary>
    /// The signed angle in degrees, in (-180, 180], from reference to (to - from); counter-clockwise
    /// is positive. With to equal to from it is 0.
    /// </summary>
    public static float Vector2Angle(Vector2 from, Vector2 to, Vector2 reference)
    {
        Vector2 direction = to - from;
        double cross = reference.x * direction.y - reference.y * direction.x;
        double dot = reference.x * direction.x + reference.y * direction.y;

        return (float)(Math.Atan2(cross, dot) * 180d / Math.PI);
    }

    /// <summary>
    /// Roman numeral of a positive number, e.g. 4 gives "IV"; 0 or less gives an empty string.
    /// </summary>
    public static string GetRomanNumber(int number)
    {
        StringBuilder builder = new StringBuilder();

        for (int i = 0; i < romanValues.Length; i++)
        {
            while (number >= romanValues[i])
            {
                builder.Append(romanSymbols[i]);
                number -= romanValues[i];
            }
        }

        return builder.ToString();
    }

    private static string FloatToString(float value)
    {
        return value.ToString("R", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The comma-separated floats of the text, or null unless there are exactly count of them.
    /// </summary>
    private static float[] ParseFloats(string text, int count)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }

        string[] parts = text.Split(',');
        if (parts.Length != count)
        {
            return null;
        }

        float[] values = new float[count];
        for (int i = 0; i < count; i++)
        {
            if (!float.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
            {
                return null;
            }
        }

        return values;
    }

    private static string ChannelToHex(float channel)
    {
        int value = (int)Math.Round(Math.Clamp(channel, 0f, 1f) * 255f);
        return value.ToString("X2", CultureInfo.InvariantCulture);
    }
}
