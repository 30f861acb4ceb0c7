using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Saves screenshots as PNG files and loads them back as sprites.
/// </summary>
public class ScreenshotController : MonoBehaviour
{
    private string screenshotFolderPath;
    public static ScreenshotController instance;
    public CharacterEyeObj characterEye;
    public Text text_eyeState;

    private void Awake(){
        instance = this;
    }

	private void Start () {
        // The folder sits next to the data folder, or in the persistent data folder on mobile. It
        // has to resolve to the same place as the relative path given to CaptureScreenshot, or
        // loading will not find the file.
#if (UNITY_ANDROID || UNITY_IOS) && !UNITY_EDITOR
        screenshotFolderPath = Path.Combine(Application.persistentDataPath, "Screenshot");
#else
        screenshotFolderPath = Path.Combine(Directory.GetParent(Application.dataPath).FullName, "Screenshot");
#endif
        Debug.Log("23");
    }
	
    public void TakeScreenshot(string fileName)
    {

        Application.CaptureScreenshot("Screenshot/" + fileName + ".png");

        Debug.Log("TakeScreenshot " + screenshotFolderPath);
    }

    /// <summary>
    /// Loading is asynchronous. The sprite is pivoted at its centre and uses the full texture size.
    /// </summary>
    public IEnumerator LoadScreenshotRoutine(string fileName, Action<Sprite> onScreenshotLoaded)
    {
        WWW screenshotRequest = new WWW("file://" + Path.Combine(screenshotFolderPath, fileName + ".png"));
        yield return screenshotRequest;


        if (onScreenshotLoaded != null)
        {
            onScreenshotLoaded(Sprite.Create(screenshotRequest.texture, new Rect(0, 0, screenshotRequest.texture.width, screenshotRequest.texture.height), new Vector2(0.5f, 0.5f)));
        }
        screenshotRequest.Dispose();
    }

    
}
