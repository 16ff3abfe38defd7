using System.Globalization;
using UnityEngine;

public class Util
{
    public static ScreenType CurrentScreenType;

    public static Color CurrentColor
    {
        get { return SaveManager.MySettings.ColorFilter; }
        set { SaveManager.MySettings.ColorFilter = value; }
    }

    public static int GetCurrentDiamond()
    {
        return PlayerPrefs.GetInt("Diamond", 0);
    }

    public static void SetCurrentDiamond(int diamond)
    {
        PlayerPrefs.SetInt("Diamond", diamond);
    }

    public static Color HexToColor(string hex)
    {
        byte alpha = hex.Length >= 8 ? byte.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) : (byte)255;
        return new Color32(byte.Parse(hex.Substring(0, 2), NumberStyles.HexNumber), byte.Parse(hex.Substring(2, 2), NumberStyles.HexNumber),
            byte.Parse(hex.Substring(4, 2), NumberStyles.HexNumber), alpha);
    }

    public static Vector3 BallisticVelForBow(Vector3 target, Vector3 from)
    {
        Vector3 dir = target - from;
        float height = dir.y;
        dir.y = 0;
        float distance = dir.magnitude;
        dir.y = distance;
        float speed = distance * Mathf.Sqrt(-Physics.gravity.y / Mathf.Max(distance - height, 0.01f));
        return dir.normalized * speed;
    }
}
