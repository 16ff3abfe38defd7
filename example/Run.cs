/*
 * Builds the gameplay systems under root: the managers, camera, background, ground collider, HUD,
 * the character manager with the player and enemy templates, and a dying alert. The HUD is built
 * before the player because the player looks up the HUD's joystick. The returned HUDManager
 * becomes the UIManager's hudManager in GameScene.
 */
using UnityEngine;

public static class Run
{
    public static HUDManager Build(Transform root)
    {
        Ui.Add<MapManager>("MapManager", root);
        var camera = Ui.Add<Camera>("GameCamera", root);
        camera.tag = "MainCamera";
        // An orthographic size of 32 shows 64 world units of height.
        camera.orthographicSize = 32;
        camera.transform.position = new Vector3(0, 0, -10);
        var game = Ui.Add<GameManager>("GameManager", root, false);
        game.gameCamera = camera;
        Ui.Add<BulletManager>("BulletManager", root);
        Ui.Add<CheckPointManager>("CheckPointManager", root);
        Ui.Add<ItemManager>("ItemManager", root);
        Prefabs.Effects(root);
        var background = Ui.Add<BackgroundManager>("Background", root);
        background.mTextureBuild = Ui.Add<UITexture>("Build", background.transform);
        background.mTextureOil = Ui.Add<UITexture>("Oil", background.transform);
        background.mTextureFence = Ui.Add<UITexture>("Fence", background.transform);
        var ground = Ui.Add<BoxCollider>("Ground", root);
        ground.transform.position = new Vector3(0, -25, 0);
        // The ground box is 10 tall and centred at y -25, so its top face is at y -20. Its width
        // of a million units runs along x.
        ground.size = new Vector3(1e6f, 10, 100);

        var hud = Hud(root);
        game.replayButton = Ui.Button("BtnReplay", root, hud.Replay).gameObject;
        game.replayButton.SetActive(false);
        // TouchTarget fires through the HUD and starts hidden. Menu.Build later finds it by name,
        // and the touch command clicks it.
        Ui.Button("TouchTarget", root, hud.Fire).gameObject.SetActive(false);

        var characters = Ui.Add<CharacterManager>("CharacterManager", root);
        var c = characters.transform;
        Ui.Add<ParticleSystem>("JumpDust", c);
        Ui.Go("Smoke", c, false);
        characters.player = Player(c, hud);
        // These enemy templates pass a null path to Prefabs.Enemy. Shield and motorbike enemies
        // both carry a pistol.
        characters.pistolEnemyPrefab = Prefabs.Enemy(null, EnemyType.PISTOL_ENEMY, WeaponType.PISTOL);
        characters.machineEnemyPrefab = Prefabs.Enemy(null, EnemyType.MACHINE_GUN_ENEMY, WeaponType.MACHINEGUN);
        characters.shotgunEnemyPrefab = Prefabs.Enemy(null, EnemyType.SHOT_GUN_ENEMY, WeaponType.SHOTGUN);
        characters.sniperEnemyPrefab = Prefabs.Enemy(null, EnemyType.SNIPER_ENEMY, WeaponType.SNIPER);
        characters.bowEnemyPrefab = Prefabs.Enemy(null, EnemyType.BOW_ENEMY, WeaponType.BOW);
        characters.shieldEnemyPrefab = Prefabs.Enemy(null, EnemyType.SHIELD_ENEMY, WeaponType.PISTOL);
        characters.motoEnemyPrefab = Prefabs.Enemy(null, EnemyType.MOTOBIKE_ENEMY, WeaponType.PISTOL);

        var alert = Ui.Add<DyingAlert>("DyingAlert", root);
        alert.tweenObject = Ui.Go("DyingTween", alert.transform, false);
        // The alert sprite starts fully transparent, and its tween ping-pongs alpha between 0 and
        // 0.8.
        alert.tweenObject.AddComponent<UISprite>().alpha = 0;
        var tween = alert.tweenObject.AddComponent<TweenAlpha>();
        tween.from = 0;
        tween.to = 0.8f;
        tween.style = UITweener.Style.PingPong;
        return hud;
    }

