/*
 * A rescued ally. Once free, each played and unpaused frame it picks the nearest living enemy on
 * screen, runs to stay 5 units behind the player and fires its sniper weapon at the target every
 * 1.5 s. Hostages flagged free in the Inspector are rescued at Start, and Rescue registers the
 * hostage with CharacterManager.
 */
using UnityEngine;

public class Hostage : CharacterEntity
{
	public bool isFreedom;
	public bool IsWeak;
	public WeaponBase orgWeapon;
	public Transform handTransform;
	protected bool isMe;
	protected Transform playerTransform;
	protected BaseEnemy targetEnemy;
	protected Vector3 targetPosition;
	protected BetterList<BaseEnemy> listEnemies;
	protected float timeToNextShoot = 1.5f;
	protected float elapsedTimeToNextShoot;

	public bool IsMe
	{
		get { return isMe; }
		set { isMe = value; }
	}

	protected virtual void Start()
	{
		// Init runs first so MyTransform and MyRigidbody are set before the movement code uses
		// them.
		Init();
		CurrentCharacterType = CharacterType.PLAYER;
		CurrentHp = MaxHP = 100;
		Speed = OrgSpeed = 1000;
		playerTransform = CharacterManager.Instance.player.transform;
		listEnemies = CharacterManager.Instance.ListEnemies;
		if (isFreedom)
		{
			Rescue();
		}
	}

	public void Rescue()
	{
		isFreedom = true;
		// orgWeapon must be assigned; it is always set up as a SNIPER.
		InitWeapon();
		CharacterManager.Instance.AddHostage(this);
	}

	protected virtual void InitWeapon()
	{
		CurrentWeapon = orgWeapon;
		CurrentWeapon.Init(this, WeaponType.SNIPER);
		CurrentWeapon.ChangeWeapon();
	}

	void Update()
	{
		if (isFreedom && GameManager.Instance.IsPlay && !HUDManager.Instance.IsPause)
		{
			FindEnemy();
			Move();
			Attack();
		}
	}

	protected virtual void FindEnemy()
	{
		targetEnemy = null;
		float nearest = float.MaxValue;
		for (int i = 0; i < listEnemies.size; i++)
		{
			BaseEnemy enemy = listEnemies[i];
			float screenX = GameManager.Instance.gameCamera.WorldToScreenPoint(enemy.transform.position).x;
			float distance = Vector2.Distance(MyTransform.position, enemy.transform.position);
			// A target must be alive, strictly inside the screen's width and the closest so far in
			// 2D distance. If none qualifies, targetEnemy stays null and Attack does nothing.
			if (enemy.CurrentHp > 0 && screenX > 0 && screenX < Screen.width && distance < nearest)
			{
				nearest = distance;
				targetEnemy = enemy;
			}
		}
	}

	protected virtual void Move()
	{
		// The goal is 5 units left of the player, with a 1-unit dead zone. For example, with the
		// player at 100 and the hostage at 92, dx = 3, so the hostage runs right.
		float dx = playerTransform.position.x - 5 - MyTransform.position.x;
		if (Mathf.Abs(dx) < 1)
		{
			CurrentActionType = ActionType.IDLE;
			MyRigidbody.velocity = Vector3.up * MyRigidbody.velocity.y;
			return;
		}
		CurrentActionType = ActionType.RUN_FORWARD;
		MyTransform.localEulerAngles = new Vector3(0, dx < 0 ? 180 : 0, 0);
		// The speed is 1000 × fixedDeltaTime, 20 units/s at the default 0.02 step; vertical
		// velocity is preserved.
		MyRigidbody.velocity = Vector3.right * Mathf.Sign(dx) * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
	}

	public override void Attack()
	{
		if (targetEnemy == null)
		{
			return;
		}
		// The timer only advances while a target exists.
		elapsedTimeToNextShoot += Time.deltaTime;
		if (elapsedTimeToNextShoot > timeToNextShoot)
		{
			elapsedTimeToNextShoot = 0;
			// The hostage turns toward the target just before firing, overriding the facing Move
			// set this frame.
			MyTransform.localEulerAngles = new Vector3(0, targetEnemy.transform.position.x < MyTransform.position.x ? 180 : 0, 0);
			CurrentWeapon.CreateBullet(targetEnemy.transform.position);
		}
	}
}
