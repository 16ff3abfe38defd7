using System.Collections.Generic;
using UnityEngine;

public class RankingTable : MonoBehaviour
{
    public static RankingTable Instance;

    public RankingPlayerEntity rowPrefab;
    public Transform grid;
    public MyRanking myRanking;

    private int rowCount;

    void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        RefreshRanking();
    }

    public void RefreshRanking()
    {
        rowCount = 0;
        LoadMore();
    }

    public void LoadMore()
    {
        foreach (Transform child in grid)
        {
            Destroy(child.gameObject);
        }
        List<PlayerWithScore> list = new List<PlayerWithScore>(SaveManager.ListScore);
        list.Sort((a, b) => b.score.CompareTo(a.score));
        rowCount = Mathf.Min(rowCount + 10, list.Count);
        for (int i = 0; i < rowCount; i++)
        {
            AddRow().InitData(i + 1, list[i]);
        }
        if (rowCount < list.Count)
        {
            AddRow().IsLoadMore();
        }
        int me = list.FindIndex(p => p.user.id == FB.UserId);
        myRanking.gameObject.SetActive(me >= 0);
        if (me >= 0)
        {
            myRanking.InitData(me + 1, list[me]);
        }
    }

    private RankingPlayerEntity AddRow()
    {
        RankingPlayerEntity row = (RankingPlayerEntity)Instantiate(rowPrefab);
        row.transform.SetParent(grid, false);
        return row;
    }
}
