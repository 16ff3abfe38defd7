/*
 * Fires an arrow, keeps it pointed along its flight path, and pins it to whatever it strikes. A
 * character that is hit takes damage and is slowed. RecoverySpeed later restores that character's
 * speed and removes the arrow. OnDisable runs the same restore, so the slow ends even if the arrow
 * is removed early.
 */
using UnityEngine;

public class BowBullet : BulletBase
{
    private CharacterEntity player;

    public override void BulletFly(Vector3 mPosTarget)
    {
        // The velocity is set only once, at launch; from then on the rigidbody's physics carry the
        // arrow.
        MyRigidbody.velocity = Util.BallisticVelForBow(mPosTarget, transform.position);
    }

    void OnCollisionEnter(Collision collision)
    {
        // Objects whose tag matches WeaponFire are ignored, so the arrow keeps flying through
        // them.
        if (WeaponFire.Equals(collision.gameObject.tag))
        {
            return;
        }

        // Freezing the rigidbody and disabling the collider stop the stuck arrow from moving or
        // hitting again. With gravity off, Update also stops turning it.
        MyRigidbody.useGravity = false;
        MyRigidbody.isKinematic = true;
        MyRigidbody.drag = 1000f;
        MyRigidbody.freezeRotation = true;
        MyRigidbody.rotation = transform.rotation;
        GetComponent<BoxCollider>().enabled = false;

        Vector3 angles = transform.localEulerAngles;
        transform.localEulerAngles = Vector3.zero;
        transform.parent = collision.transform;
        // The angles are cleared before reparenting, then put back with z multiplied by the
        // target's x scale. On a mirrored target (x scale -1), a 30° tilt becomes -30°.
        angles.z *= collision.transform.localScale.x;
        transform.localEulerAngles = angles;
        transform.localScale = collision.transform.localScale;

        CharacterEntity character = collision.gameObject.GetComponent<CharacterEntity>();
        // The character may be null when the arrow hits scenery; GetHit then only records it.
        GetHit(character, true);

        Invoke("DeleteBow", 5f);
    }

    public override void GetHit(CharacterEntity character, bool isBody)
    {
        player = character;
        if (character != null)
        {
            if (character.CurrentHp <= 0)
            {
                return;
            }

            float realDamage = 0f;
            character.DetectDirectionOfAttack(CurrentDirection);

            if (isBody)
            {
                if (character.tag.Equals("Player"))
                {
                    // Example with Attack 40 and Defence 20: a player takes (20 - 5) / 10 = 1.5
                    // and an enemy takes 15. A non-body hit deals 0 but still slows the target.
                    realDamage = (Attack / 2f - character.Defence / 4f) / 10f;
                }
                else if (character.tag.Equals("Enemy"))
                {
                    realDamage = Attack / 2f - character.Defence / 4f;
                }
            }
            
            character.GetShootAtContact(realDamage, transform.localPosition);
            
            if(character.CurrentCharacterType == CharacterType.ENEMY){
            	character.Speed /= 4;
            } else {
            	character.Speed /= 2;
			}
            Invoke("RecoverySpeed", 5);
        }
    }

    void Update()
    {
        if (MyRigidbody.useGravity)
        {
            Vector3 force = MyRigidbody.velocity;
            float rotationZ = Mathf.Atan2(force.y, force.x) * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);
        }
    }

    private void RecoverySpeed()
    {
        if (player != null)
        {
            player.RecoverySpeed();
            DeleteBow();
        }
    }

    public void DeleteBow()
    {
        Destroy(gameObject);
    }

    void OnDisable()
    {
        RecoverySpeed();
    }
}
