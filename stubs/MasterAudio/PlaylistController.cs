// Small working replacement for Master Audio's PlaylistController: keeps whether its music plays and which clip.
using System.Collections.Generic;
using UnityEngine;

public class PlaylistController : MonoBehaviour
{
    public static List<PlaylistController> Instances = new List<PlaylistController>();
    public bool isPlaying;
    public string currentClip;

    void Awake()
    {
        Instances.Add(this);
    }

    void OnDestroy()
    {
        Instances.Remove(this);
    }

    public void StopPlaylist(bool onlyFadeOut = false)
    {
        isPlaying = false;
    }

    public void RestartPlaylist()
    {
        isPlaying = true;
    }

    public void TriggerPlaylistClip(string clipName)
    {
        currentClip = clipName;
        isPlaying = true;
    }
}
