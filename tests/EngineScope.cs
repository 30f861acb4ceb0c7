using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// Setup of the in-process rule tests: the game's data read from the checkout's src folder, saves
/// (PlayerPrefs, results) in a fresh temporary folder, 30 frames a second and invariant number
/// formats. Dispose destroys the objects made through Add and puts the paths back.
/// </summary>
public sealed class EngineScope : IDisposable
{
    readonly List<GameObject> made = new List<GameObject>();
    readonly string dataPath = Application.dataPath;
    readonly string savePath = Application.persistentDataPath;
    readonly CultureInfo culture = CultureInfo.CurrentCulture;

    public EngineScope()
    {
        Application.dataPath = Path.Combine(PlayerSession.Checkout(), "src");
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Application.targetFrameRate = 30;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
    }

    /// <summary>A component on a new object (a UI object with a RectTransform if ui).</summary>
    public T Add<T>(bool ui = false) where T : Component
    {
        GameObject go = ui ? new GameObject(typeof(T).Name, typeof(RectTransform)) : new GameObject(typeof(T).Name);
        made.Add(go);
        return go.AddComponent<T>();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step();
    }

    public void Dispose()
    {
        foreach (GameObject go in made)
            UnityEngine.Object.DestroyImmediate(go);
        Engine.Step();
        if (Directory.Exists(Application.persistentDataPath))
            Directory.Delete(Application.persistentDataPath, true);
        Application.dataPath = dataPath;
        Application.persistentDataPath = savePath;
        CultureInfo.CurrentCulture = culture;
    }
}
