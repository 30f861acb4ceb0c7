/*
 * Drives the LevelEditor scene through a PlayerSession, which runs scripted commands such as
 * click, pick, type, toggle and wait. When "screen" is last, Do returns a text dump of the screen.
 * The three patterns pull the environment list entries, the obstacle positions and the waypoint
 * fields out of that dump. Through them, the tests check that adding, editing, cloning, deleting,
 * generating curves, trying, loading and saving change the list and the scene together. The save
 * test then opens the game on the same data to see the saved level.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The level editor job through the start's LevelEditor scene.</summary>
public class LevelEditorTests
{
    /// <summary>
    /// Captures a list entry's label, such as "0: Static".
    /// </summary>
    const string Entries = @"EnvironmentButton\(Clone\)/Text: ([^\r\n]+)";
    /// <summary>
    /// Captures the position in brackets, such as "-800.00, 300.00".
    /// </summary>
    const string Obstacles = @"Environment Environments/Environment\(Clone\) \(([^)]+)\)";
    /// <summary>
    /// Pairs each waypoint's x and y fields from consecutive lines; the optional \r accepts either
    /// line ending.
    /// </summary>
    const string Waypoints = @"Waypoint\(Clone\)/input_pos_x: \[([^\]]*)\]\r?\nWaypoint\(Clone\)/input_pos_y: \[([^\]]*)\]";

    static string[] All(string screen, string pattern)
    {
        // Joins every group after the whole match with commas, so a waypoint with x 400 and y 0
        // becomes "400,0". A pattern with one group yields its capture as it is.
        return Regex.Matches(screen, pattern).Select(m => string.Join(",", m.Groups.Values.Skip(1))).ToArray();
    }

    /// <summary>The editor on the first level of chapter 1, in the environment menu.</summary>
    static PlayerSession FirstLevel()
    {
        PlayerSession editor = new PlayerSession("LevelEditor");
        editor.Do("wait 0.5", "pick dropdown_chapter 1", "click Level", "pick dropdown_level 1", "click Environment");
        return editor;
    }

    [Fact]
    public void AddsAChapterUnderANewName_ALevel_AndEachKindOfEnvironmentWithItsPanel()
    {
        using (PlayerSession editor = new PlayerSession("LevelEditor"))
        {
            // The dropdown is read through dynamic at run time, so options.Count reflects the
            // chapters added later.
            dynamic chapters = editor.Get("UnityEngine.UI.Dropdown", "dropdown_chapter");
            editor.Do("wait 0.5", "click AddChapter", "type input_newChapter 1", "click AddChapter");
            Assert.Equal(3, chapters.options.Count);
            // The dump shows a dropdown's caption between angle brackets.
            Assert.Contains("ChapterMenu/dropdown_chapter: <>", editor.Screen());

            editor.Do("type input_newChapter Forest", "click AddChapter");
            Assert.Equal(4, chapters.options.Count);
            Assert.Contains("ChapterMenu/dropdown_chapter: <Forest>", editor.Screen());

            string level = editor.Do("click Level", "click AddLevel", "screen");
            Assert.Contains("LevelMenu/dropdown_level: <Level 1>", level);
            Assert.Contains("afterChooseUI/input_leftPosX: [-800]", level);

            // Ordered by the index of dropdown_environment; panels holds the panel each kind
            // opens, or null for kinds without one.
            string[] kinds = { "Static", "Dynamic", "AutoWalk", "Trigger", "Hidden", "RemoteControl" };
            string[] panels = { null, "ui_dynamic", "ui_autowalk", "ui_trigger", null, "ui_remoteControl" };
            editor.Do("click Environment");
            for (int i = 0; i < kinds.Length; i++)
            {
                string screen = editor.Do("pick dropdown_environment " + i, "click AddEnvironment", "wait 0.1", "screen");
                // After i+1 adds, the list reads "0: Static" up to "i: kind", so each add appends
                // an entry labelled with its index.
                Assert.Equal(kinds.Take(i + 1).Select((kind, n) => n + ": " + kind), All(screen, Entries));
                Assert.Equal(i + 1, All(screen, Obstacles).Length);
                Assert.Contains("afterChooseUI/input_posX: [0]", screen);
                // Only the chosen kind's panel is on screen. For Static and Hidden, no panel
                // shows.
                foreach (string panel in panels.Where(p => p != null))
                    Assert.Equal(panel == panels[i], screen.Contains(panel + "/"));
            }

            // A level added after level 1 while level 2 is shown lists none of level 2's entries.
            string added = editor.Do("click Chapter", "pick dropdown_chapter 1", "click Level", "pick dropdown_level 2",
                "type input_newLevelAfter 1", "click AddLevel", "click Environment", "wait 0.1", "screen");
            Assert.Contains("LevelMenu/dropdown_level: <Level 2>", editor.Do("click Level", "screen"));
            Assert.Empty(All(added, Entries));
            Assert.Empty(All(added, Obstacles));
        }
    }

    [Fact]
    public void FieldAndPanelEditsMoveTheObstacleAndStayWithIt()
    {
        using (PlayerSession editor = FirstLevel())
        {
            // Kind 2 is AutoWalk. Level 1 already holds a Static obstacle at (-800, 300), which
            // stays first.
            editor.Do("pick dropdown_environment 2", "click AddEnvironment", "type input_posX 150", "type input_posY -200", "type input_autoWalkSpeedX 40", "wait 0.1");
            Assert.Equal(new[] { "-800.00, 300.00", "150.00, -200.00" }, All(editor.Screen(), Obstacles));
            // A value being typed moves the obstacle before the edit ends.
            editor.Get("UnityEngine.UI.InputField", "input_posX").text = "90";
            Assert.Equal(new[] { "-800.00, 300.00", "90.00, -200.00" }, All(editor.Screen(), Obstacles));

            // Picking an entry loads its own fields into the panel.
            Assert.Contains("afterChooseUI/input_posX: [-800]", editor.Do("click 0: Static", "screen"));
            // Coming back to the AutoWalk entry restores its y and speed, so the edits are kept
            // with that obstacle.
            string screen = editor.Do("click 1: AutoWalk", "screen");
            Assert.Contains("afterChooseUI/input_posY: [-200]", screen);
            Assert.Contains("ui_autowalk/input_autoWalkSpeedX: [40]", screen);

            // Kind 3 is Trigger.
            screen = editor.Do("pick dropdown_environment 3", "click AddEnvironment", "toggle toggle_triggerIsSubject on", "screen");
            Assert.Contains("afterChooseUI/input_isKill: off", screen);
            Assert.False(editor.Get("UnityEngine.UI.InputField", "input_triggerTime").interactable);
        }
    }

    [Fact]
    public void WaypointsAreAddedAndDeleted_TheCurveHas64StartingAtTheChosenQuarter()
    {
        using (PlayerSession editor = FirstLevel())
        {
            // Kind 1 is Dynamic. Two waypoints start at 0,0, and the typed x lands in the first
            // row.
            editor.Do("pick dropdown_environment 1", "click AddEnvironment", "click AddWaypoint", "click AddWaypoint", "type input_pos_x 400");
            Assert.Equal(new[] { "400,0", "0,0" }, All(editor.Screen(), Waypoints));
            // Delete removes the row that was not edited, leaving "400,0".
            Assert.Equal(new[] { "400,0" }, All(editor.Do("click DeleteWaypoint", "screen"), Waypoints));
            // The stored zero scale "0,0" comes back as one number a field.
            Assert.Contains("ui_dynamic/input_dynamicScaleX: [0]", editor.Do("click 0: Static", "click 1: Dynamic", "screen"));

            // With A 100, B 50 and offset 10, the first point is (offset, B) = (10, 50). The
            // second is 25 to the right with y 50·√(1−0.25²) ≈ 48.41, so it lies on the ellipse
            // with half-axes A and B around x 10.
            editor.Do("type input_dynamicA 100", "type input_dynamicB 50", "type input_dynamicA_offset 10", "click GenerateCurve");
            string[] top = All(editor.Screen(), Waypoints);
            Assert.Equal(64, top.Length);
            Assert.Equal(new[] { "10,50", "35,48.412292" }, top.Take(2));

            string[] left = All(editor.Do("pick dropdown_curveStart 3", "click GenerateCurve", "screen"), Waypoints);
            Assert.Equal(64, left.Length);
            // Starting at option 3 begins at the left end, offset − A = −90.
            Assert.Equal("-90,0", left[0]);
            // The result is the top-start list rotated by 48 points, three quarters of 64.
            Assert.Equal(top.Skip(48).Concat(top.Take(48)), left);
        }
    }

    [Fact]
    public void CloneAppendsACopyOfTheSelected_DeleteRemovesTheSelected_LoadDropsTheUnsavedLevel()
    {
        using (PlayerSession editor = FirstLevel())
        {
            // The clone is appended as "2: Dynamic" and becomes the selection, so the y typed next
            // moves the clone and leaves the original at (150, 0).
            string screen = editor.Do("pick dropdown_environment 1", "click AddEnvironment", "type input_posX 150", "click CloneEnvironment", "type input_posY 50", "wait 0.1", "screen");
            Assert.Equal(new[] { "0: Static", "1: Dynamic", "2: Dynamic" }, All(screen, Entries));
            Assert.Equal(new[] { "-800.00, 300.00", "150.00, 0.00", "150.00, 50.00" }, All(screen, Obstacles));

            Assert.Contains("afterChooseUI/input_posY: [0]", editor.Do("click 1: Dynamic", "screen"));
            // Deleting entry 1 renumbers the clone to "1: Dynamic". No entry stays selected, so
            // the field panel is gone.
            screen = editor.Do("click DeleteEnvironment", "wait 0.1", "screen");
            Assert.Equal(new[] { "0: Static", "1: Dynamic" }, All(screen, Entries));
            Assert.Equal(new[] { "-800.00, 300.00", "150.00, 50.00" }, All(screen, Obstacles));
            Assert.DoesNotContain("afterChooseUI/input_posX", screen);

            // Load clears the list and the scene until a level is picked again.
            screen = editor.Do("click 1: Dynamic", "click Load", "wait 0.1", "screen");
            Assert.DoesNotContain("Error", screen);
            Assert.Empty(All(screen, Entries));
            Assert.Empty(All(screen, Obstacles));
            // Re-opening level 1 shows only its stored Static obstacle, so the Dynamic ones added
            // before Load were never kept.
            screen = editor.Do("click Chapter", "pick dropdown_chapter 1", "click Level", "pick dropdown_level 1", "click Environment", "wait 0.1", "screen");
            Assert.Equal(new[] { "0: Static" }, All(screen, Entries));
            Assert.Equal(new[] { "-800.00, 300.00" }, All(screen, Obstacles));
        }
    }

    [Fact]
    public void TrialLetsTheSticksMoveTheCharacters_EscapeEndsItAndResetsTheObstacles()
    {
        using (PlayerSession editor = FirstLevel())
        {
            // A Dynamic obstacle at y −300 with a two-second path towards (400, −300); Try starts
            // the trial with it.
            editor.Do("pick dropdown_environment 1", "click AddEnvironment", "type input_posY -300", "type input_dynamicTime 2",
                "click AddWaypoint", "type input_pos_x 400", "type input_pos_y -300", "click Try");
            editor.Stick("left", 100, 0);
            editor.Stick("right", -100, 0);
            string trial = editor.Do("wait 1", "screen");
            Assert.DoesNotContain("EnvironmentMenu/", trial);
            Assert.True(PlayerSession.Position(trial, "CharacterLeft").x > -700f);
            Assert.True(PlayerSession.Position(trial, "CharacterRight").x < 700f);
            // Entry 1, the Dynamic obstacle, has left its start during the trial.
            Assert.True(All(trial, Obstacles)[1] != "0.00, -300.00");

            string ended = editor.Do("key Escape", "wait 0.1", "screen");
            Assert.Contains("EnvironmentMenu/", ended);
            // After Escape, every obstacle is back where the editor placed it.
            Assert.Equal(new[] { "-800.00, 300.00", "0.00, -300.00" }, All(ended, Obstacles));
            string later = editor.Do("wait 1", "screen");
            // A second later nothing has moved, neither obstacles nor characters, so the trial has
            // really stopped.
            Assert.Equal(All(ended, Obstacles), All(later, Obstacles));
            Assert.Equal(PlayerSession.Position(ended, "CharacterLeft"), PlayerSession.Position(later, "CharacterLeft"));
        }
    }

    [Fact]
    public void SaveWritesTheChapterFileThatTheGameLoads()
    {
        // Six chapter-1 results open chapter 2, and DidFirstPlay skips the tutorial hint.
        string root = PlayerSession.NewRoot("{\"GameResult_1_0\": 50, \"GameResult_1_1\": 50, \"GameResult_1_2\": 50, \"GameResult_1_3\": 50, \"GameResult_1_4\": 50, \"GameResult_1_5\": 50, \"DidFirstPlay\": \"True\"}");
        try
        {
            using (PlayerSession editor = new PlayerSession("LevelEditor", root))
            {
                editor.Do("wait 0.5", "pick dropdown_chapter 2", "click Level", "pick dropdown_level 1", "click Environment",
                    "click 0: Static", "type input_posX 250", "type input_posY -200", "toggle input_isFlpiX on", "click Save");
                // Picking chapter 2 saves into ChapterData/2.txt under the session's data folder.
                string saved = File.ReadAllText(Path.Combine(editor.Data, "Resources", "Data", "ChapterData", "2.txt"));
                Assert.Contains("\"Position\": \"250,-200\"", saved);
                // A toggle has no end of edit: its change alone is kept.
                Assert.Contains("\"IsFlipX\": \"True\"", saved);

                using (PlayerSession game = new PlayerSession("Game", root))
                {
                    game.PlayLevel(1, 2);
                    string play = game.Screen();
                    Assert.Contains("State: InGame", play);
                    // The game, reading from the same root, places the edited obstacle at the
                    // saved position and not at its old (0, 300).
                    Assert.Contains("Environment Environments/Environment(Clone) (250.00, -200.00)", play);
                    Assert.DoesNotContain("Environment Environments/Environment(Clone) (0.00, 300.00)", play);
                }
            }
        }
        finally
        {
            // Runs even when an assertion fails, so the temporary root is always removed.
            Directory.Delete(root, true);
        }
    }
}
