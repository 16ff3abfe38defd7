// Small working replacement for NGUI's tweens: alpha, colour, position and scale moved over time, then the finished callbacks.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// No easing curve or start delay: the factor moves linearly from the first Update, unlike NGUI's
/// tweens, which offer both.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }

    public Style style = Style.Once;
    public float duration = 1f;
    public bool ignoreTimeScale = true;
    public float tweenFactor;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    float direction = 1f;

    public void PlayForward()
    {
        Play(true);
    }

    public void Play(bool forward = true)
    {
        direction = forward ? 1f : -1f;
        enabled = true;
    }

    public void ResetToBeginning()
    {
        tweenFactor = direction > 0f ? 0f : 1f;
        OnUpdate(tweenFactor);
    }

    public void AddOnFinished(EventDelegate.Callback del)
    {
        if (!onFinished.Exists(d => d.callback == del))
            onFinished.Add(new EventDelegate(del));
    }

    void Update()
    {
        float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        tweenFactor += (duration > 0f ? dt / duration : 1f) * direction;
        bool done = false;
        if (tweenFactor > 1f || tweenFactor < 0f)
        {
            if (style == Style.Once)
            {
                tweenFactor = Mathf.Clamp01(tweenFactor);
                done = true;
            }
            else if (style == Style.Loop)
                tweenFactor -= direction;
            else
            {
                tweenFactor = tweenFactor > 1f ? 2f - tweenFactor : -tweenFactor;
                direction = -direction;
            }
        }
        OnUpdate(tweenFactor);
        if (done)
        {
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    protected abstract void OnUpdate(float factor);
}

public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;

    public float value
    {
        get { return GetComponent<UIWidget>().alpha; }
        set { GetComponent<UIWidget>().alpha = value; }
    }

    protected override void OnUpdate(float factor)
    {
        value = Mathf.Lerp(from, to, factor);
    }
}

public class TweenColor : UITweener
{
    public Color from = Color.white;
    public Color to = Color.white;

    protected override void OnUpdate(float f)
    {
        GetComponent<UIWidget>().color = new Color(Mathf.Lerp(from.r, to.r, f), Mathf.Lerp(from.g, to.g, f),
            Mathf.Lerp(from.b, to.b, f), Mathf.Lerp(from.a, to.a, f));
    }
}

public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    protected override void OnUpdate(float factor)
    {
        transform.localPosition = Vector3.Lerp(from, to, factor);
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    protected override void OnUpdate(float factor)
    {
        transform.localScale = Vector3.Lerp(from, to, factor);
    }
}
