// Stand-in for Unity's platform services: Time, Input, Application, Screen, Debug, PlayerPrefs,
// WWW and the Java bridge that asks the device's locale. Settings, saves and the locale come from
// this machine; the renderer is not rebuilt, so a screenshot is a blank image.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static double m_Time;

        public static float deltaTime { get; private set; }
        public static float time { get { return (float)m_Time; } }
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static int frameCount { get; private set; }

        internal static void Advance(float dt)
        {
            deltaTime = dt;
            m_Time += dt;
            frameCount++;
        }
    }

    /// <summary>
    /// Only three keys, numbered 0, 1 and 2. Unity's KeyCode gives A, S and Escape their character
    /// codes, 97, 115 and 27, so casting a key to int differs.
    /// </summary>
    public enum KeyCode
    {
        A,
        S,
        Escape
    }

    public static class Input
    {
        /// <summary>True during the one frame after the host pressed the key.</summary>
        public static bool GetKeyDown(KeyCode key) { return Engine.keysDown.Contains(key); }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable so the host can choose the size. Unity's Screen.width and Screen.height are
        /// read-only.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message == null ? "Null" : message.ToString()); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum SystemLanguage
    {
        Chinese, English, French, German, Italian, Japanese, Korean, Portuguese, Russian, Spanish,
        ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        /// <summary>The game's Assets folder; set by the host.</summary>
        public static string dataPath { get; set; } = Directory.GetCurrentDirectory();
        /// <summary>Where saves go; set by the host.</summary>
        public static string persistentDataPath { get; set; } = Directory.GetCurrentDirectory();
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// Always false, where Unity's is true while the splash screen is showing.
        /// </summary>
        public static bool isShowingSplashScreen { get { return false; } }

        /// <summary>From the process's culture (LANG), as the device would report it.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                if (culture.TwoLetterISOLanguageName == "zh")
                {
                    bool traditional = culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") || culture.Name.EndsWith("MO");
                    return traditional ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                string englishName = culture.IsNeutralCulture || culture.Parent == CultureInfo.InvariantCulture ? culture.EnglishName : culture.Parent.EnglishName;
                // Languages missing from this short enum, such as Dutch, give Unknown, where Unity
                // has a value for them.
                return Enum.TryParse(englishName, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>There is no browser: the URL is printed.</summary>
        public static void OpenURL(string url) { Console.WriteLine("OpenURL " + url); }

        /// <summary>Writes a blank PNG of the screen's size, relative to the folder above dataPath.</summary>
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.Combine(Directory.GetParent(dataPath).FullName, filename);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllBytes(path, Png.Blank(Screen.width, Screen.height));
        }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json in persistentDataPath and written at every change, so progress and
    /// settings survive a restart.
    /// </summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, object> values;
        private static string loadedFrom;

        private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

        private static Dictionary<string, object> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = new Dictionary<string, object>();
                    if (File.Exists(loadedFrom))
                    {
                        foreach (JsonProperty p in JsonDocument.Parse(File.ReadAllText(loadedFrom)).RootElement.EnumerateObject())
                            values[p.Name] = p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString();
                    }
                }
                return values;
            }
        }

        private static void Set(string key, object value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(values, new JsonSerializerOptions { WriteIndented = true }));
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static int GetInt(string key) { return Values.TryGetValue(key, out object v) && v is int i ? i : 0; }
        public static string GetString(string key) { return Values.TryGetValue(key, out object v) && v is string s ? s : string.Empty; }
        public static void SetInt(string key, int value) { Set(key, value); }
        public static void SetString(string key, string value) { Set(key, value); }
    }

    /// <summary>Loads file:// URLs at once.</summary>
    public sealed class WWW : IDisposable
    {
        private readonly byte[] bytes;

        public WWW(string url)
        {
            bytes = File.ReadAllBytes(new Uri(url).LocalPath);
        }

        public bool isDone { get { return true; } }

        public Texture2D texture
        {
            get
            {
                Png.Size(bytes, out int width, out int height);
                // Only the width and height are read from the PNG header. Unity's texture holds
                // the decoded pixels.
                return new Texture2D(width, height);
            }
        }

        /// <summary>Nothing native is held: the bytes go with the object.</summary>
        public void Dispose() { }

        /// <summary>Form encoding: a space becomes '+'.</summary>
        public static string EscapeURL(string s) { return System.Net.WebUtility.UrlEncode(s); }
    }

    /// <summary>
    /// Answers java.util.Locale.getDefault() and its getCountry and getLanguage from the process's
    /// culture, standing in for the Java runtime.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject() { }

        public T Call<T>(string methodName, params object[] args)
        {
            string[] parts = CultureInfo.CurrentUICulture.Name.Split('-');
            // Any method name but getLanguage answers with the last part of the culture name, and
            // args are ignored: en-US gives en and US, and a name with no hyphen gives an empty
            // country.
            string answer = methodName == "getLanguage" ? parts[0] : (parts.Length > 1 ? parts[parts.Length - 1] : string.Empty);
            return (T)(object)answer;
        }

        public void Dispose() { }
    }

    public sealed class AndroidJavaClass : AndroidJavaObject
    {
        private readonly string className;

        public AndroidJavaClass(string className) { this.className = className; }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            // Any other class or method gives default(T), which is null for an object, where Unity
            // would call into Java.
            return className == "java.util.Locale" && methodName == "getDefault" ? (T)(object)new AndroidJavaObject() : default(T);
        }
    }

    /// <summary>The few PNG facts the stand-in needs: the size in a header, and a blank image.</summary>
    internal static class Png
    {
        public static void Size(byte[] png, out int width, out int height)
        {
            width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
            height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
        }

        /// <summary>A white greyscale image of that size.</summary>
        public static byte[] Blank(int width, int height)
        {
            MemoryStream raw = new MemoryStream();
            byte[] row = new byte[width + 1];
            for (int i = 1; i < row.Length; i++)
                row[i] = 255;
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                for (int y = 0; y < height; y++)
                    z.Write(row, 0, row.Length);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] header = new byte[13];
            WriteInt(header, 0, width);
            WriteInt(header, 4, height);
            header[8] = 8;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(MemoryStream png, string type, byte[] data)
        {
            byte[] length = new byte[4];
            WriteInt(length, 0, data.Length);
            png.Write(length);
            byte[] body = new byte[4 + data.Length];
            System.Text.Encoding.ASCII.GetBytes(type).CopyTo(body, 0);
            data.CopyTo(body, 4);
            png.Write(body);
            byte[] crc = new byte[4];
            WriteInt(crc, 0, (int)Crc32(body));
            png.Write(crc);
        }

        private static void WriteInt(byte[] buffer, int offset, int value)
        {
            buffer[offset] = (byte)(value >> 24);
            buffer[offset + 1] = (byte)(value >> 16);
            buffer[offset + 2] = (byte)(value >> 8);
            buffer[offset + 3] = (byte)value;
        }

        private static uint Crc32(byte[] data)
        {
            uint crc = 0xFFFFFFFF;
            foreach (byte b in data)
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }
    }
}
