// Small working replacement for Master Audio: a sound device that keeps which groups are playing (each for a second, replaying restarts it) and the bus and playlist volumes.
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

namespace DarkTonic.MasterAudio
{
    public class GroupBus
    {
        public float volume = 1f;
    }
}

public class MasterAudio : MonoBehaviour
{
    class Voice
    {
        public string group;
        public Transform at;
        public float left;
    }

    const float SoundLength = 1f;
    static MasterAudio runner;
    static Dictionary<string, GroupBus> buses = new Dictionary<string, GroupBus>();
    public static float PlaylistMasterVolume = 1f;
    List<Voice> voices = new List<Voice>();

    static MasterAudio Device
    {
        get
        {
            if (runner == null)
            {
                GameObject go = new GameObject("MasterAudio");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<MasterAudio>();
            }
            return runner;
        }
    }

    public static List<string> Playing
    {
        get { return Device.voices.ConvertAll(v => v.group); }
    }

    public static void PlaySound(string group)
    {
        PlaySound3DAtTransform(group, null);
    }

    public static void PlaySound3DAtTransform(string group, Transform t)
    {
        Device.voices.RemoveAll(v => v.group == group && ReferenceEquals(v.at, t));
        Device.voices.Add(new Voice { group = group, at = t, left = SoundLength });
    }

    public static void StopAllOfSound(string group)
    {
        Device.voices.RemoveAll(v => v.group == group);
    }

    public static void StopAllSoundsOfTransform(Transform t)
    {
        Device.voices.RemoveAll(v => ReferenceEquals(v.at, t));
    }

    public static GroupBus GrabBusByName(string name)
    {
        GroupBus bus;
        if (!buses.TryGetValue(name, out bus))
            buses[name] = bus = new GroupBus();
        return bus;
    }

    void Update()
    {
        voices.RemoveAll(v => (v.left -= Time.unscaledDeltaTime) <= 0f);
    }
}
