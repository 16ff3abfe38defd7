/*
 * Implements an explosive oil barrel that blocks movement until it is shot down. Init runs on
 * every enable: it resets HP, sprite and physics, and adds the barrel to MapManager's obstruction
 * list. Bullets lower HP, and at zero Fire damages characters within radiusFire and pushes
 * same-named barrels. Then, 1.5 s later, RemoveFence releases the characters the barrel stopped,
 * clears stuck projectiles, disables the barrel and unregisters it. Touching a Default-layer
 * object makes the barrel kinematic after a second, and touching a Player-layer object force-stops
 * that object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class OilEntity : CharacterEntity
{
    public Transform centerOfMass;
    Transform HpBar;
    tk2dClippedSprite HpBarContent;
    Collider[] hitColliders;
    public float radiusFire = 10f;
    /// <summary>
    /// Characters force-stopped by touching the barrel; RemoveFence releases them.
    /// </summary>
    ArrayList stoppedCharacters;
    CharacterEntity characterEntity;
    tk2dSprite CurrentSprite;
    public Transform posTrigger;
    public float radius;
    /// <summary>
    /// Explosion prefab loaded in Init and spawned by Fire.
    /// </summary>
    GameObject mExplode;
    float power = 100f;

    #region Start, gameObject running
    void Awake()
    {
        // Saves the starting layer, because the explosion switches the barrel to the player's
        // layer and OnEnable restores it on reuse.
        orgLayer = this.gameObject.layer;
    }

    void OnEnable()
    {
        Init();
        this.gameObject.layer = orgLayer;
    }

    /// <summary>
    /// attack 500 drives GetHit damage. The HP bar starts hidden and appears on the first hit.
    /// </summary>
    public override void Init(params object[] inputs)
    {
        base.Init();
        isFire = false;
        CurrentCharacterType = CharacterType.ENEMY;
        CurrentActionType = ActionType.IDLE;
        CurrentHp = MaxHP = 120;
        Defence = 30;
        attack = 500;
        Diffusion = false;
        HpBar = Utilizer.FindChildByName(transform, "HpBar");
        HpBarContent = Utilizer.FindChildByName(HpBar, "Hp").GetComponent<tk2dClippedSprite>();
        CurrentSprite = GetComponent<tk2dSprite>();
        CurrentSprite.SetSprite("oil_barrel");
        rigidbody.drag = 20;
        HpBarContent.transform.parent.gameObject.SetActive(false);
        this.rigidbody.isKinematic = false;
        stoppedCharacters = new ArrayList();
        mExplode = MyPrefabManager.GetCommonPrefabPath("ExplosionBig") as GameObject;
        // The centre of mass comes from the centerOfMass child, which sets how the barrel tips
        // when pushed.
        rigidbody.centerOfMass = centerOfMass.localPosition;
        // Added on each enable; RemoveFence removes it when the barrel is disabled.
        MapManager.Instance.ListObstructions.Add(MyTransform);
    }

    private float attack;
    private bool isFire;
    private int orgLayer = 0;

    #endregion
    public override void GetShootAtContact(float damage, Vector3 contactPoint)
    {
        if (CurrentActionType == ActionType.DIED)
        {
            return;
        }

        CurrentHp -= damage;

        HpBar.gameObject.SetActive(true);

        HpBarContent.ClipRect = new Rect(CurrentHp / MaxHP - 1, 0, 1, 1);

        // A hit spark is spawned at the contact x/y as a child of the barrel.
        GameObject bloodEffect = Instantiate(ShootToSteelEffect) as GameObject;
        bloodEffect.transform.parent = transform;
        bloodEffect.transform.position = new Vector2(contactPoint.x, contactPoint.y);
        bloodEffect.SetActive(true);
        bloodEffect.GetComponent<ParticleSystem>().Play();

        if (CurrentHp <= 0)
        {
            this.rigidbody.isKinematic = false;
            CurrentSprite.SetSprite("oil_barrel_explode");
            HpBar.gameObject.SetActive(false);
            // Fire runs while HP is already at or below zero, so when the sphere test finds the
            // barrel itself, GetHit skips it.
            Fire();
            CurrentActionType = ActionType.DIED;
            // The layer switch lasts until the barrel is disabled 1.5 s later and re-enabled.
            this.gameObject.layer = CharacterManager.Instance.player.gameObject.layer;
            Invoke("RemoveFence", 1.5f);
        }
        AudioManager.Instance.PlayRicochetSound(RicochetType.BULLET);
    }

    #region fire

    void Fire()
    {
        isFire = true;
        float scale = 1f;

        GameObject effect = Instantiate(mExplode) as GameObject;
        effect.transform.parent = CharacterManager.Instance.transform;
        effect.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, -0.1f);
        effect.transform.localScale = new Vector3(scale, scale, 1);
        effect.SetActive(true);

        // The sphere test catches every collider, including the barrel itself and
        // non-characters, so GetHit must tolerate a null character.
        hitColliders = Physics.OverlapSphere(this.transform.position, radiusFire);
        for (int i = 0; i < hitColliders.Length; i++)
        {
            CharacterEntity character = hitColliders[i].gameObject.GetComponent<CharacterEntity>();
            GetHit(character, true);
            // Explosion force goes only to rigidbodies whose object name equals this barrel's. It
            // uses radius (not radiusFire), an upward modifier of 10 and an origin jittered by up
            // to 2 units in x.
            if (hitColliders[i].rigidbody && hitColliders[i].gameObject.name.Equals(this.gameObject.name))
            {
                hitColliders[i].rigidbody.AddExplosionForce(power * 100, this.transform.position + new Vector3(Random.Range(-2f, 2f), 0), radius, 10);
            }
        }
        AudioManager.Instance.PlayExplodeSound(WeaponType.ROCKET);
        CharacterManager.Instance.player.ReleaseOil();
    }

    /// <summary>
    /// Damage is half of attack minus a quarter of Defence, and players take a fifth of that. For
    /// example, with attack 500 and Defence 40, an enemy takes 250 - 10 = 240 and a player takes
    /// 48. Other tags get 0 but still receive the call, and characters already at 0 HP are skipped.
    /// </summary>
    public virtual void GetHit(CharacterEntity character, bool isBody)
    {
        float totalAttack = 0;
        if (character != null)
        {
            if (character.CurrentHp <= 0)
            {
                return;
            }

            if (character.tag.Equals("Player"))
            {

                totalAttack = ((attack / 2.0f) - character.Defence / 4.0f) / 5.0f;
            }
            else if (character.tag.Equals("Enemy"))
            {
                totalAttack = ((attack / 2.0f) - character.Defence / 4.0f);
            }

            // The contact point passed is the barrel's local position, not the character's.
            character.GetShootAtContact(totalAttack, transform.localPosition);
        }
    }
    #endregion

    #region Running

    void Update()
    {
        // Keeps the HP bar level until the barrel explodes.
        if (isFire) return;
        HpBar.eulerAngles = Vector3.zero;
    }
    #endregion

    #region process hit
    /// <summary>
    /// Collisions are ignored after the explosion. Landing on a Default-layer object while alive
    /// removes drag and makes the barrel kinematic after 1 s, so it stays in place.
    /// </summary>
    public override void OnCollisionEnter(Collision collision)
    {
        if (isFire)
        {
            return;
        }

        string layer = LayerMask.LayerToName(collision.gameObject.layer);

        if (layer.Equals("Default") && CurrentHp > 0)
        {
            StartCoroutine(IESetKinematic());
            this.rigidbody.drag = 0;
            // Counter-rotates the bar against the barrel's tilt.
            HpBar.transform.localEulerAngles = new Vector3(-transform.localEulerAngles.x, -transform.localEulerAngles.x, -transform.localEulerAngles.z);
        }
        else if (layer.Equals("Player"))
        {
            characterEntity = collision.gameObject.GetComponent<CharacterEntity>();
            stoppedCharacters.Add(characterEntity);
            characterEntity.ForceStop = true;
            return;
        }
    }
    IEnumerator IESetKinematic()
    {
        yield return new WaitForSeconds(1f);
        this.rigidbody.isKinematic = true;
    }

    /// <summary>
    /// Invoked 1.5 s after the explosion.
    /// </summary>
    void RemoveFence()
    {
        for (int i = 0; i < stoppedCharacters.Count; i++)
        {
            if ((CharacterEntity)stoppedCharacters[i] != null)
            {
                ((CharacterEntity)stoppedCharacters[i]).ForceStop = false;
            }
        }

        // Projectile children are removed through their own methods before the barrel is disabled.
        foreach (Transform child in transform)
        {
            if (child.GetComponent<ShurikenBullet>() != null)
            {
                child.GetComponent<ShurikenBullet>().RemoveBullet(null);
            }
            else if (child.GetComponent<BowBullet>() != null)
            {
                child.GetComponent<BowBullet>().DeleteBow();
            }
        }
        gameObject.SetActive(false);
        MapManager.Instance.ListObstructions.Remove(MyTransform);
    }
    #endregion

    #region Destroy obj

    /// <summary>
    /// Draws in the editor only: red shows the push radius and white the damage radius, both at
    /// posTrigger.
    /// </summary>
    void OnDrawGizmos()
    {
        Gizmos.color = new Color(1, 0, 0, 0.5F);
        Gizmos.DrawSphere(posTrigger.transform.position, radius);

        Gizmos.color = new Color(1, 1, 1, 0.5F);
        Gizmos.DrawSphere(posTrigger.transform.position, radiusFire);
    }
    #endregion
}
