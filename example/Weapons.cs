using UnityEngine;

public static class Weapons
{
    public static void Build(MenuScreen menu)
    {
        var t = menu.transform.parent.GetComponent<UIManager>().hudManager.selectWeapon.transform;
        var back = Ui.Button("BtnBackWeapon", t, menu.HideWeaponSelect);
        back.onClick.Add(new EventDelegate(() => menu.gameObject.SetActive(true)));

        var info = Ui.Add<DialogInfoManager>("PanelDialogInfo", t, false);
        info.mActionName = Ui.Label("LblActionName", info.transform);
        Ui.Button("BtnCloseInfo", info.transform, info.HideWindow);

        var upgrade = Dialog("WeaponUpgrade", t, info.gameObject);
        var u = upgrade.transform;
        upgrade.lbUpgradeTitle = Ui.Label("lbUpgradeTitle", u);
        Level(Ui.Go("WeaponUp", u));
        upgrade.lbAccept = Ui.Label("lbAccept", Ui.Button("UpgradeNow", u, upgrade.UpgradeNow).transform);
        upgrade.lbBack = Ui.Label("lbBack", Ui.Button("BtnCloseUpgrade", u, upgrade.HideWindow).transform);

        var unlock = Dialog("WeaponUnlock", t, info.gameObject);
        var l = unlock.transform;
        unlock.lbPurchaseTitle = Ui.Label("lbPurchaseTitle", l);
        unlock.lbDoYou = Ui.Label("lbDoYou", l);
        unlock.lbOK = Ui.Label("lbOK", Ui.Button("UnlockNow", l, unlock.UnlockNow).transform);
        unlock.lbCancel = Ui.Label("lbCancel", Ui.Button("BtnCloseUnlock", l, unlock.HideWindow).transform);

        var rows = new WeaponInfo[(int)WeaponType.SUPPORTBOMBING + 1];
        for (int i = 0; i < rows.Length; i++)
        {
            WeaponInfo row = null;
            row = rows[i] = Level(Ui.Button("Weapon" + (WeaponType)i, t, () =>
            {
                var dialog = SaveManager.MyProfile.ListUnlockWeapon[(int)row.WeaponType] == 1 ? upgrade : unlock;
                dialog.gameObject.SetActive(true);
                dialog.InitData(row);
            }).gameObject);
        }
        menu.transform.FindChildByName("BtnCustomize").GetComponent<UIButton>().onClick.Add(new EventDelegate(() =>
        {
            for (int i = 0; i < rows.Length; i++)
                rows[i].InitData((WeaponType)i, SaveManager.MyProfile.GetLevel((WeaponType)i), i);
        }));
    }

    static WeaponUpgradeManager Dialog(string name, Transform parent, GameObject info)
    {
        var dialog = Ui.Add<WeaponUpgradeManager>(name, parent, false);
        dialog.PanelDialogInfo = info;
        Level(Ui.Go("WeaponCurrent", dialog.transform));
        Ui.Label("LblMoneyUpgrade", dialog.transform);
        Ui.Label("LblMoney", dialog.transform);
        return dialog;
    }

    static WeaponInfo Level(GameObject go)
    {
        var weapon = go.AddComponent<WeaponInfo>();
        weapon.lbLevel = go.AddComponent<UILabel>();
        return weapon;
    }
}
