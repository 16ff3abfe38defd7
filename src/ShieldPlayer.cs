using UnityEngine;

/// <summary>
/// Shield player.
/// </summary>
public class ShieldPlayer : Hostage
{

	/// <summary>
	/// Init weapon.
	/// </summary>
	protected override void InitWeapon()
	{
		orgWeapon.gameObject.SetActive(false);
		GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/SHIELD")) as GameObject;
		CurrentWeapon = go.GetComponent<WeaponBase>();
		go.transform.parent = handTransform;
		go.transform.localPosition = Vector3.zero;
		// The SHIELD prefab is set up with the SNIPER weapon type.
		CurrentWeapon.Init(this, WeaponType.SNIPER);
		go.transform.parent = handTransform;
		go.transform.localPosition = Vector3.zero;
		CurrentWeapon.ChangeWeapon();
	}

	/// <summary>
	/// Start this instance.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		// The companion starts already free and at full health of 100, then registers itself with
		// the character manager.
		isFreedom = true;
		isMe = false;
		IsWeak = false;
		CurrentHp = MaxHP = 100;
		InitWeapon();
		CharacterManager.Instance.AddHostage(this);
	}

	/// <summary>
	/// Move this instance.
	/// </summary>
	protected override void Move()
	{
		//Dừng lại trước khi kịp gặp player để không bị lỗi
		if (transform.position.x < playerTransform.position.x + 5)
		{
			// Runs right until it is 5 units ahead of the player, then stops so the two never run
			// into each other.
			CurrentActionType = ActionType.RUN_FORWARD;
			MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
		}
		else
		{
			CurrentActionType = ActionType.IDLE;
		}
	}

	/// <summary>
	/// Attack this instance.
	/// </summary>
	public override void Attack()
	{
		//Do nothing
	}

	/// <summary>
	/// Finds the enemy.
	/// </summary>
	protected override void FindEnemy()
	{
		//Do nothing
	}
}
