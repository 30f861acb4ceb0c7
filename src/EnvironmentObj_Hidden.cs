/*
 * An invisible obstacle that always collides and has isKill cleared. On a character's first hit it
 * pushes the character away from the contact point and fades in, and it stays visible until
 * StartEnvironment or ResetEnvironment fades it out again.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EnvironmentObj_Hidden : EnvironmentObj
{
    private bool didShow;

    public override void SetUp(EnvironmentInfo info, bool isCollide, bool isPreview = false)
    {
        base.SetUp(info, true);

        isKill = false;

        if (isPreview)
        {
            // In preview it starts fully transparent.
            spriteRenderer.color = new Color(0f, 0f, 0f, 0f);
        }
    }

    public override void StartEnvironment(List<EnvironmentObj> allEnvironmentList)
    {
        spriteRenderer.DOFade(0f, 0.3f);        
        didShow = false;
    }

    public override void StopEnvironment()
    {
        
    }

    public override void OnCollide(Collision2D coll, CharacterObj characterObj)
    {
        if(!didShow)
        {
            // Pointing from the contact to the character, the vector sends the character the same
            // distance again over 0.3 s; a character at (10,0) hit at (8,0) is sent toward (12,0).
            Vector2 dirVec = characterObj.position - coll.contacts[0].point;
            characterObj.ResetSpeed();            
            characterObj.transform.DOLocalMove(characterObj.position + dirVec, 0.3f, false)
            .SetEase(Ease.OutQuad).OnComplete(() => { characterObj.ResetSpeed(); InGameController.instance.ResetSpeed(characterObj);});
            spriteRenderer.DOFade(1f, 0.3f);            
            // didShow stops repeat pushes until StartEnvironment or ResetEnvironment clears it.
            didShow = true;
        }
    }

    public override void ResetEnvironment()
    {
        spriteRenderer.DOFade(0f, 0f);
        didShow = false;
    }
}
