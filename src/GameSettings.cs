/*
 * Player settings stored in PlayerPrefs with no caching, so every get reads storage and every set
 * writes it. The colour filter is kept as an RGBA hex string.
 */
using UnityEngine;

public class GameSettings
{
    public Color ColorFilter
    {
        get { return Util.HexToColor(PlayerPrefs.GetString("ColorFilter", "FFFFFFFF")); }
        set { PlayerPrefs.SetString("ColorFilter", ToHex(value.r) + ToHex(value.g) + ToHex(value.b) + ToHex(value.a)); }
    }

    public float VolumeMusic
    {
        get { return PlayerPrefs.GetFloat("VolumeMusic", 1f); }
        set { PlayerPrefs.SetFloat("VolumeMusic", value); }
    }

    public float VolumeEffect
    {
        get { return PlayerPrefs.GetFloat("VolumeEffect", 1f); }
        set { PlayerPrefs.SetFloat("VolumeEffect", value); }
    }

    private static string ToHex(float channel)
    {
        // Each channel becomes two hex digits: 1 → 255 → "FF", and 0 → "00".
        return Mathf.RoundToInt(channel * 255).ToString("X2");
    }
}
