/*
 * Runs one play session. OnEnable resets session money, initialises the managers and caches the
 * PrepareScene. While playing and unpaused, Update applies pre-run boosts on the first frame and
 * ticks the managers in a fixed order. The camera and background follow the player only forward.
 * Death either uses a continue or schedules EndRun, which banks money, shows the ranking menu and
 * disables this object so the next enable starts a new run.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GameMode
    {
        EASY,
        NORMAL,
        HARD,
        HELL
    }

    public static GameManager Instance { get; private set; }

    public static bool speedUp;

    public Camera gameCamera;
    public GameObject replayButton;
    public GameMode mode = GameMode.NORMAL;
    public bool IsDebug;
    public int CountGamePlay;
    public bool IsPlay;

    private int levelStage;
    public int LevelStage
    {
        get { return levelStage; }
        // The setter mirrors the value into CharacterManager.StageLevel, so assign through the
        // property to keep both in sync.
        set
        {
            levelStage = value;
            CharacterManager.Instance.StageLevel = value;
        }
    }

    private PrepareScene prepareScene;
    private bool isBegun;
    private bool isEnding;

    public GameManager()
    {
        Instance = this;
    }

    void OnEnable()
    {
        SaveManager.MyProfile.SessionMoney = 0;
        CharacterManager.Instance.Init();
        BulletManager.Instance.Init();
        CheckPointManager.Instance.Init();
        MapManager.Instance.InitData();
        LevelStage = 1;
        prepareScene = UIManager.Instance.menuScreen.prepareScene.GetComponent<PrepareScene>();
        isBegun = false;
        isEnding = false;
        replayButton.SetActive(false);
    }

    void Update()
    {
        if (!IsPlay || HUDManager.Instance.IsPause)
            return;

        // Boost flags are read once per run and cleared, so each purchase is used up.
        if (!isBegun)
        {
            isBegun = true;
            if (prepareScene.useDrone)
            {
                prepareScene.useDrone = false;
                CharacterManager.Instance.CallDrome();
            }
            if (prepareScene.useHelp)
            {
                prepareScene.useHelp = false;
                CharacterManager.Instance.CallFriends();
            }
        }

        CharacterManager.Instance.DoUpdate();
        BulletManager.Instance.DoUpdate();
        CheckPointManager.Instance.DoUpdate();

        PlayerEntity_Scripts player = CharacterManager.Instance.player;
        Transform cameraTransform = gameCamera.transform;
        float oldX = cameraTransform.position.x;
        // The camera only scrolls right. The background moves 0.005 per unit, so a 10-unit advance
        // calls MoveAll(0.05).
        if (player.transform.position.x > oldX)
        {
            cameraTransform.position = new Vector3(player.transform.position.x, cameraTransform.position.y, cameraTransform.position.z);
            BackgroundManager.Instance.MoveAll((cameraTransform.position.x - oldX) * 0.005f);
        }

        // isEnding makes sure EndRun is scheduled only once. A continue revives the player and is
        // consumed on that death.
        if (player.CurrentActionType == ActionType.DIED && !isEnding)
        {
            if (prepareScene.useContinue)
            {
                prepareScene.useContinue = false;
                player.ReLife();
            }
            else
            {
                isEnding = true;
                Invoke("EndRun", 1.5f);
            }
        }
    }

    private void EndRun()
    {
        IsPlay = false;
        // The old total is kept so UpdateMoney receives both the previous and the new amount.
        int oldMoney = SaveManager.MyProfile.Money;
        SaveManager.MyProfile.Money = oldMoney + SaveManager.MyProfile.SessionMoney;

        HUDManager.Instance.gameObject.SetActive(false);
        MenuScreen menu = UIManager.Instance.menuScreen;
        menu.ShowTouchTarget(false);
        menu.gameObject.SetActive(true);
        menu.BackStart();
        Util.CurrentScreenType = ScreenType.RANKING_SCREEN;
        // A time scale of 0 freezes scaled time while the menu shows results.
        HUDManager.Instance.ChangeTimeScale(0f);
        menu.ShowBestRecord();
        menu.UpdateMoney(oldMoney, SaveManager.MyProfile.Money);
        menu.RefreshRanking();
        replayButton.SetActive(true);
        gameObject.SetActive(false);
    }

    public int GetDistance()
    {
        // Distance is the player's x divided by 10 and truncated, e.g. 1234.5 gives 123.
        return (int)(CharacterManager.Instance.player.transform.position.x / 10);
    }

    public void GetNewScore()
    {
        GoogleAnalyticsV3.instance.LogEvent("PlayGame", "NewScore", mode.ToString(), GetDistance());
    }
}
