/*
 * Shared base for characters, holding stats, cached components and overridable hooks. Init must
 * run before anything touches MyTransform, MyRigidbody or CurrentAnimator.
 */
using UnityEngine;

public class CharacterEntity : MonoBehaviour
{
	public float CurrentHp;
	public float MaxHP;
	public float Defence;
	public float Speed;
	public float OrgSpeed;
	public int Level;
	public bool Diffusion;
	public bool IsInited;
	public bool IsHit;
	public bool ForceStop;
	public Vector3 NearestIdlePosition;
	public CharacterType CurrentCharacterType;
	public tk2dSpriteAnimator CurrentAnimator;
	public WeaponBase CurrentWeapon;
	public Transform MyTransform;
	public Rigidbody MyRigidbody;
	public GameObject ShootToSteelEffect;

	public virtual ActionType CurrentActionType { get; set; }

	public virtual void Init(params object[] inputs)
	{
		MyTransform = transform;
		MyRigidbody = rigidbody;
		CurrentAnimator = GetComponentInChildren<tk2dSpriteAnimator>();
	}

	public virtual void DoUpdate()
	{
	}

	public virtual void Attack()
	{
	}

	public virtual void Died()
	{
		MyRigidbody.velocity = Vector3.zero;
	}

	public virtual void GetShootAtContact(float damage, Vector3 contactPoint)
	{
	}

	public virtual void GetHit(float damage)
	{
	}

	public void DetectDirectionOfAttack(Vector3 direction)
	{
	}

	/// <summary>
	/// Undoes temporary speed changes by restoring OrgSpeed.
	/// </summary>
	public void RecoverySpeed()
	{
		Speed = OrgSpeed;
	}

	public virtual void OnCollisionEnter(Collision collision)
	{
		// Drag is cleared only on contact with objects on the layer named "Default".
		if (LayerMask.LayerToName(collision.gameObject.layer).Equals("Default"))
		{
			rigidbody.drag = 0;
		}
	}
}
