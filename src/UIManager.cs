/*
 * Entry point for the game scene's UI. Start reads AudioManager.IsStartGame and clears it. When
 * the flag is set, play starts at once. Otherwise the menu opens with time frozen. Escape pauses
 * during play and opens the exit dialog on every other screen.
 */
using UnityEngine;

public class UIManager : MonoBehaviour
{
    public MenuScreen menuScreen;
    public HUDManager hudManager;
    public ExitDialog exitDialog;
    public SelectWeaponManager selectWeaponManager;

    public static UIManager Instance { get; private set; }
    private float elapseTime;

    // Use this for initialization
    void Awake()
    {
        Instance = this;
        ResourceManager.CurrentLevelName = "GameScene";
    }

    // Use this for initialization
    void Start()
    {
        if (!AudioManager.Instance.IsStartGame)
        {
            menuScreen.gameObject.SetActive(true);
            // Freezes gameplay behind the menu until it is dismissed.
            hudManager.ChangeTimeScale(0f);
        }
        else
        {
            // The flag is cleared here, so the next load of this scene shows the menu unless
            // something sets the flag again.
            AudioManager.Instance.IsStartGame = false;
            menuScreen.StartGame();
            if (MapManager.Instance != null)
            {
                MapManager.Instance.InitData();
            }
        }
    }

    private void HideBannerAd()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // back on device
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            switch (Util.CurrentScreenType)
            {
                case ScreenType.CUT_SCREEN:
                case ScreenType.TITLE_SCREEN:
                case ScreenType.RANKING_SCREEN:
                    exitDialog.Init();
                    break;

                case ScreenType.PLAYGAME_SCREEN:
                    HUDManager.Instance.Pause();
                    break;
            
                default:
                    exitDialog.Init();
                    break;
            }
        }
    }

    void OnApplicationPause(bool pauseStatus)
    {
        HideSoftkey.DisableNavUI();
    }
}
