using UnityEngine;

public class TowerEnemy : BaseEnemy
{
	void Start()
	{
		MyTransform = transform;
		CurrentCharacterType = CharacterType.ENEMY;
		Level = GameManager.Instance.LevelStage;
		DistanceToTarget = 50;
		MinTimeAttack = 0.5f;
		MaxTimeAttack = 1.5f;
		TimeToNextShoot = MaxTimeAttack;
		CreateWeapon(WeaponType.TOWER);
		IsInited = true;
	}

	public override void DoUpdate()
	{
		CheckAttack();
	}

	public override void GetShootAtContact(float damage, Vector3 contactPoint)
	{
	}
}
