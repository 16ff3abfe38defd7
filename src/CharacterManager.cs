/*
 * Spawns and tracks enemies and allied characters during play. Init creates the lists, initializes
 * the player and the enemy pools, and sets stage 1. DoUpdate then updates the player and, on a
 * timer, picks an enemy type from the distance GameManager reports and spawns it. The next
 * interval depends on the type just spawned plus a delay set by the stage. DeleteEnemy returns
 * pooled types to their pool and destroys the rest.
 */
using System.Collections.Generic;
using UnityEngine;

public class CharacterManager : MonoBehaviour
{
    private static CharacterManager instance;

    public static CharacterManager Instance
    {
        get { return instance; }
    }
    // List Enemies in play
    private BetterList<BaseEnemy> listEnemies;
    public BetterList<BaseEnemy> ListEnemies
    {
        get { return listEnemies; }
    }

    /// <summary>
    /// Holds hostages added through AddHostage and also the drones created by CallDrome.
    /// </summary>
    private BetterList<CharacterEntity> listHostage;
    public BetterList<CharacterEntity> ListHostage
    {
        get { return listHostage; }
    }

    //Default time to create new enemy
    private float timeToCreateNewEnemy;

    // Elapsed Time when create new Enemy
    private float elapsedTimeToCreateNewEnemy;

    // Player
    public PlayerEntity_Scripts player;

    // Current Enemy Type
    private EnemyType currentEnemyType;

    // Current Stage level
    private int stageLevel;
    /// <summary>
    /// Setter only: it chooses delayTime, which is added to both ends of every spawn interval.
    /// Stage 1 gives 1 and stage 2 gives 0. Any other value gives 0.2 − 0.1 × stage, so stage 3
    /// gives −0.1 and stage 5 gives −0.3, which shortens intervals.
    /// </summary>
    public int StageLevel
    {
        set
        {
            stageLevel = value;
            switch (stageLevel)
            {
                case 1:
                    delayTime = 1;
                    break;
                case 2:
                    delayTime = 0;
                    break;
                default:
                    delayTime = stageLevel * (-0.1f) + 0.2f;
                    break;
            }
        }
    }

    /// <summary>
    /// Seconds added to both bounds of the random spawn interval; this is negative from stage 3 on.
    /// </summary>
    private float delayTime;

    // Pistol Enemy Prefab
    public CharacterEntity pistolEnemyPrefab;

    // Machine Enemy Prefab
    public CharacterEntity machineEnemyPrefab;

    // Shot Gun Prefab
    public CharacterEntity shotgunEnemyPrefab;

    // Sniper Enemy Prefab
    public CharacterEntity sniperEnemyPrefab;

    // Bow Enemy Prefab
    public CharacterEntity bowEnemyPrefab;

    // Rocket Enemy Prefab
    public CharacterEntity rocketEnemyPrefab;

    // Shield Eenemy Prefab
    public CharacterEntity shieldEnemyPrefab;

    // Parachute Enemy Prefab
    public CharacterEntity parachuteEnemyPrefab;

    // Tank Enemy Prefab
    public CharacterEntity tankEnemyPrefab;

    // Robot Enemy Prefab
    public CharacterEntity robotEnemyPrefab;

    // Motorbike Enemy Prefab
    public CharacterEntity motoEnemyPrefab;

    private void Awake()
    {
        instance = this;
    }

    // Initialize Default Values
    public void Init()
    {
        // These lists are created only here, so Init must run before DoUpdate, DeleteEnemy or the
        // hostage methods.
        listEnemies = new BetterList<BaseEnemy>();
        listHostage = new BetterList<CharacterEntity>();

        // Default time to create new enemy = 3s
        timeToCreateNewEnemy = 3;

        // Init limited time for Player
        player.Init(new object[] { 100f });
        // Stage level = 1 as Tutorial Mode
        StageLevel = 1;

        CreateObjectPool();
    }

    /// <summary>
    /// Only seven prefabs get pools here. CreateNewEnemy instantiates parachute, rocket, tank,
    /// robot, flying robot and drone enemies from prefab paths instead, and DeleteEnemy destroys
    /// those rather than recycling them.
    /// </summary>
    private void CreateObjectPool()
    {
        pistolEnemyPrefab.CreatePool();
        machineEnemyPrefab.CreatePool();
        shotgunEnemyPrefab.CreatePool();
        sniperEnemyPrefab.CreatePool();
        bowEnemyPrefab.CreatePool();
        shieldEnemyPrefab.CreatePool();
        motoEnemyPrefab.CreatePool();
    }

