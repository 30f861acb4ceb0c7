/*
 * Sets up a level preview: SetLevel stages the environment, background and both characters'
 * colours, positions and scales, then SetResult moves the characters to a stored result and
 * rebuilds its footprints from the object pool. Both calls clear existing footprints first, and
 * colours switch to colour-blind constants when that setting is on. SetLevel must run before
 * SetResult, because colours come from currentChapter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelPreview : MonoBehaviour
{
    public EnvironmentController environmentController;

    public CharacterObj characterLeft;

    public CharacterObj characterRight;

    public Transform footprintParent;

    public Camera previewCamera;

    public RenderTexture renderTexture_preview;

    /// <summary>
    /// Holds every footprint made by CreateFootprint so RemoveAllFootprint can clear them;
    /// GetFootprintList returns this same list.
    /// </summary>
    private List<FootprintObj> footprintObjList;

    private Chapter currentChapter;

    private IEnumerator Start()
    {
        footprintObjList = new List<FootprintObj>();
        // The camera stays off until the texture is resized; yielding a non-null value waits one
        // frame.
        previewCamera.enabled = false;
        yield return 2;
        // Height is twice the orthographic size, e.g. size 5 gives 10; width then scales by
        // Helper.aspectRatio, e.g. 10 × 1.5 = 15, truncated to an int.
        renderTexture_preview.height = (int)(previewCamera.orthographicSize * 2f);
        renderTexture_preview.width = (int)(renderTexture_preview.height * Helper.aspectRatio);
        previewCamera.enabled = true;
    }

    public void SetLevel(Chapter chapter, Level level)
    {
        // The last argument tells the environment whether this level already has a saved result.
        environmentController.SetUpEnvironment(chapter, level, isPreview: true, GameData.HasGameResult(chapter.id, level.index));
        currentChapter = chapter;
        characterLeft.SetColor(GameData.isColorBlind ? Constants.colorBlind_characterColorLeft : currentChapter.characterColorLeft);
        characterLeft.SetPosition(level.leftPos);
        characterLeft.SetScale(level.leftScale);
        characterRight.SetColor(GameData.isColorBlind ? Constants.colorBlind_characterColorRight : currentChapter.characterColorRight);
        characterRight.SetPosition(level.rightPos);
        characterRight.SetScale(level.rightScale);
        RemoveAllFootprint();
        previewCamera.backgroundColor = (GameData.isColorBlind ? Constants.colorBlind_bgColor : chapter.bgColor);
    }

    public void SetResult(Result result, bool isShowFootprint)
    {
        // Footprints are cleared even for a null result, so the characters keep their previous
        // placement; scales are never changed here.
        RemoveAllFootprint();
        if (result != null)
        {
            characterLeft.SetColor(GameData.isColorBlind ? Constants.colorBlind_characterColorLeft : currentChapter.characterColorLeft);
            characterLeft.SetPosition(result.characterPos_left);
            characterRight.SetColor(GameData.isColorBlind ? Constants.colorBlind_characterColorRight : currentChapter.characterColorRight);
            characterRight.SetPosition(result.characterPos_right);
            foreach (Footprint footprint in result.footprintList)
            {
                CreateFootprint(footprint, isShowFootprint);
            }
        }
    }

    public List<FootprintObj> GetFootprintList()
    {
        return footprintObjList;
    }

    public void HideAllFootprint()
    {
        foreach (FootprintObj footprintObj in footprintObjList)
        {
            // Only hides renderers; the objects stay listed until RemoveAllFootprint runs.
            footprintObj.spriteRenderer.enabled = false;
        }
    }

    /// <summary>
    /// Footprints come from the shared pool, are colour-matched to their side, and appear in the
    /// preview without a fade.
    /// </summary>
    private void CreateFootprint(Footprint footprint, bool isShowFootprint)
    {
        FootprintObj footprintObj = ObjectPoolController.instance.GetFootprint();
        footprintObj.Init(footprint.position, footprint.angle, (footprint.side == Side.Left) ? (GameData.isColorBlind ? Constants.colorBlind_characterColorLeft : currentChapter.characterColorLeft) : (GameData.isColorBlind ? Constants.colorBlind_characterColorRight : currentChapter.characterColorRight), footprintParent, footprint.side, isFade: false, isShowFootprint);
        footprintObjList.Add(footprintObj);
    }

    private void RemoveAllFootprint()
    {
        while (footprintObjList.Count > 0)
        {
            // Each footprint is destroyed without a fade before it leaves the list, until the list
            // is empty.
            footprintObjList[0].Destroy(isFade: false);
            footprintObjList.RemoveAt(0);
        }
    }
}
