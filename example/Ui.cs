/*
 * Small factory helpers that build UI hierarchies in code. Go makes a named GameObject, optionally
 * parented, with a chosen active state. Add, Label and Button put one component on that object,
 * and Button also registers a click callback.
 */
using UnityEngine;

public static class Ui
{
    public static GameObject Go(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // With no parent the object stays at the scene root.
        if (parent != null) go.transform.parent = parent;
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    public static UILabel Label(string name, Transform parent, bool active = true)
    {
        return Add<UILabel>(name, parent, active);
    }

    public static UIButton Button(string name, Transform parent, EventDelegate.Callback onClick)
    {
        var button = Add<UIButton>(name, parent);
        button.onClick.Add(new EventDelegate(onClick));
        return button;
    }
}
