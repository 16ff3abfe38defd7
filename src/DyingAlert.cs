/*
 * Singleton overlay whose TweenAlpha is cached in Start. StartTween shows the object and plays the
 * pulse forward. PauseTween freezes the pulse by disabling the tween component, and StopTween
 * hides the object. PauseWithValue pins the tween's from and to to one alpha and flags a reset, so
 * the next StartTween from a stopped state restores the 0 to 0.8 range before playing.
 */
using UnityEngine;

/// <summary>
/// Pulsing alpha overlay for low health. isActive keeps StartTween from restarting a running pulse
/// (a second call only changes its speed) and StopTween from acting twice in a row.
/// </summary>
public class DyingAlert : MonoBehaviour
{
    public static DyingAlert Instance { get; private set; }

    private TweenAlpha tween;
    private bool isActive;
    private bool shouldReset;
    public GameObject tweenObject;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        tween = tweenObject.GetComponent<TweenAlpha>();
        isActive = false;
        shouldReset = false;
    }

    public void SetDuration(float duration)
    {
        if (isActive)
        {
            tween.duration = duration;
        }
    }

    public void StopTween()
    {
        if (isActive)
        {
            tween.enabled = false;
            tweenObject.SetActive(false);
            isActive = false;
        }
    }

    public void StartTween(float duration = 1.0f)
    {
        if (!isActive)
        {
            if (shouldReset)
            {
                tween.from = 0.0f;
                tween.to = 0.8f;
                shouldReset = false;
            }

            tweenObject.SetActive(true);
            tween.enabled = true;
            tween.duration = duration;
            tween.PlayForward();
            isActive = true;
        }
        // On a fresh start this repeats the duration just set; on a pulse that is already running,
        // it is the only line that acts.
        SetDuration(duration);
    }

    public void PauseTween(bool pause)
    {
        if (isActive)
        {
            tween.enabled = !pause;
        }
    }
    
    public void PauseWithValue(float value)
    {
        tween.from = value;
        tween.to = value;
        shouldReset = true;
    }

    void OnDestroy()
    {
        StopTween();
        Instance = null;
    }

  
}
