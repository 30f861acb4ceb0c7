// The start: plays Unity's part for the game's scripts. It builds the scenes in code (their scene
// files are missing), runs the frame loop on simulated time and takes typed commands for the input
// devices, one a line from standard input, until the input ends.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        Commands commands = Start(args);
        string line;
        while ((line = Console.ReadLine()) != null)
            commands.Run(line);
    }

    /// <summary>
    /// Arguments: the scene (Game, LevelEditor or Tools; Game by default), --data DIR for
    /// Application.dataPath (src), --save DIR for persistentDataPath (save) and --screen
    /// WIDTHxHEIGHT for the screen's size (1920x1080).
    /// </summary>
    public static Commands Start(string[] args)
    {
        string scene = "Game", data = null, save = null;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--data")
                data = args[++i];
            else if (args[i] == "--save")
                save = args[++i];
            else if (args[i] == "--screen")
            {
                string[] size = args[++i].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            else
                scene = args[i];
        }
        string root = FindRoot();
        Application.dataPath = Path.GetFullPath(data ?? Path.Combine(root, "src"));
        Application.persistentDataPath = Path.GetFullPath(save ?? Path.Combine(root, "save"));
        // Data files are written and read in one fixed format, whatever the machine's region.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;

        SceneManager.RegisterScene("Game", GameScene.Build);
        SceneManager.RegisterScene("LevelEditor", LevelEditorScene.Build);
        SceneManager.RegisterScene("Tools", ToolsScene.Build);
        SceneManager.LoadScene(scene);
        return new Commands();
    }

    /// <summary>The checkout that holds src/Resources: the current folder or one above the program.</summary>
    static string FindRoot()
    {
        foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
        {
            for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
            {
                if (Directory.Exists(Path.Combine(dir.FullName, "src", "Resources")))
                    return dir.FullName;
            }
        }
        return Directory.GetCurrentDirectory();
    }
}