    //Spawn new
    private EnemyType CreateNewEnemy()
    {
        GameObject tempEnemyObject;
        BaseEnemy tempBaseEnemy;

        // Get distance
        int distance = GameManager.Instance.GetDistance();
        // The current distance picks the enemy type; pooled types come from Spawn, and the others
        // are loaded by path and instantiated fresh.
        EnemyType enemyType = AppearanceEnemy.GetEnemyTypeByDistance(distance);
        switch (enemyType)
        {
            case EnemyType.PISTOL_ENEMY:
                tempEnemyObject = pistolEnemyPrefab.Spawn().gameObject;
                break;

            case EnemyType.MACHINE_GUN_ENEMY:
                tempEnemyObject = machineEnemyPrefab.Spawn().gameObject;
                break;

            case EnemyType.SHOT_GUN_ENEMY:
                tempEnemyObject = shotgunEnemyPrefab.Spawn().gameObject;
                break;

            case EnemyType.PARACHUTE_ENEMY:
                GameObject parachutePrefab = MyPrefabManager.GetObjectPrefabPath("Enemy/ParachuteEnemy") as GameObject;
                tempEnemyObject = Instantiate(parachutePrefab) as GameObject;
                break;

            case EnemyType.MOTOBIKE_ENEMY:
                tempEnemyObject = motoEnemyPrefab.Spawn().gameObject;
                break;

            case EnemyType.SHIELD_ENEMY:
                tempEnemyObject = shieldEnemyPrefab.Spawn().gameObject;
                break;

            case EnemyType.SNIPER_ENEMY:
                tempEnemyObject = sniperEnemyPrefab.Spawn().gameObject;
                break;

            case EnemyType.BOW_ENEMY:
                tempEnemyObject = bowEnemyPrefab.Spawn().gameObject;
                break;

            case EnemyType.ROCKET_ENEMY:
                GameObject rocketPrefab = MyPrefabManager.GetObjectPrefabPath("Enemy/RocketEnemy") as GameObject;
                tempEnemyObject = Instantiate(rocketPrefab) as GameObject;
                break;

            case EnemyType.TANK_ENEMY:
                GameObject tankPrefab = MyPrefabManager.GetObjectPrefabPath("Enemy/TankEnemy") as GameObject;
                tempEnemyObject = Instantiate(tankPrefab) as GameObject;
                break;

            case EnemyType.ROBOT_ENEMY:
                GameObject robotPrefab = MyPrefabManager.GetObjectPrefabPath("Enemy/RobotEnemy") as GameObject;
                tempEnemyObject = Instantiate(robotPrefab) as GameObject;
                break;

            case EnemyType.FLYINGROBOT_EMENY:
                GameObject flyRobotPrefab = MyPrefabManager.GetObjectPrefabPath("Enemy/FlyRobotEnemy") as GameObject;
                tempEnemyObject = Instantiate(flyRobotPrefab) as GameObject;
                break;

            case EnemyType.DRONE_ENEMY:
                GameObject dronePrefab = MyPrefabManager.GetObjectPrefabPath("Enemy/DroneEnemy") as GameObject;
                tempEnemyObject = Instantiate(dronePrefab) as GameObject;
                break;

            // Any type not listed falls back to a pooled pistol enemy.
            default:
                tempEnemyObject = pistolEnemyPrefab.Spawn().gameObject;
                break;
        }

        // The spawned object is expected to carry a BaseEnemy; it is initialized with the distance
        // and this manager's transform.
        tempBaseEnemy = tempEnemyObject.GetComponent<BaseEnemy>();
        tempBaseEnemy.Init(new object[] { distance, transform });

        listEnemies.Add(tempBaseEnemy);

        // The type comes from the enemy itself, and AutoCreateEnemy uses it to size the next spawn
        // interval.
        return tempBaseEnemy.CurrentEnemyType;
    }

    /// <summary>
    /// Creates three drones from the DronePlayer prefab and initializes each like an enemy at the
    /// current distance. They go into the hostage list, so they do not count toward the ten-enemy
    /// cap and DeleteEnemy ignores them.
    /// </summary>
    public void CallDrome()
    {
        var distance = GameManager.Instance.GetDistance();
        var droneSource = MyPrefabManager.GetObjectPrefabPath("DronePlayer") as GameObject;
        var dronePrefab = Instantiate(droneSource) as GameObject;
        var enemy = dronePrefab.GetComponent<BaseEnemy>();
        enemy.Init(new object[] { distance, transform });
        listHostage.Add(enemy);

        dronePrefab = Instantiate(droneSource) as GameObject;
        enemy = dronePrefab.GetComponent<BaseEnemy>();
        enemy.Init(new object[] { distance, transform });
        listHostage.Add(enemy);

        dronePrefab = Instantiate(droneSource) as GameObject;
        enemy = dronePrefab.GetComponent<BaseEnemy>();
        enemy.Init(new object[] { distance, transform });
        listHostage.Add(enemy);
    }

