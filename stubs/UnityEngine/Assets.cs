// Stand-in for Unity's assets and Resources: text, sprites (blank placeholder art sized from the
// PNG header) and ScriptableObjects written as JSON that names its class, read from
// <Application.dataPath>/Resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.Json;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public TextAsset(string text) { this.text = text; }
        public string text { get; private set; }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class RenderTexture : Texture
    {
        /// <summary>
        /// depth is dropped, so unlike Unity's RenderTexture this one has no depth to read back.
        /// </summary>
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public sealed class Sprite : Object
    {
        public Rect rect { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // Only rect and pixelsPerUnit are kept; unlike Unity's Sprite, this one has no texture
            // or pivot to read back.
            return new Sprite { rect = rect, pixelsPerUnit = pixelsPerUnit };
        }
    }

    public sealed class Font : Object
    {
        public Font(string name) { this.name = name; }
    }

    public sealed class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            // Only the name and the length in seconds are kept; Unity's AudioClip also reports
            // channels, frequency and samples, which this one lacks.
            return new AudioClip { name = name, length = (float)lengthSamples / frequency };
        }
    }

    public static class Resources
    {
        public static Object Load(string path) { return Load(path, null); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            string folder = Path.Combine(Application.dataPath, "Resources", path);
            if (!Directory.Exists(folder))
                return new T[0];
            return Directory.GetFiles(folder).OrderBy(f => f, StringComparer.Ordinal)
                .Select(f => (T)LoadFile(f, typeof(T))).Where(a => a != null).ToArray();
        }

        /// <summary>Any extension; null when nothing is there.</summary>
        private static Object Load(string path, Type type)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string folder = Path.GetDirectoryName(full);
            if (!Directory.Exists(folder))
                return null;
            string file = Directory.GetFiles(folder).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
            return file == null ? null : LoadFile(file, type);
        }

        private static Object LoadFile(string file, Type type)
        {
            string extension = Path.GetExtension(file).ToLowerInvariant();
            if (type == null)
                type = extension == ".json" ? typeof(ScriptableObject) : extension == ".png" ? typeof(Texture2D) : typeof(TextAsset);
            Object asset;
            if (type == typeof(Sprite) || type == typeof(Texture2D))
            {
                Png.Size(File.ReadAllBytes(file), out int width, out int height);
                Texture2D texture = new Texture2D(width, height);
                asset = type == typeof(Sprite) ? Sprite.Create(texture, new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f)) : (Object)texture;
            }
            else if (typeof(ScriptableObject).IsAssignableFrom(type))
            {
                asset = ReadScriptableObject(JsonDocument.Parse(File.ReadAllText(file)).RootElement);
            }
            else
            {
                asset = new TextAsset(File.ReadAllText(file));
            }
            if (asset == null || !type.IsInstanceOfType(asset))
                return null;
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        /// <summary>The "class" member names the ScriptableObject; the other members fill its fields by name.</summary>
        private static ScriptableObject ReadScriptableObject(JsonElement json)
        {
            string className = json.GetProperty("class").GetString();
            // Looked up among the assemblies loaded beside the engine's, so each load context finds its own.
            Type type = AssemblyLoadContext.GetLoadContext(typeof(ScriptableObject).Assembly).Assemblies
                .Select(a => a.GetType(className)).FirstOrDefault(t => t != null);
            ScriptableObject instance = ScriptableObject.CreateInstance(type);
            Fill(instance, json);
            return instance;
        }

        private static void Fill(object target, JsonElement json)
        {
            foreach (JsonProperty property in json.EnumerateObject())
            {
                FieldInfo field = target.GetType().GetField(property.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
                if (field != null)
                    field.SetValue(target, Convert(property.Value, field.FieldType));
            }
        }

        private static object Convert(JsonElement json, Type type)
        {
            if (type == typeof(string))
                return json.GetString();
            if (type == typeof(bool))
                return json.GetBoolean();
            if (type.IsEnum)
                return Enum.Parse(type, json.GetString());
            if (type.IsPrimitive)
                return System.Convert.ChangeType(json.GetDouble(), type, CultureInfo.InvariantCulture);
            if (type == typeof(Color))
                return new Color(json.GetProperty("r").GetSingle(), json.GetProperty("g").GetSingle(), json.GetProperty("b").GetSingle(), json.GetProperty("a").GetSingle());
            if (typeof(Object).IsAssignableFrom(type))
                return Load(json.GetString(), type);
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (JsonElement item in json.EnumerateArray())
                    list.Add(Convert(item, type.GetGenericArguments()[0]));
                return list;
            }
            object nested = Activator.CreateInstance(type);
            Fill(nested, json);
            return nested;
        }
    }
}
