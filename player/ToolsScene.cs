// The Tools scene: the developer components that have no place in the game scene, built in code.
using UnityEngine;
using UnityEngine.UI;
using static Build;

public static class ToolsScene
{
    public static void Build()
    {
        // Prefabs is switched off before the pool is built under it, so anything placed beneath it
        // is inactive in the hierarchy, as every child of an inactive object is.
        GameObject prefabs = Obj("Prefabs");
        prefabs.SetActive(false);
        ObjectPoolController pool = GameScene.Pool(prefabs.transform);

        GifController gif = Add<GifController>(Obj("GifController"));
        gif.leftCharacter = GameScene.Character<MenuCharacterObj>("GifLeft", null, Side.Left, pool, false);
        gif.rightCharacter = GameScene.Character<MenuCharacterObj>("GifRight", null, Side.Right, pool, false);
        GameScene.Pair(gif.leftCharacter, gif.rightCharacter);
        // The two paths mirror each other through the origin: both start 800 units out and end at
        // x = -85 and x = 85, which is 170 units apart.
        gif.leftCharacterWaypoints = Waypoints("LeftWaypoints", new Vector2(-800f, 0f), new Vector2(-500f, 200f), new Vector2(-85f, 0f));
        gif.rightCharacterWaypoints = Waypoints("RightWaypoints", new Vector2(800f, 0f), new Vector2(500f, -200f), new Vector2(85f, 0f));
        GameObject canvas = UIObj("GifCanvas");
        Add<Canvas>(canvas);
        gif.canvasGroup = Add<CanvasGroup>(canvas);
        gif.canvasGroup.alpha = 0f;
        Add<Text>(UIObj("text_title", canvas.transform)).text = "GIF";

        MenuCharacterObj wanderer = GameScene.Character<MenuCharacterObj>("Wanderer", null, Side.Left, pool, false);
        wanderer.anotherCharacter = gif.rightCharacter;
        wanderer.menuWaypointContainer = Add<MenuWaypointContainerObj>(Obj("WaypointContainer"));
        // The corners of a 1200 by 600 rectangle, clockwise from the top left, and then its
        // centre.
        foreach (MenuWaypointObj waypoint in Waypoints("Points", new Vector2(-600f, 300f), new Vector2(600f, 300f), new Vector2(600f, -300f), new Vector2(-600f, -300f), new Vector2(0f, 0f)))
            wanderer.menuWaypointContainer.waypointList.Add(waypoint.transform);

        TestPath testPath = Add<TestPath>(Obj("TestPath"));
        testPath.tag = "Environment";
        // Waypoints returns the points, so [0].transform.parent is the TestPathWaypoints holder
        // itself; its four points form a diamond 200 units from its centre.
        testPath.waypointParent = Waypoints("TestPathWaypoints", new Vector2(0f, 200f), new Vector2(200f, 0f), new Vector2(0f, -200f), new Vector2(-200f, 0f))[0].transform.parent;
        testPath.SetWaypoint();

        Add<TestClass>(Obj("TestClass"));
    }

    /// <summary>
    /// Makes a holder named name with one child per position, named with a 1-based index (Points
    /// gives Points1 to Points5) and placed at that position relative to the holder, with z = 0.
    /// </summary>
    static MenuWaypointObj[] Waypoints(string name, params Vector2[] positions)
    {
        Transform parent = Obj(name).transform;
        MenuWaypointObj[] waypoints = new MenuWaypointObj[positions.Length];
        for (int i = 0; i < positions.Length; i++)
        {
            waypoints[i] = Add<MenuWaypointObj>(Obj(name + (i + 1), parent));
            waypoints[i].transform.localPosition = positions[i];
        }
        return waypoints;
    }
}
