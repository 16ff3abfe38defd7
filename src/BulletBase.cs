/*
 * Projectile logic. InitData aims the bullet, and BulletFly gives it constant velocity and a
 * matching rotation. On collision it damages a character that is not on the shooter's side.
 * DontGoThroughThings removes bullets that have flown far off screen.
 */
using UnityEngine;

public class BulletBase : MonoBehaviour
{
	public Rigidbody MyRigidbody;
	public string WeaponFire;
	public float Attack;
	public Vector3 CurrentDirection;
	private float speed;

	public void InitData(float attack, float speed, float angle, bool isPlayer, bool diffusion, Transform from, Vector2 to)
	{
		MyRigidbody = rigidbody;
		Attack = attack;
		this.speed = speed;
		// This tag names the shooter's side. Collisions with objects carrying the same tag are
		// ignored.
		WeaponFire = isPlayer ? "Player" : "Enemy";
		if (diffusion)
		{
			// Diffusion adds up to ±5° of random spread.
			angle += Random.Range(-5f, 5f);
		}
		// The shooter-to-target vector is rotated by the angle about z. BulletFly then aims from
		// the bullet's own position toward from + offset.
		Vector3 offset = Quaternion.Euler(0, 0, angle) * new Vector3(to.x - from.position.x, to.y - from.position.y, 0);
		CurrentDirection = offset.normalized;
		BulletFly(from.position + offset);
	}

	public virtual void BulletFly(Vector3 target)
	{
		Vector3 direction = new Vector3(target.x - transform.position.x, target.y - transform.position.y, 0).normalized;
		MyRigidbody.useGravity = false;
		// Speed is scaled by 10, so speed 5 moves the bullet at 50 units/s.
		MyRigidbody.velocity = direction * speed * 10;
		transform.rotation = Quaternion.AngleAxis(Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg, Vector3.forward);
	}

	public virtual void GetHit(CharacterEntity character, bool isBody)
	{
		if (character.CurrentHp <= 0)
		{
			return;
		}
		character.DetectDirectionOfAttack(CurrentDirection);
		// Damage is Attack/2 − Defence/4; for example, attack 20 against defence 6 gives 10 − 1.5
		// = 8.5. The result can be negative.
		character.GetShootAtContact(Attack / 2f - character.Defence / 4f, transform.position);
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		CharacterEntity character = collision.gameObject.GetComponent<CharacterEntity>();
		if (character != null && !collision.gameObject.tag.Equals(WeaponFire))
		{
			GetHit(character, true);
			BulletManager.Instance.RemoveBullet(this);
		}
	}

	public void DontGoThroughThings()
	{
		Vector3 p = GameManager.Instance.gameCamera.WorldToScreenPoint(transform.position);
		// Bullets are removed once more than a full screen width or height beyond any edge, e.g.
		// at screen x below −W or above 2W.
		if (p.x < -Screen.width || p.x > 2 * Screen.width || p.y < -Screen.height || p.y > 2 * Screen.height)
		{
			BulletManager.Instance.RemoveBullet(this);
		}
	}
}
