using System.Collections;
using UnityEngine;

public class WeaponBase : MonoBehaviour
{
	private const float BULLET_SPEED = 6f;

	// PISTOL, MACHINEGUN, SHOTGUN, BOW, GRENADE, SNIPER, ROCKET, CHAINSAW, KNIFE, SHURIKEN, KATANA, FLAMETHROWER, SUPPORTBOMBING, DRONE_SHOT, TOWER
	private static readonly float[] ATTACK = { 20, 14, 40, 40, 80, 60, 100, 30, 25, 30, 50, 20, 100, 300, 12 };
	private static readonly int[] BULLET_MAX = { 12, 40, 6, 8, 4, 5, 3, 50, 20, 15, 100, 60, 2, 100, 100 };
	private static readonly float[] RELOAD_TIME = { 1.2f, 2f, 2f, 1.5f, 2.5f, 2.5f, 3f, 2f, 1f, 1.5f, 1f, 2.5f, 4f, 1f, 1f };
	private static readonly float[] FIRE_DELAY = { 0.25f, 0.08f, 0.6f, 0.5f, 0.8f, 1f, 1f, 0.05f, 0.2f, 0.25f, 0.3f, 0.05f, 1.5f, 0.3f, 0.1f };

	public bool IsVibrating;
	public bool IsReloading;
	public int BulletCurrent;
	public int BulletMax;
	public int Level;
	public float ReloadTime;

	private CharacterEntity owner;
	private WeaponType type;
	private float attack;
	private BulletBase bulletPrefab;

	public void Init(CharacterEntity owner, WeaponType type)
	{
		this.owner = owner;
		this.type = type;
		Level = owner.CurrentCharacterType == CharacterType.PLAYER ? SaveManager.MyProfile.GetLevel(type) : owner.Level;
		attack = ATTACK[(int)type] * (1 + (Level - 1) * 0.25f);
		BulletMax = BulletCurrent = BULLET_MAX[(int)type];
		ReloadTime = RELOAD_TIME[(int)type];
		Object asset = MyPrefabManager.GetCommonPrefabPath("Bullet/" + type);
		if (asset == null)
		{
			asset = MyPrefabManager.GetCommonPrefabPath("LaserBulletSmallPlayer");
		}
		bulletPrefab = ((GameObject)asset).GetComponent<BulletBase>();
	}

	public void ChangeWeapon()
	{
		gameObject.SetActive(true);
	}

	public void AnimationChangeWeapon()
	{
		gameObject.SetActive(false);
		owner.CurrentWeapon.ChangeWeapon();
	}

	public void CreateBullet(Vector3 target)
	{
		BulletBase bullet = bulletPrefab.Spawn(transform.position);
		bullet.InitData(attack, BULLET_SPEED, 0, owner.CurrentCharacterType == CharacterType.PLAYER, owner.Diffusion, transform, target);
		BulletManager.Instance.AddBulletList(bullet);
		AudioManager.Instance.PlayWeaponAttackSound(type);
		IsVibrating = true;
		Invoke("StopVibrating", FIRE_DELAY[(int)type]);
		if (owner == CharacterManager.Instance.player && !CharacterManager.Instance.player.UnlimitedBullet)
		{
			BulletCurrent--;
			HUDManager.Instance.SetBulletCurrent(BulletCurrent);
		}
	}

	private void StopVibrating()
	{
		IsVibrating = false;
	}

	public void ReloadAnimation()
	{
		StartCoroutine(IEReload());
	}

	private IEnumerator IEReload()
	{
		transform.localEulerAngles = new Vector3(0, 0, -30);
		while (IsReloading)
		{
			yield return null;
		}
		transform.localEulerAngles = Vector3.zero;
	}

	public void HandleWhenPlayerDied()
	{
		transform.localEulerAngles = new Vector3(0, 0, -90);
	}
}
