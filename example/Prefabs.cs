/*
 * Registers the enemy, weapon, bullet and explosion prefabs with Engine.Prefab and sets gravity to
 * -200 on y. Run.Build also calls Enemy with a null path to make unnamed enemy templates. Effects
 * builds a SpawnPool holding two named effect prefabs.
 */
using PathologicalGames;
using UnityEngine;

public static class Prefabs
{
    public static void Register()
    {
        Physics.gravity = new Vector3(0, -200, 0);
        Enemy("Enemy/ParachuteEnemy", EnemyType.PARACHUTE_ENEMY, WeaponType.PISTOL);
        Enemy("Enemy/RocketEnemy", EnemyType.ROCKET_ENEMY, WeaponType.ROCKET);
        Enemy("Enemy/TankEnemy", EnemyType.TANK_ENEMY, WeaponType.ROCKET);
        Enemy("Enemy/RobotEnemy", EnemyType.ROBOT_ENEMY, WeaponType.MACHINEGUN);
        // Flying robots and drones turn off gravity on the Rigidbody that Enemy added.
        Enemy("Enemy/FlyRobotEnemy", EnemyType.FLYINGROBOT_EMENY, WeaponType.MACHINEGUN).rigidbody.useGravity = false;
        Enemy("Enemy/DroneEnemy", EnemyType.DRONE_ENEMY, WeaponType.MACHINEGUN).rigidbody.useGravity = false;
        // The loop steps through WeaponType values from PISTOL to TOWER in numeric order. It skips
        // KATANA because Allies.Register registers "Weapon/KATANA" itself.
        for (var type = WeaponType.PISTOL; type <= WeaponType.TOWER; type++)
            if (type != WeaponType.KATANA)
                Engine.Prefab("Weapon/" + type, go => go.AddComponent<WeaponBase>());
        Bullet<BowBullet>("Bullet/BOW");
        Bullet<ShurikenBullet>("Bullet/SHURIKEN");
        Bullet<BulletBase>("LaserBulletSmallPlayer");
        Engine.Prefab("ExplosionBig", null);
    }

    public static BaseEnemy Enemy(string path, EnemyType type, WeaponType weapon)
    {
        return Engine.Prefab(path, go =>
        {
            // The object takes the enum name, such as "ROBOT_ENEMY".
            go.name = type.ToString();
            go.tag = "Enemy";
            go.AddComponent<Rigidbody>();
            go.AddComponent<BoxCollider>().size = new Vector3(4, 8, 2);
            var enemy = go.AddComponent<BaseEnemy>();
            enemy.CurrentEnemyType = type;
            enemy.EnemyWeaponType = weapon;
            Ui.Add<tk2dClippedSprite>("Hp", Ui.Go("HpBar", go.transform).transform);
            Ui.Go("Weapon", go.transform).transform.localPosition = new Vector3(3, 1, 0);
        }).GetComponent<BaseEnemy>();
    }

    static void Bullet<T>(string path) where T : BulletBase
    {
        Engine.Prefab(path, go =>
        {
            go.AddComponent<Rigidbody>();
            go.AddComponent<BoxCollider>();
            go.AddComponent<T>();
        });
    }

    public static void Effects(Transform root)
    {
        var pool = Ui.Add<SpawnPool>("Effect", root);
        // Each pool entry is an empty prefab told apart only by its name.
        pool.prefabs.Add(Engine.Prefab(null, go => go.name = "Energy").transform);
        pool.prefabs.Add(Engine.Prefab(null, go => go.name = "ElectricPlayer").transform);
    }
}
