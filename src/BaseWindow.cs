/*
 * Base for windows: every activation calls the overridable EnableNow, and HideWindow deactivates
 * the object.
 */
using UnityEngine;

public class BaseWindow : MonoBehaviour
{
    void OnEnable()
    {
        EnableNow();
    }

    public virtual void EnableNow()
    {
    }

    public virtual void HideWindow()
    {
        gameObject.SetActive(false);
    }
}
