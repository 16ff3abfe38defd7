/*
 * Drives the player character each frame. DoUpdate reads the joystick, or runs the scripted intro
 * walk, and passes the vector to CommonMovementMethod, which chooses jump, run, rush, dodge or
 * idle by setting CurrentActionType; that setter plays the matching sound and animation.
 * GetShootAtContact and GetHit drain the electric shield first, then HP, and update the HUD bar
 * and the dying alert; at zero HP Died saves the distance as the mode's score. InitListWeapon
 * builds a slot-indexed weapon list from the saved profile, which ChangeWeapon, Target and
 * ReloadManual then read. Init must run before DoUpdate, since it creates the list, the shield and
 * the jump dust.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Player entity_ scripts.
/// </summary>
public class PlayerEntity_Scripts : CharacterEntity
{
	/// <summary>
	/// At or below 30 HP CheckDyingEffect starts the slow dying-alert pulse; at or below
	/// DYING_HP_LEVEL2 it picks the faster one.
	/// </summary>
	private const float DYING_HP_LEVEL1 = 30f;

	private const float DYING_HP_LEVEL2 = 15f;

	/// <summary>
	/// RushWait multiplies Speed by this for the burst and divides it back afterwards, so 1050
	/// becomes 2100 and then returns to 1050.
	/// </summary>
	private const float RUSH_ACCELERATOR = 2f;

	/// <summary>
	/// Stays true until MoveAtStartGame carries the player past local x -20; until then joystick
	/// input is ignored.
	/// </summary>
	private bool isRunAtStartGame = true;

	/// <summary>
	/// Upward velocity change applied at jump start.
	/// </summary>
	public float power = 95f;

	/// <summary>
	/// Rigidbody drag set at jump start. CommonMovementMethod also reads it as an airborne marker:
	/// while isJump is set, a drag below this value ends the jump.
	/// </summary>
	public float drag = 5f;

	//mWeaponList[0] for normal weapon. mWeaponList[1], mWeaponList[2] is special weapon
	private ArrayList mWeaponList;

	private float mTimeRushStart;

	private GameObject burnEffect;

	public GameObject mTarget;

	public GameObject mTargetPoint;

	public GameObject RushEffect;

	public GameObject ReloadWarningEffect;

	public ShieldElectric mShieldElectric;

	private bool isFeverTime;

	public ArrayList WeaponList
	{
		get
		{
			return mWeaponList;
		}
		set
		{
			mWeaponList = value;
		}
	}

	private Transform WeaponTransform;

	private UIButton m;

	private Vector3 movement;

	public Vector2 actionMovePos;

	public UIJoystick mJoystick;

	private ParticleSystem JumpDust;

	public bool X2Coin
	{
		get
		{
			return x2Coin;
		}
		set
		{
			x2Coin = value;
		}
	}

	public bool UnlimitedBullet
	{
		get
		{
			return unlimitedBullet;
		}
		// Any assignment, on or off, restarts the 30 second countdown kept in DoUpdate and shows
		// or hides the effect object.
		set
		{
			unlimitedBullet = value;
			unlimitedTimeCount = 0;
			unlimitEff.SetActive(unlimitedBullet);
		}
	}

	/// <summary>
	/// Direction of the current rush; while isFly is set, it keeps CommonMovementMethod moving that
	/// way whatever the stick does.
	/// </summary>
	private bool RushToRight;

	/// <summary>
	/// Set by Rush and cleared as soon as RushWait starts, so one press gives one burst.
	/// </summary>
	private bool isRush;

	/// <summary>
	/// True for the 0.2 seconds of a rush; it blocks new rushes, the reload warning and stick
	/// steering.
	/// </summary>
	private bool isFly;

	private RaycastHit[] hitInfo;

	/// <summary>
	/// New-score badge that ShowNewScore parents to the player; DoUpdate copies the player's
	/// rotation onto it.
	/// </summary>
	private Transform info;

	/// <summary>
	/// Seconds since the jump started; it drives the leftward drift in DoUpdate and is reset at
	/// JUMP_END.
	/// </summary>
	private float jumpDuration;

	private float currentDistanceToOil;

	private bool isJump;

	public bool IsFeverTime
	{
		get
		{
			return isFeverTime;
		}
		// Also switches the diamond bonus on ItemManager, so fever time and bonus diamonds stay in
		// step.
		set
		{
			isFeverTime = value;
			ItemManager.Instance.BonusDiamond = value;
		}
	}

	public override void Init(params object[] inputs)
	{
		JumpDust = CharacterManager.Instance.transform.FindChildByName("JumpDust").GetComponent<ParticleSystem>();
		JumpDust.gameObject.SetActive(false);
		base.Init(inputs);
		CurrentCharacterType = CharacterType.PLAYER;
		// inputs[0] is unboxed straight to float, so it must be a boxed float; a boxed int would
		// throw InvalidCastException.
		MaxHP = (float)inputs[0];
		CurrentHp = MaxHP;
		mWeaponList = new ArrayList();
		Speed = 1050f;
		// In speed-up mode Speed becomes 1050 × 1.5 = 1575. OrgSpeed is read after the boost, so
		// it records the boosted value.
		if (GameManager.speedUp)
		{
			Speed *= 1.5f;
		}
		OrgSpeed = Speed;
		Diffusion = true;

		WeaponTransform = transform.FindChildByName("Weapon");

		mShieldElectric = transform.FindChildByName("SHIELDELECTRIC").GetComponent<ShieldElectric>();
		mShieldElectric.InitData(120, 1f, 0f, false, false, mShieldElectric.transform, mShieldElectric.transform.localPosition);
		mShieldElectric.gameObject.SetActive(false);

		IsInited = true;

		mTargetPoint.SetActive(false);
	}

	/// <summary>
	/// Refills the shield to its base power before showing it; the damage methods route damage to
	/// it only while it is active and protected.
	/// </summary>
	public void ActiveShieldElectric()
	{
		mShieldElectric.SetElectricPower(mShieldElectric.getElectricPowerBase());
		mShieldElectric.gameObject.SetActive(true);
	}

	public override void DoUpdate()
	{
		base.DoUpdate();
		// A dead player triggers Died once, because the check skips it when the state is already
		// DIED, and gets no movement, raycast or timers.
		if (CurrentHp <= 0)
		{
			if (CurrentActionType != ActionType.DIED)
			{
				Died();
			}
			return;
		}

		if (!isRunAtStartGame)
		{
			if (mJoystick != null)
			{
				movement = new Vector3(mJoystick.position.x, mJoystick.position.y, 0);
			}
			else
			{
				movement = new Vector3(0, 0, 0);
			}
			CommonMovementMethod(movement);
			if (mShieldElectric.gameObject.activeSelf)
			{
				mShieldElectric.DoUpdate();
			}
		}
		else
		{
			MoveAtStartGame();
		}
		// Casts a ray from 8.5 units above the player straight down for 9 units. Each hit on a
		// collider named "MeshPiece" lifts the player 0.5 units this frame, so two hits lift 1
		// unit.
		hitInfo = Physics.RaycastAll(new Vector3(transform.position.x, transform.position.y + 8.5f, transform.position.z), new Vector3(0, -10, 0), 9);

		foreach (RaycastHit hit in hitInfo)
		{
			if (hit.collider.name.Equals("MeshPiece"))
			{
				transform.position += new Vector3(0, 0.5f, 0);
			}
		}
		if (info != null)
		{
			info.localRotation = transform.localRotation;
		}
		// While airborne the player drifts left by a growing amount per frame: nothing for the
		// first 0.8 s, then 0.3, 0.6 after 2 s, 1 after 3.5 s and 3 after 5 s.
		if (isJump)
		{
			jumpDuration += Time.deltaTime;
			if (jumpDuration > 5f)
			{
				MyTransform.position += Vector3.left * 3f;
			}
			else if(jumpDuration > 3.5f)
			{
				MyTransform.position += Vector3.left * 1f;
				
			}
			else if (jumpDuration > 2f)
			{
				MyTransform.position += Vector3.left * 0.6f;
			}
			else if (jumpDuration > 0.8f)
			{
				MyTransform.position += Vector3.left * 0.3f;
			}
		}

		// Unlimited bullets last 30 seconds of accumulated frame time; the setter then resets the
		// count and hides the effect.
		if (unlimitedBullet)
		{
			unlimitedTimeCount += Time.deltaTime;
			if (unlimitedTimeCount >= 30)
			{
				UnlimitedBullet = false;
			}
		}
	}

	void FixedUpdate()
	{
		// While the oil patch stored by OnCollisionEnter is within 2.4 units in the XY plane, each
		// physics step pushes the player 1 unit left; ReleaseOil clears the reference and ends the
		// push.
		if (oilTransform != null && Vector2.Distance(MyTransform.position, oilTransform.position) < 2.4f)
		{
			MyTransform.position += Vector3.left;
		}
	}

	public void ReleaseOil()
	{
		oilTransform = null;
	}

	public override ActionType CurrentActionType
	{
		get
		{
			return base.CurrentActionType;
		}
		set
		{
			// Only real changes act, so assigning the same state every frame neither restarts
			// animations nor replays the action sound.
			if (base.CurrentActionType != value)
			{
				base.CurrentActionType = value;
				
				AudioManager.Instance.PlayActionSound(CurrentCharacterType, EnemyType.PISTOL_ENEMY, base.CurrentActionType);
				
				switch (base.CurrentActionType)
				{
				case ActionType.IDLE:	
					// An idle request does not cut off the ReloadWarning animation started by
					// Target.
					if (!CurrentAnimator.IsPlaying("ReloadWarning"))
					{
						CurrentAnimator.Play("Idle");
					}
					break;
				case ActionType.RUN_FORWARD:
					CurrentAnimator.Play("Run");
					break;
				case ActionType.RUN_BACK:
					CurrentAnimator.Play("RunBack");
					break;
				case ActionType.AVOID_UP:
					CurrentAnimator.Play("AvoidUp");
					break;
				case ActionType.AVOID_DOWN:
					CurrentAnimator.Play("AvoidDown");
					break;
				case ActionType.RUSH:
					CurrentAnimator.Play("Rush");
					break;
					// Target plays ReloadWarning itself before it sets this state, so nothing is
					// played here.
					case ActionType.RELOAD_WARNING:
					break;
				case ActionType.JUMP_START:
					CurrentAnimator.Play("JumpStart");
					break;
				case ActionType.JUMP_END:
					// Moves the dust 2.3 units below the player and re-enables it there by turning
					// it off and on. The jump flag and drift timer are cleared, and the
					// interpolation turned off at jump start is restored.
					JumpDust.Stop();
					JumpDust.gameObject.SetActive(false);
					JumpDust.transform.localPosition = transform.localPosition + new Vector3(0, -2.3f, 0);
					JumpDust.gameObject.SetActive(false);
					JumpDust.gameObject.SetActive(true);
					isJump = false;
					jumpDuration = 0;
					MyRigidbody.interpolation = RigidbodyInterpolation.Interpolate;
					CurrentAnimator.Play("JumpEnd");
					break;
				case ActionType.DIED:
					// Clears the hit callback so HitCompleteDelegate cannot switch a dead player
					// back to Idle.
					CurrentAnimator.AnimationCompleted = null;
					CurrentAnimator.Play("Die");
					break;
				default:
					break;
				}
			}
		}
	}

	/// <summary>
	/// Changes the weapon.
	/// </summary>
	/// <returns><c>true</c>, if weapon was changed, <c>false</c> otherwise.</returns>
	/// <param name="weaponIndex">Weapon index.</param>
	public virtual bool ChangeWeapon(int weaponIndex)
	{
		// weaponIndex must be a valid index into mWeaponList, and a slot that InitListWeapon
		// filled with null becomes the current weapon as it is. The old weapon's sounds stop
		// before the switch, and its change animation runs after CurrentWeapon is reassigned.
		if (CurrentActionType == ActionType.DIED)
		{
			return false;
		}
		
		WeaponBase preWeapon = CurrentWeapon;
		if (preWeapon != null)
		{
			MasterAudio.StopAllSoundsOfTransform(preWeapon.transform);
		}
		CurrentWeapon = (WeaponBase)mWeaponList[weaponIndex];
		if(preWeapon != null){
			preWeapon.AnimationChangeWeapon();
		}
		return true;
	}
	
	public void InitListWeapon()
	{
		// Destroys the weapons from a previous build so that a rebuild leaves no duplicates under
		// the weapon mount.
		for (int i = 0; i < mWeaponList.Count; i++)
		{
			if (mWeaponList[i] != null)
			{
				Destroy(((WeaponBase)mWeaponList[i]).gameObject);
			}
		}
		mWeaponList.Clear();

		for(int i = 0; i < SaveManager.MyProfile.ListActiveWeapon.Length; i++)
		{
			// A negative profile entry marks an empty slot; the null placeholder keeps list
			// indices equal to HUD slot indices.
			if(SaveManager.MyProfile.ListActiveWeapon[i] < 0)
			{
				HUDManager.Instance.ChangeListWeapon(WeaponType.NONE, 0, 0, i);
				mWeaponList.Add(null);
				continue;
			}
			GameObject go = Instantiate(MyPrefabManager.GetObjectPrefabPath("Weapon/" + ((WeaponType)SaveManager.MyProfile.ListActiveWeapon[i]).ToString())) as GameObject;
			// CurrentWeapon briefly points at each new weapon while it is set up; ChangeWeapon(0)
			// afterwards selects slot 0.
			CurrentWeapon = go.GetComponent<WeaponBase>();
			// The weapon is parented before its local position and scale are reset, so both become
			// relative to the weapon mount.
			go.transform.parent = WeaponTransform;
			CurrentWeapon.Init(this, (WeaponType)SaveManager.MyProfile.ListActiveWeapon[i]);
			go.transform.localPosition = Vector3.zero;
			go.transform.localScale = Vector3.one;		
			go.SetActive(false);
			HUDManager.Instance.ChangeListWeapon((WeaponType)SaveManager.MyProfile.ListActiveWeapon[i], CurrentWeapon.Level, CurrentWeapon.BulletMax, i);
			mWeaponList.Add(CurrentWeapon);
		}
		ChangeWeapon(0);
		HUDManager.Instance.ChangeTimeScale(0.55f);
	}
	
	public void TargetPress()
	{
	}
	
	/// <summary>
	/// create bullet with config bullet from weapon
	/// </summary>
	public void Target(bool isKeyboard = false)
	{
		if (CurrentActionType == ActionType.DIED)
		{
			return;
		}

		Vector2 targetPosition = new Vector2();
		// Takes the first touch that ended this frame; if there is none, the target stays at
		// (0,0).
		for (int touchScan = 0; touchScan < Input.touchCount; touchScan++)
		{
			if (Input.GetTouch(touchScan).phase == TouchPhase.Ended)
			{
				targetPosition = Input.GetTouch(touchScan).position;
				break;
			}
		}
		// With isKeyboard set, the screen position is used without conversion to world space.
		if (!isKeyboard)
		{
			targetPosition = GameManager.Instance.gameCamera.ScreenToWorldPoint(targetPosition);
		}

		if (MyTransform.position.x > targetPosition.x)
		{
			TurnPlayer(false);
		}
		else
		{
			TurnPlayer(true);
		}
		// Firing is blocked while the weapon vibrates or reloads, or when it is empty and
		// unlimited bullets are off. Only the empty case, outside a rush, shows the reload
		// warning, and the animation switches only from idle.
		if (CurrentWeapon.IsVibrating || CurrentWeapon.IsReloading || (CurrentWeapon.BulletCurrent < 1 && !CharacterManager.Instance.player.UnlimitedBullet))
		{
			if ((CurrentWeapon.BulletCurrent < 1 && !CurrentWeapon.IsReloading && !CurrentWeapon.IsVibrating) && !isFly)
			{
				if (CurrentActionType == ActionType.IDLE)
				{
					CurrentAnimator.StopAndResetFrame();
					CurrentAnimator.Play("ReloadWarning");
					CurrentActionType = ActionType.RELOAD_WARNING;
				}
				ReloadWarningEffect.SetActive(true);
				HUDManager.Instance.ReloadWarning[HUDManager.Instance.mCurrentWeapon].SetActive(true);
			}
		}
		else
		{
			CurrentWeapon.CreateBullet(targetPosition);
			mTarget.transform.position = targetPosition;
			mTarget.SetActive(true);
		}
	}
	
	public void Jump()
	{
	}

	/// <summary>
	/// Rush forward
	/// </summary>
	public void Rush()
	{
		// Only raises the flag; CommonMovementMethod starts RushWait on the next movement step in
		// the stick's direction.
		if(!isFly && !ForceStop)
		{
			isRush = true;
		}
	}
	
	public override void GetShootAtContact(float damage, Vector3 contactPoint)
	{
		// Scales incoming damage by difficulty: EASY halves it, HARD doubles it, HELL quadruples
		// it, so 20 damage on HELL becomes 80.
		switch (GameManager.Instance.mode)
		{
		case GameManager.GameMode.EASY:
			damage *= 0.5f;
			break;
		case GameManager.GameMode.HARD:
			damage *= 2;
			break;
		case GameManager.GameMode.HELL:
			damage *= 4;
			break;
			default:
			damage *= 1;
			break;
		}
		// An active, protected shield absorbs the whole scaled damage and HP is left untouched.
		if (mShieldElectric.gameObject.activeSelf && mShieldElectric.isProtected)
		{
			mShieldElectric.SetElectricPower(mShieldElectric.getElectricPower() - damage);
			ShowShieldHitEffect(contactPoint);
		}
		else
		{
			base.GetShootAtContact(damage, contactPoint);
			
			// Hit reactions interrupt only idle, run and rush states; jumps, dodges and the reload
			// warning keep their animation.
			if (CurrentActionType == ActionType.IDLE || CurrentActionType == ActionType.RUSH || CurrentActionType == ActionType.RUN_FORWARD || CurrentActionType == ActionType.RUN_BACK)
			{
				CurrentActionType = ActionType.IDLE;
				IsHit = true;
				// Contacts more than 0.06 above the player's local y play the headshot animation.
				if (contactPoint.y - this.transform.localPosition.y > 0.06f)
				{
					this.CurrentAnimator.Play("Headshot");
				}
				else
				{
					this.CurrentAnimator.Play("Hit");
				}
				AudioManager.Instance.PlayEffectSound(SoundEffectType.PLAYER_HIT);
				// HitCompleteDelegate clears IsHit when the clip ends, which lets
				// CommonMovementMethod steer again.
				this.CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
			}

			// In debug mode the hit still plays but no HP is lost.
			if (!GameManager.Instance.IsDebug)
			{
				CurrentHp -= damage;
			}

			if (CurrentHp <= 0)
			{
				Died();
				HUDManager.Instance.SetHpPlayerBar(0, MaxHP);
				HUDManager.Instance.SetHpPlayerBar(0, MaxHP);
			}
			else
			{
				HUDManager.Instance.SetHpPlayerBar(CurrentHp, MaxHP);
			}
			this.CheckDyingEffect();
		}
	}

	public override void GetHit(float damage)
	{
		// Unlike GetShootAtContact, damage is not scaled by difficulty and the state is not forced
		// to idle.
		if (mShieldElectric.gameObject.activeSelf && mShieldElectric.isProtected)
		{
			mShieldElectric.SetElectricPower(mShieldElectric.getElectricPower() - damage);
			ShowShieldHitEffect(transform.position);
		}
		else
		{
			base.GetHit(damage);
			if (CurrentActionType == ActionType.IDLE || CurrentActionType == ActionType.RUSH || CurrentActionType == ActionType.RUN_FORWARD || CurrentActionType == ActionType.RUN_BACK)
			{
				IsHit = true;
				this.CurrentAnimator.Play("Hit");
				AudioManager.Instance.PlayEffectSound(SoundEffectType.PLAYER_HIT);
				this.CurrentAnimator.AnimationCompleted = HitCompleteDelegate;
			}
			
			if (!GameManager.Instance.IsDebug)
			{
				CurrentHp -= damage;
			}
			
			if (CurrentHp <= 0)
			{
				Died();
			}
			else
			{
				HUDManager.Instance.SetHpPlayerBar(CurrentHp, MaxHP);
			}
			CheckDyingEffect();
		}
	}

	public void ShowShieldHitEffect(Vector3 contactPoint)
	{
		// Spawns a pooled "Energy" effect under the shield at the contact point, then pulls it
		// back within ±0.26 local units. The else-if chain tests x first and tests y only when x
		// is in range, so local (0.4, 0.5) becomes (0.26, 0.5). Local z is set to 0 and the z spin
		// is a random whole number from 0 to 359 degrees.
		burnEffect = PoolManager.Pools["Effect"].Spawn("Energy", mShieldElectric.transform).gameObject;
		burnEffect.transform.position = contactPoint;
		float burnEffect_x = burnEffect.transform.localPosition.x;
		float burnEffect_y = burnEffect.transform.localPosition.y;
		if (burnEffect.transform.localPosition.x > 0.26f)
		{
			burnEffect_x = 0.26f;
		}
		else if (burnEffect.transform.localPosition.x < -0.26f)
		{
			burnEffect_x = -0.26f;
		}
		else if (burnEffect.transform.localPosition.y > 0.26f)
		{
			burnEffect_y = 0.26f;
		}
		else if (burnEffect.transform.localPosition.y < -0.26f)
		{
			burnEffect_y = -0.26f;
		}
		burnEffect.transform.localPosition = new Vector3(burnEffect_x, burnEffect_y, 0);
		burnEffect.transform.localEulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 360));
	}

	public override void Died()
	{
		// This guard makes repeated calls harmless; DIED is set before base.Died and the weapon
		// cleanup run.
		if (CurrentActionType == ActionType.DIED)
		{
			return;
		}
		HUDManager.Instance.ClearHpBar();
		HUDManager.Instance.ChangeTimeScale(0.4f);
		CurrentActionType = ActionType.DIED;
		base.Died();
		CurrentWeapon.HandleWhenPlayerDied();
		// Saves the run distance to the current mode's score slot; any other mode saves nothing.
		switch (GameManager.Instance.mode)
		{
		case GameManager.GameMode.EASY:
			SaveManager.MyProfile.ScoreEasy = GameManager.Instance.GetDistance();
			break;
		case GameManager.GameMode.HARD:
			SaveManager.MyProfile.ScoreHard = GameManager.Instance.GetDistance();
			break;
		case GameManager.GameMode.HELL:
			SaveManager.MyProfile.ScoreHell = GameManager.Instance.GetDistance();
			break;
		case GameManager.GameMode.NORMAL:
			SaveManager.MyProfile.Score = GameManager.Instance.GetDistance();
			break;
		}
		// The score is pushed to Facebook only for a logged-in user.
		if (FB.IsLoggedIn)
		{
			FacebookManager.Instance.CallFBAPI(FacebookManager.TypeAction.CreateOrUpdateScore);
		}
	}

	private void CheckDyingEffect()
	{
		// For example, HP 20 pulses at 0.8, HP 10 at 0.3 and HP 40 stops the alert; at zero the
		// alert is paused at 0.5.
		if (CurrentHp <= 0)
		{
			// The lower the HP, the faster the alert pulses.
			DyingAlert.Instance.PauseWithValue(0.5f);
		}
		else if (CurrentHp <= DYING_HP_LEVEL2)
		{
			DyingAlert.Instance.StartTween(0.3f);
		}
		else if (CurrentHp <= DYING_HP_LEVEL1)
		{
			DyingAlert.Instance.StartTween(0.8f);
		}
		else
		{
			DyingAlert.Instance.StopTween();
		}
	}

	/// <summary>
	/// 10 mean 10%
	/// </summary>
	public void RecoveryHp(int percentHp)
	{
		// A dead player is not healed.
		if (CurrentHp <= 0)
		{
			return;
		}
		// Adds a share of MaxHP: with MaxHP 200, percentHp 10 adds 20.
		CurrentHp += MaxHP * percentHp / 100;
		HUDManager.Instance.SetHpPlayerBarUp(CurrentHp, MaxHP);
		CheckDyingEffect();
	}

	private IEnumerator RushWait()
	{
		// isRush is cleared first, so the next movement step does not start a second coroutine.
		isRush = false;
		Speed *= RUSH_ACCELERATOR;
		isFly = true;
		// The effect is detached from the player for the burst, so it stays where the rush began;
		// afterwards it is reattached at the player's origin.
		RushEffect.transform.parent = transform.parent;
		if (RushToRight)
		{
			RushEffect.transform.localEulerAngles = new Vector3(0, 0, 0);
		}
		else
		{
			RushEffect.transform.localEulerAngles = new Vector3(0, 180, 0);
		}
		RushEffect.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		RushEffect.transform.parent = transform;
		RushEffect.transform.localPosition = Vector3.zero;
		isFly = false;
		Speed /= RUSH_ACCELERATOR;
	}

	public void MoveAtStartGame()
	{
		// Horizontal velocity is Speed × fixedDeltaTime and vertical velocity is kept; Speed 1050
		// with a 0.02 s step gives 21 units per second.
		MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
		CurrentActionType = ActionType.RUN_FORWARD;
		if(transform.localPosition.x > -20)
		{
			isRunAtStartGame = false;
		}
	}

	/// <summary>
	/// Turns a stick vector into velocity and an action state: landing, the hit freeze, jump start,
	/// then steering or dodging only while the player is on the ground.
	/// </summary>
	public void CommonMovementMethod(Vector3 movement)
	{
		//Jump process
		if (isJump && MyRigidbody.drag < drag)
		{
			// While jumping, a drag below the jump drag means the player has landed; steering is
			// skipped this frame.
			CurrentActionType = ActionType.JUMP_END;
			return;
		}

		// IsHit freezes steering until the hit animation ends.
		if (IsHit)
		{
			return;
		}

		float deadZone = 0.2f;
		// A jump needs the stick mostly up (y above 0.3, x within ±0.7), no jump in progress, drag
		// not at the jump value and JumpStart not playing. Velocity is zeroed first, so every jump
		// gets the same power.
		if (movement.y > 0.3f && movement.x > -0.7f && movement.x < 0.7f && !isJump && MyRigidbody.drag < drag && !CurrentAnimator.IsPlaying("JumpStart"))
		{
			isJump = true;
			MyRigidbody.interpolation = RigidbodyInterpolation.None;
			MyRigidbody.velocity = Vector3.zero;
			MyRigidbody.angularVelocity = Vector3.zero;
			MyRigidbody.AddForce(Vector3.up * power, ForceMode.VelocityChange);
			MyRigidbody.drag = drag;
			CurrentActionType = ActionType.JUMP_START;
		}
		else if (MyRigidbody.drag != drag && !CurrentAnimator.IsPlaying("JumpEnd"))
		{
			// Steering needs the stick below 0.3 up or beyond ±0.7 sideways.
			if (movement.y < 0.3f || movement.x > 0.7f || movement.x < -0.7f)
			{
				//Forward
				if ((!isFly && movement.x > deadZone && movement.y > -0.7f && !ForceStop) || (isFly && RushToRight && !ForceStop))
				{
					// Forward is taken when the stick passes the 0.2 dead zone to the right
					// without pointing far down and ForceStop is off, or while a rightward rush is
					// in flight; a pending rush starts its coroutine here.
					if (isRush)
					{
						RushToRight = true;
						StartCoroutine(RushWait());
					}
					MyRigidbody.velocity = Vector3.right * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
					// The animation depends on where the weapon sits: with the weapon ahead of the
					// player the player runs forward, otherwise it runs backwards; during a rush
					// it plays Rush facing right.
					if (transform.position.x < CurrentWeapon.transform.position.x || isRush)
					{
						if (isFly)
						{
							CurrentActionType = ActionType.RUSH;
							TurnPlayer(true);
						}
						else
						{
							CurrentActionType = ActionType.RUN_FORWARD;
						}
					}
					else
					{
						CurrentActionType = ActionType.RUN_BACK;
					}
					if (CurrentActionType == ActionType.RUN_FORWARD && isRush && isFly)
					{
						TurnPlayer(true);
						CurrentActionType = ActionType.RUN_BACK;
					}
				}
				//Backward
				else if ((!isFly && movement.x < -deadZone && movement.y > -0.7f) || (isFly && !RushToRight))
				{
					// Moving left clears ForceStop.
					ForceStop = false;
					// Leftward movement stops 15 pixels from the left screen edge; there the
					// player idles, and NearestIdlePosition becomes the world point at screen x 10
					// at the player's height.
					if (GameManager.Instance.gameCamera.WorldToScreenPoint(this.transform.position).x > 15)
					{
						if (isRush)
						{
							RushToRight = false;
							StartCoroutine(RushWait());
						}

						MyRigidbody.velocity = Vector3.left * Time.fixedDeltaTime * Speed + Vector3.up * MyRigidbody.velocity.y;
						if (transform.position.x > CurrentWeapon.transform.position.x || isRush)
						{
							if (isFly)
							{
								CurrentActionType = ActionType.RUSH;
								TurnPlayer(false);
							}
							else
							{
								CurrentActionType = ActionType.RUN_FORWARD;
							}
						}
						else
						{
							CurrentActionType = ActionType.RUN_BACK;
						}
						if (CurrentActionType == ActionType.RUN_FORWARD && isRush && isFly)
						{
							TurnPlayer(false);
							CurrentActionType = ActionType.RUN_BACK;
						}
					}
					else
					{
						NearestIdlePosition = GameManager.Instance.gameCamera.ScreenToWorldPoint(new Vector3(10, GameManager.Instance.gameCamera.WorldToScreenPoint(this.transform.position).y, GameManager.Instance.gameCamera.WorldToScreenPoint(this.transform.position).z));
						CurrentActionType = ActionType.IDLE;
					}
				}
				//Avoid down
				else if (movement.y < -deadZone)
				{
					// Stick pushed down past the dead zone dodges downwards.
					CurrentActionType = ActionType.AVOID_DOWN;
				}
				//Avoid up
				else if (movement.y > deadZone)
				{
					// Avoid up only follows avoid down and acts as its release.
					if (CurrentActionType == ActionType.AVOID_DOWN)
					{
						CurrentActionType = ActionType.AVOID_UP;
					}
				}
				//Idle
				else
				{
					// A stick inside the dead zone idles the player.
					CurrentActionType = ActionType.IDLE;
				}
			}
		}
	}

	private void TurnPlayer(bool isRight)
	{
		// Facing is a 0 or 180 degree y rotation of the whole body; the weapon keeps only its z
		// aim angle, with its local x and y rotation zeroed.
		if (isRight)
		{
			transform.localEulerAngles = new Vector3(0, 0, 0);
			CurrentWeapon.transform.localEulerAngles = new Vector3(0, 0, CurrentWeapon.transform.localEulerAngles.z);
		}
		else
		{			
			transform.localEulerAngles = new Vector3(0, 180, 0);
			CurrentWeapon.transform.localEulerAngles = new Vector3(0, 0, CurrentWeapon.transform.localEulerAngles.z);
		}
	}
	
	/// <summary>
	/// for weapon normal.
	/// </summary>
	public void ReloadManual()
	{
		// Works on the weapon at the HUD's current slot index; a full or already reloading weapon
		// is left alone.
		if (((WeaponBase)WeaponList[HUDManager.Instance.mCurrentWeapon]).BulletCurrent >= ((WeaponBase)WeaponList[HUDManager.Instance.mCurrentWeapon]).BulletMax || ((WeaponBase)WeaponList[HUDManager.Instance.mCurrentWeapon]).IsReloading)
		{
			return;
		}
		((WeaponBase)WeaponList[HUDManager.Instance.mCurrentWeapon]).IsReloading = true;
		int gunID = HUDManager.Instance.mCurrentWeapon;
		// The HUD reload list holds slots that are mid-reload, so the same gun cannot start two
		// reload tweens.
		if(!HUDManager.Instance.mReloadList.Contains(gunID))
		{
			HUDManager.Instance.SetBulletCurrent(0);
			HUDManager.Instance.mReloadList.Add(gunID);
		}
		else
		{
			return;
		}
		if (HUDManager.Instance.ReloadWarning[gunID].activeSelf)
		{
			HUDManager.Instance.ReloadWarning[gunID].SetActive(false);
		}
		CurrentWeapon.ReloadAnimation();
		float duration = ((WeaponBase)WeaponList[HUDManager.Instance.mCurrentWeapon]).ReloadTime;
		// The gun icon's fill drains to zero over ReloadTime scaled by the current fill, so
		// ReloadTime 2 s at fill 0.5 takes 1 s; BulletReset runs when it finishes.
		HOTween.To(HUDManager.Instance.Gun[gunID], duration * (HUDManager.Instance.Gun[gunID].fillAmount), new TweenParms().Prop("fillAmount", 0).Ease(EaseType.EaseInQuad).OnComplete((TweenDelegate.TweenCallback)delegate {
				HUDManager.Instance.BulletReset(gunID);
		}));
	}
	
	private void HitCompleteDelegate(tk2dSpriteAnimator sprite, tk2dSpriteAnimationClip clip)
	{
		// One-shot callback: it unhooks itself, returns to Idle and clears IsHit.
		CurrentAnimator.AnimationCompleted = null;
		CurrentAnimator.Play("Idle");
		IsHit = false;
	}
	
	public void ShowNewScore(Transform infoNewScore)
	{
		// Starts a 10 second fever and places the badge 8 units above the player; after 2 s its
		// avatar fades out and the badge is destroyed.
		IsFeverTime = true;
		info = infoNewScore;
		info.parent = transform;
		info.position = new Vector3(transform.position.x, transform.position.y + 8f, info.position.z);
		Invoke("FinishNewScoreEffect", 2f);
		Invoke("FinishFeverTime", 10f);
	}

	private void FinishNewScoreEffect()
	{
		TweenAlpha tweenAlpha = info.FindChildByName("Avatar").GetComponent<TweenAlpha>();
		tweenAlpha.AddOnFinished(DestroyNewScore);
		tweenAlpha.enabled = true;
	}

	private void FinishFeverTime()
	{
		IsFeverTime = false;
	}

	private void DestroyNewScore()
	{
		Destroy(info.gameObject);
	}

	public override void OnCollisionEnter(Collision collision)
	{
		base.OnCollisionEnter(collision);
		// Touching an object named "Oil" knocks the player left at 5 units per second and hands
		// the oil to FixedUpdate for the ongoing push.
		if (collision.transform.name.Equals("Oil"))
		{
			MyRigidbody.velocity = Vector3.left * 5f;
			oilTransform = collision.transform;
		}
	}

	private Transform oilTransform;

	public void AutoTarget()
	{
		// Moves the target point to the nearest living enemy; a distance of 0 means none has been
		// found yet, and with no living enemy the point stays where it was.
		float distance = 0;
		foreach (BaseEnemy e in CharacterManager.Instance.ListEnemies)
		{
			if (e.CurrentActionType != ActionType.DIED)
			{
				if (distance == 0)
				{
					distance = Vector2.Distance(this.transform.position, e.transform.position);
					mTargetPoint.transform.position = e.transform.position;
				}
				else if(distance > Vector2.Distance(this.transform.position, e.transform.position))
				{
					distance = Vector2.Distance(this.transform.position, e.transform.position);
					mTargetPoint.transform.position = e.transform.position;
				}
			}
		}
	}

	private bool unlimitedBullet;
	private float unlimitedTimeCount;
	private bool x2Coin;
	public GameObject unlimitEff;

	public void ReLife()
	{
		// Restores normal time scale, full HP and the idle state, resets the weapon rotation and
		// clears the dying alert; the change from DIED to IDLE plays Idle through the setter.
		Time.timeScale = 1.0f;
		CurrentHp = MaxHP;
		CurrentActionType = ActionType.IDLE;
		HUDManager.Instance.SetHpPlayerBar(CurrentHp, MaxHP);
		IsHit = false;
		CurrentWeapon.transform.localEulerAngles = Vector3.zero;
		CheckDyingEffect();
	}
}
