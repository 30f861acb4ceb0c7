/*
 * One level: its environment infos plus the starting position and scale of the left and right
 * characters, with a JSON round trip. The defaults are x -800 and 800 with scale 1, and Parse
 * keeps them when a field is missing. Only EnvironmentInfos is required. index is not written to
 * JSON; Chapter.Parse sets it from the level's position.
 */
using UnityEngine;
using System.Collections.Generic;

public class Level
{
    public List<EnvironmentInfo> environmentInfoList;

    public Vector2 leftPos;
    public Vector2 rightPos;
    public float leftScale;
    public float rightScale;

    public int index;

    public Level()
    {
        environmentInfoList = new List<EnvironmentInfo>();

        leftPos = new Vector2(-800f, 0f);
        rightPos = new Vector2(800f, 0f);

        leftScale = rightScale = 1f;
    }

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);

        JSONObject environmentInfoListJson = new JSONObject(JSONObject.Type.ARRAY);

        json.AddField("LeftPosition", Helper.Vector2ToString(leftPos));
        // Scales are stored as JSON numbers and read back with .f, while positions go through
        // Helper's string format.
        json.AddField("LeftScale", leftScale);

        json.AddField("RightPosition", Helper.Vector2ToString(rightPos));
        json.AddField("RightScale", rightScale);

        json.AddField("EnvironmentInfos", environmentInfoListJson);

        foreach (EnvironmentInfo info in environmentInfoList)
        {
            environmentInfoListJson.Add(info.ToJson());
        }

        return json;
    }
    
    public void AddEnvironment(EnvironmentInfo environmentInfo)
    {
        // Adds the given object itself, not a copy, so later edits to it change the level.
        environmentInfoList.Add(environmentInfo);
    }

    // Environmentを追加し、追加した環境のindexを返す
    public int AddEnvironment(EnvironmentType environmentType)
    {
        environmentInfoList.Add(new EnvironmentInfo(environmentType));

        // The new environment is always last, so with 2 existing it returns 2.
        return environmentInfoList.Count - 1;
    }

    public static Level Parse(JSONObject json)
    {
        Level level = new Level();

        foreach(JSONObject infoJson in json.GetField("EnvironmentInfos").list)
        {
            level.environmentInfoList.Add(EnvironmentInfo.Parse(infoJson));
        }
        
        if (json.HasField("LeftPosition"))
        {
            level.leftPos = Helper.StringToVector2(json.GetField("LeftPosition").str);
        }

        if (json.HasField("RightPosition"))
        {
            level.rightPos = Helper.StringToVector2(json.GetField("RightPosition").str);
        }

        if (json.HasField("LeftScale"))
        {
            level.leftScale = json.GetField("LeftScale").f;
        }

        if (json.HasField("RightScale"))
        {
            level.rightScale = json.GetField("RightScale").f;
        }

        return level;
    }
}
