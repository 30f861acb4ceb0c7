/*
 * Builds the chapter list from GameConfig on Awake and holds the current chapter and level indices
 * that the game reads through GetCurrentChapter and GetCurrentLevel. It also stores one JSON
 * result file per level under the persistent data path. Chapter unlocking follows list order: a
 * chapter opens when the one before it is finished.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

public class LevelController : MonoBehaviour
{
	public static LevelController instance;

	private List<Chapter> chapterList;

	private int currentChapterIndex;
	private int currentLevelIndex;

    private string resultFolderPath;

    public int numChapter{get {return chapterList.Count;}}

	void Awake()
	{
		instance = this;

        // The folder is created on Awake, before SaveResult or LoadResult use it.
        resultFolderPath = Path.Combine(Application.persistentDataPath, "Result");
        if(!Directory.Exists(resultFolderPath))
        {
            Directory.CreateDirectory(resultFolderPath);
        }

		InitChapter();
	}

	void Start()
	{
		// Only the level index is reset here; the chapter index keeps its value, which is zero
		// unless it was set earlier.
		currentLevelIndex = 0;
	}

    public List<Chapter> GetAllChapter()
    {
        return chapterList;
    }

	public int GetNumChapter()
	{
		return chapterList.Count;
	}

	public Chapter GetChapter(int chapterIndex)
	{
        // Out-of-range indices give null here, while GetLevel and GetCurrentChapter index the list
        // directly.
        if(chapterIndex < 0 || chapterIndex >= chapterList.Count)
            return null;

		return chapterList[chapterIndex];
	}

	public Level GetLevel(int chapterIndex, int levelIndex)
	{
		return chapterList[chapterIndex].GetLevel(levelIndex);
	}

	public int GetCurrentChapterIndex()
	{
		return currentChapterIndex;
	}

	public Chapter GetCurrentChapter()
	{
		return chapterList[currentChapterIndex];
	}
    
    /// <summary>
    /// Returns the current chapter again when it is already the last one.
    /// </summary>
    public Chapter GetNextChapter()
    {
        if(currentChapterIndex + 1 < chapterList.Count)
        {
            return chapterList[currentChapterIndex + 1];
        }
        return chapterList[currentChapterIndex];
    }

	public int GetCurrentLevelIndex()
	{
		return currentLevelIndex;
	}

	public Level GetCurrentLevel()
	{
		return GetCurrentChapter().GetLevel(currentLevelIndex);
	}

	public void SetCurrentChapter(int chapterIndex)
	{
		currentChapterIndex = chapterIndex;
	}

	public void SetCurrentLevel(int levelIndex)
	{
		currentLevelIndex = levelIndex;
	}

	public bool HasChapter(int chapterIndex)
	{
		return chapterIndex >= 0 && chapterIndex < GetNumChapter();
	}

	public bool IsChapterFinished(Chapter chapter)
	{
		return chapter.IsFinished();
	}

	public bool IsChapterUnlocked(Chapter chapter)
	{
		// Relies on chapter.index matching the chapter's list position, which InitChapter sets.
		if(chapter.index == 0)
			return true;

		return chapterList[chapter.index - 1].IsFinished();
	}

	public bool IsChapterUnlocked(int index)
	{
		return IsChapterUnlocked(chapterList[index]);
	}

    public void SaveResult(Result result)
    {
        // One file per chapter and level, overwritten on each save: chapter id "A" and level 2
        // give Result_A_2.txt. The written file is then passed to iCloudBridge.
        string fileName = "Result_" + result.chapterID + "_" + result.levelIndex + ".txt";
        File.WriteAllText(Path.Combine(resultFolderPath, fileName), result.ToJson().Print(true));
        iCloudBridge.iCloudDoc_WriteDoc(Path.Combine(resultFolderPath, fileName));
    }

    public Result LoadResult(string chapterID, int levelIndex)
    {
        string pathName = "Result_" + chapterID + "_" + levelIndex + ".txt";
        string result = string.Empty;
        pathName = Path.Combine(resultFolderPath, pathName);
        // A level that was never saved returns null rather than an empty result.
        if(!File.Exists(pathName))
            return null;

        result = File.ReadAllText(pathName);
        
        return Result.Parse(new JSONObject(result));
    }
    
	public Result GetCurrentLevelResult()
	{
        return LoadResult(GetCurrentChapter().id, GetCurrentLevelIndex());
	}
    
    /// <summary>
    /// Stops at the first unfinished chapter, or at the last index when all chapters are finished.
    /// With three chapters and the first two finished it returns 2; an empty list returns 0.
    /// </summary>
    public int GetLastChapterIndex()
    {
        int i;
        for(i=0; i<chapterList.Count; i++)
        {
            if(!chapterList[i].IsFinished() || i == chapterList.Count - 1)
                break;
        }
		Debug.Log("GetLastChapterIndex: " + i);
		return i; 
    }

	void InitChapter()
	{
        chapterList = new List<Chapter>();

        for(int i=0; i<GameConfig.instance.chapterDatas.Count; i++)
        {         
            Chapter chapter = Helper.ReadChapterData(GameConfig.instance.chapterDatas[i]);
            chapter.index = i;
            chapterList.Add(chapter);
        }
    }
}
