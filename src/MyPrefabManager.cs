using UnityEngine;

public class MyPrefabManager
{
    public static Object GetObjectPrefabPath(string path)
    {
        return Resources.Load(path);
    }

    public static Object GetCommonPrefabPath(string path)
    {
        return Resources.Load(path);
    }
}
