/*
 * Base enemy logic. Init spawns the enemy just past the right screen edge, scales its stats by a
 * level derived from distance, and arms it. While the game plays and is not paused, each frame
 * keeps the enemy on screen, fires when close and idle, and walks toward the target. Damage
 * shrinks the clipped HP bar. On death the enemy pays out money and, after a second, is handed
 * back to CharacterManager.
 */
using UnityEngine;

public class BaseEnemy : CharacterEntity
{
	public EnemyType CurrentEnemyType;
	public WeaponType EnemyWeaponType = WeaponType.NONE;
	public float DistanceToTarget;
	public float MinTimeAttack;
	public float MaxTimeAttack;
	public float TimeToNextShoot;
	public float ElapsedTimeToNextShoot;
	public float MinDistanceCanAttack;
	public int Money;
	public bool ForceFollowPlayer;
	public Transform HpBar;
	public tk2dClippedSprite HpBarContent;
	public Vector3 PreviousEulerAngles;
	public GameObject burnEff;
	protected Transform targetTransform;

	/// <summary>
	/// Lazily resolves to the player on first use and again after Reset clears the cached
	/// transform.
	/// </summary>
	public virtual Transform TargetTransform
	{
		get
		{
			if (targetTransform == null)
			{
				targetTransform = CharacterManager.Instance.player.transform;
			}
			return targetTransform;
		}
	}

	/// <summary>
	/// inputs[0] must be the distance as an int and inputs[1] the parent Transform. base.Init runs
	/// first so MyTransform and MyRigidbody exist before they are used below.
	/// </summary>
	public override void Init(params object[] inputs)
	{
		base.Init(inputs);
		CurrentCharacterType = CharacterType.ENEMY;
		CurrentActionType = ActionType.RUN_FORWARD;
		MyTransform.parent = (Transform)inputs[1];
		// The spawn point is 20 pixels beyond the right screen edge at mid height; the enemy keeps
		// its own z.
		Vector3 start = GameManager.Instance.gameCamera.ScreenToWorldPoint(new Vector3(Screen.width + 20, Screen.height / 2f, 0));
		MyTransform.position = new Vector3(start.x, start.y, MyTransform.position.z);

		// For example, distance 250 gives level 3, which means 60 HP, defence 6 and 5 × 3 = 15
		// money.
		Level = AppearanceEnemy.GetEnemyLevelByDistance((int)inputs[0]);
		CurrentHp = MaxHP = 30 + 10 * Level;
		Defence = 2 * Level;
		Speed = OrgSpeed = 600;
		Money = 5 * Level;
		DistanceToTarget = 40;
		MinDistanceCanAttack = 20;
		MinTimeAttack = 1.5f;
		MaxTimeAttack = 3;
		TimeToNextShoot = MaxTimeAttack;
		ForceFollowPlayer = true;

		HpBar = MyTransform.FindChildByName("HpBar");
		HpBarContent = HpBar.FindChildByName("Hp").GetComponent<tk2dClippedSprite>();
		HpBarContent.ClipRect = new Rect(0, 0, 1, 1);
		HpBar.gameObject.SetActive(false);
		// Reset runs after base.Init because it writes to MyRigidbody.
		Reset();
		// A weapon is created only if none exists yet. An enemy initialised again reuses its
		// weapon and just re-initialises it.
		if (EnemyWeaponType != WeaponType.NONE && CurrentWeapon == null)
		{
			CreateWeapon(EnemyWeaponType);
		}
		else if (CurrentWeapon != null)
		{
			CurrentWeapon.Init(this, EnemyWeaponType);
		}
		IsInited = true;
	}

	protected void CreateWeapon(WeaponType type)
	{
		// Loads a prefab such as "Weapon/PISTOL" and mounts it on the child named "Weapon".
		GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/" + type)) as GameObject;
		go.transform.parent = MyTransform.FindChildByName("Weapon");
		go.transform.localPosition = Vector3.zero;
		CurrentWeapon = go.GetComponent<WeaponBase>();
		CurrentWeapon.Init(this, type);
		CurrentWeapon.ChangeWeapon();
	}

	public virtual void Reset()
	{
		targetTransform = null;
		ElapsedTimeToNextShoot = 0;
		IsHit = false;
		ForceStop = false;
		MyRigidbody.velocity = Vector3.zero;
	}

