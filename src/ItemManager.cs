/*
 * Spawns a short-lived Toy above the player each time the run distance passes another multiple of
 * 100, and returns a fixed diamond bonus. DoUpdate must be called by whatever drives the frame.
 */
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    private const int CHECK_POINT_DISTANCE = 100;
    private const int DIAMOND_BONUS = 5;

    public static ItemManager Instance { get; private set; }

    public bool BonusDiamond;

    private int lastCheckPoint;

    void Awake()
    {
        Instance = this;
    }

    public void DoUpdate()
    {
        // For example, distance 250 gives checkpoint 2; with lastCheckPoint at 1, one toy spawns.
        // Crossing several checkpoints in one call still spawns only one.
        int checkPoint = GameManager.Instance.GetDistance() / CHECK_POINT_DISTANCE;
        if (checkPoint > lastCheckPoint)
        {
            lastCheckPoint = checkPoint;
            CreateToy();
        }
    }

    private void CreateToy()
    {
        GameObject toy = Instantiate(MyPrefabManager.GetCommonPrefabPath("Toy")) as GameObject;
        // The toy appears 8 units above the player and is destroyed after 2 s.
        toy.transform.position = CharacterManager.Instance.player.transform.position + new Vector3(0, 8, 0);
        Destroy(toy, 2f);
    }

    public int GetDiamondBonus()
    {
        return DIAMOND_BONUS;
    }
}
