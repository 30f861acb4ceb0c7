/*
 * Drives a character's eye through an Animator and two nested transforms. Each CharacterEyeState
 * maps to an Animator parameter name: one-shot states are fired as triggers and lasting states are
 * set as bools. UpdateAngle turns the eye toward a given direction, and Reset clears pending
 * triggers and bool states so the next state starts from a neutral animator.
 */
using UnityEngine;

public class CharacterEyeObj : MonoBehaviour {
    public Animator eyeAnimator;
    public Transform eyeContainerTrans;
    public Transform eyeMovementTrans;

    private void Start () {
    }

    /// <summary>
    /// Clears the Approach and Separate triggers and switches off the four bool states; the Blink
    /// trigger is left as it is.
    /// </summary>
    public void Reset () {
        eyeAnimator.ResetTrigger(GetAnimationParameterName(CharacterEyeState.Approach));
        eyeAnimator.ResetTrigger(GetAnimationParameterName(CharacterEyeState.Separate));
        SetAnimation(CharacterEyeState.Fail, false);
        SetAnimation(CharacterEyeState.Success, false);
        SetAnimation(CharacterEyeState.Shiver, false);
        SetAnimation(CharacterEyeState.Sleep, false);
    }

    /// <summary>
    /// The container rotates by angle while the inner transform counter-rotates by the same amount,
    /// so the inner part keeps its orientation as it swings round. Its local x stays at 34 and y is
    /// -12·sin(angle − 90°): angle 0 gives y = 12, angle 90 gives 0 and angle 180 gives -12.
    /// </summary>
    public void UpdateAngle (float angle) {
        eyeContainerTrans.localEulerAngles = new Vector3(0, 0, angle);
        eyeMovementTrans.localEulerAngles = new Vector3(0, 0, -angle);

        eyeMovementTrans.localPosition = new Vector2(34, Mathf.Sin((angle - 90) * Mathf.Deg2Rad) * -12);
    }

    /// <summary>
    /// Trigger overload, for the one-shot states Blink, Approach and Separate.
    /// </summary>
    public void SetAnimation (CharacterEyeState eyeState) {
        eyeAnimator.SetTrigger(GetAnimationParameterName(eyeState));
    }

    /// <summary>
    /// Bool overload, for states that stay on until cleared.
    /// </summary>
    public void SetAnimation (CharacterEyeState eyeState, bool isSet) {
        eyeAnimator.SetBool(GetAnimationParameterName(eyeState), isSet);
    }

    /// <summary>
    /// Any enum value without a case maps to "Reset".
    /// </summary>
    private string GetAnimationParameterName (CharacterEyeState eyeState) {
        switch (eyeState) {
            case CharacterEyeState.Blink:
                return "Blink";
            case CharacterEyeState.Shiver:
                return "IsShiver";
            case CharacterEyeState.Success:
                return "IsSuccess";
            case CharacterEyeState.Fail:
                return "IsFail";
            case CharacterEyeState.Sleep:
                return "IsSleep";
            case CharacterEyeState.Approach:
                return "Approach";
            case CharacterEyeState.Separate:
                return "Separate";
            default:
                return "Reset";
        }
    }
}
