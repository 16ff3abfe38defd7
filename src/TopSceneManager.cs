/*
 * Runs the title screen. Start applies the saved language, volume and color, starts social and
 * Facebook sign-in, and loads GameScene in the background with activation held back. Update shows
 * the start button once loading reaches 0.9. When Facebook is enabled, it also waits until scores
 * arrive or ten idle seconds pass. StartGame then lets the loaded scene activate. The settings
 * panel edits only mColor and the two volume fields. SaveSettingGame commits them to Util and
 * SaveManager, and ResetColor brings back the stored color.
 */
using UnityEngine;
using System.Collections;


public class TopSceneManager : MonoBehaviour 
{
    private AsyncOperation sceneLoadingOperation = null;
    private float elapsedTimeRequestRanking = 0f;

    public UILabel lbExitTitle;
    public UILabel lbDoYouExit;
    public UILabel lbCancel;
    public UILabel lbQuit;
    public UISlider mSoundFX;
    public UISlider mSoundMusic;
    public UIToggle toggle;
    public UI2DSprite background;
    public ExitDialog mPanelExit;
    public GameObject start;
    public UILabel lbInfo;
    public UILabel lbVersion;

    private Color mColor = Color.white;
    private float mVolumeEffect = 1f;
    private float mVolumeMusic = 1f;
    private string strInfo;

    public static TopSceneManager instance = null;
    public static TopSceneManager Instance
    {
        get
        {
            return instance;
        }
    }

    // Use this for initialization
    void Awake()
    {
        instance = this;
        ResourceManager.CurrentLevelName = "TopScene";
    }
	
    // Use this for initialization
    void Start()
    {
        LanguageType curLanguage = LocalizationManager.Instance.GetCurrentLanguage();
        // Only the five listed languages are passed through; any other value falls back to
        // English.
        switch (curLanguage)
        {
            case LanguageType.JAPANESE:
            LocalizationManager.Instance.SetLocalTextInGame(LanguageType.JAPANESE);
            break;

            case LanguageType.CHINESE:
            LocalizationManager.Instance.SetLocalTextInGame(LanguageType.CHINESE);
            break;

            case LanguageType.RUSSIAN:
            LocalizationManager.Instance.SetLocalTextInGame(LanguageType.RUSSIAN);
            break;

            case LanguageType.VIETNAMESE:
            LocalizationManager.Instance.SetLocalTextInGame(LanguageType.VIETNAMESE);
            break;

            case LanguageType.THAI:
            LocalizationManager.Instance.SetLocalTextInGame(LanguageType.THAI);
            break;

            default:
            LocalizationManager.Instance.SetLocalTextInGame(LanguageType.ENGLISH);
            break;
        }
        // A time scale of zero would stall both the WaitForSeconds in Go and the Time.deltaTime
        // count in Update.
        Time.timeScale = 1;
        mColor = Util.CurrentColor;
        background.color = mColor;

        // Sound
        ChangeVolumeMusic(SaveManager.MySettings.VolumeMusic);
        // Passing false here stops the sample shot sound from playing while the screen opens.
        ChangeVolumeEffect(SaveManager.MySettings.VolumeEffect, false);

        // Init Social
        if (!Social.localUser.authenticated)
        {
            SocialManager.Instance.Init();
        }

        // Init Facebook
        if (SaveManager.MyProfile.AllowLogUseFB)
        {
            if (!FB.IsInitialized)
            {
                FacebookManager.Instance.Init();
            }
            else if (!FB.IsLoggedIn)
            {
                FacebookManager.Instance.LoginFB(FacebookManager.TypeAction.GetListScores);
            }
            else
            {
                FacebookManager.Instance.GetPermissions(FacebookManager.TypeAction.GetListScores);
            }
            // Restarts the ten-second fallback that Update uses while it waits for the ranking.
            elapsedTimeRequestRanking = 0;
        }

        SetLocalText();
        StartCoroutine(LoadLevelAsync());
        GoogleAnalyticsV3.instance.LogScreen("Title");
        Util.CurrentScreenType = ScreenType.TITLE_SCREEN;
        
        lbVersion.text = "Version 3.0.1";
    }

    private void SetLocalText()
    {
        strInfo = LocalizationManager.Instance.TextInGame.loading;
    }

