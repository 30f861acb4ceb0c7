/*
 * Turns two on-screen joysticks into static events each frame: stick directions, a countdown while
 * only one stick is held, and an idle hint after a stretch with neither held. Event-trigger
 * callbacks on the left and right screen areas start, drag and release the sticks, after scaling
 * pointer positions to UI units. All static methods work through the one instance stored in Awake,
 * so that Awake must have run first. Nothing is reported while isEnable is false.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class InputHandler : MonoBehaviour
{
    public static System.Action<Vector2> onLeftStickMoved;
    public static System.Action<Vector2> onRightStickMoved;
    public static System.Action<Side, float> onInputCountTimeUpdate;
    public static System.Action onInputCountStart;
    public static System.Action onInputCountEnd;
    public static System.Action<bool> onShowHint;

    private static InputHandler instance;

    public Canvas canvas;
    public CanvasGroup canvasGroup;
    public UIJoystick leftStick;
    public UIJoystick rightStick;
    public RectTransform canvasRectTrans;

    public bool isEnable = false;

    /// <summary>
    /// -1 means no countdown is running; zero or more is the number of seconds a lone stick has
    /// been held.
    /// </summary>
    private float countTime = -1.0f;
    private bool isCountingDown = false;
    private bool isHinting = false;

    public float countdownBaseTime = 1.0f;

    private float countIdleTime;
    public float timeToShowHint = 10.0f;

    protected void Awake()
    {
        instance = this;
    }
    
    protected void Update()
    {
        if(!isEnable)
            return;
        
        // Idle time grows only while no stick is pressed and no hint is shown. After
        // timeToShowHint seconds the hint starts, which sets isHinting and stops the counting.
        if(!leftStick.isPressing && !rightStick.isPressing && !isHinting)
        {
            countIdleTime += Time.deltaTime;
            
            // Show hint
            if(countIdleTime > timeToShowHint)
            {
                if(onShowHint != null)
                {
                    onShowHint(true);
                }
                ShowHint();
            }
        }

        if(leftStick.isPressing)
        {
            countIdleTime = 0.0f;
            // A countdown starts only when this stick is pressed alone and none is already
            // running. If both sticks go down in the same frame from idle, no countdown starts.
            if(!rightStick.isPressing && countTime < 0.0f)
            {
                countTime = 0.0f;
                if(onInputCountStart != null)
                {
                    onInputCountStart();
                }
            }

            if(onLeftStickMoved != null)
            {
                onLeftStickMoved(leftStick.stickDirection);
            }
        }

        if(rightStick.isPressing)
        {
            countIdleTime = 0.0f;
            if(!leftStick.isPressing && countTime < 0.0f)
            {
                countTime = 0.0f;
                if(onInputCountStart != null)
                {
                    onInputCountStart();
                }
            }

            if(onRightStickMoved != null)
            {
                onRightStickMoved(rightStick.stickDirection);
            }
        }

        if(countTime >= 0.0f)
        {
            // Both sticks pressed, or both released, ends the countdown: backgrounds return to
            // full, countTime goes back to -1 and onInputCountEnd fires.
            if(leftStick.isPressing == rightStick.isPressing)
            {
                leftStick.UpdateBackground(1.0f);
                rightStick.UpdateBackground(1.0f);
                countTime = -1.0f;
                if(onInputCountEnd != null)
                {
                    onInputCountEnd();
                }
            }
            else
            {
                countTime += Time.deltaTime;
                if(onInputCountTimeUpdate != null)
                {
                    // The side passed is the stick still pressed: with only the left stick held,
                    // Side.Left is reported.
                    if(!rightStick.isPressing)
                    {
                        onInputCountTimeUpdate(Side.Left, countTime);
                    }
                    if(!leftStick.isPressing)
                    {
                        onInputCountTimeUpdate(Side.Right, countTime);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hiding the canvas and turning off raycast blocking removes the sticks from view and from
    /// touch while disabled.
    /// </summary>
    public static void SetEnable(bool isSet)
    {
        instance.canvas.enabled = isSet;
        instance.isEnable = isSet;
        instance.canvasGroup.blocksRaycasts = isSet;
    }

    public static void Reset()
    {
        instance.leftStick.ResetStick();
        instance.rightStick.ResetStick();
        
        // Zero, not -1, counts as a running countdown. The next enabled Update therefore fires
        // onInputCountEnd if both sticks are in the same state, or otherwise keeps counting from
        // zero.
        instance.countTime = 0.0f;
    }

    public static void SetColor(Color leftColor, Color rightColor)
    {
        instance.leftStick.SetColor(leftColor);
        instance.rightStick.SetColor(rightColor);
    }
    
    /// <summary>
    /// Differs from ShowHint only in passing true as the second SetHint argument. isHinting is set
    /// the same way, so the first press stops either kind of hint.
    /// </summary>
    public static void ShowTutorial()
    {
        instance.leftStick.SetHint(true, true);
        instance.rightStick.SetHint(true, true);
        instance.isHinting = true;
    }

    public void OnLeftAreaPressed(BaseEventData eventData)
    {
        if(!isEnable)
            return;

        // The first press during a hint clears it, reports onShowHint(false) and restarts the idle
        // count.
        if(isHinting)
            StopHint();

        PointerEventData pointerEventData = eventData as PointerEventData;
        leftStick.InitStick(PointerToScreenPos(pointerEventData.position));
        leftStick.isPressing = true;
    }

    public void OnRightAreaPressed(BaseEventData eventData)
    {
        if(!isEnable)
            return;

        if(isHinting)
            StopHint();

        PointerEventData pointerEventData = eventData as PointerEventData;
        // The right stick's position is taken relative to the right screen edge, unlike the left
        // stick's.
        rightStick.InitStick(ScreenPosFromBottomRight(PointerToScreenPos(pointerEventData.position)));
        rightStick.isPressing = true;
    }

    public void OnLeftAreaDragged(BaseEventData eventData)
    {
        if(!isEnable)
            return;

        PointerEventData pointerEventData = eventData as PointerEventData;
        
        leftStick.UpdateStick(PointerToScreenPos(pointerEventData.position));
    }

    public void OnRightAreaDragged(BaseEventData eventData)
    {
        if(!isEnable)
            return;
        
        PointerEventData pointerEventData = eventData as PointerEventData;
        
        rightStick.UpdateStick(ScreenPosFromBottomRight(PointerToScreenPos(pointerEventData.position)));
    }

    public void OnLeftAreaReleased()
    {
        if(!isEnable)
            return;

        leftStick.ResetStick();
    }

    public void OnRightAreaReleased()
    {
        if(!isEnable)
            return;

        rightStick.ResetStick();
    }

    void StopHint()
    {
        if(onShowHint != null)
        {
            onShowHint(false);
        }
        leftStick.SetHint(false, false);
        rightStick.SetHint(false, false);
        isHinting = false;
        countIdleTime = 0;
    }

    /// <summary>
    /// Scales pointer pixels to the UI reference width, using the width ratio for both axes. If
    /// Helper.uiScreenWidth were 1280 and Screen.width 2560, (1000, 400) would become (500, 200).
    /// </summary>
    Vector2 PointerToScreenPos(Vector2 pointerPos)
    {
        return pointerPos * Helper.uiScreenWidth / Screen.width;
    }

    Vector2 ScreenPosFromBottomRight(Vector2 pointerPos)
    {
        // Shifts x so it is measured from the right edge: x 1200 on a 1280-wide UI becomes -80. y
        // is unchanged.
        pointerPos.x -= Helper.uiScreenWidth;
        return pointerPos;
    }
    
    void ShowHint()
    {
        leftStick.SetHint(true, false);
        rightStick.SetHint(true, false);
        isHinting = true;
    }
}
