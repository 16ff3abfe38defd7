/*
 * Tests the one-time update bonus and the seven-day login bonus by starting the game scene,
 * tapping through its panels, and checking the saved profile, the PlayerPrefs item counts and the
 * panel labels. Streak writes the profile's login time, reward time and reward count before a
 * scene starts, so a test can place the player at any point in the streak. Each test depends on
 * GameTest's constructor clearing PlayerPrefs and setting the culture to en-US, except where a
 * test sets Japanese itself.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class BonusTests : GameTest
{
    /// <summary>
    /// Each read goes through SaveManager.MyProfile, so it always reaches whatever profile
    /// SaveManager holds at that moment.
    /// </summary>
    static PlayerProfile Profile => SaveManager.MyProfile;

    /// <summary>
    /// Setting UpdateBonus true makes the scene go to the login bonus instead of the update panel,
    /// as the first-login test shows. For example, Streak(1, 1, 1) dates both times one day back
    /// with day one rewarded, so the next start grants day two.
    /// </summary>
    static void Streak(int daysSinceLogin, int daysSinceReward, int rewarded)
    {
        var now = DateTime.UtcNow;
        Profile.UpdateBonus = true;
        // The times are stored as current-culture strings, and the tests read them back with
        // DateTime.Parse under the same culture.
        Profile.LoginTime = now.AddDays(-daysSinceLogin).ToString();
        Profile.GetRewardTime = now.AddDays(-daysSinceReward).ToString();
        Profile.LoginRewarded = rewarded;
    }

    [Fact]
    public void UpdateBonusGivesThreeOfEachItemOnceThenTheDailyCheckRuns()
    {
        // Japanese selects the Japanese title and bonus text checked below.
        CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
        Game.Start("GameScene");
        var panel = PanelUpdateBonus.instance;
        Assert.True(panel.gameObject.activeInHierarchy);
        // The update bonus puts exactly three of every item type into its "ItemCurent_"
        // PlayerPrefs key.
        foreach (ButtonItem.ItemType type in Enum.GetValues(typeof(ButtonItem.ItemType)))
            Assert.Equal(3, PlayerPrefs.GetInt("ItemCurent_" + type));
        Assert.Equal("新着情報", panel.lbTitle.text);
        Assert.Contains("2. 弾数無限 x 3", panel.lbBonus2.text);
        Assert.Equal(6, panel.lbBonus2.text.Split('\n').Length);
        // The login check has not run yet while the update panel is open, so the login time is
        // still empty.
        Assert.Equal("", Profile.LoginTime);

        // Confirming hands over to the login bonus, which grants day one straight away.
        Game.Run("tap BtnConfirmUpdate");
        Assert.False(panel.gameObject.activeSelf);
        Assert.True(MenuScreen.instance.loginBonus.activeSelf);
        Assert.Equal(1, Profile.LoginRewarded);

        // On the second start the update panel stays hidden, and the X2 count is still three, so
        // the items are not given twice.
        Game.Start("GameScene");
        Assert.False(MenuScreen.instance.updateBonus.activeSelf);
        Assert.Equal(3, PlayerPrefs.GetInt("ItemCurent_X2"));
    }

    [Fact]
    public void FirstLoginGrantsDayOneAndCountsDownToUtcMidnight()
    {
        Profile.UpdateBonus = true;
        Game.Start("GameScene");
        var board = PanelLoginBonus.instance;
        Assert.True(MenuScreen.instance.loginBonus.activeInHierarchy);
        Assert.Equal(1, Profile.LoginRewarded);
        // Day one pays 500 money, and the first grant writes the same string to both times.
        Assert.Equal("500", MenuScreen.instance.LbMoney.text);
        Assert.Equal(DateTime.UtcNow.Date, DateTime.Parse(Profile.LoginTime).Date);
        Assert.Equal(Profile.LoginTime, Profile.GetRewardTime);
        Assert.Equal("LOGIN BONUS", board.lbTitle.text);
        Assert.Equal("Day 1", board.rewards[0].lbDay.text);
        Assert.Equal("x500", board.rewards[0].lbAmount.text);
        Assert.True(board.rewards[0].tweenColor.enabled);
        // Only today's slot is animated. Slot 7 is the extra completion slot (see its "Complete"
        // label).
        Assert.False(board.rewards[1].tweenColor.enabled || board.rewards[7].tweenColor.enabled);

        // The countdown must match the time left until the next UTC midnight, within -2 to +1
        // seconds. At 22:00:00 UTC it reads about 02:00:00.
        var shown = TimeSpan.Parse(board.lbNextBonus.text);
        Assert.InRange((DateTime.UtcNow.AddDays(1).Date - DateTime.UtcNow - shown).TotalSeconds, -2, 1);
        // After two seconds of engine time the countdown must have dropped by between one and
        // three seconds.
        Engine.Run(2);
        Assert.InRange((shown - TimeSpan.Parse(board.lbNextBonus.text)).TotalSeconds, 1, 3);
    }

    [Fact]
    public void NextDayGrantsTheNextGiftAndTheSameDayOnlyShowsTheBoard()
    {
        // Day two pays 5 gems, and day three, not yet reached, has a black background.
        Streak(1, 1, 1);
        Game.Start("GameScene");
        var board = PanelLoginBonus.instance;
        Assert.Equal(2, Profile.LoginRewarded);
        Assert.Equal("5", MenuScreen.instance.diamondTxt.text);
        Assert.True(board.rewards[1].tweenColor.enabled);
        Assert.Equal(Color.black, board.rewards[2].back.color);

        // A restart on the same day neither opens the board nor grants anything. The button only
        // reopens it, without the highlight animation.
        Game.Start("GameScene");
        board = PanelLoginBonus.instance;
        Assert.False(MenuScreen.instance.loginBonus.activeSelf);
        Game.Run("tap BtnLoginBonus");
        Assert.True(MenuScreen.instance.loginBonus.activeSelf);
        Assert.Equal(2, Profile.LoginRewarded);
        Assert.Equal(5, Util.GetCurrentDiamond());
        Assert.False(board.rewards[1].tweenColor.enabled);
        Assert.Equal(Color.black, board.rewards[2].back.color);
        Assert.NotEqual("00:00:00", board.lbNextBonus.text);

        // Even with the login time moved three days back, reopening through the button grants
        // nothing more.
        Profile.LoginTime = DateTime.UtcNow.AddDays(-3).ToString();
        Game.Run("tap BtnLoginBonus");
        Assert.Equal(2, Profile.LoginRewarded);
        Assert.Equal(5, Util.GetCurrentDiamond());
    }

    [Fact]
    public void SeventhDayAddsTheCompletionBonusAndAWeekSinceTheStartBeginsAgain()
    {
        // Day four pays 1000 money and no gems.
        Streak(6, 1, 3);
        Game.Start("GameScene");
        Assert.Equal(4, Profile.LoginRewarded);
        Assert.Equal(1000, Profile.Money);
        Assert.Equal(0, Util.GetCurrentDiamond());

        // Day seven plus the completion bonus takes money from 1000 to 4000 and gems from 0 to 20,
        // and leaves two drones. Both the day-seven and completion slots animate.
        Streak(6, 1, 6);
        Game.Start("GameScene");
        var board = PanelLoginBonus.instance;
        Assert.Equal(7, Profile.LoginRewarded);
        Assert.Equal(4000, Profile.Money);
        Assert.Equal(20, Util.GetCurrentDiamond());
        Assert.Equal(2, PlayerPrefs.GetInt("ItemCurent_DRONE"));
        Assert.True(board.rewards[6].tweenColor.enabled && board.rewards[7].tweenColor.enabled);
        Assert.Equal("Complete", board.rewards[7].lbDay.text);

        // Seven days after the last login, with all seven days rewarded, the streak restarts at
        // day one: 500 more money (4500), and the login time is reset to today.
        Streak(7, 1, 7);
        Game.Start("GameScene");
        Assert.Equal(1, Profile.LoginRewarded);
        Assert.Equal(4500, Profile.Money);
        Assert.Equal(DateTime.UtcNow.Date, DateTime.Parse(Profile.LoginTime).Date);
        Assert.True(PanelLoginBonus.instance.rewards[0].tweenColor.enabled);
    }
}
