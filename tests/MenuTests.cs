/*
 * Tests the menu screen: the saved stats and the tutorial, the settings and reset dialogs, the
 * friends ranking, buying items with gems and gem packs, the prepare screen's item rows, and the
 * back key. Setup writes the profile, gems or the static score list before Game.Start, then drives
 * the UI by object name through Game.Run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    /// <summary>
    /// Counts OnEnable calls, so a panel that is switched on and off again within one step still
    /// shows it was shown.
    /// </summary>
    class Shown : MonoBehaviour
    {
        public int count;
        void OnEnable() { count++; }
    }

    static MenuScreen Menu => MenuScreen.instance;

    [Fact]
    public void MenuShowsTheSaveAndTheTutorialUntilHiddenOnce()
    {
        SaveManager.MyProfile.Score = 12345;
        SaveManager.MyProfile.CountKilledEnemy = 7;
        SaveManager.MyProfile.Money = 1500;
        Util.SetCurrentDiamond(40);
        Game.Start("GameScene");
        // Under en-US, numbers get thousand separators, and distance gets an "m" suffix.
        Assert.Equal("12,345m", Menu.LbDistance.text);
        Assert.Equal("7", Menu.LbKill.text);
        Assert.Equal("1,500", Menu.LbMoney.text);
        Assert.Equal("40", Menu.diamondTxt.text);
        Assert.Equal("Distance", Menu.LbDistanceTitle.text);

        // Hiding the tutorial by hand is not enough: it comes back whenever the menu is enabled,
        // until it is closed with its button, which sets PlayedTutorial.
        var tutorial = Menu.tutorialDialog.gameObject;
        Assert.True(tutorial.activeSelf);
        tutorial.SetActive(false);
        Menu.gameObject.SetActive(false);
        Menu.gameObject.SetActive(true);
        Assert.True(tutorial.activeSelf);
        Game.Run("tap BtnCloseTutorial");
        Menu.gameObject.SetActive(false);
        Menu.gameObject.SetActive(true);
        Assert.False(tutorial.activeSelf);
        Assert.True(SaveManager.MyProfile.PlayedTutorial);

        // The money label counts up in steps of 200 per frame and stops at the target: 1000 shows
        // 1200 at once, then 1400, then 1450.
        Menu.UpdateMoney(1000, 1450);
        Assert.Equal("1,200", Menu.LbMoney.text);
        Engine.Frame();
        Assert.Equal("1,400", Menu.LbMoney.text);
        Engine.Frame();
        Assert.Equal("1,450", Menu.LbMoney.text);
    }

    [Fact]
    public void SettingDialogShowsAndSavesTheSettings()
    {
        SaveManager.MySettings.VolumeMusic = 0.3f;
        SaveManager.MySettings.VolumeEffect = 0.6f;
        // Filter index 2 is preselected and checks the toggle named "3", so toggle names are index
        // plus one. Tapping "2" therefore picks index 1.
        Util.CurrentColor = Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[2]);
        Game.Start("GameScene");
        Game.Run("tap BtnSetting");
        var dialog = Menu.settingDialog;
        Assert.Equal(0.3f, dialog.sliderMusic.value);
        Assert.Equal(0.6f, dialog.sliderEffect.value);
        Assert.True(Engine.Find("3").GetComponent<UIToggle>().value);

        // The slider value is applied on save, to both the settings and the MasterAudio playlist
        // volume. The effect volume is left untouched.
        Game.Run("slide SliderMusic 0.8");
        Game.Run("tap 2");
        Game.Run("tap BtnSaveSetting");
        Assert.False(dialog.gameObject.activeSelf);
        Assert.Equal(0.8f, SaveManager.MySettings.VolumeMusic);
        Assert.Equal(0.6f, SaveManager.MySettings.VolumeEffect);
        Assert.Equal(0.8f, MasterAudio.PlaylistMasterVolume);
        Assert.Equal(Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[1]), Util.CurrentColor);
    }

    [Fact]
    public void ResetClearsTheSaveAndTheMenuShowsZeros()
    {
        SaveManager.MyProfile.Score = 500;
        SaveManager.MyProfile.Money = 900;
        Util.SetCurrentDiamond(30);
        Game.Start("GameScene");
        Game.Run("tap BtnReset");
        // Confirming the reset zeros the menu labels and removes the "Money" key from PlayerPrefs.
        Game.Run("tap BtnResetOK");
        Assert.False(Menu.resetDialog.gameObject.activeSelf);
        Assert.Equal("0m", Menu.LbDistance.text);
        Assert.Equal("0", Menu.LbMoney.text);
        Assert.Equal("0", Menu.diamondTxt.text);
        Assert.False(PlayerPrefs.HasKey("Money"));
    }

    [Fact]
    public void RankingRowsGoBestFirstWithALoadMoreRow()
    {
        var list = new List<PlayerWithScore>();
        // Twelve players score 100 to 1200. The grid shows ten rows, best first, plus a load-more
        // row, making eleven children. The top row gets the rnk_1 medal sprite, and fourth place
        // shows a plain number instead.
        for (int i = 1; i <= 12; i++)
            list.Add(new PlayerWithScore { user = new PlayerUser { id = "p" + i, name = "P" + i }, score = i * 100 });
        SaveManager.ListScore = list;
        try
        {
            Game.Start("GameScene");
            var grid = RankingTable.Instance.grid;
            Assert.Equal(11, grid.childCount);
            var first = grid.GetChild(0);
            Assert.Equal("P12", first.FindChildByName("lbName").GetComponent<UILabel>().text);
            Assert.Equal("1,200m", first.FindChildByName("lbScore").GetComponent<UILabel>().text);
            Assert.Equal("rnk_1", first.FindChildByName("Number").GetComponent<UISprite>().spriteName);
            var fourth = grid.GetChild(3);
            Assert.False(fourth.FindChildByName("Number").gameObject.activeSelf);
            Assert.Equal("4", fourth.FindChildByName("LblNumber").GetComponent<UILabel>().text);
            var more = grid.GetChild(10).GetComponent<RankingPlayerEntity>();
            Assert.False(more.content.activeSelf);

            // After the click and one frame, the grid has twelve children, and the last one shows
            // player content.
            more.lbLoadMore.GetComponent<UIButton>().OnClick();
            Engine.Frame();
            Assert.Equal(12, grid.childCount);
            Assert.True(grid.GetChild(11).GetComponent<RankingPlayerEntity>().content.activeSelf);
        }
        finally
        {
            // ListScore is static, and GameTest's constructor does not reset it, so it is emptied
            // here for the next test.
            SaveManager.ListScore = new List<PlayerWithScore>();
        }
    }

    [Fact]
    public void OwnRankRowShowsItsRankAndScoreAmongFriends()
    {
        // Logging in sets FB.UserId, which marks the player's own entry. With 2500, 1200 and 800,
        // own score 800 ranks third.
        FB.Login("", r => { });
        SaveManager.ListScore = new List<PlayerWithScore>();
        foreach (var (id, score) in new[] { ("Ann", 1200), (FB.UserId, 800), ("Bob", 2500) })
            SaveManager.ListScore.Add(new PlayerWithScore { user = new PlayerUser { id = id, name = id }, score = score });
        try
        {
            Game.Start("GameScene");
            var mine = RankingTable.Instance.myRanking;
            Assert.Equal("3", mine.lbNumber.text);
            Assert.Equal("800m", mine.lbScore.text);
        }
        finally
        {
            SaveManager.ListScore = new List<PlayerWithScore>();
        }
    }

    [Fact]
    public void BuyingX2ThroughItsConfirmSpendsGemsOnBothLabels()
    {
        // Ten X2 cost 300 gems, so 400 drops to 100. The shop and menu gem labels both refresh,
        // and so does the item's count label.
        Util.SetCurrentDiamond(400);
        Game.Start("GameScene");
        int owned = PlayerPrefs.GetInt("ItemCurent_X2");
        Game.Run("tap BtnShop");
        Game.Run("tap BuyX2");
        var confirm = PanelShop.instance.confirmView;
        Assert.True(confirm.activeSelf);
        Assert.Equal("Double dropped money", confirm.GetComponent<PurchaseConfirm>().nameTxt.text);
        Game.Run("tap BtnBuyOK");
        Assert.False(confirm.activeSelf);
        Assert.Equal(owned + 10, PlayerPrefs.GetInt("ItemCurent_X2"));
        Assert.Equal((owned + 10).ToString(), Engine.Find("BuyX2").GetComponent<ButtonItem>().currentTxt.text);
        Assert.Equal(100, Util.GetCurrentDiamond());
        Assert.Equal("100", PanelShop.instance.diamond.text);
        Assert.Equal("100", Menu.diamondTxt.text);
    }

    [Fact]
    public void ShopRefusesWhenGemsAreTooFew()
    {
        // 250 gems is below the 300 price, so the fail panel opens instead of the confirm.
        Util.SetCurrentDiamond(250);
        Game.Start("GameScene");
        int x2 = PlayerPrefs.GetInt("ItemCurent_X2"), drone = PlayerPrefs.GetInt("ItemCurent_DRONE");
        Game.Run("tap BtnShop");
        Game.Run("tap BuyX2");
        var shop = PanelShop.instance;
        Assert.True(shop.purchaseFail.activeSelf);
        Assert.False(shop.confirmView.activeSelf);
        Game.Run("tap BtnFailOK");
        Assert.False(shop.purchaseFail.activeSelf);

        // Gems are lowered to 50 after the drone confirm opens, so the purchase is checked again
        // on OK and nothing changes.
        Game.Run("tap BuyDRONE");
        Util.SetCurrentDiamond(50);
        Game.Run("tap BtnBuyOK");
        Assert.Equal(x2, PlayerPrefs.GetInt("ItemCurent_X2"));
        Assert.Equal(drone, PlayerPrefs.GetInt("ItemCurent_DRONE"));
        Assert.Equal(50, Util.GetCurrentDiamond());
    }

    [Fact]
    public void GemPacksShowStorePricesAndOnlyAPaidAnswerAddsGems()
    {
        Util.SetCurrentDiamond(50);
        Game.Start("GameScene");
        Game.Run("tap BtnShop");
        Game.Run("tap TabDiamond");
        // The pack shows the store's price string.
        Assert.Equal("$4.99", Engine.Find("diamond780").GetComponent<ButtonItemInApp>().price.text);
        var loading = PanelShop.instance.loadingView;
        var shown = loading.AddComponent<Shown>();
        // Without payment, the loading view is switched on once and hidden again, and gems stay at
        // 50.
        Game.Run("tap diamond780");
        Assert.Equal(1, shown.count);
        Assert.False(loading.activeSelf);
        Assert.Equal(50, Util.GetCurrentDiamond());

        // With the test store paying, the pack adds 780 gems (50 + 780 = 830). The flag is static,
        // so it is cleared in finally.
        Store.PaysForTests = true;
        try { Game.Run("tap diamond780"); }
        finally { Store.PaysForTests = false; }
        Assert.Equal(830, Util.GetCurrentDiamond());
        Assert.Equal("830", Menu.diamondTxt.text);
    }

    [Fact]
    public void PrepareRowsFollowOwnedItemsAndChoosingTogglesTheName()
    {
        Game.Start("GameScene");
        // Counts are written after the scene starts, because the prepare rows read them when
        // BtnStart opens the screen. Owning two X2 enables its row, and owning no drones disables
        // the drone row.
        PlayerPrefs.SetInt("ItemCurent_X2", 2);
        PlayerPrefs.SetInt("ItemCurent_DRONE", 0);
        Game.Run("tap BtnStart");
        var items = Menu.prepareScene.GetComponent<PrepareScene>().items;
        var x2 = Array.Find(items, i => i.type == ButtonItem.ItemType.X2);
        var drone = Array.Find(items, i => i.type == ButtonItem.ItemType.DRONE);
        Assert.False(Menu.mainScene.activeSelf);
        Assert.True(x2.GetComponent<UIButton>().isEnabled);
        Assert.Equal("2", x2.total.text);
        Assert.False(drone.GetComponent<UIButton>().isEnabled);

        // Tapping the disabled drone row does not select it. A selected name turns yellow (255,
        // 241, 124), and a second tap deselects it back to white.
        Game.Run("tap SelectX2");
        Game.Run("tap SelectDRONE");
        Assert.True(x2.IsSelect && x2.select.activeSelf);
        Assert.Equal((Color)new Color32(255, 241, 124, 255), x2.name.color);
        Assert.False(drone.IsSelect);
        Game.Run("tap SelectX2");
        Assert.False(x2.IsSelect);
        Assert.Equal(Color.white, x2.name.color);

        // Leaving with Back and reopening clears a selection.
        Game.Run("tap SelectX2");
        Game.Run("tap BtnBack");
        Game.Run("tap BtnStart");
        Assert.False(x2.IsSelect);
    }

    [Fact]
    public void BackKeyOpensTheExitDialogOnTheMenuAndPausesThePlay()
    {
        Game.Start("GameScene");
        var exit = UIManager.Instance.exitDialog;
        Assert.False(exit.gameObject.activeSelf);
        // On the menu, Escape opens the exit dialog. With the screen type set to play, the same
        // key pauses the HUD instead.
        Game.Run("key Escape");
        Assert.True(exit.gameObject.activeSelf);
        Assert.Equal("QUIT", exit.lbExitTitle.text);

        exit.HideWindow();
        Util.CurrentScreenType = ScreenType.PLAYGAME_SCREEN;
        Game.Run("key Escape");
        Assert.True(HUDManager.Instance.IsPause);
    }
}
