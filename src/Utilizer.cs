using UnityEngine;

public static class Utilizer
{
    public static Transform FindChildByName(this Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
                return child;
            Transform found = FindChildByName(child, name);
            if (found != null)
                return found;
        }
        return null;
    }
}
