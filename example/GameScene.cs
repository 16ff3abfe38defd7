/*
 * Assembles the game scene under one root, in an order where later builders rely on earlier ones.
 * Allies.Build needs Run's GameManager, Menu finds Run's TouchTarget, and Bonus and Weapons fill
 * the menu.
 */
using UnityEngine;

public static class GameScene
{
    public static void Build()
    {
        Kept.Ensure();
        var root = Ui.Go("GameScene").transform;
        var ui = root.gameObject.AddComponent<UIManager>();
        ui.hudManager = Run.Build(root);
        Allies.Build(root);
        ui.menuScreen = Menu.Build(root);
        Bonus.Build(ui.menuScreen);
        Weapons.Build(ui.menuScreen);
        ui.exitDialog = Dialogs.Exit(root);
    }
}
