// Small working replacement for iTween: a component on the moved object that eases its position or rotation to a target, then sends oncomplete.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutCubic, easeInOutSine }

    bool rotate;
    Vector3 from, to;
    float time, elapsed;
    EaseType ease;
    string oncomplete;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i < args.Length; i += 2)
            h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tw = Launch(target, false, (Vector3)args["position"], args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f);
        // With no easetype the tween is linear, while iTween's default is easeOutExpo; only an
        // EaseType value is read, not iTween's string names.
        tw.ease = args["easetype"] as EaseType? ?? EaseType.linear;
        tw.oncomplete = args["oncomplete"] as string;
    }

    public static void RotateTo(GameObject target, Vector3 rotation, float time)
    {
        Launch(target, true, rotation, time);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tw in target.GetComponents<iTween>())
            End(tw);
    }

    static iTween Launch(GameObject target, bool rotate, Vector3 to, float time)
    {
        foreach (iTween old in target.GetComponents<iTween>())
            if (old.rotate == rotate) End(old);
        iTween tw = target.AddComponent<iTween>();
        tw.rotate = rotate;
        tw.from = rotate ? target.transform.eulerAngles : target.transform.position;
        tw.to = to;
        tw.time = time;
        return tw;
    }

    static void End(iTween tw)
    {
        tw.enabled = false;
        Destroy(tw);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float p = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
        float e = p;
        if (ease == EaseType.easeOutCubic) e = 1f - (1f - p) * (1f - p) * (1f - p);
        else if (ease == EaseType.easeInOutSine) e = 0.5f - 0.5f * Mathf.Cos(Mathf.PI * p);
        Vector3 v = Vector3.Lerp(from, to, e);
        if (rotate) transform.eulerAngles = v;
        else transform.position = v;
        if (p >= 1f)
        {
            End(this);
            if (oncomplete != null)
                gameObject.SendMessage(oncomplete);
        }
    }
}
