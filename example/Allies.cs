using UnityEngine;

public static class Allies
{
    public static void Register()
    {
    }

    public static void Build(Transform root)
    {
    }
}
