/*
 * Links a trigger-only subject to a target object, which it moves once. When a character enters
 * the subject, the target tweens to a set local position, scale and rotation. With isNeedBoth, two
 * different characters must enter first. Subjects find their target by index into the environment
 * list, and in preview the target jumps straight to its end state.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using DG.Tweening;

public class EnvironmentObj_RemoteControl : EnvironmentObj
{
    public bool isSubject;
    public int targetEnvironmentID;
    public EnvironmentObj_RemoteControl targetEnvironment;
    public float pathTime;
    public Vector2 targetPosition;
    public Vector2 targetScale;
    public float targetRotation;
    public bool isNeedBoth;

    private float distance;
    private bool didTrigger;
    private CharacterObj triggeredCharacter;

    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("OnTriggerEnter2D: " + other);
        if (other.tag != "Character")
        {
            return;
        }

        if (!isSubject)
        {
            return;
        }

        if (didTrigger)
        {
            return;
        }

        // The first character is only stored; that same character entering again is ignored, and
        // the target moves when a different one enters. didTrigger then blocks further firing
        // until SetUp or StartEnvironment clears it.
        if (isNeedBoth)
        {
            if (triggeredCharacter)
            {
                CharacterObj character = other.GetComponent<CharacterObj>();  
                if (character == triggeredCharacter)
                {
                    return;
                }

                targetEnvironment.OnTriggered(targetPosition, targetScale, targetRotation, pathTime);
                didTrigger = true;
            }
            else
            {
                triggeredCharacter = other.GetComponent<CharacterObj>();                
            }            
        }
        else
        {                        
            targetEnvironment.OnTriggered(targetPosition, targetScale, targetRotation, pathTime);
            didTrigger = true;
        }        
    }

    public override void SetUp(EnvironmentInfo info, bool isCollide, bool isPreview = false)
    {
        base.SetUp(info, true);

        if (info.mainParameter.Contains("|"))
        {
            // The first five parts are required in order: subject flag, target index, time,
            // position, scale. A sixth adds rotation, a seventh isNeedBoth.
            string[] parameters = info.mainParameter.Split('|');
            isSubject = bool.Parse(parameters[0]);            
            targetEnvironmentID = int.Parse(parameters[1]);
            pathTime = float.Parse(parameters[2], CultureInfo.InvariantCulture);            
            targetPosition = Helper.StringToVector2(parameters[3]);
            targetScale = Helper.StringToVector2(parameters[4]);
            if (parameters.Length >= 6)
            {
                targetRotation = float.Parse(parameters[5], CultureInfo.InvariantCulture);
            }
            if (parameters.Length >= 7)
            {
                isNeedBoth = bool.Parse(parameters[6]);
            }

        }

        // Subjects become invisible triggers; targets stay opaque, solid colliders.
        this.collider2D.isTrigger = isSubject;
        Debug.Log("SetUp");
        if (isSubject)
        {
            Color temp = spriteRenderer.color;
            temp.a = 0f;
            spriteRenderer.color = temp;
        }
        else
        {
            Color temp = spriteRenderer.color;
            temp.a = 1f;
            spriteRenderer.color = temp;
        }

        this.triggeredCharacter = null;
        this.didTrigger = false;
    }

    public override void StartEnvironment(List<EnvironmentObj> allEnvironmentList)
    {
        if (isSubject)
        {
            spriteRenderer.DOFade(0f, 0f);            
            // targetEnvironmentID indexes allEnvironmentList directly; an entry of any other type
            // yields null from the as-cast.
            targetEnvironment = allEnvironmentList[this.targetEnvironmentID] as EnvironmentObj_RemoteControl;
        }
        else
        {
            // Returning to the setup transform undoes any move from an earlier run.
            this.transform.position = info.position;
            this.transform.localScale = info.scale;
            this.transform.localEulerAngles = new Vector3(0f, 0f, info.angle);

        }
        
        this.triggeredCharacter = null;
        this.didTrigger = false;
    }

    public override void StopEnvironment()
    {
        this.transform.DOKill();
    }

    public override void PauseEnvironment()
    {
        this.transform.DOPause();
    }

    public override void ResumeEnvironment()
    {
        this.transform.DOPlay();
    }

    public override void ResetEnvironment()
    {
        // Stops any move in progress before the base reset runs.
        this.transform.DOKill();
        base.ResetEnvironment();
    }

    public override void PreviewEnvironment(List<EnvironmentObj> allEnvironmentList)
    {
        if (isSubject)
        {
            targetEnvironment = allEnvironmentList[this.targetEnvironmentID] as EnvironmentObj_RemoteControl;
            // Passing time 0 makes OnTriggered set the end state at once.
            targetEnvironment.OnTriggered(targetPosition, targetScale, targetRotation, 0f);
        }
    }

    public void OnTriggered(Vector2 position, Vector2 scale, float rotation, float time)
    {
        // A call made while any tween runs on this transform is dropped, not queued.
        if (DOTween.IsTweening(this.transform))
        {
            return;
        }

        // Position, scale and rotation tween together, linearly, over the same time.
        if (time != 0f)
        {
            this.transform.DOLocalMove(position, time).SetEase(Ease.Linear);
            this.transform.DOScale(scale, time).SetEase(Ease.Linear);
            this.transform.DOLocalRotate(new Vector3(0f, 0f, rotation), time).SetEase(Ease.Linear);
        }        
        else
        {
            this.transform.localPosition = position;
            this.transform.localScale = scale;
            this.transform.localEulerAngles = new Vector3(0f, 0f, rotation);
        }
    }
}
