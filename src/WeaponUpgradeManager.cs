/*
 * Runs the dialog for upgrading or unlocking a weapon. InitData fills two child WeaponInfo views:
 * the current level and the next level, capped at LevelMax. It also works out the price and shows
 * the player's money. UpgradeNow and UnlockNow check that money against the price, write the
 * change to SaveManager.MyProfile, and refresh the views. Each attempt, successful or not, is
 * logged to analytics under the weapon's name.
 */
using System;
using System.Globalization;
using UnityEngine;

public class WeaponUpgradeManager : BaseWindow 
{
    public UILabel lbUpgradeTitle;
    public UILabel lbPurchaseTitle;
    public UILabel lbDoYou;
    public UILabel lbBack;
    public UILabel lbAccept;
    public UILabel lbCancel;
    public UILabel lbOK;

    public GameObject PanelDialogInfo;

    /// <summary>
    /// Copy of the profile money taken in InitData; both purchase methods check the price against
    /// this copy.
    /// </summary>
    private int mPlayerMoney;
    private int mWeaponMoney;
    private WeaponType mWeaponType;
    private WeaponInfo mWeaponInfo;
    /// <summary>
    /// WeaponCurrent and WeaponUpgrade stay set after the first InitData in which their children
    /// are found.
    /// </summary>
    private WeaponInfo WeaponCurrent;
    private WeaponInfo WeaponUpgrade;
    private string strNameWeapon = string.Empty;

    public void InitData(WeaponInfo weaponInfo)
    {
        mWeaponInfo = weaponInfo;
        
        if (Utilizer.FindChildByName(transform, "WeaponCurrent") != null)
        {
            WeaponCurrent = Utilizer.FindChildByName(transform, "WeaponCurrent").GetComponent<WeaponInfo>();
            WeaponCurrent.InitData(weaponInfo.WeaponType, weaponInfo.Level, weaponInfo.NumberSort);
        }

        if (Utilizer.FindChildByName(transform, "WeaponUp") != null)
        {
            WeaponUpgrade = Utilizer.FindChildByName(transform, "WeaponUp").GetComponent<WeaponInfo>();

            // At the maximum level, the upgrade view shows the same level again, and the price is
            // read for that level.
            if (WeaponDataTemp.LevelMax > weaponInfo.Level)
            {
                WeaponUpgrade.InitData(weaponInfo.WeaponType, weaponInfo.Level + 1, weaponInfo.NumberSort);
            }
            else
            {
                WeaponUpgrade.InitData(weaponInfo.WeaponType, weaponInfo.Level, weaponInfo.NumberSort);
            }
        }
        // A child named "WeaponCurrent" must exist, since its type is read here.
        mWeaponType = WeaponCurrent.WeaponType;
        
        // The upgrade cost is charged whenever the "WeaponUp" view exists; the unlock cost is used
        // only when it does not.
        if (WeaponUpgrade != null)
        {
            mWeaponMoney = WeaponDataTemp.GetMoneyToUpgradeWeaponByLevel(WeaponUpgrade.Level, WeaponUpgrade.WeaponType);
        }
        else {
            mWeaponMoney = WeaponDataTemp.GetMoneyToUnlockWeapon(WeaponCurrent.WeaponType);
        }

        ChangeLbl("LblMoneyUpgrade", mWeaponMoney.ToString());

        mPlayerMoney = SaveManager.MyProfile.Money;
        ChangeLbl("LblMoney", mPlayerMoney.ToString());

        SetLocalText();
    }

    private void SetLocalText()
    {
        strNameWeapon = string.Empty;
        // The name is used only as the analytics label; any type not listed is logged as "PISTOL".
        switch (mWeaponInfo.WeaponType)
        {
            case WeaponType.PISTOL:
            strNameWeapon = "PISTOL";
            break;

            case WeaponType.MACHINEGUN:
            strNameWeapon = "MACHINEGUN";
            break;

            case WeaponType.SHOTGUN:
            strNameWeapon = "SHOTGUN";
            break;

            case WeaponType.BOW:
            strNameWeapon = "BOW";
            break;

            case WeaponType.GRENADE:
            strNameWeapon = "GRENADE";
            break;

            case WeaponType.SNIPER:
            strNameWeapon = "SNIPER";
            break;

            case WeaponType.ROCKET:
            strNameWeapon = "ROCKET";
            break;

            case WeaponType.CHAINSAW:
            strNameWeapon = "CHAINSAW";
            break;

            case WeaponType.KNIFE:
            strNameWeapon = "KNIFE";
            break;

            case WeaponType.SHURIKEN:
            strNameWeapon = "SHURIKEN";
            break;

            case WeaponType.KATANA:
            strNameWeapon = "KATANA";
            break;

            case WeaponType.FLAMETHROWER:
            strNameWeapon = "FLAMETHROWER";
            break;

            case WeaponType.SUPPORTBOMBING:
            strNameWeapon = "SUPPORTBOMBING";
            break;

            default:
            strNameWeapon = "PISTOL";
            break;
        }

        // Each label is optional; a label left unassigned keeps its text.
        if (lbUpgradeTitle != null) {
            lbUpgradeTitle.text = LocalizationManager.Instance.TextInGame.upgrade_uc_1line;
        }

        if (lbPurchaseTitle != null) {
            lbPurchaseTitle.text = LocalizationManager.Instance.TextInGame.purchase_uc;
        }

        if (lbDoYou != null) {
            lbDoYou.text = LocalizationManager.Instance.TextInGame.do_you_buy;
        }

        if (lbBack != null) {
            lbBack.text = LocalizationManager.Instance.TextInGame.back_uc;
        }

        if (lbAccept != null) {
            lbAccept.text = LocalizationManager.Instance.TextInGame.accept_uc;
        }

        if (lbCancel != null) {
            lbCancel.text = LocalizationManager.Instance.TextInGame.cancel_uc;
        }

        if (lbOK != null) {
            lbOK.text = LocalizationManager.Instance.TextInGame.ok;
        }
    }

