/*
 * Exercises the weapon shop in GameScene: opening a weapon from the Customize screen, paying to
 * unlock or upgrade it, and the error dialog shown when money is short or the level is at maximum.
 * Each test sets the saved money first, then drives the UI by taps and checks SaveManager's
 * profile, the shop labels, sounds and analytics events. The last test follows an unlocked weapon
 * into a slot and into a run, where firing one shot lowers its ammo.
 */
using UnityEngine;
using Xunit;

public class WeaponUpgradeTests : GameTest
{
    static string Label(string parent, string name)
    {
        // Reads the text of a named child label under a named parent object.
        return Engine.Find(parent).transform.FindChildByName(name).GetComponent<UILabel>().text;
    }

    static void Open(int money, string weapon)
    {
        // Money is set before the scene starts so the shop shows and spends this amount.
        SaveManager.MyProfile.Money = money;
        Game.Start("GameScene");
        Game.Run("tap BtnCustomize");
        Game.Run("tap " + weapon);
    }

    [Fact]
    public void UpgradeTakesThePriceAndShowsTheNextLevel()
    {
        Open(1700, "WeaponPISTOL");
        Assert.True(Engine.Find("WeaponUpgrade").activeSelf);
        Assert.Equal("Lv.1", Label("WeaponUpgrade", "WeaponCurrent"));
        Assert.Equal("Lv.2", Label("WeaponUpgrade", "WeaponUp"));
        // Money labels use thousands separators, so 1700 shows as "1,700".
        Assert.Equal("500", Label("WeaponUpgrade", "LblMoneyUpgrade"));
        Assert.Equal("1,700", Label("WeaponUpgrade", "LblMoney"));
        Assert.Equal("UPGRADE", Label("WeaponUpgrade", "lbUpgradeTitle"));

        Game.Run("tap UpgradeNow");
        Assert.Equal(2, SaveManager.MyProfile.GetLevel(WeaponType.PISTOL));
        // 1700 minus the 500 price leaves 1200, and the next upgrade costs 1,200, exactly the
        // money left.
        Assert.Equal(1200, SaveManager.MyProfile.Money);
        Assert.Equal("Lv.2", Label("SelectWeapon", "WeaponPISTOL"));
        Assert.Equal("Lv.3", Label("WeaponUpgrade", "WeaponUp"));
        Assert.Equal("1,200", Label("WeaponUpgrade", "LblMoneyUpgrade"));
        Assert.Equal("1,200", Label("WeaponUpgrade", "LblMoney"));
        Assert.Contains(MasterAudio.Playing, s => s == "UPGRADE");
        Assert.Contains(GoogleAnalyticsV3.instance.Logged, s => s.StartsWith("Event: Upgrade Dialog, Upgrade, PISTOL, "));

        Game.Run("tap UpgradeNow");
        Assert.Equal(3, SaveManager.MyProfile.GetLevel(WeaponType.PISTOL));
        // Spending the full 1200 leaves 0 with no error dialog, so having exactly the price is
        // enough.
        Assert.Equal(0, SaveManager.MyProfile.Money);
        Assert.False(Engine.Find("PanelDialogInfo").activeSelf);

        Game.Run("tap BtnBackWeapon");
        Assert.False(HUDManager.Instance.gameObject.activeSelf);
        Assert.True(MenuScreen.instance.gameObject.activeSelf);
        // Returning hides the HUD and shows the menu, whose money label reflects the spending.
        Assert.Equal("0", MenuScreen.instance.LbMoney.text);
    }

    [Fact]
    public void UnlockTakesThePriceClosesAndLeadsToUpgrade()
    {
        Open(2000, "WeaponMACHINEGUN");
        Assert.True(Engine.Find("WeaponUnlock").activeSelf);
        Assert.Equal("1,500", Label("WeaponUnlock", "LblMoneyUpgrade"));

        Game.Run("tap UnlockNow");
        Assert.Equal(1, SaveManager.MyProfile.ListUnlockWeapon[(int)WeaponType.MACHINEGUN]);
        // 2000 minus the 1500 unlock price leaves 500; the unlock panel closes on success.
        Assert.Equal(500, SaveManager.MyProfile.Money);
        Assert.False(Engine.Find("WeaponUnlock").activeSelf);
        Assert.Contains("Event: Purchase Dialog, Purchase, MACHINEGUN, 1500", GoogleAnalyticsV3.instance.Logged);

        Game.Run("tap WeaponMACHINEGUN");
        Assert.True(Engine.Find("WeaponUpgrade").activeSelf);
        // Tapping the now unlocked weapon opens the upgrade panel at an 800 price.
        Assert.Equal("800", Label("WeaponUpgrade", "LblMoneyUpgrade"));
    }

