/*
 * Adds the bonus systems to the menu. A BonusManagers object carries the update manager and the
 * daily gift manager, and the update-bonus and login-bonus panels follow, with confirm buttons
 * that call back into their own panel. A final menu button opens the login board. Gift and D
 * shorten the gift data, and Cell builds each login reward tile.
 */
using UnityEngine;
using static DailyGiftType;

public static class Bonus
{
    public static void Build(MenuScreen menu)
    {
        var t = menu.transform;
        var managers = Ui.Go("BonusManagers", t);
        managers.AddComponent<UpdateBonusManager>();
        var daily = managers.AddComponent<DailyGiftManager>();
        // Each of the seven daily gifts holds one detail. Coin and diamond details leave itemType
        // at the enum's zero value.
        daily.listDailyGifts = new[]
        {
            Gift(D(Coin, 500)), Gift(D(Diamond, 5)), Gift(D(Item, 1, ButtonItem.ItemType.X2)), Gift(D(Coin, 1000)),
            Gift(D(Item, 1, ButtonItem.ItemType.CONTINUE)), Gift(D(Diamond, 10)), Gift(D(Coin, 3000)),
        };
        // The complete bonus bundles two details: 20 diamonds plus 2 DRONE items.
        daily.completeBonus = Gift(D(Diamond, 20), D(Item, 2, ButtonItem.ItemType.DRONE));

        var update = Ui.Add<PanelUpdateBonus>("PanelUpdateBonus", t, false);
        var u = update.transform;
        update.lbTitle = Ui.Label("lbTitle", u);
        update.lbUpdate = Ui.Label("lbUpdate", u);
        update.lbBonus1 = Ui.Label("lbBonus1", u);
        update.lbBonus2 = Ui.Label("lbBonus2", u);
        update.lbConfirm = Ui.Label("lbConfirm", Ui.Button("BtnConfirmUpdate", u, update.ClickConfirm).transform);
        menu.updateBonus = update.gameObject;

        var login = Ui.Add<PanelLoginBonus>("PanelLoginBonus", t, false);
        var l = login.transform;
        login.lbTitle = Ui.Label("lbTitle", l);
        login.lbStaticTitle = Ui.Label("lbStaticTitle", l);
        login.lbNextBonus = Ui.Label("lbNextBonus", l);
        login.rewards = new LoginReward[8];
        // The cells are named Reward1 to Reward8, filling the eight slots allocated above.
        for (int i = 0; i < 8; i++) login.rewards[i] = Cell("Reward" + (i + 1), l);
        login.lbConfirm = Ui.Label("lbConfirm", Ui.Button("BtnConfirmLogin", l, login.ClickConfirm).transform);
        menu.loginBonus = login.gameObject;
        // The login board opener sits on the menu's MainScene, so Menu.Build must have set
        // mainScene before this runs.
        Ui.Button("BtnLoginBonus", menu.mainScene.transform, menu.ShowBoardLoginBonus);
    }

    static DailyGift Gift(params DailyGiftDetail[] details)
    {
        return new DailyGift { listGiftDetails = details };
    }

    static DailyGiftDetail D(DailyGiftType type, int amount, ButtonItem.ItemType item = 0)
    {
        return new DailyGiftDetail { type = type, amount = amount, itemType = item };
    }

    static LoginReward Cell(string name, Transform parent)
    {
        var cell = Ui.Add<LoginReward>(name, parent);
        var c = cell.transform;
        cell.back = Ui.Add<UISprite>("back", c);
        cell.tweenColor = cell.back.gameObject.AddComponent<TweenColor>();
        // Once enabled, the back colour tween ping-pongs towards (1, 0.8, 0). It starts disabled.
        cell.tweenColor.to = new Color(1, 0.8f, 0);
        cell.tweenColor.style = UITweener.Style.PingPong;
        cell.tweenColor.enabled = false;
        cell.lbAmount = Ui.Label("lbAmount", c);
        cell.icon = Ui.Add<UISprite>("icon", c);
        cell.lbDay = Ui.Label("lbDay", c);
        return cell;
    }
}
