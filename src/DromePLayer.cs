/*
 * Controls a flying drone that starts 10 units above the player, wanders to random points in the
 * upper half of the screen, and shoots at the enemy nearest the player. Each unpaused frame,
 * Update runs DoUpdate. DoUpdate calls KeepPosition and CheckAttack, mirrors the drone toward its
 * target and plays the fly sound while the drone is on screen. In FREEZE, IDLE or RUN_FORWARD it
 * also calls MoveByAI. MoveByAI starts an iTween move whose completion sets IDLE, and only in IDLE
 * can Attack aim the gun and schedule AttackTimeOut, which fires the bullet a second later. Damage
 * lowers HP, and reaching zero sets DIED, whose setter starts the falling, exploding death
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using PathologicalGames;
using DarkTonic.MasterAudio;

public class DromePLayer : BaseEnemy
{
    /// <summary>
    /// Turned by iTween in Attack; its position is the origin of the aim angle.
    /// </summary>
    public Transform gun;
    /// <summary>
    /// Screen-space x of the last random wander point picked in MoveByAI.
    /// </summary>
    float targetX;

    /// <summary>
    /// Both points are read only when the shot fires in AttackTimeOut, after the gun tween has had
    /// a second to turn.
    /// </summary>
    public Transform bulletPoint;
    public Transform bulletPointEnd;

    /// <summary>
    /// Loaded once in Init and instantiated for every shot.
    /// </summary>
    UnityEngine.Object BulletAsset;
    public tk2dSprite spr;

    /// <summary>
    /// Expects inputs[0] to be a boxed int distance, which picks the Level; the unboxing cast
    /// throws for any other type.
    /// </summary>
    public override void Init(params object[] inputs)
    {
        base.Init(inputs);
        CurrentEnemyType = EnemyType.DRONE_ENEMY;
        CurrentActionType = ActionType.RUN_FORWARD;
        DistanceToTarget = 50;
        MinTimeAttack = 1.5f;
        MaxTimeAttack = 3;
        TimeToNextShoot = 1;
        Speed = 1500;
        OrgSpeed = Speed;

        CurrentHp = MaxHP = 100;
        Defence = 30;
        MinDistanceCanAttack = 10;
        Diffusion = false;

        Money = 30;

        // Spawns 10 units above the player, keeping the drone's own z.
        transform.localPosition = new Vector3(CharacterManager.Instance.player.transform.localPosition.x, CharacterManager.Instance.player.transform.localPosition.y + 10, transform.localPosition.z);

        int dist = (int)inputs[0];
        Level = AppearanceEnemy.GetEnemyLevelByDistance(dist);
        IsInited = true;

        // Starting the countdown at 0 makes the first MoveByAI call pick a wander point at once.
        timeChagePosition = 0;
        attacking = false;

        ForceFollowPlayer = true;

        BulletAsset = MyPrefabManager.GetCommonPrefabPath("LaserBulletSmallPlayer") as GameObject;

    }

    /// <summary>
    /// Screen-space y of the last wander point, always in the upper half of the screen.
    /// </summary>
    float targetY;
    /// <summary>
    /// Countdown in seconds to the next wander point; it is reset to 3 to 5 s each time a point is
    /// picked.
    /// </summary>
    float timeChagePosition;
    /// <summary>
    /// True from aiming until the delayed shot fires; while it is set, a hit stops MoveByAI from
    /// starting a new move.
    /// </summary>
    bool attacking;

    void Update()
    {
        // Skips all drone logic while paused or when time runs below half speed, so the wander and
        // attack timers in this script don't count down then.
        if (HUDManager.Instance.IsPause || Time.timeScale < 0.5f) return;
        DoUpdate();
    }

    #region Main
    #region MoveByAI
#region Check target
    /// <summary>
    /// Picks the enemy nearest to the player, not to the drone. There is a rescan whenever there is
    /// no target or the target is the player, so with no enemies the list is scanned on every
    /// access. A held target is dropped once it is more than 30 units from the player, and the
    /// result falls back to the player transform, which Attack treats as nothing to shoot.
    /// </summary>
    public override Transform TargetTransform
    {
        get
        {
            if (targetTransform == null || targetTransform == CharacterManager.Instance.player.transform)
            {
                var listEnemies = CharacterManager.Instance.ListEnemies;
                if (listEnemies.size > 0)
                {
                    targetTransform = null;
                    for (int i = 0; i < listEnemies.size; i++)
                    {
                        // Null slots are skipped; if every slot is null the target stays null and
                        // falls back to the player below.
                        if (listEnemies[i] == null) continue;

                        if (targetTransform == null || Vector2.Distance(CharacterManager.Instance.player.transform.position, targetTransform.position) > Vector2.Distance(CharacterManager.Instance.player.transform.position, listEnemies[i].transform.position))
                        {
                            targetTransform = listEnemies[i].transform;
                        }
                    }
                }
            }
            else
            {
                // check if distance to target > threshold, finding another target
                if (Vector2.Distance(CharacterManager.Instance.player.transform.position, targetTransform.position) > 30)
                {
                    targetTransform = null;
                }
            }
            //if we cant find our target, our target is our main character
            if (targetTransform == null)
                targetTransform = CharacterManager.Instance.player.transform;
            return targetTransform;
        }
    }
#endregion

    /// <summary>
    /// Locks z and rotation and adds heavy drag so the drone moves only by tweens; IEDie later
    /// replaces these constraints.
    /// </summary>
    public override void Reset()
    {
        base.Reset();
        rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        rigidbody.drag = 10;
    }

    public override void DoUpdate()
    {
        KeepPosition();
        CheckAttack();

        if (TargetTransform != null)
        {
            // When the drone is right of the target it keeps scale x 1; otherwise it is mirrored
            // with scale x -1.
            if (MyTransform.position.x > TargetTransform.position.x)
            {
                MyTransform.localScale = new Vector3(1, 1, 1);

                // In the unmirrored case the HP bar gets scale x 1 and its world rotation is
                // cleared, undoing what the mirrored branch applied.
                if (HpBar.gameObject.activeSelf)
                {
                    if (HpBar.localScale.x != 1)
                    {
                        HpBar.localScale = new Vector2(1, HpBar.localScale.y);
                    }

                    HpBar.eulerAngles = Vector3.zero;
                }

            }
            else
            {
                MyTransform.localScale = new Vector3(-1, 1, 1);

                if (HpBar.gameObject.activeSelf)
                {
                    // On the first mirrored frame the bar is rotated by twice the drone's current
                    // tilt. On later frames it turns only by the tilt change since
                    // PreviousEulerAngles, which is stored below for that difference.
                    if (HpBar.localScale.x == 1)
                    {
                        HpBar.Rotate(MyTransform.eulerAngles * 2, Space.World);
                    }

                    else
                    {
                        HpBar.Rotate(MyTransform.eulerAngles - PreviousEulerAngles, Space.World);
                    }

                    if (HpBar.localScale.x != -1)
                    {
                        HpBar.localScale = new Vector2(-1, HpBar.localScale.y);
                    }

                    PreviousEulerAngles = MyTransform.eulerAngles;
                }
            }


        }

        // play sound on camera
        Vector3 dronePosOnScreen = GameManager.Instance.gameCamera.WorldToScreenPoint(MyTransform.position);
        // The sound call is made every frame while the drone's screen x lies inside the screen and
        // it is alive.
        if (dronePosOnScreen.x > 0 && dronePosOnScreen.x < Screen.width && CurrentActionType != ActionType.DIED)
        {
            AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.DRONE_ENEMY, ActionType.RUN_FORWARD);
        }

        // Movement runs only in the idle and moving states, and only with ForceFollowPlayer set;
        // JUMP and DIED leave the drone to its tween or physics.
        switch (CurrentActionType)
        {
			case ActionType.FREEZE:
			case ActionType.IDLE:
			case ActionType.RUN_FORWARD:
                if (ForceFollowPlayer) MoveByAI();
                break;
            case ActionType.JUMP:
                break;
            case ActionType.DIED:
                break;
        }
    }
    #endregion

    #region Attack
    /// <summary>
    /// Shoots only at a real enemy within DistanceToTarget (50). The elapsed timer grows only while
    /// the target is in range and no shot is due. Once it passes TimeToNextShoot and the drone is
    /// IDLE (resting after a move), the timer resets, a new 1.5 to 3 s delay is drawn, the gun aims
    /// and the shot is scheduled.
    /// </summary>
    public override void Attack()
    {
        base.Attack();
        if (TargetTransform == null || targetTransform == CharacterManager.Instance.player.transform) return;
        if (Vector2.Distance(MyTransform.position, TargetTransform.position) <= DistanceToTarget)
        {
            if (ElapsedTimeToNextShoot > TimeToNextShoot && CurrentActionType == ActionType.IDLE)
            {
                ElapsedTimeToNextShoot = 0;
                TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);

                Vector3 target = TargetTransform.position;
                // Aims at a point up to 2 units above or below the target; building the new vector
                // also sets z to 0.
                target = new Vector3(target.x, Random.Range(target.y - 2, target.y + 2));
                float targetRotation = 0;
                // The offset added to the angle depends on facing, using the scale sign set in
                // DoUpdate.
                if (transform.localScale.x > 0)
                {
                    targetRotation = GetDegree(gun.position, target) + (-180);
                }
                else
                {
                    targetRotation = GetDegree(gun.position, target) + (40);
                }
                // The gun turns over 0.4 s, and AttackTimeOut fires 1 s after this call.
                iTween.RotateTo(gun.gameObject, Vector3.forward * targetRotation, 0.4f);
                attacking = true;
                Invoke("AttackTimeOut", 1);
            }
            else
            {
                ElapsedTimeToNextShoot += Time.deltaTime;
            }
        }
    }

    /// <summary>
    /// Returns the angle from one point to the other in degrees, measured counter-clockwise from +X,
    /// in the range (0, 360]; e.g. straight up (0,1) gives 90 and a zero vector gives 360.
    /// </summary>
    public static float GetDegree(Vector3 from, Vector3 to)
    {
        // Negating y and subtracting from 360 yields the counter-clockwise angle. For example, a
        // direction of (1,1) gives atan2(-1,1) = -45°, shifted to 315°, and 360 - 315 = 45.
        Vector3 direction = to - from;
        var rad = Mathf.Atan2(-direction.y, direction.x);

        if (rad < 0)
        {
            rad += Mathf.PI * 2;
        }
        return 360 - rad * Mathf.Rad2Deg;
    }
    #endregion

    #region process hit
    /// <summary>
    /// Hits after death are ignored. HP may go below zero, and reaching zero sets DIED through the
    /// overridden setter, which runs Died.
    /// </summary>
    public override void GetShootAtContact(float damage, Vector3 contactPoint)
    {
        base.GetShootAtContact(damage, contactPoint);

        if (CurrentActionType == ActionType.DIED)
        {
            return;
        }
        

        CurrentHp -= damage;

        HpBar.gameObject.SetActive(true);

        // The clip rect x is CurrentHp / MaxHP - 1. For example, 60 HP of 100 gives -0.4, so the
        // visible strip covers the first 60% of the bar.
        HpBarContent.ClipRect = new Rect(CurrentHp / MaxHP - 1, 0, 1, 1);

        if (CurrentHp <= 0)
        {
            CurrentActionType = ActionType.DIED;
        }
    }

    #endregion

    #region Change animation (action)
    /// <summary>
    /// Only a change of value runs the switch, so setting DIED again does not start a second death
    /// coroutine; the other states need no work here.
    /// </summary>
    public override ActionType CurrentActionType
    {
        get
        {
            return base.CurrentActionType;
        }
        set
        {
            if (base.CurrentActionType != value)
            {
                base.CurrentActionType = value;
                switch (CurrentActionType)
                {
                    case ActionType.FREEZE:
                    case ActionType.IDLE:
                        break;
                    //RUN
                    case ActionType.RUN_FORWARD:
                       //do nothing
                        break;
                    case ActionType.DIED:
                        Died();
                        break;
                }
            }
        }
    }
    #endregion

    #region Shotting

    /// <summary>
    /// Invoked 1 s after aiming. It clears attacking, spawns a laser bullet at bulletPoint with z
    /// -0.1, initialises it and registers it with BulletManager.
    /// </summary>
    void AttackTimeOut()
    {
        attacking = false;

        // The bullet path comes from bulletPoint and bulletPointEnd.
        GameObject BulletObject = Instantiate(BulletAsset) as GameObject;
        // Parented to CharacterManager rather than the drone, so destroying the drone does not
        // destroy its bullets.
        BulletObject.transform.parent = CharacterManager.Instance.transform;
        BulletObject.transform.position = new Vector3(bulletPoint.position.x, bulletPoint.position.y, -0.1f);
        BulletObject.transform.localScale = new Vector3(1, 1, 1);

        BulletObject.SetActive(true);

        BulletBase bullet = BulletObject.GetComponent<BulletBase>();
        bullet.InitData(300, 5f, 0f, true, Diffusion, bulletPoint, new Vector2(bulletPointEnd.position.x, bulletPointEnd.position.y));

        // play sound gun drone
        AudioManager.Instance.PlayWeaponAttackSound(WeaponType.DRONE_SHOT);

        if (bullet != null)
            BulletManager.Instance.AddBulletList(bullet);
    }
    #endregion

    #region Process going up/down

    /// <summary>
    /// Every 3 to 5 s it picks a random point in the upper half of the screen, converts it to world
    /// space and tweens there. FREEZE does nothing.
    /// </summary>
    public override void MoveByAI()
    {
        // A hit while a shot is pending holds the drone until the shot fires.
        if (IsHit && attacking) return;

        if (CurrentActionType == ActionType.FREEZE)
            return;
        timeChagePosition -= Time.deltaTime;
        if (timeChagePosition <= 0)
        {
            timeChagePosition = Random.Range(3f, 5f);
            // The int overload of Random.Range excludes its maximum, so x runs from 0 to width -
            // 1; y (also int, from integer division) falls in the upper half of the screen.
            targetX = Random.Range(0, Screen.width);
            targetY = Random.Range(Screen.height / 2, Screen.height);

            //random target
            Vector3 target = Camera.main.ScreenToWorldPoint(new Vector3(targetX, targetY));
            target.z = 0; //offset draw depth

            // Keeps the wander point at least 7 units away horizontally. A point within 10 units
            // of the target moves to 7 to 17 units on the same side; for example, a target at x
            // 100 and a point at x 104 give a new x between 107 and 117. A point exactly level
            // with the target counts as the right side.
            float distance = target.x - TargetTransform.position.x;
            if (distance < 0 && distance > -10)
            {
                target.x = Random.Range(TargetTransform.position.x - 17, TargetTransform.position.x - 7);
            }
            else if (distance >= 0 && distance < 10)
            {
                target.x = Random.Range(TargetTransform.position.x + 7, TargetTransform.position.x + 17);
            }

            //move
            Hashtable arguments = iTween.Hash("position", target, "time", (Vector3.Distance(target, MyTransform.position)) / 30, "easetype", iTween.EaseType.easeOutCubic, "oncomplete", "OnMoveDone");
            iTween.MoveTo(gameObject, arguments);

            // The tilt only shows which way it is flying.
            if (target.x < MyTransform.position.x)
            {                
                MyTransform.localEulerAngles = new Vector3(0, 0, 10);
            }
            else if(target.x > MyTransform.position.x)
            {
                MyTransform.localEulerAngles = new Vector3(0, 0, -10);
            }
            
            // RUN_FORWARD during the flight blocks Attack, which needs IDLE.
            CurrentActionType = ActionType.RUN_FORWARD;
        }
    }

    /// <summary>
    /// Setting IDLE opens the attack window until the next wander point. The tilt levels out over
    /// 0.3 s and any drift velocity is cleared.
    /// </summary>
    private void OnMoveDone()
    {
        CurrentActionType = ActionType.IDLE;

        iTween.RotateTo(gameObject, Vector3.zero, 0.3f);
        MyRigidbody.velocity = Vector3.zero;
    }
    #endregion

    #region Destroy obj
	/// <summary>
	/// Called by the CurrentActionType setter on entering DIED.
	/// </summary>
	public override void Died()
	{
		StartCoroutine(IEDie());
	}

    /// <summary>
    /// Skipped after death, so the base positioning no longer acts on the falling body.
    /// </summary>
    public override void KeepPosition()
    {
        if (CurrentActionType != ActionType.DIED)
            base.KeepPosition();
    }

	/// <summary>
	/// Stops tweens, lets the body fall under gravity with a random spin about z, shows a spark
	/// effect for 1 s, then spawns a half-size explosion and destroys the drone.
	/// </summary>
	private IEnumerator IEDie()
	{
        AudioManager.Instance.PlayActionSound(CharacterType.ENEMY, EnemyType.DRONE_ENEMY, ActionType.DIED);
		MyRigidbody.useGravity = true;
		iTween.Stop(gameObject);
		MyRigidbody.velocity = Vector3.up * -10f;
		MyTransform.localEulerAngles = Vector3.zero;
		HpBar.gameObject.SetActive(false);
		// Only x and y rotation stay frozen, so the torque below can spin the drone and z position
		// is free.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
		rigidbody.AddTorque(0, 0, Random.Range(100, 500));
		var eff = PoolManager.Pools["Effect"].Spawn("ElectricPlayer", transform);
		eff.localPosition = Vector3.zero;

		yield return new WaitForSeconds(1);
		// Detached before Destroy so the effect outlives the drone; the burn effect below is
		// detached the same way.
		eff.parent = null;
		GameObject exp = Instantiate(MyPrefabManager.GetCommonPrefabPath("ExplosionBig"), transform.position, Quaternion.identity) as GameObject;
		exp.transform.localScale = new Vector3(0.5f,0.5f,0.5f);



        if (this.burnEff != null)
        {
            this.burnEff.transform.parent = null;
        }

        // Called with this drone while the reference is still valid, before the object is
        // destroyed.
        CharacterManager.Instance.DeleteHostage(this);
        AudioManager.Instance.PlayExplodeSound(WeaponType.GRENADE);

        // Stops every playing "drone_fly" sound by name, not just this drone's.
        MasterAudio.StopAllOfSound("drone_fly");

        Destroy(this.gameObject);
	}
    #endregion
    #endregion
}
