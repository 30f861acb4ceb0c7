/*
 * Builds and drives the environment objects for a level. SetUpEnvironment clears the previous
 * objects, creates one per EnvironmentInfo of the level, colours them and the boundary, and sets
 * the camera background, using fixed colours when colour-blind mode is on. The list it fills is
 * shared with every object when starting or previewing, and the bulk methods start, stop, pause,
 * resume or reset them all together. The background can be blended toward the environment colour
 * to show progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnvironmentController : MonoBehaviour
{
    public static EnvironmentController instance;
    /// <summary>
    /// Raised by SetUpEnvironmentRoutine once its objects are created and a frame has passed.
    /// </summary>
    public System.Action onSetUpEnvironmentFinished;


    public CameraController cameraController;
    public Transform environmentParent;
    public GameObject environmentPrefab;
    public bool isCollide;
    public EnvironmentBoundaryObj environmentBoundary;


    /// <summary>
    /// Objects are added to this list only through CreateEnvironment and destroyed only in
    /// ClearEnvironment.
    /// </summary>
    private List<EnvironmentObj> environmentList;
    private Color currentBGColor;
    private Color currentEnvironmentColor;

    private void Awake()
    {
        instance = this;

        // Init environmentList
        environmentList = new List<EnvironmentObj>();
    }

    public void ClearEnvironment()
    {
        // Removes from index 0 until the list is empty; Destroy takes effect at the end of the
        // frame, but the list is emptied at once.
        while(environmentList.Count > 0)
        {
            Destroy(environmentList[0].gameObject);
            environmentList.RemoveAt(0);
        }
    }

    public void SetUpEnvironment(Chapter chapter, Level level, bool isPreview = false, bool isCompleted = false)
    {
        ClearEnvironment();
        
        // These colours are cached so that ResetBGColor and UpdateBGColor can return to them or
        // blend between them.
        currentBGColor = (!GameData.isColorBlind) ? chapter.bgColor : Constants.colorBlind_bgColor;
        currentEnvironmentColor = (!GameData.isColorBlind) ? chapter.environmentColor : Constants.colorBlind_environmentColor;
        cameraController.SetColor((!GameData.isColorBlind) ? chapter.bgColor : Constants.colorBlind_bgColor);

        foreach (var info in level.environmentInfoList)
        {
            environmentList.Add(CreateEnvironment(info, chapter.environmentColor, isPreview));
        }

        environmentBoundary.SetColor((!GameData.isColorBlind) ? chapter.environmentColor : Constants.colorBlind_environmentColor);

        if (isPreview)
        {
            // Check if level completed, if yes then preview
            if (isCompleted)
            {
                foreach (var environmentObj in environmentList)
                {
                    environmentObj.PreviewEnvironment(environmentList);
                }
            }
        }
    }

    public void ResetBGColor(float time = 0f)
    {
        cameraController.SetColor(currentBGColor, time);
    }

    public void UpdateBGColor(float percentage)
    {
        // Color.Lerp clamps percentage to 0..1: 0 gives the background colour, 1 the environment
        // colour and 0.5 the midpoint.
        cameraController.SetColor(Color.Lerp(currentBGColor, currentEnvironmentColor, percentage));
    }

    /// <summary>
    /// Starts only the objects whose isDanger equals the flag, so danger and normal objects are
    /// started by separate calls.
    /// </summary>
    public void StartAllEnvironment(bool isDangerEnvironment)
    {
        foreach (var environment in environmentList)
        {
            if(isDangerEnvironment && environment.isDanger)
            {
                environment.StartEnvironment(environmentList);
            }
            else if(!isDangerEnvironment && !environment.isDanger)
            {
                environment.StartEnvironment(environmentList);
            }
        }
    }

    public void StopAllEnvironment()
    {
        foreach (var environment in environmentList)
        {
            environment.StopEnvironment();
        }
    }

    public void PauseAllEnvironment()
    {
        foreach (var environment in environmentList)
        {
            environment.PauseEnvironment();
        }
    }

    public void ResumeAllEnvironment()
    {
        foreach (var environment in environmentList)
        {
            environment.ResumeEnvironment();
        }
    }

    public void ResetAllEnvironment()
    {
        foreach (var environment in environmentList)
        {
            environment.ResetEnvironment();
        }
    }

    /// <summary>
    /// The index follows the order of the level's environmentInfoList; an out-of-range index
    /// throws.
    /// </summary>
    public EnvironmentObj GetEnvironment(int index)
    {
        return environmentList[index];
    }

    public bool HasDangerEnvironment()
    {
        foreach (var environment in environmentList)
        {
            if (environment.isDanger)
            {
                return true;
            }
        }
        return false;
    }

    private EnvironmentObj CreateEnvironment(EnvironmentInfo info, Color environmentColor, bool isPreview = false)
    {
        // One prefab serves every type; Factory turns the new instance into an EnvironmentObj for
        // info.type.
        var newEnvironmentObj = Instantiate(environmentPrefab);
        var environment = EnvironmentObj.Factory(newEnvironmentObj, info.type);
        environment.SetParent(environmentParent);
        environment.SetUp(info, isCollide, isPreview);
        environment.SetColor(environmentColor);
        return environment;
    }

    private IEnumerator SetUpEnvironmentRoutine(List<EnvironmentInfo> environmentInfoList, Color environmentColor)
    {
        foreach(var info in environmentInfoList)
        {
            environmentList.Add(CreateEnvironment(info, environmentColor));
        }

        yield return null;

        if (onSetUpEnvironmentFinished != null)
            onSetUpEnvironmentFinished();
    }
}
