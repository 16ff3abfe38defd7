using UnityEngine;

public static class Bonus
{
    public static void Build(MenuScreen menu)
    {
    }
}
