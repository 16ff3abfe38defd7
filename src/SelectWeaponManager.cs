using UnityEngine;

/// <summary>
/// The select-weapon screen. Tapping a weapon row selects it and opens its upgrade dialog when it
/// is unlocked, else its unlock dialog. The selected weapon, once unlocked, can be put into a slot.
/// </summary>
public class SelectWeaponManager : MonoBehaviour
{
    public WeaponInfo[] listWeapon;
    public WeaponUpgradeManager upgradeDialog;
    public WeaponUpgradeManager unlockDialog;

    private WeaponInfo mSelectedWeapon;

    void OnEnable()
    {
        for (int i = 0; i < listWeapon.Length; i++)
        {
            listWeapon[i].InitData((WeaponType)i, SaveManager.MyProfile.GetLevel((WeaponType)i), i);
        }
    }

    public void SelectWeapon(WeaponInfo weapon)
    {
        mSelectedWeapon = weapon;
        WeaponUpgradeManager dialog = SaveManager.MyProfile.ListUnlockWeapon[(int)weapon.WeaponType] == 1 ? upgradeDialog : unlockDialog;
        dialog.gameObject.SetActive(true);
        dialog.InitData(weapon);
    }

    public void SetSlot(int slot)
    {
        if (mSelectedWeapon == null || SaveManager.MyProfile.ListUnlockWeapon[(int)mSelectedWeapon.WeaponType] != 1)
        {
            return;
        }
        int[] listActive = SaveManager.MyProfile.ListActiveWeapon;
        listActive[slot] = (int)mSelectedWeapon.WeaponType;
        SaveManager.MyProfile.ListActiveWeapon = listActive;
    }
}
