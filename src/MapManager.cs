using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public static MapManager Instance { get; private set; }

    public List<Transform> ListObstructions = new List<Transform>();

    private int lastScore;
    private ScoreMap lastScoreMap;

    void Awake()
    {
        Instance = this;
    }

    public void InitData()
    {
        ListObstructions.RemoveAll(obstruction => obstruction == null);
        if (lastScoreMap != null)
        {
            Destroy(lastScoreMap.gameObject);
        }
        lastScore = 0;
        CreateScoreMap();
    }

    public void CreateScoreMap()
    {
        int distance = Mathf.Max(GameManager.Instance.GetDistance(), lastScore);
        PlayerWithScore next = null;
        foreach (PlayerWithScore score in SaveManager.ListScore)
        {
            if (score.score > distance && (next == null || score.score < next.score))
            {
                next = score;
            }
        }
        if (next == null)
            return;

        lastScore = next.score;
        GameObject obj = Instantiate(MyPrefabManager.GetObjectPrefabPath("ScoreMap")) as GameObject;
        obj.transform.SetParent(GameManager.Instance.gameCamera.transform, false);
        lastScoreMap = obj.GetComponent<ScoreMap>();
        lastScoreMap.Init(next, this);
    }
}
