/*
 * Zooms a target RectTransform with Lean Touch pinch gestures, clamped between min and max. The
 * gesture handler is attached on enable and detached on disable. Each pinch moves goalScale, and
 * Update eases the actual scale toward it, stopping once within 0.01.
 */
using UnityEngine;
using Lean.Touch;
using System.Collections.Generic;

using Torteria;

public class MapInputControl : MonoBehaviour
{
    public static MapInputControl Instance = null;

    public RectTransform target;

    public bool isPinch;

    Vector3 goalScale;

    public float min = 0.5f;

    public float max = 1.0f;

    public float sensitive = 0.25f;

    void Awake()
    {
        Instance = this;
    }

    void OnEnable()
    {
        LeanTouch.OnGesture += OnGesture;


        Torteria.Touch.Instance.CurTouchMode = Torteria.Touch.TouchMode.CLASSIC;
        // goalScale starts from the current scale, so enabling never makes the zoom jump.
        goalScale = target.localScale;
    }

    void OnDisable()
    {
        LeanTouch.OnGesture -= OnGesture;
    }

    void OnGesture(List<LeanFinger> fingers)
    {
        if (Mathf.Abs(LeanGesture.GetPinchScale(fingers, 0f)) > Mathf.Epsilon)
            OnPinch(LeanGesture.GetPinchScale(fingers, 0f));
    }

    void OnPinch(float scale)
    {
        // The pinch scale is a ratio where 1 means no change. With goal 0.8, pinch 1.2 and
        // sensitive 0.25, the new goal is 0.8 + 0.2*0.25 = 0.85.
        float newScale = goalScale.x + (scale - 1.0f) * sensitive;
        newScale = Mathf.Clamp(newScale, min, max);

        goalScale = new Vector3(newScale, newScale, newScale);

        isPinch = true;
    }

    void Update()
    {
        if (isPinch == true)
        {
            target.localScale = Vector3.Lerp(target.localScale,
                              goalScale, Time.deltaTime * 5);;

            if (Vector3.Distance(target.localScale, goalScale) < 0.01f)
                isPinch = false;
        }
    }
}
