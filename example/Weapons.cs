using UnityEngine;

public static class Weapons
{
    public static void Build(MenuScreen menu)
    {
    }
}
