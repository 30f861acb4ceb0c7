/*
 * Builds each data object in code, checks a few fields of its JSON, then parses the printed JSON
 * back and compares field by field. The chapter test also sets a culture that writes decimals with
 * a comma, to show that numbers are still written with a point.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>What each data class writes, and that Parse reads the printed text back field by field.</summary>
public class DataTests : IDisposable
{
    readonly EngineScope scope = new EngineScope();

    public void Dispose()
    {
        scope.Dispose();
    }

    /// <summary>
    /// Prints and parses again, so Parse reads text, not the objects ToJson built. A value that
    /// survives only in memory would fail the comparison.
    /// </summary>
    static JSONObject Reread(JSONObject json)
    {
        return new JSONObject(json.Print(true));
    }

    static Color Hex(int rgb)
    {
        // Splits 0xRRGGBB into channels divided by 255, with alpha 1. For example, 0x12AB34 gives
        // 18/255, 171/255 and 52/255.
        return new Color((rgb >> 16 & 0xFF) / 255f, (rgb >> 8 & 0xFF) / 255f, (rgb & 0xFF) / 255f, 1f);
    }

    [Fact]
    public void Chapter_WithLevelsAndEnvironments_RoundTrips_InTheSameFormatUnderAnyCulture()
    {
        // A device whose culture writes decimals with a comma.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        // The name contains a space, and the ID it writes, checked below, is DarkForest without
        // the space.
        Chapter chapter = new Chapter("Dark Forest") { message = "Apart", bgColor = Hex(0x12AB34), environmentColor = Hex(0xFFAEAE), specialColor = Hex(0x010203), characterColorLeft = Hex(0xE06C75), characterColorRight = Hex(0x3D5A80) };
        // The two levels added with -1 come back with indexes 0 and 1, as the levelList check
        // shows.
        chapter.AddLevel(-1);
        chapter.AddLevel(-1);
        Level level = chapter.GetLevel(1);
        level.leftPos = new Vector2(-12.5f, 40f);
        level.rightPos = new Vector2(700f, -0.25f);
        level.leftScale = 0.5f;
        level.rightScale = 2f;
        // The info returned for level 1 is changed in place after it is added, and ToJson later
        // writes those changed values.
        EnvironmentInfo info = chapter.GetEnvironmentInfo(1, chapter.AddEnvironment(1, EnvironmentType.Dynamic));
        info.position = new Vector2(150f, -300.5f);
        info.angle = 12.5f;
        info.scale = new Vector3(300f, 100f, 2f);
        info.isKill = false;
        info.isFlipX = info.isDanger = true;
        info.imagePath = "Wall";
        info.mainParameter = "2|Linear|0|1.5,2|0|0|Yoyo|1";
        info.parameterList.AddRange(new[] { "0,0", "400,-300.5" });
        // Left untouched: after the round trip it has an empty parameterList and isKill true, the
        // values a fresh entry keeps.
        chapter.AddEnvironment(1, EnvironmentType.Hidden);

        JSONObject json = chapter.ToJson();
        Assert.Equal("DarkForest", json["ID"].str);
        Assert.Equal("12AB34", json["BGColor"].str);
        JSONObject levelJson = json["Levels"].list[1];
        // -12.5 is written with a point even under de-DE, whose own format would give -12,5.
        Assert.Equal("-12.5,40", levelJson["LeftPosition"].str);
        Assert.Equal(0.5f, levelJson["LeftScale"].f);
        JSONObject infoJson = levelJson["EnvironmentInfos"].list[0];
        Assert.Equal("300,100,2", infoJson["Scale"].str);
        Assert.Equal("12.5", infoJson["Angle"].str);
        // Parameters joins the entries with '|', and each entry keeps its own comma.
        Assert.Equal("0,0|400,-300.5", infoJson["Parameters"].str);

        Chapter back = Chapter.Parse(Reread(json));
        Assert.Equal(("Dark Forest", "DarkForest", "Apart"), (back.name, back.id, back.message));
        Assert.Equal(new[] { chapter.bgColor, chapter.environmentColor, chapter.specialColor, chapter.characterColorLeft, chapter.characterColorRight },
            new[] { back.bgColor, back.environmentColor, back.specialColor, back.characterColorLeft, back.characterColorRight });
        Assert.Equal(new[] { 0, 1 }, back.levelList.Select(l => l.index));
        Level backLevel = back.GetLevel(1);
        Assert.Equal((level.leftPos, level.rightPos, 0.5f, 2f), (backLevel.leftPos, backLevel.rightPos, backLevel.leftScale, backLevel.rightScale));
        Assert.Equal(new[] { EnvironmentType.Dynamic, EnvironmentType.Hidden }, backLevel.environmentInfoList.Select(e => e.type));
        EnvironmentInfo backInfo = backLevel.environmentInfoList[0];
        Assert.Equal((info.position, 12.5f, info.scale), (backInfo.position, backInfo.angle, backInfo.scale));
        // isFlipY was never set and comes back false.
        Assert.Equal((false, true, false, true), (backInfo.isKill, backInfo.isFlipX, backInfo.isFlipY, backInfo.isDanger));
        Assert.Equal(("Wall", info.mainParameter), (backInfo.imagePath, backInfo.mainParameter));
        Assert.Equal(info.parameterList, backInfo.parameterList);
        Assert.Empty(backLevel.environmentInfoList[1].parameterList);
        Assert.True(backLevel.environmentInfoList[1].isKill);
    }

    [Fact]
    public void Result_RoundTripsWithItsFootprintsInTimeOrder()
    {
        Result result = new Result { chapterID = "1", levelIndex = 4, characterPos_left = new Vector2(-30.5f, 2f), characterPos_right = new Vector2(30f, -2.25f) };
        result.footprintList.Add(new Footprint { position = new Vector2(5f, 6f), angle = 90f, time = 2.5f, side = Side.Right });
        result.footprintList.Add(new Footprint { position = new Vector2(-7.5f, 8f), angle = -45.5f, time = 0.5f, side = Side.Left });

        JSONObject json = result.ToJson();
        Assert.Equal(4, (int)json["LevelIndex"].n);
        Assert.Equal("-30.5,2", json["LeftCharacterPos"].str);

        Result back = Result.Parse(Reread(json));
        Assert.Equal(("1", 4), (back.chapterID, back.levelIndex));
        Assert.Equal((result.characterPos_left, result.characterPos_right), (back.characterPos_left, back.characterPos_right));
        // The footprints were added at times 2.5 and then 0.5. The parsed list is in time order,
        // earliest first, not in the order they were added.
        Assert.Equal(new[] { (new Vector2(-7.5f, 8f), -45.5f, 0.5f, Side.Left), (new Vector2(5f, 6f), 90f, 2.5f, Side.Right) },
            back.footprintList.Select(f => (f.position, f.angle, f.time, f.side)));
    }

    [Fact]
    public void AchievementInfo_RoundTripsWithItsConditionAsText()
    {
        AchievementInfo info = new AchievementInfo { code = "achv.footprint_30", code_google = "ACHIEVEMENT_ID_WALK", type = AchievementType.Footprint, extraCondition = 30, extraCondition_str = "x" };

        JSONObject json = info.ToJson();
        // Type is written as the enum's name and ExtraCondition as text, not as a number.
        Assert.Equal(("Footprint", "30"), (json["Type"].str, json["ExtraCondition"].str));

        AchievementInfo back = AchievementInfo.Parse(Reread(json));
        Assert.Equal((info.code, info.code_google, info.type, 30, "x"), (back.code, back.code_google, back.type, back.extraCondition, back.extraCondition_str));
    }

    [Fact]
    public void ColliderInfo_RoundTripsItsPaths()
    {
        ColliderInfo info = new ColliderInfo { spriteName = "Wall" };
        info.pathList.Add(new List<Vector2> { new Vector2(-0.5f, 0.5f), new Vector2(0.5f, 0.5f), new Vector2(0f, -0.25f) });
        info.pathList.Add(new List<Vector2> { new Vector2(1f, 2f), new Vector2(3.75f, -4f) });

        JSONObject json = info.ToJSON();
        Assert.Equal(2, json["Path"].list.Count);
        // Each path is a JSON list of points with X and Y fields. list[0].list[1] is the second
        // point of the first path, (0.5, 0.5).
        Assert.Equal(0.5f, json["Path"].list[0].list[1]["X"].f);

        ColliderInfo back = ColliderInfo.Parse(Reread(json));
        Assert.Equal("Wall", back.spriteName);
        // Compares each inner list point by point in order, so both the path order and the point
        // order must survive.
        Assert.Equal(info.pathList, back.pathList);
    }
}
