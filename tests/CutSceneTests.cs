/*
 * Tests the intro cut scene: the localized skip label, the screen type and analytics entry set on
 * start, and skipping through StartToTopScene, which hides the pictures, shows loading and then
 * loads TopScene.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class CutSceneTests : GameTest
{
    [Fact]
    public void SkipShowsLoadingAndLoadsTopSceneOnce()
    {
        Game.Start("CutScene");
        var manager = CutSceneManager.Instance;
        Assert.Equal("Skip", manager.lblSkip.text);
        Assert.Equal(ScreenType.CUT_SCREEN, Util.CurrentScreenType);
        Assert.Equal("Screen: Cut Scene", GoogleAnalyticsV3.instance.Logged[^1]);

        // The second call must not move picture2 back from zero, so only the first call starts the
        // transition.
        manager.StartToTopScene();
        manager.picture2.transform.localPosition = Vector3.zero;
        manager.StartToTopScene();
        Assert.Equal(Vector3.zero, manager.picture2.transform.localPosition);

        // About one second later every picture is hidden and loading is shown. Half a second after
        // that, TopScene is the loaded level.
        Engine.Run(1.05f);
        Assert.False(manager.picture1.activeSelf || manager.picture2.activeSelf || manager.picture3.activeSelf || manager.picture4.activeSelf);
        Assert.True(manager.loading.activeSelf);
        Engine.Run(0.5f);
        Assert.Equal("TopScene", Application.loadedLevelName);
    }

    [Fact]
    public void SkipLabelFollowsTheSystemLanguage()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("ja-JP");
        Game.Start("CutScene");
        Assert.Equal("スキップ", CutSceneManager.Instance.lblSkip.text);
    }
}
