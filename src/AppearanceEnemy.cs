/*
 * Turns run distance into enemy variety and strength: more enemy types unlock every 50 units, and
 * the level rises every 100.
 */
using UnityEngine;

public class AppearanceEnemy
{
    private const int DISTANCE_PER_NEW_TYPE = 50;
    private const int DISTANCE_PER_LEVEL = 100;

    public static EnemyType GetEnemyTypeByDistance(int distance)
    {
        // For example, distance 120 gives 1 + 2 = 3, so the pick is among the first three types.
        // The cap is 13 because DRONE_ENEMY is 12, and the integer Random.Range never returns its
        // maximum.
        int typeCount = Mathf.Clamp(1 + distance / DISTANCE_PER_NEW_TYPE, 1, (int)EnemyType.DRONE_ENEMY + 1);
        return (EnemyType)Random.Range(0, typeCount);
    }

    public static int GetEnemyLevelByDistance(int distance)
    {
        // Negative distances still give level 1, and 250 gives level 3.
        return 1 + Mathf.Max(0, distance) / DISTANCE_PER_LEVEL;
    }
}