    private void ChangeLbl(string lblName, string text)
    {
        // The two money labels must receive integer text. It is shown with group separators, so
        // 12500 becomes "12,500". Other labels get their text unchanged.
        if (lblName.Equals("LblMoney") ||
            lblName.Equals("LblMoneyUpgrade"))
        {
            int money = int.Parse(text);
            text = money.ToString("N0", CultureInfo.InvariantCulture);
        }

        Transform label = Utilizer.FindChildByName(transform, lblName);
        // A missing child label is skipped without error.
        if (label != null)
        {
            label.GetComponent<UILabel>().text = text;
        }
    }

    public void UpgradeNow()
    {
        // Having exactly the price is enough: with 500 money and a 500 price, the purchase goes
        // ahead.
        if (mWeaponMoney > mPlayerMoney)
        {
            // Hien thi panel bao khong du tien
            PanelDialogInfo.SetActive(true);
            AudioManager.Instance.PlayEffectSound(SoundEffectType.CONFIRM_ERROR);
            PanelDialogInfo.GetComponent<DialogInfoManager>().ActionName.text = LocalizationManager.Instance.TextInGame.not_enough_money;
        }
        else
        {
            // The level is saved before any money is taken. If SetLevel refuses, the max-level
            // message is shown and the money is left untouched.
            var upgradeSuccess = SaveManager.MyProfile.SetLevel(SaveManager.MyProfile.GetLevel(mWeaponType) + 1, mWeaponType);
            if (upgradeSuccess)
            {
                SaveManager.MyProfile.Money = mPlayerMoney - mWeaponMoney;

                AudioManager.Instance.PlayEffectSound(SoundEffectType.UPGRADE);
                mWeaponInfo.InitData(mWeaponInfo.WeaponType,SaveManager.MyProfile.GetLevel(mWeaponType), mWeaponInfo.NumberSort);
                // Rebuilding the dialog shows the new level and the price for the next one, and
                // refreshes the money copy.
                InitData(mWeaponInfo);
            }
            else
            {
                PanelDialogInfo.SetActive(true);
                AudioManager.Instance.PlayEffectSound(SoundEffectType.CONFIRM_ERROR);
                PanelDialogInfo.GetComponent<DialogInfoManager>().ActionName.text = LocalizationManager.Instance.TextInGame.already_max_level;
            }
        }

        GoogleAnalyticsV3.instance.LogEvent("Upgrade Dialog", "Upgrade", strNameWeapon, mWeaponMoney);
    }

    public void UnlockNow()
    {
        if (mWeaponMoney > mPlayerMoney)
        {
            // Hien thi panel bao khong du tien
            PanelDialogInfo.SetActive(true);
            AudioManager.Instance.PlayEffectSound(SoundEffectType.CONFIRM_ERROR);
            PanelDialogInfo.GetComponent<DialogInfoManager>().ActionName.text = LocalizationManager.Instance.TextInGame.not_enough_money;
        }
        else
        {
            AudioManager.Instance.PlayEffectSound(SoundEffectType.UNLOCK);
            SaveManager.MyProfile.Money = mPlayerMoney - mWeaponMoney;

            int[] listUnlock = SaveManager.MyProfile.ListUnlockWeapon;
            // The unlock array is indexed by the weapon type's integer value; 1 marks the weapon
            // as unlocked.
            listUnlock[(int)mWeaponType] = 1;

            // Assigning the array back passes the change to the profile's setter.
            SaveManager.MyProfile.ListUnlockWeapon = listUnlock;
            mWeaponInfo.InitData(mWeaponInfo.WeaponType, SaveManager.MyProfile.GetLevel(mWeaponType), mWeaponInfo.NumberSort);
            // Unlocking closes the dialog, where upgrading keeps it open.
            HideWindow();
        }

        GoogleAnalyticsV3.instance.LogEvent("Purchase Dialog", "Purchase", strNameWeapon, mWeaponMoney);
    }
}
