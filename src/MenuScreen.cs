/*
 * Main menu window, reached through the static instance set in Awake. Start and ShowBestRecord
 * fill the best-record labels from SaveManager.MyProfile. EnableNow refreshes money and opens the
 * tutorial until it has been played. PreStart and BackStart swap between the main and preparation
 * views. StartGame hands control to the game by preparing the HUD, the player's weapons, the music
 * and GameManager, then hiding this window. The remaining methods open dialogs and the bonus, shop
 * and login panels, and UpdateMoney animates the money label.
 */
using System.Collections;
using UnityEngine;
using System.Globalization;
using System;

public class MenuScreen : BaseWindow {
    public static MenuScreen instance = null;
    public static MenuScreen Instance {
        get { return instance; }
    }
    public RankingTable rankingTable;
    public UILabel LbDistance;
    public UILabel LbKill;
    public UILabel LbMoney;
    public UILabel LbSessionMoney;
    public UILabel LbDistanceTitle;
    public UILabel LbKillTitle;
    public UILabel LbSessionMoneyTitle;
    public UILabel LbCustomize;
    public UILabel LbBestRecord;
    public UILabel lbRankingTitle;
    public UILabel LblTutorial_title;
    public UILabel lblLoginFbInfo;
    public UILabel LbSocialRankingTitle;
    public SettingDialog settingDialog;
    public TutorialDialog tutorialDialog;
    public ResetDialog resetDialog;
    public TweenScale moneyEffect;
    public GameObject bonusShop;
    public UILabel diamondTxt;
    public GameObject prepareScene;
    public GameObject mainScene;
    public GameObject updateBonus;
    public GameObject loginBonus;
    public GameObject touchTarget;

    void Awake () {
        instance = this;
        UpdateDiamond();
    }
    // Use this for initialization
    void Start () {
        // Stops the second playlist on entering the menu; StartGame later restarts the first and
        // triggers "BGM" on the second.
        PlaylistController.Instances[1].StopPlaylist(false);
        rankingTable.Init();
        // "N0" with the invariant culture groups thousands with commas and drops decimals, so
        // 12345 shows as "12,345" whatever the device locale.
        LbDistance.text = SaveManager.MyProfile.Score.ToString("N0", CultureInfo.InvariantCulture) + "m";
        LbKill.text = SaveManager.MyProfile.CountKilledEnemy.ToString("N0", CultureInfo.InvariantCulture);
        LbMoney.text = SaveManager.MyProfile.Money.ToString("N0", CultureInfo.InvariantCulture);
        LbSessionMoney.text = SaveManager.MyProfile.SessionMoney.ToString("N0", CultureInfo.InvariantCulture);
        SetLocalText ();
        GoogleAnalyticsV3.instance.LogScreen ("Ranking");
        Util.CurrentScreenType = ScreenType.RANKING_SCREEN;
    }

    void SetLocalText()
    {
        lbRankingTitle.text = LocalizationManager.Instance.TextInGame.ranking;
        LbDistanceTitle.text = LocalizationManager.Instance.TextInGame.distance;
        LbKillTitle.text = LocalizationManager.Instance.TextInGame.kill;
        LbSessionMoneyTitle.text = LocalizationManager.Instance.TextInGame.money;
        LbCustomize.text = LocalizationManager.Instance.TextInGame.customize_weapon_uc;
        LbBestRecord.text = LocalizationManager.Instance.TextInGame.my_best_record_uc;
        LblTutorial_title.text = LocalizationManager.Instance.TextInGame.btnTutorial_title;
        lblLoginFbInfo.text = LocalizationManager.Instance.TextInGame.loginFbInfo;
        // This title is not localized; it is built as two lines joined by a newline character.
        LbSocialRankingTitle.text = "GooglePlay" + '\n' + "Ranking";
    }

    public override void EnableNow ()
    {
        base.EnableNow ();
        LbMoney.text = SaveManager.MyProfile.Money.ToString("N0", CultureInfo.InvariantCulture);
        if (!SaveManager.MyProfile.PlayedTutorial)
        {
            // The tutorial opens each time the window is enabled while PlayedTutorial is still
            // false.
            OpenTutorialDialog ();
        }

        if (SaveManager.MyProfile.Score == 0)
        {
            // Any profile with a score of 0 has SocialRankingActived switched on here.
            SaveManager.MyProfile.SocialRankingActived = true;
        }
    }

    // Update is called once per frame
    void Update () {
    }

    public void ShowSelectWeapon () {
        UIManager.Instance.hudManager.ShowSelectWeapon ();
        gameObject.SetActive (false);
    }

    /// <summary>
    /// Deactivates the whole HUD object, not only its weapon selection.
    /// </summary>
    public void HideWeaponSelect () {
        UIManager.Instance.hudManager.gameObject.SetActive (false);
    }

    public void PreStart() {
        mainScene.SetActive(false);
        prepareScene.SetActive(true);
    }

    public void BackStart() {
        prepareScene.SetActive(false);
        mainScene.SetActive(true);   
    }

