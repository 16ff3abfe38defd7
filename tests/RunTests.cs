/*
 * Tests full runs in the game scene: player moves and weapons, enemy spawning, pooling and pay,
 * the tower, gift boxes, items, damage, the shield, the dying alert, and run end and replay.
 * StartRun opens the prepare screen, presses play and waits three seconds for the run-in. Touch
 * turns a world point into a screen tap through the game camera, then waits half a second. Tests
 * read live state through CharacterManager, GameManager, HUDManager and the saved profile.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class RunTests : GameTest
{
    /// <summary>
    /// Both properties are read through CharacterManager.Instance each time, so they follow a
    /// reloaded scene after replay.
    /// </summary>
    static PlayerEntity_Scripts Player => CharacterManager.Instance.player;
    static BetterList<BaseEnemy> Enemies => CharacterManager.Instance.ListEnemies;

    static void StartRun()
    {
        Game.Start("GameScene");
        Game.Run("tap BtnStart");
        Game.Run("tap BtnPlay");
        // Three seconds is long enough for the run-in to finish: the next test expects the player
        // idle, with x between -20 and -10.
        Engine.Run(3);
    }

    static void Touch(Vector3 world)
    {
        var p = GameManager.Instance.gameCamera.WorldToScreenPoint(world);
        // Coordinates are joined with float ToString under GameTest's en-US culture, so decimals
        // use a dot.
        Game.Run("touch " + p.x + " " + p.y);
        Engine.Run(0.5f);
    }

    [Fact]
    public void PlayerRunsInFollowsTheJoystickFiresReloadsAndSwitchesWeapons()
    {
        // Slot 0 holds weapon 0 (the 12-round pistol), slot 1 holds weapon 1 (40 rounds), and -1
        // leaves slot 2 empty.
        SaveManager.MyProfile.ListActiveWeapon = new[] { 0, 1, -1 };
        StartRun();
        var p = Player;
        var camera = GameManager.Instance.gameCamera;
        Assert.Equal(ActionType.IDLE, p.CurrentActionType);
        Assert.InRange(p.transform.localPosition.x, -20, -10);

        Game.Run("joy 1 0");
        Engine.Run(2.5f);
        Assert.Equal(ActionType.RUN_FORWARD, p.CurrentActionType);
        // While running forward, the camera's x matches the player's exactly.
        Assert.Equal(p.transform.position.x, camera.transform.position.x);

        Game.Run("joy -1 0");
        Engine.Run(0.5f);
        Assert.Equal(ActionType.RUN_BACK, p.CurrentActionType);
        // Running back ends at the left edge: idle, zero x velocity, and a screen x between -20
        // and 15.
        Engine.Run(5);
        Assert.Equal(ActionType.IDLE, p.CurrentActionType);
        Assert.Equal(0, p.MyRigidbody.velocity.x);
        Assert.InRange(camera.WorldToScreenPoint(p.transform.position).x, -20, 15);

        Game.Run("joy 0 1");
        Engine.Run(0.2f);
        Assert.Equal(ActionType.JUMP_START, p.CurrentActionType);
        Assert.True(p.transform.position.y > -14);
        // Waits up to 150 frames for the landing. The player lands at y -16 with the jump dust
        // shown.
        for (int i = 0; i < 150 && p.CurrentActionType != ActionType.JUMP_END; i++) Engine.Frame();
        Assert.Equal(ActionType.JUMP_END, p.CurrentActionType);
        Assert.True(CharacterManager.Instance.transform.Find("JumpDust").gameObject.activeSelf);
        Assert.Equal(-16, p.transform.position.y, 1);
        Game.Run("joy 0 -1");
        Engine.Run(0.5f);
        Assert.Equal(ActionType.AVOID_DOWN, p.CurrentActionType);

        Game.Run("joy 1 0");
        // Rush doubles the speed for less than half a second.
        Game.Run("tap BtnRush");
        Assert.Equal(2 * p.OrgSpeed, p.Speed);
        Engine.Run(0.5f);
        Assert.Equal(p.OrgSpeed, p.Speed);

        Game.Run("joy 0 0");
        var pistol = p.CurrentWeapon;
        var target = p.transform.position + new Vector3(30, 5, 0);
        // Twelve shots empty the pistol, and the aim marker follows the touched x. A thirteenth
        // shot raises the reload warning on the player and the HUD.
        for (int i = 0; i < 12; i++) Touch(target);
        Assert.Equal(0, pistol.BulletCurrent);
        Assert.Equal("0", HUDManager.Instance.lblBullet.text);
        Assert.Equal(target.x, p.mTarget.transform.position.x, 1);
        Touch(target);
        Assert.True(p.ReloadWarningEffect.activeSelf);
        Assert.True(HUDManager.Instance.ReloadWarning[0].activeSelf);

        // A reload takes between one and 2.5 seconds. At one second the gun fill is partial, and
        // by 2.5 seconds the magazine is back to 12 and the warning is gone.
        Game.Run("tap BtnReload");
        Engine.Run(1);
        Assert.True(pistol.IsReloading);
        Assert.InRange(HUDManager.Instance.Gun[0].fillAmount, 0.01f, 0.99f);
        Engine.Run(1.5f);
        Assert.Equal(12, pistol.BulletCurrent);
        Assert.Equal("12", HUDManager.Instance.lblBullet.text);
        Assert.False(p.ReloadWarningEffect.activeSelf);

        // Switching slots hides the pistol and shows the 40-round weapon. A touch while paused
        // fires nothing.
        Game.Run("tap Slot1");
        Assert.Equal(40, p.CurrentWeapon.BulletMax);
        Assert.Equal("40", HUDManager.Instance.lblBullet.text);
        Assert.False(pistol.gameObject.activeSelf);
        Game.Run("tap BtnPause");
        Touch(target);
        Game.Run("tap BtnResume");
        Assert.Equal(40, p.CurrentWeapon.BulletCurrent);
        Touch(target);
        // Switching away right after starting a reload and coming back shows 0 rounds.
        Game.Run("tap BtnReload");
        Game.Run("tap Slot0");
        Game.Run("tap Slot1");
        Assert.Equal("0", HUDManager.Instance.lblBullet.text);
    }

    [Fact]
    public void EnemiesSpawnCloseInShootDieAndPay()
    {
        StartRun();
        // Four more seconds bring the first enemy, a pistol enemy. Over 18 seconds it closes in by
        // more than ten units and hurts the player.
        Engine.Run(4);
        var enemy = Enemies[0];
        Assert.Equal(EnemyType.PISTOL_ENEMY, enemy.CurrentEnemyType);
        float spawnX = enemy.transform.position.x;
        Engine.Run(18);
        Assert.True(enemy.transform.position.x < spawnX - 10);
        Assert.True(Player.CurrentHp < 100);

        // Fires up to 20 times, reloading whenever the magazine is empty, until the enemy dies.
        for (int i = 0; i < 20 && enemy.CurrentActionType != ActionType.DIED; i++)
        {
            if (Player.CurrentWeapon.BulletCurrent == 0) Game.Run("tap BtnReload");
            Touch(enemy.transform.position);
        }
        Assert.Equal(ActionType.DIED, enemy.CurrentActionType);
        Assert.True(SaveManager.MyProfile.CountKilledEnemy > 0);
        // Each kill pays 5 session money.
        Assert.Equal(5 * SaveManager.MyProfile.CountKilledEnemy, SaveManager.MyProfile.SessionMoney);
        // With play stopped, two seconds later the dead enemy is out of the list and deactivated
        // but not destroyed. Re-initialising it at 2000 gives its weapon level 21.
        GameManager.Instance.IsPlay = false;
        Engine.Run(2);
        Assert.False(Enemies.Contains(enemy));
        Assert.False(enemy.gameObject.activeSelf);
        Assert.True(enemy != null);
        enemy.Init(2000, CharacterManager.Instance.transform);
        Assert.Equal(21, enemy.CurrentWeapon.Level);
    }

    [Fact]
    public void TheTowerShrugsOffWeakShotsAndStrongOnesBringItDownOnce()
    {
        // The rocket goes in slot 1 at level 5. Three pistol shots leave the tower at 280 HP.
        SaveManager.MyProfile.ListActiveWeapon = new[] { 0, (int)WeaponType.ROCKET, -1 };
        SaveManager.MyProfile.SetLevel(5, WeaponType.ROCKET);
        StartRun();
        GameManager.Instance.IsDebug = true;
        var tower = Engine.Find("Tower").GetComponent<TowerEntity>();
        Player.transform.position = new Vector3(tower.transform.position.x - 15, -16, 0);
        for (int i = 0; i < 3; i++) Touch(tower.transform.position);
        Assert.Equal(280, tower.CurrentHp);

        Game.Run("tap Slot1");
        // Fires rockets, up to 80 times and reloading as needed, until the stage moves past 1. One
        // more shot checks that the fall happens once: the stage is 2, the tower label reads 2,
        // and exactly one gift box is spawned beside it.
        for (int i = 0; i < 80 && GameManager.Instance.LevelStage == 1; i++)
        {
            if (Player.CurrentWeapon.BulletCurrent == 0) Game.Run("tap BtnReload");
            Touch(tower.transform.position);
        }
        Touch(tower.transform.position);
        Assert.Equal(2, GameManager.Instance.LevelStage);
        Assert.Equal("2", tower.transform.Find("LblLevel").GetComponent<EasyFontTextMesh>().Text);
        var boxes = 0;
        foreach (Transform t in tower.transform.parent) if (t.name == "BoxGift(Clone)") boxes++;
        Assert.Equal(1, boxes);
    }

    [Fact]
    public void AFallingGiftBoxGivesTheShieldOrHalfTheHpAndGoes()
    {
        StartRun();
        var p = Player;
        bool shield = false, healed = false;
        // Drops up to 20 boxes from 15 units above the player, each time with HP 20 and the shield
        // off. Each box is gone within a second and gives exactly one of the shield or HP 70 (20 +
        // 50). The loop ends once both have been seen.
        for (int i = 0; i < 20 && !(shield && healed); i++)
        {
            p.CurrentHp = 20;
            p.mShieldElectric.gameObject.SetActive(false);
            var box = (GameObject)Object.Instantiate(Resources.Load("BoxGift"));
            box.transform.position = p.transform.position + new Vector3(0, 15, 0);
            Engine.Run(1);
            Assert.True(box == null);
            Assert.NotEqual(p.mShieldElectric.gameObject.activeSelf, p.CurrentHp == 70);
            shield |= p.mShieldElectric.gameObject.activeSelf;
            healed |= p.CurrentHp == 70;
        }
        Assert.True(shield && healed);
    }

    [Fact]
    public void AToyPoppedInFeverTimeAddsGemsToTheMenu()
    {
        FB.Login("", r => { });
        // A recorded own score of 96 is set for the logged-in user. Moving the player one unit per
        // frame from 850, gems must not change before x reaches 1000, then rise by exactly 5, in
        // fever time, with the menu label updated.
        SaveManager.ListScore = new List<PlayerWithScore> { new PlayerWithScore { user = new PlayerUser { id = FB.UserId, name = "me" }, score = 96 } };
        StartRun();
        GameManager.Instance.IsDebug = true;
        var gems = Util.GetCurrentDiamond();
        for (var x = 850f; x < 1005; x++)
        {
            Player.transform.position = new Vector3(x, -16, 0);
            Engine.Frame();
            Assert.Equal(x >= 1000 ? gems + 5 : gems, Util.GetCurrentDiamond());
        }
        Assert.True(Player.IsFeverTime);
        Assert.Equal((gems + 5).ToString(), MenuScreen.instance.diamondTxt.text);
    }

    [Fact]
    public void ChosenItemsAreUsedOnceAndTakeEffect()
    {
        // One of each chosen item is owned. Play uses each one once.
        var chosen = new[] { ButtonItem.ItemType.X2, ButtonItem.ItemType.INFINITY, ButtonItem.ItemType.SPEED_UP, ButtonItem.ItemType.CONTINUE };
        foreach (var type in chosen) PlayerPrefs.SetInt("ItemCurent_" + type, 1);
        Game.Start("GameScene");
        Game.Run("tap BtnStart");
        foreach (var type in chosen) Game.Run("tap Select" + type);
        var owned = System.Array.ConvertAll(chosen, type => PlayerPrefs.GetInt("ItemCurent_" + type));
        Game.Run("tap BtnPlay");
        for (int i = 0; i < chosen.Length; i++) Assert.Equal(owned[i] - 1, PlayerPrefs.GetInt("ItemCurent_" + chosen[i]));
        var p = Player;
        // SPEED_UP makes the speed 1050 × 1.5. INFINITY shows its effect and keeps the magazine at
        // 12 after 14 shots. X2 doubles the money a kill pays.
        Assert.Equal(1050 * 1.5f, p.Speed);
        Assert.True(p.unlimitEff.activeSelf);

        Engine.Run(4);
        for (int i = 0; i < 14; i++) Touch(p.transform.position + new Vector3(30, 30, 0));
        Assert.Equal(12, p.CurrentWeapon.BulletCurrent);
        var enemy = Enemies[0];
        enemy.GetShootAtContact(1000, enemy.transform.position);
        Assert.Equal(2 * enemy.Money, SaveManager.MyProfile.SessionMoney);

        // Within 50 seconds the unlimited bullets wear off, and so does their effect.
        GameManager.Instance.IsDebug = true;
        Engine.Run(50);
        Assert.False(p.UnlimitedBullet);
        Assert.False(p.unlimitEff.activeSelf);

        // CONTINUE survives the first lethal hit: the player is idle at 100 HP. The second lethal
        // hit kills, and the GameManager object is switched off.
        GameManager.Instance.IsDebug = false;
        p.GetShootAtContact(1000, p.transform.position);
        Engine.Frame();
        Assert.Equal(ActionType.IDLE, p.CurrentActionType);
        Assert.Equal(100, p.CurrentHp);
        p.GetShootAtContact(1000, p.transform.position);
        Engine.Run(5);
        Assert.Equal(ActionType.DIED, p.CurrentActionType);
        Assert.False(GameManager.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void RunEndsToTheMenuAndReplayReloadsStraightIntoPlay()
    {
        // Dying at x 700 records a score of 70, over the saved 50. After five seconds the menu
        // replaces the HUD, with money 100 + 25 = 125 saved. A hit after death leaves the time
        // scale at 0.
        SaveManager.MyProfile.Score = 50;
        SaveManager.MyProfile.Money = 100;
        StartRun();
        Player.transform.position = new Vector3(700, -16, 0);
        SaveManager.MyProfile.SessionMoney = 25;
        Player.GetShootAtContact(1000, Player.transform.position);
        Assert.Equal(70, SaveManager.MyProfile.Score);
        Engine.Run(5);
        var menu = UIManager.Instance.menuScreen;
        Assert.True(menu.gameObject.activeSelf);
        Assert.False(HUDManager.Instance.gameObject.activeSelf);
        Assert.Equal("70m", menu.LbDistance.text);
        Assert.Equal("125", menu.LbMoney.text);
        Assert.Equal(125, SaveManager.MyProfile.Money);
        Player.GetShootAtContact(1000, Player.transform.position);
        Assert.Equal(0, Time.timeScale);

        // Replay reloads the scene: a new menu instance stays hidden, and play resumes running
        // forward without the start-game flag. Dying at once afterwards keeps the best score at
        // 70.
        Game.Run("tap BtnReplay");
        Engine.Run(1);
        Assert.NotSame(menu, UIManager.Instance.menuScreen);
        Assert.False(UIManager.Instance.menuScreen.gameObject.activeSelf);
        Assert.True(GameManager.Instance.IsPlay);
        Assert.Equal(ActionType.RUN_FORWARD, Player.CurrentActionType);
        Assert.False(AudioManager.Instance.IsStartGame);
        Player.GetShootAtContact(1000, Player.transform.position);
        Engine.Run(5);
        Assert.True(UIManager.Instance.menuScreen.gameObject.activeSelf);
        Assert.Equal(70, SaveManager.MyProfile.Score);
    }

    [Fact]
    public void ASecondRunFromTheMenuStartsCleanWithItsOwnItems()
    {
        // The second run, started from the menu after a death, uses one X2 and starts with a full
        // magazine: one shot leaves 11.
        StartRun();
        Player.GetShootAtContact(1000, Player.transform.position);
        Engine.Run(5);
        Game.Run("tap BtnStart");
        Game.Run("tap SelectX2");
        int x2 = PlayerPrefs.GetInt("ItemCurent_X2");
        Game.Run("tap BtnPlay");
        Engine.Run(4);
        var p = Player;
        Assert.Equal(ActionType.IDLE, p.CurrentActionType);
        Assert.True(p.X2Coin);
        Assert.Equal(x2 - 1, PlayerPrefs.GetInt("ItemCurent_X2"));
        Touch(p.transform.position + new Vector3(30, 5, 0));
        Assert.Equal(11, p.CurrentWeapon.BulletCurrent);

        p.GetShootAtContact(1000, p.transform.position);
        Engine.Run(5);
        // A third run without choosing X2 neither keeps the X2 effect nor uses another X2.
        Game.Run("tap BtnStart");
        Game.Run("tap BtnPlay");
        Engine.Run(1);
        Assert.False(Player.X2Coin);
        Assert.Equal(x2 - 1, PlayerPrefs.GetInt("ItemCurent_X2"));
    }

    [Fact]
    public void DamageIsScaledByTheMode()
    {
        StartRun();
        var p = Player;
        // Modes 0 to 3 double the damage each step: a 10 hit costs 5, 10, 20 and 40 HP. GetHit is
        // not scaled: from 60, GetHit(10) leaves 50.
        var taken = new[] { 5f, 10, 20, 40 };
        for (int i = 0; i < 4; i++)
        {
            GameManager.Instance.mode = (GameManager.GameMode)i;
            p.CurrentHp = 100;
            p.GetShootAtContact(10, p.transform.position);
            Assert.Equal(100 - taken[i], p.CurrentHp);
        }
        p.GetHit(10);
        Assert.Equal(50, p.CurrentHp);
    }

    [Fact]
    public void TheShieldTakesTheDamageUntilItsPowerIsSpent()
    {
        StartRun();
        var p = Player;
        var shield = p.mShieldElectric;
        // In HARD mode the shield takes a 10 hit and keeps HP at 100, leaving its power at 80 and
        // the Energy child in place. A 50 hit then uses up the shield, which switches off, and the
        // next 10 hit costs 20 HP.
        GameManager.Instance.mode = GameManager.GameMode.HARD;
        p.ActiveShieldElectric();
        p.GetShootAtContact(10, p.transform.position);
        Assert.Equal(100, p.CurrentHp);
        Assert.Equal(80, shield.getElectricPower());
        Assert.NotNull(shield.transform.Find("Energy"));

        p.GetShootAtContact(50, p.transform.position);
        Assert.Equal(100, p.CurrentHp);
        Assert.False(shield.isProtected);
        Assert.False(shield.gameObject.activeSelf);
        p.GetShootAtContact(10, p.transform.position);
        Assert.Equal(80, p.CurrentHp);
    }

    [Fact]
    public void DyingAlertStartsAt30QuickensAt15AndStopsWhenHealed()
    {
        StartRun();
        var p = Player;
        var alert = DyingAlert.Instance.tweenObject;
        var tween = alert.GetComponent<TweenAlpha>();
        // From 100 HP: at 35 there is no alert. At 30 it starts with a 0.8 s pulse, and at 15 the
        // pulse quickens to 0.3 s. Healing to 25 slows it back to 0.8 s, and healing to 75 stops
        // it.
        p.GetShootAtContact(65, p.transform.position);
        Assert.False(alert.activeSelf);
        p.GetShootAtContact(5, p.transform.position);
        Assert.True(alert.activeSelf);
        Assert.Equal(0.8f, tween.duration);
        p.GetShootAtContact(15, p.transform.position);
        Assert.Equal(0.3f, tween.duration);
        p.RecoveryHp(10);
        Assert.Equal(25, p.CurrentHp);
        Assert.Equal(0.8f, tween.duration);
        p.RecoveryHp(50);
        Assert.False(alert.activeSelf);
    }

    /// <summary>
    /// Sets the stage, then steps frame by frame. Each spawned enemy's time is noted and the enemy
    /// deleted, so the next one can spawn. Eight gaps are collected, and the first is dropped, so
    /// only gaps between spawns that both came after the stage change are returned.
    /// </summary>
    static List<float> SpawnGaps(int stage)
    {
        GameManager.Instance.LevelStage = stage;
        var gaps = new List<float>();
        float last = -1;
        while (gaps.Count < 8)
        {
            Engine.Frame();
            if (Enemies.size == 0) continue;
            if (last >= 0) gaps.Add(Time.time - last);
            last = Time.time;
            CharacterManager.Instance.DeleteEnemy(Enemies[0]);
        }
        gaps.RemoveAt(0);
        return gaps;
    }

    [Fact]
    public void SpawnGapShiftsWithTheStageDelay()
    {
        StartRun();
        GameManager.Instance.IsDebug = true;
        // Each stage's window is 1.5 s wide and moves down as the stage rises, with 0.02 s of
        // slack for frame steps.
        Assert.All(SpawnGaps(1), gap => Assert.InRange(gap, 1.5f, 3.02f));
        Assert.All(SpawnGaps(2), gap => Assert.InRange(gap, 0.5f, 2.02f));
        Assert.All(SpawnGaps(5), gap => Assert.InRange(gap, 0.2f, 1.72f));
    }

    [Fact]
    public void NoEnemySpawnsWhileMoreThanTenAreAlive()
    {
        StartRun();
        GameManager.Instance.IsDebug = true;
        // At stage 10, twenty seconds fill the list to 11. After one is deleted, six more seconds
        // bring it back to 11 and no further.
        GameManager.Instance.LevelStage = 10;
        Engine.Run(20);
        Assert.Equal(11, Enemies.size);
        CharacterManager.Instance.DeleteEnemy(Enemies[0]);
        Engine.Run(6);
        Assert.Equal(11, Enemies.size);
    }

    [Fact]
    public void PooledEnemyTypesAreRecycledTheOthersDestroyed()
    {
        StartRun();
        GameManager.Instance.IsDebug = true;
        GameManager.Instance.LevelStage = 10;
        // Far down the track at stage 10, every live enemy is killed each frame until 13 distinct
        // types have died.
        Player.transform.position = new Vector3(7000, -16, 0);
        var killed = new List<(BaseEnemy enemy, EnemyType type)>();
        while (new HashSet<EnemyType>(killed.ConvertAll(k => k.type)).Count < 13)
        {
            Engine.Frame();
            foreach (BaseEnemy e in Enemies)
                if (e.CurrentActionType != ActionType.DIED)
                {
                    killed.Add((e, e.CurrentEnemyType));
                    e.GetShootAtContact(1000, e.transform.position);
                }
        }
        // Two seconds after play stops, no killed enemy is still listed. Pooled types stay alive
        // but inactive: those up to BOW_ENEMY in enum order, plus SHIELD_ENEMY and MOTOBIKE_ENEMY.
        // Every other type is destroyed, so it compares equal to null.
        GameManager.Instance.IsPlay = false;
        Engine.Run(2);
        foreach (var (enemy, type) in killed)
        {
            Assert.False(Enemies.Contains(enemy));
            if (type <= EnemyType.BOW_ENEMY || type == EnemyType.SHIELD_ENEMY || type == EnemyType.MOTOBIKE_ENEMY)
                Assert.False(enemy == null || enemy.gameObject.activeSelf);
            else Assert.True(enemy == null);
        }
    }
}
