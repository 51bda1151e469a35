// Stand-in for the NGUI-style tweens (UITweener, TweenScale/AlphaUI/Position/Rotation, EventDelegate): each frame while enabled moves its value from->to (or back) over duration, then disables itself and calls onFinished.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>A callback a tween calls when it finishes.</summary>
public class EventDelegate
{
    public delegate void Callback();

    private readonly Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute() => callback?.Invoke();
}

public abstract class UITweener : MonoBehaviour
{
    /// <summary>Seconds from the start to the end.</summary>
    public float duration = 1f;
    /// <summary>Advance on unscaled time, so the tween also plays while the game is paused.</summary>
    public bool ignoreTimeScale = true;
    /// <summary>Called, in order, each time the tween reaches the end it plays towards.</summary>
    [System.NonSerialized] public List<EventDelegate> onFinished = new List<EventDelegate>();

    /// <summary>0 at the start (from), 1 at the end (to).</summary>
    private float factor;
    private bool forward = true;

    public void SetOnFinished(EventDelegate del)
    {
        onFinished.Clear();
        onFinished.Add(del);
    }

    public void PlayForward() => Play(true);

    public void PlayReverse() => Play(false);

    public void ResetToBeginning() => Sample(factor = 0f);

    public void ResetToEnding() => Sample(factor = 1f);

    private void Play(bool playForward)
    {
        forward = playForward;
        enabled = true;
    }

    private void Update()
    {
        float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        float step = duration > 0f ? delta / duration : 1f;
        factor = Mathf.Clamp01(factor + (forward ? step : -step));
        Sample(factor);
        if (factor == (forward ? 1f : 0f))
        {
            // Disabled first, so a listener may start this tween again; listeners may also clear the list.
            enabled = false;
            foreach (var del in onFinished.ToArray())
                del.Execute();
        }
    }

    /// <summary>Sets the tweened value at the given point between from (0) and to (1).</summary>
    protected abstract void Sample(float t);
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void Sample(float t) => transform.localScale = Vector3.Lerp(from, to, t);
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t) => transform.localPosition = Vector3.Lerp(from, to, t);
}

public class TweenRotation : UITweener
{
    /// <summary>Euler angles in degrees, interpolated per axis (so a turn can exceed 180 degrees).</summary>
    public Vector3 from;
    public Vector3 to;

    protected override void Sample(float t) => transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, t));
}

/// <summary>Fades the UI graphics (images and texts) on its GameObject and below it, as a canvas group would.</summary>
public class TweenAlphaUI : UITweener
{
    public float from = 1f;
    public float to = 1f;

    protected override void Sample(float t)
    {
        float alpha = Mathf.Lerp(from, to, t);
        foreach (var graphic in gameObject.GetComponentsInChildren<Graphic>(true))
        {
            Color c = graphic.color;
            c.a = alpha;
            graphic.color = c;
        }
    }
}