    // Get setting
    public void InitSetting()
    {
        mColor = Util.CurrentColor;
        ChangeVolumeEffect(SaveManager.MySettings.VolumeEffect, true);
        ChangeVolumeMusic(SaveManager.MySettings.VolumeMusic);

        // Toggle objects are named with a 1-based index into COLOR_FILTER. For example, a toggle
        // named "3" is compared with entry 2. Only the first match is checked, and a name that is
        // not an integer makes int.Parse throw.
        for (int i = 0; i < UIToggle.list.size; i++)
        {
            int value = int.Parse(UIToggle.list[i].gameObject.name);
            if (Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[value - 1]).Equals(mColor))
            {
                UIToggle.list[i].value = true;
                break;
            }
        }

        mSoundFX.value = mVolumeEffect;
        mSoundMusic.value = mVolumeMusic;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            ShowDialogExit();
        }

        if (!SaveManager.MyProfile.AllowLogUseFB)
        {
            if (sceneLoadingOperation.progress >= 0.9f)
            {
                lbInfo.gameObject.SetActive(false);
                start.SetActive(true);
            }
        }
        else
        {        
            // Wait for processed score
            if (sceneLoadingOperation.progress >= 0.9f)
            {
                // Reaching this return skips the timer below. Clearing the action marks the
                // ranking wait as finished.
                if (SaveManager.ListScore.Count > 0 || elapsedTimeRequestRanking > 10f)
                {
                    lbInfo.gameObject.SetActive(false);
                    start.SetActive(true);
                    FacebookManager.Instance.CurrentTypeAction = FacebookManager.TypeAction.NoAction;
                    return;
                }
            }

            // Request list score
            if (FacebookManager.Instance.CurrentTypeAction == FacebookManager.TypeAction.NoAction)
            {
                elapsedTimeRequestRanking += Time.deltaTime;
            }
        }
    }

    public void StartGame()
    {
        // Clicks are ignored until Update has revealed the start button.
        if (start.activeSelf)
        {
            AudioManager.Instance.PlayEffectSound(SoundEffectType.START_GAME);
            StartCoroutine(Go());
        }
    }

    IEnumerator Go()
    {
        // The half-second delay gives the start sound time to play before the scene switches.
        yield return new WaitForSeconds(0.5f);
        PlaylistController.Instances[1].StopPlaylist(false);
        sceneLoadingOperation.allowSceneActivation = true;
    }

    IEnumerator LoadLevelAsync()
    {
        sceneLoadingOperation = Application.LoadLevelAsync("GameScene");
        // While activation is held back, Unity stops progress at 0.9. That is why both this loop
        // and Update treat 0.9 as loaded.
        sceneLoadingOperation.allowSceneActivation = false;

        while (!sceneLoadingOperation.isDone && sceneLoadingOperation.progress < 0.9f)
        {
            // For example, a progress of 0.456 shows the loading text followed by "45%".
            lbInfo.text = strInfo + " " + (int)(sceneLoadingOperation.progress * 100) + "%";
            yield return new WaitForEndOfFrame();
        }
    }

    public void ChangeColor(string colorBase)
    {
        // colorBase is a 1-based index given as a string, so "1" picks COLOR_FILTER[0].
        mColor = Util.HexToColor(ColorFilterDataTemp.COLOR_FILTER[int.Parse(colorBase) - 1]);
        background.color = mColor;
    }

    public void ResetSettings()
    {
        PlayerPrefs.DeleteAll();
        // After all prefs are deleted, the panel is refilled from SaveManager.MySettings and
        // Util.CurrentColor.
        InitSetting();
    }

    public void ResetColor()
    {
        mColor = Util.CurrentColor;
        background.color = mColor;
    }

    public void ChangeVolumeEffect(float value, bool sound = true)
    {
        MasterAudio.GrabBusByName("Shot").volume = value;
        if (sound)
        {
            // Plays a pistol shot so the player can hear the new effect volume.
            AudioManager.Instance.PlayWeaponAttackSound(WeaponType.PISTOL);
        }
        mVolumeEffect = value;
    }

    public void ChangeVolumeMusic(float value)
    {
        MasterAudio.PlaylistMasterVolume = value;
        mVolumeMusic = value;
    }

    private void ShowDialogExit()
    {
        mPanelExit.Init();
    }

    public void SaveSettingGame()
    {
        Util.CurrentColor = mColor;
        SaveManager.MySettings.VolumeEffect = mVolumeEffect;
        SaveManager.MySettings.VolumeMusic = mVolumeMusic;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        HideSoftkey.DisableNavUI();
    }
}
