/*
 * Runs an allied katana fighter that is not the player: Start frees it, gives it 100 HP, swaps in
 * a katana weapon and registers it with CharacterManager. FindEnemy chooses targetEnemy from
 * listEnemies, Move walks toward that enemy or toward targetPosition, and Attack strikes once the
 * enemy is within one unit horizontally. targetEnemy is the shared state: FindEnemy sets it, while
 * Move drops it when the character is off screen and Attack drops it once the enemy's HP reaches
 * zero.
 */
using System;
using UnityEngine;

public class KatanaPlayer : Hostage
{
    protected override void InitWeapon()
    {
        // Hides the inherited weapon and loads the katana prefab, whose WeaponBase component
        // becomes CurrentWeapon.
        base.orgWeapon.gameObject.SetActive(false);
        GameObject katana = UnityEngine.Object.Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/KATANA")) as GameObject;

        this.CurrentWeapon = katana.GetComponent<WeaponBase>();
        katana.transform.parent = this.handTransform;
        katana.transform.localPosition = Vector3.zero;
        this.CurrentWeapon.Init(this, WeaponType.SNIPER);
        // Parent and zero local offset are set again after Init, so the katana sits at the hand
        // origin when ChangeWeapon runs.
        katana.transform.parent = this.handTransform;
        katana.transform.localPosition = Vector3.zero;
        this.CurrentWeapon.ChangeWeapon();
    }

    protected override void Start()
    {
        base.Start();
        this.isFreedom = true;
        this.isMe = false;
        this.IsWeak = false;
        this.CurrentHp = this.MaxHP = 100f;
        this.InitWeapon();
        CharacterManager.Instance.AddHostage(this);
    }

    protected override void Move()
    {
        float screenX = GameManager.Instance.gameCamera.WorldToScreenPoint(base.transform.position).x;
        // Outside the screen's horizontal range, the character drops its target and heads for a
        // fresh point 5 to 20 units right of the player.
        if (screenX <= 0f || screenX >= Screen.width)
        {
            this.targetEnemy = null;
            this.CurrentActionType = ActionType.RUN_FORWARD;
            this.targetPosition = new Vector3(this.playerTransform.position.x + UnityEngine.Random.Range(5f, 20f), this.playerTransform.position.y, this.playerTransform.position.z);
            // Horizontal speed is fixedDeltaTime times Speed, so Speed 300 at 0.02 gives 6 units
            // per second; the current vertical velocity is kept.
            this.MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
        }
        else if (this.targetEnemy != null)
        {
            // A one-unit band around the target leaves velocity unchanged, and the rotation turns
            // the character to face its direction of travel.
            if (base.transform.position.x > this.targetEnemy.transform.position.x + 1f)
            {
                base.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                this.MyRigidbody.velocity = Vector3.left * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
            }
            else if (base.transform.position.x < this.targetEnemy.transform.position.x - 1f)
            {
                base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                this.MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
            }
        }
        else if (base.transform.position.x > this.targetPosition.x + 1f)
        {
            base.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
            this.MyRigidbody.velocity = Vector3.left * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
        }
        else if (base.transform.position.x < this.targetPosition.x - 1f)
        {
            base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
            this.MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * this.Speed + Vector3.up * this.MyRigidbody.velocity.y;
        }
    }

    public override void Attack()
    {
        if (this.targetEnemy != null)
        {
            // Strikes need the target within one unit horizontally; a dead target is cleared
            // instead.
            if (Mathf.Abs(this.targetEnemy.transform.position.x - base.transform.position.x) <= 1f)
            {
                if (this.targetEnemy.CurrentHp <= 0f)
                {
                    this.targetEnemy = null;
                    return;
                }
                // The cooldown counts up by deltaTime and resets on each strike, after which the
                // gap becomes 0.5 seconds.
                if (this.elapsedTimeToNextShoot > this.timeToNextShoot)
                {
                    this.elapsedTimeToNextShoot = 0f;
                    if (base.transform.position.x > this.targetEnemy.transform.position.x)
                    {
                        base.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
                    }
                    else
                    {
                        base.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
                    }
                    this.CurrentWeapon.CreateBullet(this.targetEnemy.transform.position);
                    this.timeToNextShoot = 0.5f;
                }
                else
                {
                    this.elapsedTimeToNextShoot += Time.deltaTime;
                }
            }
        }
    }

    protected override void FindEnemy()
    {
        this.CurrentActionType = ActionType.RUN_FORWARD;
        if (this.targetEnemy == null || (this.targetEnemy != null && this.targetEnemy.CurrentHp <= 0f))
        {
            int index = 0;
            // Walks neighbouring pairs and moves index to i + 1 when enemy i has ForceFollowPlayer
            // and enemy i + 1 is nearer than the current pick; one enemy leaves index at 0.
            for (int i = 0; i < this.listEnemies.size - 1; i++)
            {
                if (this.listEnemies[i].ForceFollowPlayer && Vector3.Distance(base.transform.position, this.listEnemies[index].transform.position) > Vector2.Distance(base.transform.position, this.listEnemies[i + 1].transform.position))
                {
                    index = i + 1;
                }
            }
            // With an empty list the index check fails, and the chosen enemy must also be left of
            // the screen's right edge and alive.
            if (index < this.listEnemies.size && GameManager.Instance.gameCamera.WorldToScreenPoint(this.listEnemies[index].transform.position).x < Screen.width && this.listEnemies[index].CurrentHp > 0f)
            {
                this.targetEnemy = this.listEnemies[index];
                this.CurrentActionType = ActionType.RUN_FORWARD;
            }
        }
    }
}
