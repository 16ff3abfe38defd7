// Small working replacement for NGUI's widgets, button, slider, toggle and joystick: they keep their state and run their callbacks.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName;
    public float fillAmount = 1f;
}

public class UITexture : UIWidget
{
    public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    public Texture mainTexture;
}

public class UI2DSprite : UIWidget
{
}

public class EventDelegate
{
    public delegate void Callback();

    public Callback callback;

    public EventDelegate(Callback call)
    {
        callback = call;
    }

    public void Execute()
    {
        // A null callback throws here, whereas NGUI skips delegates that are not valid.
        callback();
    }

    public static void Execute(List<EventDelegate> list)
    {
        for (int i = 0; i < list.Count; i++)
            list[i].Execute();
    }
}

public class UIButton : MonoBehaviour
{
    public bool isEnabled = true;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public void OnClick()
    {
        if (isEnabled && isActiveAndEnabled)
            EventDelegate.Execute(onClick);
    }
}

public class UISlider : MonoBehaviour
{
    public static UISlider current;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            mValue = Mathf.Clamp01(value);
            UISlider before = current;
            current = this;
            // This fires on every set, even when the clamped value is unchanged, whereas NGUI's
            // slider notifies only on a change.
            EventDelegate.Execute(onChange);
            current = before;
        }
    }
}

public class UIToggle : MonoBehaviour
{
    public static BetterList<UIToggle> list = new BetterList<UIToggle>();
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mValue;

    public bool value
    {
        get { return mValue; }
        set
        {
            if (mValue == value) return;
            mValue = value;
            EventDelegate.Execute(onChange);
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }
}

public class UIPlayTween : MonoBehaviour
{
}

public class UIJoystick : MonoBehaviour
{
    public Vector2 position;
}
