/*
 * Drives the title scene through the Game and Engine test harness, which simulates frames, taps,
 * key presses and elapsed time, then checks labels, audio, saved settings and scene changes. The
 * tests cover the loading countdown and START button, the Escape exit dialog, the settings panel's
 * preview, cancel, save and reset, the parallax background, and the Facebook score wait.
 * Persistent state lives in SaveManager and PlayerPrefs, so some tests change it before Game.Start
 * to shape what the scene reads on load.
 */
using UnityEngine;
using Xunit;

public class TopSceneTests : GameTest
{
    /// <summary>
    /// Sends the harness a "tap" command for the object with this name.
    /// </summary>
    static void Tap(string name) => Game.Run("tap " + name);

    [Fact]
    public void LoadingThenStartPlaysAndLoadsGameScene()
    {
        Game.Start("TopScene");
        var top = TopSceneManager.Instance;
        // Progress shows 0% before any frame, 30% after the first one, and after 0.05 s the label
        // is hidden and START appears.
        Assert.Equal("Loading 0%", top.lbInfo.text);
        Engine.Frame();
        Assert.Equal("Loading 30%", top.lbInfo.text);
        Assert.False(top.start.activeSelf);
        Engine.Run(0.05f);
        Assert.False(top.lbInfo.gameObject.activeSelf);
        Assert.True(top.start.activeSelf);

        Tap("start");
        Assert.Contains("START_GAME", MasterAudio.Playing);
        // At 0.4 s the start jingle's playlist is playing but the scene has not changed; by 0.5 s
        // the playlist has stopped and GameScene is loaded.
        Engine.Run(0.4f);
        Assert.True(PlaylistController.Instances[1].isPlaying);
        Assert.Equal("TopScene", Application.loadedLevelName);
        Engine.Run(0.1f);
        Assert.False(PlaylistController.Instances[1].isPlaying);
        Assert.Equal("GameScene", Application.loadedLevelName);
    }

    [Fact]
    public void EscapeOpensTheExitDialogWhoseQuitEndsTheProgram()
    {
        Game.Start("TopScene");
        Engine.PressKey(KeyCode.Escape);
        // One frame is needed for the scene to see the Escape press.
        Engine.Frame();
        var exit = TopSceneManager.Instance.mPanelExit;
        Assert.True(exit.gameObject.activeSelf);
        Assert.Equal("QUIT", exit.lbExitTitle.text);
        Assert.Equal("Do you want to quit the game?", exit.lbDoYouExit.text);
        Assert.Equal("OK", exit.lbQuit.text);
        Tap("BtnQuit");
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void SettingsPreviewCancelSaveComeBackAndReset()
    {
        // Index 2 is the filter that the toggle named "3" selects.
        var third = Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[2]);
        Game.Start("TopScene");
        var top = TopSceneManager.Instance;
        Tap("Setting");
        Assert.True(top.toggle.value);
        // Picking a filter tints the background at once as a preview; Cancel puts back the saved
        // white.
        Tap("3");
        Assert.Equal(third, top.background.color);
        Tap("Cancel");
        Assert.Equal(Color.white, top.background.color);

        Tap("Setting");
        Tap("3");
        // Moving the effects slider sets the "Shot" bus volume and plays a PISTOL sample.
        top.mSoundFX.value = 0.4f;
        Assert.Equal(0.4f, MasterAudio.GrabBusByName("Shot").volume);
        Assert.Contains("PISTOL", MasterAudio.Playing);
        top.mSoundMusic.value = 0.3f;
        Tap("Save");

        // Restarting the scene shows that Save persisted the filter, the music volume and the
        // selected toggle.
        Game.Start("TopScene");
        top = TopSceneManager.Instance;
        Assert.Equal(third, top.background.color);
        Assert.Equal(0.3f, MasterAudio.PlaylistMasterVolume);
        Tap("Setting");
        Assert.True(Engine.Find("3").GetComponent<UIToggle>().value);
        Assert.False(top.toggle.value);
        Assert.Equal(0.4f, top.mSoundFX.value);
        Assert.Equal(0.3f, top.mSoundMusic.value);

        // Money gets a value before Reset, after which no Money key is expected in PlayerPrefs and
        // every setting is back to its default.
        SaveManager.MyProfile.Money = 50;
        Tap("Reset");
        Assert.False(PlayerPrefs.HasKey("Money"));
        Assert.True(top.toggle.value);
        Assert.Equal(Color.white, top.background.color);
        Assert.Equal(1f, top.mSoundFX.value);
        Assert.Equal(1f, MasterAudio.PlaylistMasterVolume);
    }

