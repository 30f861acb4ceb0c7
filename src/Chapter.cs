/*
 * Holds one chapter: an ordered list of levels, an id made from the name, a message and five
 * colours for its screens, with a JSON round trip. Parse builds the chapter through the name
 * constructor, so each colour keeps its default unless the JSON carries that field. It then parses
 * the levels and numbers each one by its position. Whether the chapter is finished, and which
 * level comes next, are read from GameData by chapter id and level index, so renaming a chapter
 * changes which saved results it finds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Chapter
{
    public string name;
    public string id;
    public string message;

    public Color bgColor;
    public Color environmentColor;
    public Color specialColor;
    public Color characterColorLeft;
    public Color characterColorRight;

    public int index;

    public List<Level> levelList;

    public int numLevel
    {
        get
        {
            return levelList.Count;
        }
    }

    public Chapter() : this(string.Empty)
    {
    }

    public Chapter(string name)
    {
        SetName(name);
        levelList = new List<Level>();

        bgColor = Helper.HexToColor("A8A8A8");
        environmentColor = Helper.HexToColor("FFAEAE");
        specialColor = Helper.HexToColor("FFFFFF");

        characterColorLeft = Color.black;
        characterColorRight = Color.white;

        message = string.Empty;
    }

    public JSONObject ToJson()
    {
        JSONObject json = new JSONObject(JSONObject.Type.OBJECT);

        JSONObject levelListJson = new JSONObject(JSONObject.Type.ARRAY);

        json.AddField("ID", id);
        json.AddField("Name", name);

        json.AddField("Message", message);

        json.AddField("BGColor", Helper.ColorToHex(bgColor));
        json.AddField("EnvironmentColor", Helper.ColorToHex(environmentColor));
        json.AddField("LeftCharacterColor", Helper.ColorToHex(characterColorLeft));
        json.AddField("RightCharacterColor", Helper.ColorToHex(characterColorRight));
        json.AddField("SpecialColor", Helper.ColorToHex(specialColor));

        json.AddField("Levels", levelListJson);

        foreach(Level lvl in levelList)
        {
            levelListJson.Add(lvl.ToJson());
        }

        return json;
    }

    public void SetName(string name)
    {
        this.name = name;
        // The id is the name with only spaces removed, so "Chapter One" gives "ChapterOne"; tabs
        // and other characters stay.
        this.id = name.Replace(" ", string.Empty);
    }

    /// <summary>
    /// Returns the index the new level ends up at, so the caller can select it.
    /// </summary>
    public int AddLevel(int levelAfter)
    {
        // A negative value appends: with 3 levels, AddLevel(-1) adds at index 3 and returns 3.
        if(levelAfter < 0)
        {
            levelList.Add(new Level());
            return levelList.Count - 1;
        }

        // Otherwise the new level takes index levelAfter, after the level numbered levelAfter in
        // the editor's list, and that index is returned.
        levelList.Insert(levelAfter, new Level());
        return levelAfter;
    }

    public int AddEnvironment(int levelID, EnvironmentType environmentType)
    {
        return levelList[levelID].AddEnvironment(environmentType);
    }

    public Level GetLevel(int levelID)
    {
        return levelList[levelID];
    }

    public List<EnvironmentInfo> GetEnvironmentInfoList(int levelID)
    {
        return levelList[levelID].environmentInfoList;
    }

    /// <summary>
    /// A negative environment index yields null instead of throwing; any other index outside the
    /// list still throws from the List indexer.
    /// </summary>
    public EnvironmentInfo GetEnvironmentInfo(int levelID, int environmentID)
    {
        if(environmentID < 0)
        {
            return null;
        }

        return levelList[levelID].environmentInfoList[environmentID];
    }

    /// <summary>
    /// Returns true when the unlock-all config flag is set, or when every level index from 0 to
    /// numLevel-1 has a saved result; a chapter with no levels counts as finished.
    /// </summary>
    public bool IsFinished()
    {
        if (GameConfig.instance.isUnlockAllChapter)
        {
            return true;
        }

        for (int i = 0; i < numLevel; i++)
        {
            if (!GameData.HasGameResult(id, i))
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Returns the first level index with no saved result. With 5 levels and results for 0 and 1 it
    /// returns 2; with all 5 done it returns 4, the last level. With no levels it returns -1.
    /// </summary>
    public int GetNextLevelIndex()
    {
        for (int i = 0; i < numLevel; i++)
        {
            if (!GameData.HasGameResult(id, i))
            {
                return i;
            }
        }

        return numLevel - 1;
    }

    public static Chapter Parse(JSONObject json)
    {
        // "Name" and "Levels" are required; every other field is optional.
        Chapter chapter = new Chapter(json.GetField("Name").str);

        if(json.HasField("Message"))
        {
            chapter.message = json.GetField("Message").str;
        }

        if(json.HasField("BGColor"))
        {
            chapter.bgColor = Helper.HexToColor(json.GetField("BGColor").str);
        }

        if(json.HasField("EnvironmentColor"))
        {
            chapter.environmentColor = Helper.HexToColor(json.GetField("EnvironmentColor").str);
        }

        if (json.HasField("LeftCharacterColor"))
        {
            chapter.characterColorLeft = Helper.HexToColor(json.GetField("LeftCharacterColor").str);
        }

        if(json.HasField("RightCharacterColor"))
        {
            chapter.characterColorRight = Helper.HexToColor(json.GetField("RightCharacterColor").str);
        }

        if(json.HasField("SpecialColor"))
        {
            chapter.specialColor = Helper.HexToColor(json.GetField("SpecialColor").str);
        }

        // Level.Parse does not set index, so it is assigned here from the level's position in the
        // array.
        int i = 0;
        foreach (JSONObject levelJson in json.GetField("Levels").list)
        {
            Level newLvl = Level.Parse(levelJson);
            newLvl.index = i;

            chapter.levelList.Add(newLvl);

            i++;
        }

        return chapter;
    }
}
