/*
 * Singleton for the in-game HUD. It switches between the weapon-list and weapon-select panels and
 * pauses by saving and zeroing the time scale. It shows per-slot weapon icons, levels and reload
 * state, the bullet count and the HP bar, and forwards touch buttons to the player. mCurrentWeapon
 * is the slot whose ammo the label shows, and mReloadList holds slots that are reloading.
 */
using System.Collections.Generic;
using UnityEngine;

public class HUDManager : MonoBehaviour
{
    public static HUDManager Instance { get; private set; }

    public bool IsPause { get; private set; }

    public GameObject listWeapon;
    public GameObject selectWeapon;
    public GameObject pausePanel;
    public UISprite hpBar;
    public UILabel lblBullet;
    public UISprite[] WeaponIcon;
    public UILabel[] WeaponLevel;
    public UISprite[] Gun;
    public GameObject[] ReloadWarning;

    public int mCurrentWeapon;
    public List<int> mReloadList = new List<int>();

    private float timeScaleBeforePause = 1f;

    void Awake()
    {
        // The most recent Awake takes over Instance; there is no duplicate check.
        Instance = this;
    }

    /// <summary>
    /// Resets per-run HUD state; expected at the start of each run.
    /// </summary>
    public void InitItem()
    {
        IsPause = false;
        pausePanel.SetActive(false);
        mCurrentWeapon = 0;
        mReloadList.Clear();
        foreach (GameObject warning in ReloadWarning)
        {
            warning.SetActive(false);
        }
        hpBar.fillAmount = 1;
    }

    public void ShowSelectWeapon()
    {
        gameObject.SetActive(true);
        listWeapon.SetActive(false);
        selectWeapon.SetActive(true);
    }

    public void ShowListWeapon()
    {
        gameObject.SetActive(true);
        selectWeapon.SetActive(false);
        listWeapon.SetActive(true);
    }

    public void ChangeTimeScale(float scale)
    {
        Time.timeScale = scale;
    }

    public void Pause()
    {
        // A repeated Pause is ignored so the saved time scale isn't overwritten with 0.
        if (IsPause)
            return;
        IsPause = true;
        timeScaleBeforePause = Time.timeScale;
        ChangeTimeScale(0f);
        pausePanel.SetActive(true);
        MenuScreen.instance.ShowTouchTarget(false);
    }

    public void Resume()
    {
        IsPause = false;
        pausePanel.SetActive(false);
        MenuScreen.instance.ShowTouchTarget(true);
        // Restores the scale saved by Pause, which starts at 1 if Pause never ran.
        ChangeTimeScale(timeScaleBeforePause);
    }

    public void Replay()
    {
        // The flag is set before the reload; AudioManager outlives scene loads, so it is still
        // there afterwards.
        AudioManager.Instance.IsStartGame = true;
        Application.LoadLevel("GameScene");
    }

    public void ChangeListWeapon(WeaponType type, int level, int bulletMax, int slot)
    {
        // NONE hides the icon, but the sprite name and level are still written.
        WeaponIcon[slot].gameObject.SetActive(type != WeaponType.NONE);
        WeaponIcon[slot].spriteName = type.ToString();
        WeaponLevel[slot].text = level.ToString();
        Gun[slot].fillAmount = 1;
        ReloadWarning[slot].SetActive(false);
        // Only the active slot updates the shared bullet label.
        if (slot == mCurrentWeapon)
        {
            SetBulletCurrent(bulletMax);
        }
    }

    public void SetBulletCurrent(int bullet)
    {
        lblBullet.text = bullet.ToString();
    }

    public void SetHpPlayerBar(float hp, float maxHp)
    {
        hpBar.fillAmount = hp / maxHp;
    }

    public void SetHpPlayerBarUp(float hp, float maxHp)
    {
        SetHpPlayerBar(hp, maxHp);
    }

    public void ClearHpBar()
    {
        hpBar.fillAmount = 0;
    }

    public void BulletReset(int slot)
    {
        // The slot's weapon is refilled and leaves the reload list; removing a slot that isn't
        // listed does nothing.
        WeaponBase weapon = (WeaponBase)CharacterManager.Instance.player.WeaponList[slot];
        weapon.BulletCurrent = weapon.BulletMax;
        weapon.IsReloading = false;
        Gun[slot].fillAmount = 1;
        mReloadList.Remove(slot);
        CharacterManager.Instance.player.ReloadWarningEffect.SetActive(false);
        if (slot == mCurrentWeapon)
        {
            SetBulletCurrent(weapon.BulletMax);
        }
    }

    public void ChangeWeapon(int slot)
    {
        PlayerEntity_Scripts player = CharacterManager.Instance.player;
        // Empty slots, and switches the player refuses, leave the HUD unchanged. A reloading
        // weapon shows 0 bullets.
        if (player.WeaponList[slot] == null || !player.ChangeWeapon(slot))
            return;
        mCurrentWeapon = slot;
        SetBulletCurrent(player.CurrentWeapon.IsReloading ? 0 : player.CurrentWeapon.BulletCurrent);
    }

    public void Reload()
    {
        CharacterManager.Instance.player.ReloadManual();
    }

    public void Rush()
    {
        CharacterManager.Instance.player.Rush();
    }

    public void Fire()
    {
        CharacterManager.Instance.player.Target();
    }
}
