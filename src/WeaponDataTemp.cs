public class WeaponDataTemp
{
    public const int LevelMax = 5;

    private static readonly int[] upgradePrices = { 0, 0, 500, 1200, 2500, 5000 };
    private static readonly int[] unlockPrices = { 0, 1500, 2000, 2500, 3000, 3500, 5000, 4000, 1000, 2000, 4500, 6000, 8000 };

    public static int GetMoneyToUpgradeWeaponByLevel(int level, WeaponType type)
    {
        return upgradePrices[level] + unlockPrices[(int)type] / 5;
    }

    public static int GetMoneyToUnlockWeapon(WeaponType type)
    {
        return unlockPrices[(int)type];
    }
}
