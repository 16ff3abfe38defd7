/*
 * Builds the allied, hostage and target objects of a level. Register hands Engine.Prefab a setup
 * lambda for each named prefab, and Build places a prison, an oil target and a tower directly
 * under the GameManager's transform. Three helpers are shared by both: Body adds a Rigidbody, a
 * sized BoxCollider and the requested component. Ally adds the common hostage setup on top of
 * Body, and HpBar hangs a clipped Hp sprite under a new HpBar child.
 */
using UnityEngine;

public static class Allies
{
    public static void Register()
    {
        Engine.Prefab("DronePlayer", go =>
        {
            // The drone gets no gravity and a 4 by 3 by 2 box, and its gun transform parents both
            // bullet points.
            var drone = Body<DromePLayer>(go, false, new Vector3(4, 3, 2));
            go.tag = "Player";
            go.layer = 8;
            drone.spr = go.AddComponent<tk2dSprite>();
            drone.gun = Ui.Go("gun", go.transform).transform;
            drone.bulletPoint = Ui.Go("bulletPoint", drone.gun).transform;
            drone.bulletPointEnd = Ui.Go("bulletPointEnd", drone.gun).transform;
            // Vector3.left puts the end point one unit along negative x from the gun origin, where
            // bulletPoint stays, so the pair marks a direction in gun space.
            drone.bulletPointEnd.localPosition = Vector3.left;
            HpBar(go.transform);
        });
        // Only the sniper hostage is created already freed. KatanaPlayer and ShieldPlayer must
        // derive from Hostage to satisfy Ally's constraint.
        Engine.Prefab("HostageSnipper", go => Ally<Hostage>(go, true));
        Engine.Prefab("HostageKatana", go => Ally<KatanaPlayer>(go, false));
        Engine.Prefab("HostageShield", go => Ally<ShieldPlayer>(go, false));
        Engine.Prefab("Weapon/KATANA", go => go.AddComponent<WeaponBase>());
        Engine.Prefab("Weapon/SHIELD", go => go.AddComponent<WeaponBase>());
        Engine.Prefab("BoxGift", go => Body<BoxGift>(go, true, new Vector3(3, 3, 2)));
        Engine.Prefab("Toy", go =>
        {
            var toy = go.AddComponent<ToyEntity>();
            toy.diamondGroup = Ui.Go("diamondGroup", go.transform, false);
            toy.txtDiamond = Ui.Add<tk2dTextMesh>("txtDiamond", toy.diamondGroup.transform);
        });
        Engine.Prefab("ScoreMap", go =>
        {
            var marker = go.AddComponent<ScoreMap>();
            marker.body = Ui.Go("body", go.transform, false);
            marker.hostage = Ui.Add<Hostage>("hostage", marker.body.transform);
            marker.info = Ui.Go("info", go.transform);
            marker.lbName = Ui.Label("lbName", marker.info.transform, false);
            marker.lbScore = Ui.Label("lbScore", marker.info.transform);
            marker.avatarTexture = Ui.Add<UITexture>("Avatar", marker.info.transform);
            var fade = marker.avatarTexture.gameObject.AddComponent<TweenAlpha>();
            fade.to = 0;
            fade.enabled = false;
            marker.newScore = Ui.Go("newScore", go.transform, false);
            // The marker body sits 10 units right of the marker root and the info block 8 units
            // above it.
            marker.body.transform.localPosition = new Vector3(10, 0, 0);
            marker.info.transform.localPosition = new Vector3(0, 8, 0);
            go.transform.localPosition = new Vector3(40, -16, 10);
        });
    }

    public static void Build(Transform root)
    {
        // Everything here is parented to GameManager.Instance rather than to root. GameScene.Build
        // calls this only after Run.Build has added the GameManager.
        var level = GameManager.Instance.transform;
        var prison = Ui.Add<Prison>("Prison", level);
        var door = prison.gameObject.AddComponent<BoxCollider>();
        // The door collider is a slab 1 unit wide centred 2 units left of the prison, spanning x
        // -2.5 to -1.5, and the hostage is placed at x +1 behind it.
        door.center = new Vector3(-2, 0, 0);
        door.size = new Vector3(1, 8, 2);
        var cage = Ui.Go("Cage", prison.transform);
        cage.AddComponent<tk2dSprite>();
        prison.alphaEffect = cage.AddComponent<TweenAlphaTk2d>();
        prison.alphaEffect.enabled = false;
        prison.hostage = Ally<Hostage>(Ui.Go("Hostage", prison.transform), false);
        prison.hostage.transform.localPosition = new Vector3(1, 0, 0);
        prison.transform.position = new Vector3(10, -16, 0);

        var oil = Body<OilEntity>(Ui.Go("Oil", level), true, new Vector3(4, 6, 2));
        oil.tag = "Enemy";
        oil.gameObject.AddComponent<tk2dSprite>();
        oil.centerOfMass = Ui.Go("centerOfMass", oil.transform).transform;
        oil.posTrigger = Ui.Go("posTrigger", oil.transform).transform;
        oil.radius = 10;
        oil.ShootToSteelEffect = Engine.Prefab(null, go => go.AddComponent<ParticleSystem>());
        HpBar(oil.transform);
        // The oil's box is 6 tall and centred at y -17, so its bottom sits at y -20, the top face
        // of the ground collider that Run.Build makes.
        oil.transform.position = new Vector3(60, -17, 0);

        var tower = Body<TowerEntity>(Ui.Go("Tower", level), true, new Vector3(6, 16, 2));
        tower.tag = "Enemy";
        Ui.Add<EasyFontTextMesh>("LblLevel", tower.transform, false);
        var machine = Ui.Add<TowerEnemy>("MachineEnemy", tower.transform, false);
        Ui.Go("Weapon", machine.transform);
        // The tower's box is 16 tall and centred on its origin, so a local y of 8 puts the machine
        // enemy on its top face.
        machine.transform.localPosition = new Vector3(0, 8, 0);
        tower.transform.position = new Vector3(160, -12, 0);
    }

    static T Body<T>(GameObject go, bool gravity, Vector3 size) where T : Component
    {
        // The gravity flag feeds useGravity directly. The component of type T is added last and
        // returned so that callers can fill its fields.
        go.AddComponent<Rigidbody>().useGravity = gravity;
        go.AddComponent<BoxCollider>().size = size;
        return go.AddComponent<T>();
    }

    static T Ally<T>(GameObject go, bool freed) where T : Hostage
    {
        go.tag = "Player";
        go.layer = 8;
        // Every ally gets a 4 by 8 by 2 body with gravity, the Player tag and layer 8, and only
        // isFreedom varies per call.
        var ally = Body<T>(go, true, new Vector3(4, 8, 2));
        ally.isFreedom = freed;
        ally.handTransform = Ui.Go("Hand", go.transform).transform;
        ally.orgWeapon = Ui.Add<WeaponBase>("Weapon", ally.handTransform, false);
        return ally;
    }

    static void HpBar(Transform parent)
    {
        // Each call creates a fresh HpBar child under parent holding the clipped Hp sprite.
        Ui.Add<tk2dClippedSprite>("Hp", Ui.Go("HpBar", parent).transform);
    }
}
