/*
 * Loads environment sprites from Resources under "Environment/" by path and caches each one found.
 * The Wall sprite is loaded on the first call and returned for any path that doesn't load. A path
 * that fails is not cached, so it is tried again on every call.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentSprite
{
    public static Dictionary<string, Sprite> spriteDict;

    public static Sprite GetSprite(string path)
    {
        if(spriteDict == null)
        {
            spriteDict = new Dictionary<string, Sprite>();

            spriteDict.Add("Wall", Resources.Load<Sprite>("Environment/Wall"));
        }

        if(!spriteDict.ContainsKey(path))
        {
            Sprite sprite = Resources.Load<Sprite>("Environment/" + path);

            if(sprite != null)
            {
                spriteDict.Add(path, sprite);
            }
        }

        return spriteDict.ContainsKey(path) ? spriteDict[path] : spriteDict["Wall"];
    }
}