	void Update()
	{
		if (IsInited && GameManager.Instance.IsPlay && !HUDManager.Instance.IsPause)
		{
			DoUpdate();
		}
	}

	public override void DoUpdate()
	{
		if (CurrentActionType == ActionType.DIED)
		{
			return;
		}
		KeepPosition();
		CheckAttack();
		MoveByAI();
	}

	public virtual void KeepPosition()
	{
		Camera cam = GameManager.Instance.gameCamera;
		Vector3 p = cam.WorldToScreenPoint(MyTransform.position);
		// Nothing happens while the enemy is anywhere from the left edge rightward and within the
		// screen's height. Positions off the right side are not clamped, so enemies can walk in
		// from the spawn point.
		if (p.x >= 0 && p.y >= 0 && p.y <= Screen.height)
		{
			return;
		}
		Vector3 w = cam.ScreenToWorldPoint(new Vector3(Mathf.Max(p.x, 0), Mathf.Clamp(p.y, 0, Screen.height), p.z));
		MyTransform.position = new Vector3(w.x, w.y, MyTransform.position.z);
	}

	public void CheckAttack()
	{
		if (Vector2.Distance(MyTransform.position, TargetTransform.position) <= DistanceToTarget)
		{
			Attack();
		}
	}

	public override void Attack()
	{
		// Only an idle enemy shoots. DoUpdate calls this before MoveByAI, so the check uses the
		// state set on the previous frame.
		if (CurrentWeapon == null || CurrentActionType != ActionType.IDLE)
		{
			return;
		}
		ElapsedTimeToNextShoot += Time.deltaTime;
		if (ElapsedTimeToNextShoot > TimeToNextShoot)
		{
			ElapsedTimeToNextShoot = 0;
			// The first shot waits MaxTimeAttack, 3 s. Later gaps are random between 1.5 and 3 s.
			TimeToNextShoot = Random.Range(MinTimeAttack, MaxTimeAttack);
			CurrentWeapon.CreateBullet(TargetTransform.position);
		}
	}

	public virtual void MoveByAI()
	{
		float dx = TargetTransform.position.x - MyTransform.position.x;
		// A yaw of 180 flips the enemy to face a target on its left.
		MyTransform.localEulerAngles = new Vector3(0, dx < 0 ? 180 : 0, 0);
		if (Mathf.Abs(dx) > MinDistanceCanAttack && !ForceStop)
		{
			CurrentActionType = ActionType.RUN_FORWARD;
			// Horizontal speed is Speed × fixedDeltaTime, e.g. 600 × 0.02 = 12 units/s. Vertical
			// velocity is kept so gravity still applies.
			MyRigidbody.velocity = Vector3.right * Mathf.Sign(dx) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
		}
		else
		{
			CurrentActionType = ActionType.IDLE;
			MyRigidbody.velocity = Vector3.up * MyRigidbody.velocity.y;
		}
	}

	public override void GetShootAtContact(float damage, Vector3 contactPoint)
	{
		if (CurrentActionType == ActionType.DIED)
		{
			return;
		}
		CurrentHp -= damage;
		HpBar.gameObject.SetActive(true);
		// The clip rect moves left by the fraction of health lost. For example, 45 of 60 HP gives
		// x = -0.25.
		HpBarContent.ClipRect = new Rect(CurrentHp / MaxHP - 1, 0, 1, 1);
		if (CurrentHp > 0)
		{
			return;
		}
		HpBar.gameObject.SetActive(false);
		MyRigidbody.velocity = Vector3.zero;
		CurrentActionType = ActionType.DIED;
		// Rewards are paid only while the enemy is still listed in ListEnemies, and doubled when
		// the player has X2Coin. Leave is invoked by name, so renaming that method breaks removal.
		if (CharacterManager.Instance.ListEnemies.Contains(this))
		{
			SaveManager.MyProfile.SessionMoney += CharacterManager.Instance.player.X2Coin ? Money * 2 : Money;
			SaveManager.MyProfile.CountKilledEnemy++;
			Invoke("Leave", 1f);
		}
	}

	void Leave()
	{
		CharacterManager.Instance.DeleteEnemy(this);
	}
}
