/*
 * Record of one play: chapter id, level index, both character positions and the footprints left,
 * with a JSON round trip. ToJson sorts footprintList by time in place, so the object's own list is
 * reordered too, and saved footprints are always in time order. Parse reads the footprints back in
 * their stored order.
 */
using System.Collections.Generic;
using UnityEngine;

public class Result
{
    public string chapterID;
    public int levelIndex;

    public Vector2 characterPos_left;
    public Vector2 characterPos_right;

    public List<Footprint> footprintList;

    public Result()
    {
        chapterID = string.Empty;
        footprintList = new List<Footprint>();
    }

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
        JSONObject footprintsJson = new JSONObject(JSONObject.Type.ARRAY);

        json.AddField("ChapterID", chapterID);
        // levelIndex is stored as a JSON number, and Parse reads it through .n with a cast to int.
        json.AddField("LevelIndex", levelIndex);

        json.AddField("LeftCharacterPos", Helper.Vector2ToString(characterPos_left));
        json.AddField("RightCharacterPos", Helper.Vector2ToString(characterPos_right));

        json.AddField("Footprints", footprintsJson);

        // タイムが前のフットプリントに変異しないようにする
        footprintList.Sort(
            (Footprint x, Footprint y) =>
            {
                // Ascending by time: a footprint at 0.5 comes before one at 1.2.
                return x.time.CompareTo(y.time);
            }
        );

        foreach(Footprint fp in footprintList)
        {
            footprintsJson.Add(fp.ToJson());
        }

        return json;
    }

    public static Result Parse(JSONObject json)
    {
        Result result = new Result();
        
        result.chapterID = json.GetField("ChapterID").str;
        result.levelIndex = (int)json.GetField("LevelIndex").n;

        result.characterPos_left = Helper.StringToVector2(json.GetField("LeftCharacterPos").str);
        result.characterPos_right = Helper.StringToVector2(json.GetField("RightCharacterPos").str);

        List<JSONObject> footprintList = json.GetField("Footprints").list;

        foreach (JSONObject footprintJson in footprintList)
        {
            result.footprintList.Add(Footprint.Parse(footprintJson));
        }

        return result;
    }
}