    [Fact]
    public void BackgroundScrollsInParallaxTintedAndWraps()
    {
        var second = Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[1]);
        // The filter is saved before the scene starts so the background picks it up on load.
        SaveManager.MySettings.ColorFilter = second;
        Game.Start("TopScene");
        var bg = BackgroundManager.Instance;
        Assert.Equal(second, bg.mTextureOil.color);
        Engine.Run(1f);
        // After 1 s the fence has scrolled 0.061; the oil layer moves at a quarter and the
        // building layer at a sixth of that speed.
        Assert.Equal(0.061, bg.mTextureFence.uvRect.x, 1e-6);
        Assert.Equal(0.061 / 4, bg.mTextureOil.uvRect.x, 1e-6);
        Assert.Equal(0.061 / 6, bg.mTextureBuild.uvRect.x, 1e-6);
        // One frame past 0.9995 crosses 1, and the offset is expected to reset to exactly 0, not
        // to the fractional remainder.
        bg.mTextureFence.uvRect = new Rect(0.9995f, 0, 1, 1);
        Engine.Frame();
        Assert.Equal(0f, bg.mTextureFence.uvRect.x);
    }

    [Fact]
    public void StartWaitsForFacebookScores()
    {
        SaveManager.MyProfile.Score = 120;
        FacebookManager.Instance.LoginFB(FacebookManager.TypeAction.CreateOrUpdateScore);
        // The score list is emptied before Game.Start, so the "me" entry of 120 can only come from
        // the pending CreateOrUpdateScore action handled during scene start.
        SaveManager.ListScore.Clear();
        Game.Start("TopScene");
        Assert.Equal(120, SaveManager.ListScore.Find(s => s.user.id == "me").score);
        Engine.Run(0.05f);
        Assert.True(TopSceneManager.Instance.start.activeSelf);
    }

    [Fact]
    public void IdleWaitCountsOnlyWhileNoFacebookActionIsPending()
    {
        SaveManager.MyProfile.AllowLogUseFB = true;
        Game.Start("TopScene");
        SaveManager.ListScore.Clear();
        var fb = FacebookManager.Instance;
        fb.CurrentTypeAction = FacebookManager.TypeAction.GetListScores;
        // 11 s pass while GetListScores is pending without START appearing; once NoAction is set,
        // START shows only between 9.9 s and 10.1 s later, so none of the pending time counted.
        Engine.Run(11f);
        Assert.False(TopSceneManager.Instance.start.activeSelf);
        fb.CurrentTypeAction = FacebookManager.TypeAction.NoAction;
        Engine.Run(9.9f);
        Assert.False(TopSceneManager.Instance.start.activeSelf);
        Engine.Run(0.2f);
        Assert.True(TopSceneManager.Instance.start.activeSelf);
        Assert.Equal(FacebookManager.TypeAction.NoAction, fb.CurrentTypeAction);
    }

    [Fact]
    public void BestScoreKeepsTheHigherValue()
    {
        var profile = SaveManager.MyProfile;
        profile.Score = 300;
        // A lower score is ignored and a higher one replaces the stored best.
        profile.Score = 200;
        Assert.Equal(300, profile.Score);
        profile.Score = 400;
        Assert.Equal(400, profile.Score);
    }

    [Fact]
    public void HexToColorReadsRedGreenBlueAlpha()
    {
        // The hex digits are read in pairs as red, green, blue, alpha, each divided by 255: FF
        // gives 1 and 80 gives 128/255.
        Assert.Equal(new Color(1, 217 / 255f, 166 / 255f, 128 / 255f), Util.HexToColor("FFD9A680"));
    }
}
