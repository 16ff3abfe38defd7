using UnityEngine;

public class WeaponInfo : MonoBehaviour
{
    public WeaponType WeaponType;
    public int Level;
    public int NumberSort;
    public UILabel lbLevel;

    public void InitData(WeaponType type, int level, int numberSort)
    {
        WeaponType = type;
        Level = level;
        NumberSort = numberSort;
        if (lbLevel != null)
        {
            lbLevel.text = "Lv." + level;
        }
    }
}
