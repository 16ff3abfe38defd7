// Small working replacement for 2D Toolkit's sprite animator: a clip is a named length of time; a non-loop clip's end fires AnimationCompleted.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimationClip
{
    public string name;
    /// <summary>
    /// A clip lasts this fixed length, rather than its frame count over its frame rate as in 2D
    /// Toolkit.
    /// </summary>
    public float length = 0.5f;
    public bool loop;
}

public class tk2dSpriteAnimator : MonoBehaviour
{
    public List<tk2dSpriteAnimationClip> clips = new List<tk2dSpriteAnimationClip>();
    public Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
    tk2dSpriteAnimationClip current;
    float elapsed;
    bool playing;

    public void Play(string name)
    {
        if (IsPlaying(name)) return;
        current = clips.Find(c => c.name == name) ?? new tk2dSpriteAnimationClip { name = name };
        elapsed = 0f;
        playing = true;
    }

    public bool IsPlaying(string name)
    {
        return playing && current.name == name;
    }

    public void StopAndResetFrame()
    {
        playing = false;
        elapsed = 0f;
    }

    void Update()
    {
        if (!playing || current.loop) return;
        elapsed += Time.deltaTime;
        if (elapsed >= current.length)
        {
            playing = false;
            if (AnimationCompleted != null)
                AnimationCompleted(this, current);
        }
    }
}
