using UnityEngine;

public static class Run
{
    public static HUDManager Build(Transform root)
    {
        return Ui.Add<HUDManager>("HUD", root);
    }
}
