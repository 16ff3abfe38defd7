/*
 * Builds the weapon-selection screen under the HUD's selectWeapon object and wires its parts to a
 * new SelectWeaponManager. The screen has a back button, a hidden info panel, upgrade and unlock
 * dialogs that both point at that panel, one button per weapon type and three slot buttons. The
 * info panel is built first because Dialog needs its GameObject. Level attaches a WeaponInfo and
 * its level label wherever a weapon row or level display is needed.
 */
using UnityEngine;

public static class Weapons
{
    public static void Build(MenuScreen menu)
    {
        // The menu's parent must carry the UIManager that holds the HUD reference.
        var ui = menu.transform.parent.GetComponent<UIManager>();
        var t = ui.hudManager.selectWeapon.transform;
        var select = ui.selectWeaponManager = t.gameObject.AddComponent<SelectWeaponManager>();
        var back = Ui.Button("BtnBackWeapon", t, menu.HideWeaponSelect);
        // This second listener on the same button turns the menu object back on after
        // HideWeaponSelect.
        back.onClick.Add(new EventDelegate(() => menu.gameObject.SetActive(true)));

        var info = Ui.Add<DialogInfoManager>("PanelDialogInfo", t, false);
        info.mActionName = Ui.Label("LblActionName", info.transform);
        Ui.Button("BtnCloseInfo", info.transform, info.HideWindow);

        var upgrade = select.upgradeDialog = Dialog("WeaponUpgrade", t, info.gameObject);
        var u = upgrade.transform;
        upgrade.lbUpgradeTitle = Ui.Label("lbUpgradeTitle", u);
        Level(Ui.Go("WeaponUp", u));
        upgrade.lbAccept = Ui.Label("lbAccept", Ui.Button("UpgradeNow", u, upgrade.UpgradeNow).transform);
        upgrade.lbBack = Ui.Label("lbBack", Ui.Button("BtnCloseUpgrade", u, upgrade.HideWindow).transform);

        var unlock = select.unlockDialog = Dialog("WeaponUnlock", t, info.gameObject);
        var l = unlock.transform;
        unlock.lbPurchaseTitle = Ui.Label("lbPurchaseTitle", l);
        unlock.lbDoYou = Ui.Label("lbDoYou", l);
        unlock.lbOK = Ui.Label("lbOK", Ui.Button("UnlockNow", l, unlock.UnlockNow).transform);
        unlock.lbCancel = Ui.Label("lbCancel", Ui.Button("BtnCloseUnlock", l, unlock.HideWindow).transform);

        // Sized by SUPPORTBOMBING: PISTOL through SUPPORTBOMBING gives 13 rows, so NONE,
        // DRONE_SHOT and TOWER get none.
        select.listWeapon = new WeaponInfo[(int)WeaponType.SUPPORTBOMBING + 1];
        for (int i = 0; i < select.listWeapon.Length; i++)
        {
            // The row is declared inside the loop so each lambda captures its own variable. It is
            // filled in before any click can happen, and the buttons are named like
            // "WeaponPISTOL".
            WeaponInfo row = null;
            row = select.listWeapon[i] = Level(Ui.Button("Weapon" + (WeaponType)i, t, () => select.SelectWeapon(row)).gameObject);
        }
        for (int i = 0; i < 3; i++)
        {
            // The index is copied because a lambda capturing i directly would see its final value,
            // 3, on every button.
            int slot = i;
            Ui.Button("BtnSlot" + i, t, () => select.SetSlot(slot));
        }
    }

    /// <summary>
    /// Creates a hidden WeaponUpgradeManager that is linked to the shared info panel and has a
    /// current-level display and two money labels. The money labels are not stored on the dialog.
    /// </summary>
    static WeaponUpgradeManager Dialog(string name, Transform parent, GameObject info)
    {
        var dialog = Ui.Add<WeaponUpgradeManager>(name, parent, false);
        dialog.PanelDialogInfo = info;
        Level(Ui.Go("WeaponCurrent", dialog.transform));
        Ui.Label("LblMoneyUpgrade", dialog.transform);
        Ui.Label("LblMoney", dialog.transform);
        return dialog;
    }

    /// <summary>
    /// The level label sits on the same GameObject as its WeaponInfo.
    /// </summary>
    static WeaponInfo Level(GameObject go)
    {
        var weapon = go.AddComponent<WeaponInfo>();
        weapon.lbLevel = go.AddComponent<UILabel>();
        return weapon;
    }
}
