/*
 * xUnit tests that play whole game runs through the Game and Engine host and check allies, drones,
 * barrels, towers, coin toys, friend score markers, arrow slowdowns and katana targeting. Each
 * test first calls StartRun, which presets shop items in PlayerPrefs, taps through the menus and
 * lets the run begin. The helpers all read the player, enemies and allies from
 * CharacterManager.Instance, so they only work once a run has started. Tests then spawn enemies or
 * arrows, force hits, and advance simulated time with Engine.Run, Engine.Frame or RunUntil before
 * asserting.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class AlliesTests : GameTest
{
    static CharacterManager Chars => CharacterManager.Instance;
    static PlayerEntity_Scripts Player => Chars.player;
    static float X(Component c) => c.transform.position.x;

    /// <summary>
    /// Each item's ItemCurent_ key is set to 1 before the scene loads, and its Select button is
    /// tapped between BtnStart and BtnPlay; two simulated seconds then pass before control returns
    /// to the test.
    /// </summary>
    static void StartRun(params string[] items)
    {
        foreach (var item in items) PlayerPrefs.SetInt("ItemCurent_" + item, 1);
        Game.Start("GameScene");
        Game.Run("tap BtnStart");
        foreach (var item in items) Game.Run("tap Select" + item);
        Game.Run("tap BtnPlay");
        Engine.Run(2);
    }

    /// <summary>
    /// Places the enemy at y -16, the same height the tests give the player, sets both CurrentHp
    /// and MaxHP to hp (40 by default) and adds it to ListEnemies by hand.
    /// </summary>
    static BaseEnemy Enemy(CharacterEntity prefab, float x, float hp = 40)
    {
        var enemy = (BaseEnemy)prefab.Spawn();
        enemy.Init(0, Chars.transform);
        enemy.transform.position = new Vector3(x, -16, 0);
        enemy.CurrentHp = enemy.MaxHP = hp;
        Chars.ListEnemies.Add(enemy);
        return enemy;
    }

    /// <summary>
    /// ListHostage serves as the ally list here; entries of type T are returned in list order.
    /// </summary>
    static List<T> Allies<T>() where T : CharacterEntity
    {
        var list = new List<T>();
        foreach (var ally in Chars.ListHostage) if (ally is T t) list.Add(t);
        return list;
    }

    static T Find<T>(string name) where T : Component => Engine.Find(name).GetComponent<T>();

    /// <summary>
    /// Fires a BOW bullet from Resources at the target and calls Engine.Collide at once, so the hit
    /// happens without waiting for the arrow to fly; fromPlayer chooses which side shot it.
    /// </summary>
    static BowBullet Arrow(bool fromPlayer, CharacterEntity target)
    {
        var arrow = ((GameObject)Object.Instantiate(Resources.Load("Bullet/BOW"))).GetComponent<BowBullet>();
        arrow.InitData(40, 6, 0, fromPlayer, false, arrow.transform, target.transform.position);
        Engine.Collide(arrow.gameObject, target.gameObject);
        return arrow;
    }

    /// <summary>
    /// Steps time by 0.1 s until done holds or seconds pass, then asserts done once more, so a
    /// condition met on the last step still passes; the default limit is 20 s.
    /// </summary>
    static void RunUntil(System.Func<bool> done, float seconds = 20)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f) Engine.Run(0.1f);
        Assert.True(done());
    }

    [Fact]
    public void HelpAndDroneCallAlliesThatFightAndThePrisonFreesItsHostage()
    {
        // Buying HELP and DRONE must give three drones among six allies, and after two more
        // seconds the shield ally must lead the player by 5 to 8 units with every drone more than
        // 8 above it.
        StartRun("HELP", "DRONE");
        var drones = Allies<DromePLayer>();
        Assert.Equal(3, drones.Count);
        Assert.Equal(6, Chars.ListHostage.size);
        var katana = Allies<KatanaPlayer>()[0];
        Engine.Run(2);
        Assert.InRange(X(Allies<ShieldPlayer>()[0]) - X(Player), 5, 8);
        Assert.All(drones, d => Assert.True(d.transform.position.y > Player.transform.position.y + 8));

        // The enemy's 10000 hp keeps it alive through the wait. laser is or-ed across steps, so a
        // 300-Attack bullet seen at any step counts; b && skips list entries already destroyed,
        // using Object's bool conversion.
        var enemy = Enemy(Chars.pistolEnemyPrefab, X(Player) + 20, 10000);
        var laser = false;
        RunUntil(() =>
        {
            foreach (BulletBase b in BulletManager.Instance.mBulletList) laser |= b && b.Attack == 300;
            return laser && Mathf.Abs(X(katana) - X(enemy)) <= 1.1f && enemy.CurrentHp < 10000;
        });

        var drone = drones[0];
        var y = drone.transform.position.y;
        // A 1000 hit must make the drone drop within half a second and be destroyed within two
        // more, leaving two drones and an ExplosionBig clone; drone == null holds once it is
        // destroyed.
        drone.GetShootAtContact(1000, Vector3.zero);
        Engine.Run(0.5f);
        Assert.True(drone.transform.position.y < y);
        Engine.Run(2);
        Assert.True(drone == null);
        Assert.Equal(2, Allies<DromePLayer>().Count);
        Assert.NotNull(Engine.Find("ExplosionBig(Clone)"));

        var prison = Find<Prison>("Prison");
        var hostage = prison.hostage;
        // Joystick input 1, 0 is held until the prison's alphaEffect turns on; the prison must
        // then be destroyed within 2 s, its hostage freed, reparented under CharacterManager and
        // counted in ListHostage.
        Game.Run("joy 1 0");
        RunUntil(() => prison.alphaEffect.enabled);
        RunUntil(() => prison == null, 2);
        Assert.True(hostage.isFreedom);
        Assert.Same(Chars.transform, hostage.transform.parent);
        Assert.True(Chars.ListHostage.Contains(hostage));
    }

    [Fact]
    public void DroneLaserAtAnEnemyBelowHits()
    {
        StartRun("DRONE");
        var enemy = Enemy(Chars.pistolEnemyPrefab, X(Player) + 20, 10000);
        // Each drone stops following, has its tweens stopped so iTween cannot move it back, is put
        // 2 units past the enemy at y -4, above the enemy's -16, and set idle; the enemy must take
        // damage within 6 s.
        foreach (var drone in Allies<DromePLayer>())
        {
            drone.ForceFollowPlayer = false;
            iTween.Stop(drone.gameObject);
            drone.transform.position = new Vector3(X(enemy) + 2, -4, 0);
            drone.CurrentActionType = ActionType.IDLE;
        }
        RunUntil(() => enemy.CurrentHp < 10000, 6);
    }

    [Fact]
    public void ArrowsBarrelsTowersAndCoinPopupsActInARun()
    {
        StartRun();
        var player = Player;
        var bow = Enemy(Chars.bowEnemyPrefab, X(player) + 25);
        // An arrow that hit the player shows up as a BowBullet among the player's children;
        // hurting the bow enemy must not lift the half-speed slow, which ends only once that arrow
        // is destroyed within 10 s.
        RunUntil(() => player.GetComponentInChildren<BowBullet>() != null);
        var arrow = player.GetComponentInChildren<BowBullet>();
        bow.GetShootAtContact(100, Vector3.zero);
        Assert.Equal(player.OrgSpeed / 2, player.Speed);
        RunUntil(() => arrow == null, 10);
        Assert.Equal(player.OrgSpeed, player.Speed);

        var oil = Find<OilEntity>("Oil");
        // The player walks right until ForceStop, then an enemy is placed 6 units past the barrel;
        // a 120 shot must cost the player exactly 50 hp and kill the enemy, and within 4 s the
        // barrel deactivates, ForceStop clears and it leaves ListObstructions.
        Game.Run("joy 1 0");
        RunUntil(() => player.ForceStop);
        var enemy = Enemy(Chars.pistolEnemyPrefab, X(oil) + 6);
        var hp = player.CurrentHp;
        oil.GetShootAtContact(120, Vector3.zero);
        Assert.Equal(hp - 50, player.CurrentHp);
        Assert.Equal(ActionType.DIED, enemy.CurrentActionType);
        GameManager.Instance.IsDebug = true;
        RunUntil(() => !oil.gameObject.activeSelf, 4);
        Assert.False(player.ForceStop);
        Assert.DoesNotContain(oil.transform, MapManager.Instance.ListObstructions);

        var tower = Find<TowerEntity>("Tower");
        // One 300 shot must raise LevelStage to 2 and drop a BoxGift clone whose local y is the
        // tower's plus 10.
        tower.GetShootAtContact(300, Vector3.zero);
        Assert.Equal(2, GameManager.Instance.LevelStage);
        Assert.Equal(tower.transform.localPosition.y + 10, Engine.Find("BoxGift(Clone)").transform.localPosition.y);

        // With BonusDiamond on, moving the player to x 1005 must bring up a Toy clone showing 5
        // and playing COIN; within 4 s the toy is destroyed and the diamond count has grown by 5.
        ItemManager.Instance.BonusDiamond = true;
        var gems = Util.GetCurrentDiamond();
        player.transform.position = new Vector3(1005, -16, 0);
        Engine.Run(0.5f);
        var toy = Find<ToyEntity>("Toy(Clone)");
        Assert.Equal("5", toy.txtDiamond.text);
        Assert.Contains("COIN", MasterAudio.Playing);
        Engine.Run(4);
        Assert.True(toy == null);
        Assert.Equal(gems + 5, Util.GetCurrentDiamond());
    }

    [Fact]
    public void FriendsMarkersShowAtTheirScoresAndPassingOwnStartsFeverTime()
    {
        // After an FB login, ListScore is replaced by three entries scoring 12, 20 and 30; the
        // test treats the 30 entry, id me, as the player's own.
        FB.Login("", r => { });
        SaveManager.ListScore = new List<PlayerWithScore>();
        foreach (var (id, score) in new[] { ("Ann", 12), ("Bob", 20), ("me", 30) })
            SaveManager.ListScore.Add(new PlayerWithScore { user = new PlayerUser { id = id, name = id }, score = score });
        StartRun();
        GameManager.Instance.IsDebug = true;
        var camera = GameManager.Instance.gameCamera.transform;
        // The first marker found under the camera is the 12-point one, labelled 12m with its body
        // still hidden.
        var ann = camera.GetComponentInChildren<ScoreMap>();
        Assert.Equal("12m", ann.lbScore.text);
        Assert.False(ann.body.activeSelf);

        // walk moves the player one unit per Engine.Frame, so it advances frames rather than fixed
        // seconds; from x 45 up, for example, reaching 190 takes 145 frames.
        System.Action<float> walk = to =>
        {
            for (var x = X(Player); x < to; x++)
            {
                Player.transform.position = new Vector3(x, -16, 0);
                Engine.Frame();
            }
        };
        // The asserted marker positions are ten times the scores: the 12-point body lands at x 120
        // and moves under MapManager, the 20-point one at 200, and each passed marker frees the
        // camera slot for the next.
        walk(45);
        Assert.Same(MapManager.Instance.transform, ann.transform.parent);
        Assert.Equal(120, ann.body.transform.position.x, 0);
        Assert.True(ann.lbName.gameObject.activeInHierarchy);
        var bob = camera.GetComponentInChildren<ScoreMap>();
        Assert.Equal("Bob", bob.lbName.text);
        walk(190);
        Assert.True(ann == null);
        Assert.Equal(200, bob.body.transform.position.x, 0);
        var me = camera.GetComponentInChildren<ScoreMap>();
        Assert.Equal("30m", me.lbScore.text);
        Assert.False(Player.IsFeverTime);
        // Reaching x 265 must start fever time and show newScore, with info parented to the
        // player; info must be gone after 6 s and fever over 14 s after that.
        walk(265);
        Assert.True(Player.IsFeverTime);
        Assert.True(me.newScore.activeSelf);
        Assert.Same(Player.transform, me.info.transform.parent);
        Engine.Run(6);
        Assert.True(me.info == null);
        Engine.Run(14);
        Assert.False(Player.IsFeverTime);
    }

    [Fact]
    public void ScoresPostedAndFriendsInTheScoreFileAreRankedAndMarkedAfterARestart()
    {
        // FB_SCORES_PATH must name a writable file. A friend line with score 12 is written, 30 is
        // posted through LoginFB, then login state and ListScore are cleared so the next scene has
        // to reload them.
        System.IO.File.WriteAllText(System.Environment.GetEnvironmentVariable("FB_SCORES_PATH"), "ann\tAnn\t12\n");
        SaveManager.MyProfile.Score = 30;
        FacebookManager.Instance.LoginFB(FacebookManager.TypeAction.CreateOrUpdateScore);
        FB.IsInitialized = FB.IsLoggedIn = false;
        SaveManager.ListScore.Clear();
        // TopScene must show its start panel after one second; the new run must rank 30m first,
        // the friend second, and give the friend a 12m marker under the camera again.
        Game.Start("TopScene");
        Engine.Run(1);
        Assert.True(TopSceneManager.Instance.start.activeSelf);
        StartRun();
        var grid = RankingTable.Instance.grid;
        Assert.Equal("30m", grid.GetChild(0).FindChildByName("lbScore").GetComponent<UILabel>().text);
        Assert.Equal("Ann", grid.GetChild(1).FindChildByName("lbName").GetComponent<UILabel>().text);
        var ann = GameManager.Instance.gameCamera.GetComponentInChildren<ScoreMap>();
        Assert.Equal("Ann", ann.lbName.text);
        Assert.Equal("12m", ann.lbScore.text);
    }

    [Fact]
    public void ArrowHurtsPlayerATenthAndEnemyFullyAndSlowsThemForFiveSeconds()
    {
        StartRun();
        // Worked numbers: an enemy arrow takes the player from 100 to 98 and halves its speed,
        // while a player arrow takes 20 minus a quarter of Defence off the 100-hp enemy and
        // quarters its speed.
        var enemy = Enemy(Chars.pistolEnemyPrefab, X(Player) + 30, 100);
        var start = Time.time;
        var toPlayer = Arrow(false, Player);
        Assert.Equal(98, Player.CurrentHp);
        Assert.Equal(Player.OrgSpeed / 2, Player.Speed);
        Arrow(true, enemy);
        Assert.Equal(100 - (20 - enemy.Defence / 4), enemy.CurrentHp);
        Assert.Equal(enemy.OrgSpeed / 4, enemy.Speed);
        // Both slows must end together between 4.9 and 5.1 s after start, sampled every 0.1 s, and
        // the arrow at the player must be destroyed by then.
        RunUntil(() => enemy.Speed == enemy.OrgSpeed && Player.Speed == Player.OrgSpeed, 12);
        Assert.InRange(Time.time - start, 4.9f, 5.1f);
        Assert.True(toPlayer == null);

        // An arrow at an enemy already on 0 hp must leave its hp at 0 and its speed unslowed.
        enemy.CurrentHp = 0;
        Arrow(true, enemy);
        Assert.Equal(0, enemy.CurrentHp);
        Assert.Equal(enemy.OrgSpeed, enemy.Speed);
    }

    [Fact]
    public void ArrowsThatMeetAreNotParentedInALoop()
    {
        StartRun();
        var a = Arrow(false, Player);
        var b = Arrow(true, Player);
        // b meets a while a is stuck in the player: a must stay the player's child and b become
        // a's, so no transform ends up its own ancestor.
        Engine.Collide(b.gameObject, a.gameObject);
        Assert.Same(Player.transform, a.transform.parent);
        Assert.Same(a.transform, b.transform.parent);
    }

    [Fact]
    public void BarrelBlastHurtsEveryCharacterInItsRadiusOnce()
    {
        StartRun();
        var oil = Find<OilEntity>("Oil");
        var x = X(oil);
        // The player stands 6 units left of the barrel and the near enemy 8 right, the far one 20
        // right. The first 60 shot changes no one's hp; the second (120 in total) blows it,
        // costing the player 50 and the near enemy 250 minus a quarter of Defence while the far
        // enemy is untouched; a third shot changes nothing, so the blast hurts each character
        // once.
        Player.transform.position = new Vector3(x - 6, -16, 0);
        var near = Enemy(Chars.pistolEnemyPrefab, x + 8, 1000);
        var far = Enemy(Chars.pistolEnemyPrefab, x + 20, 1000);
        oil.GetShootAtContact(60, Vector3.zero);
        Assert.Equal(100, Player.CurrentHp);
        oil.GetShootAtContact(60, Vector3.zero);
        Assert.Equal(50, Player.CurrentHp);
        Assert.Equal(1000 - (250 - near.Defence / 4), near.CurrentHp);
        Assert.Equal(1000, far.CurrentHp);
        oil.GetShootAtContact(60, Vector3.zero);
        Assert.Equal(50, Player.CurrentHp);
    }

    [Fact]
    public void TowerShotDownRaisesTheStageAndDropsABoxOnlyOnce()
    {
        StartRun();
        var tower = Find<TowerEntity>("Tower");
        // Four 100 shots must raise LevelStage to 2 and leave exactly one BoxGift clone among the
        // children of the tower's parent.
        for (int i = 0; i < 4; i++) tower.GetShootAtContact(100, Vector3.zero);
        Assert.Equal(2, GameManager.Instance.LevelStage);
        var boxes = 0;
        foreach (Transform t in tower.transform.parent) if (t.name == "BoxGift(Clone)") boxes++;
        Assert.Equal(1, boxes);
    }

    [Fact]
    public void KatanaStrikesTheNearestLiveEnemyOnScreen()
    {
        StartRun();
        // The katana ally is cloned straight from Resources 20 units behind the player and given
        // half a second before enemies appear at +10, +40 and +25 from it, added out of distance
        // order.
        var katana = ((GameObject)Object.Instantiate(Resources.Load("HostageKatana"))).GetComponent<KatanaPlayer>();
        katana.transform.position = new Vector3(X(Player) - 20, -16, 0);
        Engine.Run(0.5f);
        var near = Enemy(Chars.pistolEnemyPrefab, X(katana) + 10, 1000);
        var far = Enemy(Chars.pistolEnemyPrefab, X(katana) + 40, 1000);
        var mid = Enemy(Chars.pistolEnemyPrefab, X(katana) + 25, 1000);
        // After 5 s the katana must stand within 1 of the nearest enemy and have hurt only it: the
        // other two still total 2000 hp.
        Engine.Run(5);
        Assert.InRange(X(katana) - X(near), -1, 1);
        Assert.True(near.CurrentHp < 1000);
        Assert.Equal(2000, far.CurrentHp + mid.CurrentHp);
    }
}
