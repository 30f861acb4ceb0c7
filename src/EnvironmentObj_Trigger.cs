/*
 * The subject counts characters inside its trigger and calls the target at the first entry and the
 * last exit. The target moves at constant speed between its setup position and targetPosition,
 * whatever point it has reached.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pressure plate: while a character stands on the subject, its target slides to targetPosition,
/// and slides back when the last character leaves.
/// </summary>
public class EnvironmentObj_Trigger : EnvironmentObj
{
    public bool isSubject;
    public int targetEnvironmentID;
    public EnvironmentObj_Trigger targetEnvironment;
    public float pathTime;
    public Vector2 targetPosition;

    private Tween triggerTween;
    private float distance;
    // Characters standing on the subject; the target slides back only when the last one leaves.
    private int numCharacterOn;
    
    private void OnTriggerEnter2D(Collider2D other)
    {
        Debug.Log("OnTriggerEnter2D: " + other);
        if (other.tag != "Character")
        {
            return;
        }

        // Post-increment tests the count before adding, so only the first character to enter
        // starts the move; the pre-decrement on exit fires only when the count reaches zero.
        if (isSubject && numCharacterOn++ == 0)
        {
            targetEnvironment.OnTriggerStarted();
        }
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        Debug.Log("OnTriggerExit2D: " + other);
        if (other.tag != "Character")
        {
            return;
        }

        if (isSubject && --numCharacterOn == 0)
        {
            targetEnvironment.OnTriggerStopped();
        }
    }

    public override void SetUp(EnvironmentInfo info, bool isCollide, bool isPreview = false)
    {
        base.SetUp(info, true);

        if (info.mainParameter.Contains("|"))
        {
            string[] parameters = info.mainParameter.Split('|');
            this.isSubject = bool.Parse(parameters[0]);
            this.targetEnvironmentID = int.Parse(parameters[1]);
            this.pathTime = float.Parse(parameters[2], CultureInfo.InvariantCulture);
            this.targetPosition = Helper.StringToVector2(parameters[3]);
        }

        // Subjects are half-transparent triggers; targets keep solid colliders.
        collider2D.isTrigger = this.isSubject;

        if (isSubject)
        {
            Color temp = spriteRenderer.color;
            temp.a = 0.5f;
            spriteRenderer.color = temp;
        }
        else
        {
            // Full travel length, computed only on targets and used to scale each move's duration.
            this.distance = Vector2.Distance(info.position, this.targetPosition);
        }
    }

    public override void StartEnvironment(List<EnvironmentObj> allEnvironmentList)
    {
        if (isSubject)
        {
            targetEnvironment = allEnvironmentList[this.targetEnvironmentID] as EnvironmentObj_Trigger;
        }
        else
        {
            // Targets go back to their setup position at each start.
            this.transform.position = info.position;
        }
    }

    public override void StopEnvironment()
    {
        triggerTween.Kill();
    }

    public override void PauseEnvironment()
    {
        triggerTween.Pause();
    }

    public override void ResumeEnvironment()
    {
        triggerTween.Play();
    }

    public void OnTriggerStarted()
    {
        this.triggerTween.Kill();
        // Killing the old tween lets a reversal start from mid-move. Duration scales with the
        // remaining distance: with pathTime 2 and a 100-unit travel, going back 25 units takes 0.5
        // s.
        this.triggerTween = this.transform.DOMove(targetPosition, pathTime * Vector2.Distance(targetPosition, 
            this.transform.position) / distance).SetEase(Ease.Linear);
    }

    public void OnTriggerStopped()
    {
        this.triggerTween.Kill();
        this.triggerTween = this.transform.DOMove(info.position, pathTime * Vector2.Distance(info.position, 
            this.transform.position) / distance).SetEase(Ease.Linear);
    }
}
