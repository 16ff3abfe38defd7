using UnityEngine;

public static class Menu
{
    public static MenuScreen Build(Transform root)
    {
        return Ui.Add<MenuScreen>("Menu", root, false);
    }
}
