using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the start (player/) on a scene, in an assembly load context of its own so that the
/// engine's and the game's static state start fresh. Data and saves are temporary copies.
/// </summary>
public sealed class PlayerSession : IDisposable
{
    sealed class FreshContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            return name.Name == "Stubs" || name.Name == "Game" || name.Name == "Player"
                ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll"))
                : null;
        }
    }

    readonly FreshContext context = new FreshContext();
    readonly StringWriter output = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly dynamic commands;
    bool ownsRoot;

    /// <summary>The folder that holds the data copy, the saves and the screenshots.</summary>
    public readonly string Root;
    public string Data { get { return Path.Combine(Root, "data"); } }
    public string Save { get { return Path.Combine(Root, "save"); } }

    /// <summary>
    /// Starts the scene; pass the Root of an earlier session (still open) to go on with its data and
    /// saves, as a restart of the start would.
    /// </summary>
    public PlayerSession(string scene = "Game", string root = null)
    {
        ownsRoot = root == null;
        Root = root ?? NewRoot();
        Console.SetOut(output);
        Assembly player = context.LoadFromAssemblyName(new AssemblyName("Player"));
        commands = player.GetType("Program").GetMethod("Start").Invoke(null, new object[] { new[] { scene, "--data", Data, "--save", Save } });
    }

    /// <summary>A fresh game on saves seeded with that PlayerPrefs file; its folder goes with it.</summary>
    public static PlayerSession WithPlayerPrefs(string playerPrefsJson)
    {
        PlayerSession session = new PlayerSession("Game", NewRoot(playerPrefsJson));
        session.ownsRoot = true;
        return session;
    }

    /// <summary>A new root with a copy of src/Resources and, if given, a PlayerPrefs file.</summary>
    public static string NewRoot(string playerPrefsJson = null)
    {
        string root = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        string source = Path.Combine(Checkout(), "src", "Resources");
        foreach (string file in Directory.GetFiles(source, "*", SearchOption.AllDirectories))
        {
            string target = Path.Combine(root, "data", "Resources", Path.GetRelativePath(source, file));
            Directory.CreateDirectory(Path.GetDirectoryName(target));
            File.Copy(file, target);
        }
        Directory.CreateDirectory(Path.Combine(root, "save"));
        if (playerPrefsJson != null)
            File.WriteAllText(Path.Combine(root, "save", "PlayerPrefs.json"), playerPrefsJson);
        return root;
    }

    public static string Checkout()
    {
        DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
            dir = dir.Parent;
        return dir.FullName;
    }

    /// <summary>Runs command lines and returns what they printed.</summary>
    public string Do(params string[] lines)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string line in lines)
            commands.Run(line);
        return output.ToString().Substring(start);
    }

    public string Screen()
    {
        return Do("screen");
    }

    /// <summary>From the title through the opening to the chapter menu.</summary>
    public void ToChapterMenu()
    {
        Do("wait 6", "click Start", "wait 2");
    }

    /// <summary>From the title into level n (from 1) of that chapter.</summary>
    public void PlayLevel(int level, int chapter = 1)
    {
        ToChapterMenu();
        Do("click Chapter" + chapter, "wait 0.5", "click Level" + level, "click Play", "wait 1");
    }

    /// <summary>Holds a stick pointing that way (dx, dy in pixels, 100 is full speed).</summary>
    public void Stick(string side, int dx, int dy)
    {
        int x = side == "left" ? 500 : 1400;
        Do("press " + side + " " + x + " 500", "drag " + side + " " + (x + dx) + " " + (500 + dy));
    }

    /// <summary>The first component of that type (on an object of that name), on an active object.</summary>
    public dynamic Get(string typeName, string objectName = null)
    {
        MethodInfo find = Type("UnityEngine.Object").GetMethod("FindObjectsOfType").MakeGenericMethod(Type(typeName));
        return ((object[])find.Invoke(null, null)).Cast<dynamic>().FirstOrDefault(c => objectName == null || c.name == objectName);
    }

    /// <summary>A static field or property of one of the game's or the engine's types.</summary>
    public object Static(string typeName, string member)
    {
        Type type = Type(typeName);
        FieldInfo field = type.GetField(member, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static);
        return field != null ? field.GetValue(null) : type.GetProperty(member).GetValue(null);
    }

    public Type Type(string name)
    {
        return context.Assemblies.Select(a => a.GetType(name)).First(t => t != null);
    }

    public string PlayerPrefs()
    {
        return File.ReadAllText(Path.Combine(Save, "PlayerPrefs.json"));
    }

    /// <summary>The position that the screen printed for that character or obstacle.</summary>
    public static (float x, float y) Position(string screen, string path)
    {
        Match m = Regex.Match(screen, Regex.Escape(path) + @" \((-?[\d.]+), (-?[\d.]+)\)");
        Assert.True(m.Success, path + " not on screen:\n" + screen);
        return (float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture), float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));
    }

    public void Dispose()
    {
        Console.SetOut(console);
        if (ownsRoot)
            Directory.Delete(Root, true);
    }
}