    [Fact]
    public void WithoutEnoughMoneyNothingIsBought()
    {
        // 499 is one short of the 500 pistol upgrade.
        Open(499, "WeaponPISTOL");
        Game.Run("tap UpgradeNow");
        Assert.True(Engine.Find("PanelDialogInfo").activeSelf);
        Assert.Equal("Not enough money!", Label("PanelDialogInfo", "LblActionName"));
        Assert.Contains(MasterAudio.Playing, s => s == "CONFIRM_ERROR");
        Assert.Equal(1, SaveManager.MyProfile.GetLevel(WeaponType.PISTOL));

        Game.Run("tap BtnCloseInfo");
        Game.Run("tap BtnCloseUpgrade");
        Game.Run("tap WeaponSHOTGUN");
        // SHOTGUN stays locked, so this unlock fails and its panel stays open under the error
        // dialog.
        Game.Run("tap UnlockNow");
        Assert.True(Engine.Find("PanelDialogInfo").activeSelf);
        Assert.True(Engine.Find("WeaponUnlock").activeSelf);
        Assert.Equal(0, SaveManager.MyProfile.ListUnlockWeapon[(int)WeaponType.SHOTGUN]);
        Assert.Equal(499, SaveManager.MyProfile.Money);
    }

    [Fact]
    public void AtMaxLevelNoMoneyIsTaken()
    {
        SaveManager.MyProfile.SetLevel(WeaponDataTemp.LevelMax, WeaponType.PISTOL);
        // SetLevel refuses a level above LevelMax and returns false.
        Assert.False(SaveManager.MyProfile.SetLevel(WeaponDataTemp.LevelMax + 1, WeaponType.PISTOL));
        Open(99999, "WeaponPISTOL");
        // At the maximum, the upgrade preview stays at Lv.5 and tapping upgrade shows a max-level
        // message without charging.
        Assert.Equal("Lv.5", Label("WeaponUpgrade", "WeaponUp"));

        Game.Run("tap UpgradeNow");
        Assert.Equal("This weapon is already at max level.", Label("PanelDialogInfo", "LblActionName"));
        Assert.Equal(WeaponDataTemp.LevelMax, SaveManager.MyProfile.GetLevel(WeaponType.PISTOL));
        Assert.Equal(99999, SaveManager.MyProfile.Money);
    }

    [Fact]
    public void UnlockedWeaponPutInASlotIsFiredInTheRun()
    {
        Open(20000, "WeaponMACHINEGUN");
        Game.Run("tap UnlockNow");
        Game.Run("tap BtnSlot1");
        Game.Run("tap WeaponSHOTGUN");
        Game.Run("tap BtnSlot2");
        // SHOTGUN is never unlocked here, and the third slot is expected to stay at -1.
        Assert.Equal(new[] { 0, 1, -1 }, SaveManager.MyProfile.ListActiveWeapon);

        Game.Run("tap BtnBackWeapon");
        Game.Run("tap BtnStart");
        Game.Run("tap BtnPlay");
        // Three seconds let the run start before the HUD is read.
        Engine.Run(3);
        Assert.Equal("MACHINEGUN", HUDManager.Instance.WeaponIcon[1].spriteName);
        Game.Run("tap Slot1");
        var gun = CharacterManager.Instance.player.CurrentWeapon;
        Assert.Equal(40, gun.BulletMax);
        // A single touch fires one shot, lowering the 40-round magazine to 39 in both the weapon
        // and the HUD label.
        Game.Run("touch 800 300");
        Assert.Equal(39, gun.BulletCurrent);
        Assert.Equal("39", HUDManager.Instance.lblBullet.text);
    }
}