    static HUDManager Hud(Transform root)
    {
        var hud = Ui.Add<HUDManager>("HUD", root);
        var t = hud.transform;
        hud.selectWeapon = Ui.Go("SelectWeapon", t, false);
        hud.listWeapon = Ui.Go("ListWeapon", t, false);
        var list = hud.listWeapon.transform;
        hud.hpBar = Ui.Add<UISprite>("HpBar", list);
        hud.lblBullet = Ui.Label("LblBullet", list);
        // The four slot arrays are parallel, with one entry per weapon slot at the same index.
        hud.WeaponIcon = new UISprite[3];
        hud.WeaponLevel = new UILabel[3];
        hud.Gun = new UISprite[3];
        hud.ReloadWarning = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // slot copies i because every lambda would otherwise capture the single shared loop
            // variable and, after the loop, call ChangeWeapon(3).
            int slot = i;
            var s = Ui.Button("Slot" + i, list, () => hud.ChangeWeapon(slot)).transform;
            hud.WeaponIcon[i] = Ui.Add<UISprite>("Icon" + i, s);
            hud.WeaponLevel[i] = Ui.Label("LblLevel" + i, s);
            hud.Gun[i] = Ui.Add<UISprite>("Gun" + i, s);
            hud.ReloadWarning[i] = Ui.Go("ReloadWarning" + i, s, false);
        }
        Ui.Button("BtnReload", list, hud.Reload);
        Ui.Button("BtnRush", list, hud.Rush);
        Ui.Button("BtnPause", list, hud.Pause);
        // Player below and the joy command both look up this joystick by its name.
        Ui.Add<UIJoystick>("Joystick", list);
        hud.pausePanel = Ui.Go("PausePanel", t, false);
        Ui.Button("BtnResume", hud.pausePanel.transform, hud.Resume);
        return hud;
    }

    static PlayerEntity_Scripts Player(Transform parent, HUDManager hud)
    {
        var player = Ui.Add<PlayerEntity_Scripts>("Player", parent);
        var go = player.gameObject;
        var t = go.transform;
        go.tag = "Player";
        go.layer = 8;
        // A local y of -16 with an 8-tall box puts the player's bottom at -20 relative to the
        // character manager.
        t.localPosition = new Vector3(-50, -16, 0);
        go.AddComponent<Rigidbody>();
        go.AddComponent<BoxCollider>().size = new Vector3(4, 8, 2);
        var animator = go.AddComponent<tk2dSpriteAnimator>();
        // These five clips loop and set no length.
        foreach (var name in "Idle Run RunBack AvoidDown Rush".Split(' '))
            animator.clips.Add(new tk2dSpriteAnimationClip { name = name, loop = true });
        // The one-shot clips carry explicit lengths; for example, Die is 1 and JumpEnd is 0.2.
        foreach (var (name, length) in new[] { ("AvoidUp", 0.3f), ("JumpStart", 0.3f), ("JumpEnd", 0.2f), ("Die", 1f), ("Hit", 0.3f), ("Headshot", 0.3f), ("ReloadWarning", 1f) })
            animator.clips.Add(new tk2dSpriteAnimationClip { name = name, length = length });
        Ui.Go("Weapon", t).transform.localPosition = new Vector3(3, 1, 0);
        Ui.Add<ShieldElectric>("SHIELDELECTRIC", t);
        // Target and TargetPoint are parented to the character manager rather than to the player.
        player.mTarget = Ui.Go("Target", parent, false);
        player.mTargetPoint = Ui.Go("TargetPoint", parent, false);
        player.RushEffect = Ui.Go("RushEffect", t, false);
        player.ReloadWarningEffect = Ui.Go("ReloadWarningEffect", t, false);
        player.unlimitEff = Ui.Go("UnlimitEff", t, false);
        // Transform.Find looks only at direct children, and Hud put Joystick directly under
        // ListWeapon.
        player.mJoystick = hud.listWeapon.transform.Find("Joystick").GetComponent<UIJoystick>();
        return player;
    }
}
