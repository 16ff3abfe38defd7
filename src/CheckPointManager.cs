using UnityEngine;

public class CheckPointManager : MonoBehaviour
{
    public static CheckPointManager Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    public void Init()
    {
        
    }

    /// <summary>
    /// Checkpoint updates currently only forward to the item manager.
    /// </summary>
    public void DoUpdate()
    {
        ItemManager.Instance.DoUpdate();
    }
}