    /// <summary>
    /// Deactivating the menu partway through does not stop this method. The later steps still run:
    /// they reset the time scale, activate GameManager, restart the music, count the play and set
    /// IsPlay.
    /// </summary>
    public void StartGame () {
        ShowTouchTarget(true);
        prepareScene.GetComponent<PrepareScene>().StartGame();
        HUDManager.Instance.InitItem();
        HideSoftkey.DisableNavUI ();
        gameObject.SetActive (false);
        HUDManager.Instance.ShowListWeapon ();
		HUDManager.Instance.ChangeTimeScale (1f);
        GameManager.Instance.gameObject.SetActive (true);
        CharacterManager.Instance.player.InitListWeapon ();
        PlaylistController.Instances [0].RestartPlaylist ();
        PlaylistController.Instances[1].TriggerPlaylistClip("BGM");
        GameManager.Instance.CountGamePlay ++;
        Debug.Log ("CountGamePlay : " + GameManager.Instance.CountGamePlay);
        GameManager.Instance.IsPlay = true;
        BackgroundManager.Instance.SetColor ();
        GoogleAnalyticsV3.instance.LogScreen ("PlayGame");
        Util.CurrentScreenType = ScreenType.PLAYGAME_SCREEN;
    }

    public void ShowTouchTarget(bool show) {
        touchTarget.SetActive(show);
    }

    public void LogInFB () {
        FacebookManager.Instance.Init ();
    }

    /// <summary>
    /// The dialog is activated before its Init runs; OpenResetDialog uses the same order.
    /// </summary>
    public void OpenSettingDialog () {
        settingDialog.gameObject.SetActive (true);
        settingDialog.Init ();
    }

    public void HideSettingDialog () {
        settingDialog.gameObject.SetActive (false);
    }

    public void OpenResetDialog () {
        resetDialog.gameObject.SetActive (true);
        resetDialog.Init ();
    }

    public void OpenTutorialDialog () {
        tutorialDialog.gameObject.SetActive (true);
    }

    public void HideTutorialDialog () {
        tutorialDialog.HideWindow ();
    }

    public void RefreshRanking () {
        rankingTable.RefreshRanking ();
    }

    public void ShowBestRecord () {
        LbDistance.text = SaveManager.MyProfile.Score.ToString("N0", CultureInfo.InvariantCulture) + "m";
        LbKill.text = SaveManager.MyProfile.CountKilledEnemy.ToString("N0", CultureInfo.InvariantCulture);
        LbSessionMoney.text = SaveManager.MyProfile.SessionMoney.ToString("N0", CultureInfo.InvariantCulture);
    }

    public void UpdateDiamond() {
        diamondTxt.text = Util.GetCurrentDiamond().ToString();
    }

    public void UpdateMoney() {
        LbMoney.text = SaveManager.MyProfile.Money.ToString("N0", CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Restarts the scale tween from its beginning on every call, then counts the label up in a
    /// coroutine.
    /// </summary>
    public void UpdateMoney(int oldMoney, int newMoney) {
        moneyEffect.enabled = true;
        moneyEffect.ResetToBeginning();
        moneyEffect.Play();
        StartCoroutine(IEUpdateMoney(oldMoney, newMoney));
    }

    /// <summary>
    /// Climbs in steps of 200 per frame and always ends on the exact value. From 1000 to 1550 it
    /// shows 1,200 and 1,400, then 1,550. When newMoney is below oldMoney + 200, it jumps straight
    /// to newMoney.
    /// </summary>
    IEnumerator IEUpdateMoney(int oldMoney, int newMoney) {
        while(oldMoney + 200 <= newMoney) {
            oldMoney += 200;
            LbMoney.text = oldMoney.ToString("N0", CultureInfo.InvariantCulture);
            Debug.Log(LbMoney.text);
            yield return new WaitForEndOfFrame();
        }

        LbMoney.text = newMoney.ToString("N0", CultureInfo.InvariantCulture);
    }

    public void ShowBonusShop() {
        bonusShop.SetActive(true);
    }

    public void ShowUpdateBonus() {
        updateBonus.SetActive(true);
    }

    /// <summary>
    /// Activates loginBonus, then has PanelLoginBonus.instance build the full board with the
    /// current day's cell pulsing.
    /// </summary>
    public void ShowLoginBonus(int rewardIndex, DailyGift[] listGifts, TimeSpan duration, DailyGift completeGift, bool complete = false) {
        loginBonus.SetActive(true);
        PanelLoginBonus.instance.Init(rewardIndex, listGifts, duration, completeGift, complete);
    }

    /// <summary>
    /// Fills the board through InitOnly, with no pulsing cell, and hides the panel again in the
    /// same call, so the data is set up without the board staying on screen.
    /// </summary>
    public void InitLoginBonus(int rewardIndex, DailyGift[] listGifts, TimeSpan duration, DailyGift completeGift, bool complete = false) {
        loginBonus.SetActive(true);
        PanelLoginBonus.instance.InitOnly(rewardIndex, listGifts, duration, completeGift, complete);
        loginBonus.SetActive(false);
    }

    /// <summary>
    /// Checks the login time again, shows the board, restarts the countdown from the stored total
    /// less the time since it was stored, and stops the cell pulse.
    /// </summary>
    public void ShowBoardLoginBonus() {
        DailyGiftManager.instance.CheckTimeLogin();
        loginBonus.SetActive(true);
        PanelLoginBonus.instance.DisplayResetTime();
        PanelLoginBonus.instance.TurnOffEffect();
    }
}