    /// <summary>
    /// Spawns three friend characters from prefab paths as children of this transform, at the
    /// player's local position; they are added to neither list.
    /// </summary>
    public void CallFriends()
    {
		var friend = Instantiate(MyPrefabManager.GetObjectPrefabPath("HostageSnipper")) as GameObject;
		friend.transform.parent = transform;
		friend.transform.localPosition = player.transform.localPosition;

		friend = Instantiate(MyPrefabManager.GetObjectPrefabPath("HostageKatana")) as GameObject;
		friend.transform.parent = transform;
		friend.transform.localPosition = player.transform.localPosition;

		friend = Instantiate(MyPrefabManager.GetObjectPrefabPath("HostageShield")) as GameObject;
		friend.transform.parent = transform;
		friend.transform.localPosition = player.transform.localPosition;
    }

    /// <summary>
    /// Delete enemy to be reclaimed destroyed
    /// </summary>
    /// <param name="enemy">enemy to delete .</param>
    public void DeleteEnemy(BaseEnemy enemy)
    {
        // An enemy that is not in the list is ignored, so deleting the same enemy twice does
        // nothing the second time.
        if (listEnemies.Contains(enemy))
        {
            // These six types are created with Instantiate rather than taken from a pool, so they
            // are destroyed; every other type goes back to its pool.
            if (enemy.CurrentEnemyType != EnemyType.PARACHUTE_ENEMY &&
                enemy.CurrentEnemyType != EnemyType.ROBOT_ENEMY &&
                enemy.CurrentEnemyType != EnemyType.TANK_ENEMY &&
                enemy.CurrentEnemyType != EnemyType.ROCKET_ENEMY &&
                enemy.CurrentEnemyType != EnemyType.FLYINGROBOT_EMENY &&
                enemy.CurrentEnemyType != EnemyType.DRONE_ENEMY)
            {
                enemy.Recycle();
            }
            else
                Destroy(enemy.gameObject);

            listEnemies.Remove(enemy);
            // This clears only the local parameter; callers keep their own references.
            enemy = null;
        }
    }

    /// <summary>
    /// The player updates first, then the spawn timer advances.
    /// </summary>
    public void DoUpdate()
    {
        player.DoUpdate();
        AutoCreateEnemy();
    }

    /// <summary>
    /// Auto spawn enemy delta time with timeToCreateNewEnemy
    /// </summary>
    private void AutoCreateEnemy()
    {
        // Elapsed time accumulates by deltaTime until it exceeds the current interval. The counter
        // resets even when the ten-enemy cap skips the spawn, so a full list waits a whole
        // interval, which keeps its old length, before the next attempt.
        if (elapsedTimeToCreateNewEnemy > timeToCreateNewEnemy)
        {
            elapsedTimeToCreateNewEnemy = 0;
            // Eleven or more live enemies skip this spawn.
            if (listEnemies.size > 10)
                return;
            float randomMin = 0;
            float randomMax = 0;

            // The range depends on the type spawned last. For example, after a tank at stage 2
            // (delay 0) the next spawn waits 2.5–5 s, and at stage 1 it waits 3.5–6 s.
            switch (currentEnemyType)
            {
                case EnemyType.PISTOL_ENEMY:
                case EnemyType.MACHINE_GUN_ENEMY:
                case EnemyType.SHOT_GUN_ENEMY:
                case EnemyType.DRONE_ENEMY:
                    randomMin = 0.5f;
                    randomMax = 2;
                    break;

                case EnemyType.SHIELD_ENEMY:
                    randomMin = 1.5f;
                    randomMax = 3;
                    break;

                case EnemyType.PARACHUTE_ENEMY:
                case EnemyType.MOTOBIKE_ENEMY:
                case EnemyType.FLYINGROBOT_EMENY:
                    randomMin = 1;
                    randomMax = 3;
                    break;

                case EnemyType.ROBOT_ENEMY:
                case EnemyType.TANK_ENEMY:
                    randomMin = 2.5f;
                    randomMax = 5;
                    break;
                default:
                    randomMin = 0.5f;
                    randomMax = 2;
                    break;
            }

            // A negative delay can push the range below zero. Stage 7 gives −0.5, so pistol-type
            // ranges become 0–1.5 s. Any value below zero makes the next call spawn at once,
            // because an elapsed time of 0 already exceeds it.
            timeToCreateNewEnemy = Random.Range(randomMin + delayTime, randomMax + delayTime);
            currentEnemyType = CreateNewEnemy();
        }
        else
            elapsedTimeToCreateNewEnemy += Time.deltaTime;
    }

    /// <summary>
    /// Adding a hostage that is already listed does nothing.
    /// </summary>
    public void AddHostage(CharacterEntity hostage)
    {
        if (!ListHostage.Contains(hostage))
        {
            ListHostage.Add(hostage);
        }
    }

    /// <summary>
    /// Removes the hostage only if it is present; setting the parameter to null does not affect
    /// callers.
    /// </summary>
    public void DeleteHostage(CharacterEntity hostage)
    {
        if (ListHostage.Contains(hostage))
        {
            ListHostage.Remove(hostage);
            hostage = null;
        }
    }
}
