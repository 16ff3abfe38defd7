/*
 * Builds the menu screen and its subpanels under root. The main scene holds the stat labels, the
 * buttons and the ranking table, and a prepare panel has one selectable row per item type. The
 * shop and the setting, tutorial and reset dialogs follow, with each button calling back into the
 * menu or its dialog. The item type list is read once and shared with Shop.Build, so both list the
 * same types in the same order. The last step links the TouchTarget that Run.Build created under
 * the same root, so Run.Build must run first.
 */
using System;
using UnityEngine;

public static class Menu
{
    public static MenuScreen Build(Transform root)
    {
        var menu = Ui.Add<MenuScreen>("Menu", root, false);
        var t = menu.transform;
        menu.mainScene = Ui.Go("MainScene", t);
        var m = menu.mainScene.transform;
        // Shorthand for making labels parented to MainScene.
        Func<string, UILabel> label = name => Ui.Label(name, m);
        menu.LbBestRecord = label("LbBestRecord");
        menu.LbDistanceTitle = label("LbDistanceTitle");
        menu.LbDistance = label("LbDistance");
        menu.LbKillTitle = label("LbKillTitle");
        menu.LbKill = label("LbKill");
        menu.LbSessionMoneyTitle = label("LbSessionMoneyTitle");
        menu.LbSessionMoney = label("LbSessionMoney");
        menu.LbMoney = label("LbMoney");
        // The money label gets a disabled scale tween that starts at 1.3 times its size and runs
        // for 0.3 seconds.
        menu.moneyEffect = menu.LbMoney.gameObject.AddComponent<TweenScale>();
        menu.moneyEffect.from = Vector3.one * 1.3f;
        menu.moneyEffect.duration = 0.3f;
        menu.moneyEffect.enabled = false;
        menu.diamondTxt = label("LbDiamond");
        menu.lbRankingTitle = label("lbRankingTitle");
        menu.LbSocialRankingTitle = label("LbSocialRankingTitle");
        menu.LbCustomize = Ui.Label("LbCustomize", Ui.Button("BtnCustomize", m, menu.ShowSelectWeapon).transform);
        menu.LblTutorial_title = Ui.Label("LblTutorial_title", Ui.Button("BtnTutorial", m, menu.OpenTutorialDialog).transform);
        menu.lblLoginFbInfo = Ui.Label("lblLoginFbInfo", Ui.Button("BtnRanking", m, menu.LogInFB).transform);
        Ui.Button("BtnStart", m, menu.PreStart);
        Ui.Button("BtnShop", m, menu.ShowBonusShop);
        Ui.Button("BtnSetting", m, menu.OpenSettingDialog);
        Ui.Button("BtnReset", m, menu.OpenResetDialog);
        menu.rankingTable = Ranking(m);

        var prepare = Ui.Add<PrepareScene>("PrepareScene", t, false);
        menu.prepareScene = prepare.gameObject;
        // Enum.GetValues returns every ItemType, so a type X2 gets a row named SelectX2.
        var items = (ButtonItem.ItemType[])Enum.GetValues(typeof(ButtonItem.ItemType));
        prepare.items = Array.ConvertAll(items, type =>
        {
            var row = Ui.Add<ButtonItemSelect>("Select" + type, prepare.transform);
            row.type = type;
            // Each row is clickable through its own UIButton, which calls that row's OnChoose.
            row.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(row.OnChoose));
            row.select = Ui.Go("Selected", row.transform, false);
            row.total = Ui.Label("LbTotal", row.transform);
            row.name = Ui.Label("LbName", row.transform);
            return row;
        });
        Ui.Button("BtnPlay", prepare.transform, menu.StartGame);
        Ui.Button("BtnBack", prepare.transform, menu.BackStart);

        menu.bonusShop = Shop.Build(t, menu.diamondTxt, items);
        menu.settingDialog = Setting(t, menu);
        menu.tutorialDialog = Ui.Add<TutorialDialog>("TutorialDialog", t, false);
        Ui.Button("BtnCloseTutorial", menu.tutorialDialog.transform, menu.HideTutorialDialog);
        menu.resetDialog = Ui.Add<ResetDialog>("ResetDialog", t, false);
        Ui.Button("BtnResetOK", menu.resetDialog.transform, menu.resetDialog.OnOK);
        Ui.Button("BtnResetCancel", menu.resetDialog.transform, menu.resetDialog.OnCancel);
        // Transform.Find searches only the direct children of root, which is where Run.Build puts
        // TouchTarget.
        menu.touchTarget = root.Find("TouchTarget").gameObject;
        return menu;
    }

    static RankingTable Ranking(Transform parent)
    {
        var table = Ui.Add<RankingTable>("Ranking", parent);
        table.grid = Ui.Go("Grid", table.transform).transform;
        table.myRanking = Ui.Add<MyRanking>("MyRanking", table.transform, false);
        var r = table.myRanking.transform;
        table.myRanking.lbNumber = Ui.Label("lbMyNumber", r);
        table.myRanking.lbName = Ui.Label("lbMyName", r);
        table.myRanking.lbScore = Ui.Label("lbMyScore", r);
        table.myRanking.avatar = Ui.Add<UITexture>("MyAvatar", r);
        // The content labels of the row prefab are only named, not stored in fields. Only
        // lbLoadMore is kept, and it is made clickable through a UIButton that calls LoadMore.
        table.rowPrefab = Engine.Prefab(null, go =>
        {
            go.name = "RankingRow";
            var row = go.AddComponent<RankingPlayerEntity>();
            row.content = Ui.Go("content", go.transform);
            var c = row.content.transform;
            Ui.Label("LblNumber", c);
            Ui.Add<UISprite>("Number", c);
            Ui.Label("lbName", c);
            Ui.Label("lbScore", c);
            Ui.Add<UITexture>("AvatarTexture", c);
            row.lbLoadMore = Ui.Label("lbLoadMore", go.transform, false);
            row.lbLoadMore.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(row.LoadMore));
        }).GetComponent<RankingPlayerEntity>();
        return table;
    }

    static SettingDialog Setting(Transform parent, MenuScreen menu)
    {
        var dialog = Ui.Add<SettingDialog>("SettingDialog", parent, false);
        var d = dialog.transform;
        dialog.sliderMusic = Ui.Add<UISlider>("SliderMusic", d);
        dialog.sliderEffect = Ui.Add<UISlider>("SliderEffect", d);
        // There is one toggle per colour filter, named "1", "2" and so on.
        var toggles = new UIToggle[ColorFilterDataTemp.COLOR_FILTER.Length];
        for (int i = 0; i < toggles.Length; i++)
        {
            var toggle = toggles[i] = Ui.Add<UIToggle>((i + 1).ToString(), d);
            // Turning a toggle on clears every other toggle, giving radio-style behaviour. The
            // cleared toggles fire onChange too but do nothing, since their value is false.
            toggle.onChange.Add(new EventDelegate(() =>
            {
                if (toggle.value) foreach (var other in toggles) if (other != toggle) other.value = false;
            }));
            // Clicking a toggle's button only ever turns it on. Because toggle is declared inside
            // the loop, each lambda captures its own toggle.
            toggle.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(() => toggle.value = true));
        }
        Ui.Button("BtnSaveSetting", d, dialog.Save);
        Ui.Button("BtnCloseSetting", d, menu.HideSettingDialog);
        return dialog;
    }
}
