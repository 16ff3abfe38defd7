/*
 * Runs the cut scene. Start applies the current language, falling back to English for any other,
 * and sets the skip label. StartToTopScene or SkipAnim snaps all four pictures to their final
 * state and stops their tweens. One second later StartLoading hides the pictures, shows the
 * loading object and loads TopScene asynchronously, activating it once loading reaches 90%.
 */
using UnityEngine;
using System.Collections;

public class CutSceneManager : MonoBehaviour {

    private static CutSceneManager instance = null;
    public static CutSceneManager Instance
    {
        get { return instance; }
    }

    public UILabel lblSkip;

    public GameObject loading;

    public GameObject picture1;

    public GameObject picture2;

    public GameObject picture3;

    public GameObject picture4;

    /// <summary>
    /// StartGame reads this, so it may run only after LoadLevelAsync has started.
    /// </summary>
    private AsyncOperation sceneLoadingOperation;

    /// <summary>
    /// Makes repeated StartToTopScene calls skip and load only once; a direct SkipAnim call does
    /// not check it.
    /// </summary>
    private bool isStartLoad = false;

    void Awake()
    {
        instance = this;
    }
    void Start ()
    {
        // The five listed languages are applied as they are, and any other language uses English;
        // the skip label is read afterwards so it gets the chosen text.
        LanguageType type = LocalizationManager.Instance.GetCurrentLanguage();

        switch (type)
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
        lblSkip.text = LocalizationManager.Instance.TextInGame.tut_btn_skip;
        Util.CurrentScreenType = ScreenType.CUT_SCREEN;
	}

    public void LogScreen()
    {
        GoogleAnalyticsV3.instance.LogScreen("Cut Scene");
    }

    public void StartToTopScene()
    {
        if (!isStartLoad)
        {
            isStartLoad = true;
            SkipAnim();
        }
    }

    public void SkipAnim()
    {
        // Each picture is put in its end pose (position or scale, opaque white) and its tweens are
        // disabled, so nothing animates it further.
        picture1.transform.localPosition = new Vector3(picture1.transform.localPosition.x, 0, picture1.transform.localPosition.z);
        picture1.GetComponent<UISprite>().color = new Color32( 255,255,255,255);
        picture1.GetComponent<TweenAlpha>().enabled = false;
        picture1.GetComponent<TweenPosition>().enabled = false;

        picture2.SetActive( true );
        picture2.transform.localPosition = new Vector3(0, 240, picture2.transform.localPosition.z);
        picture2.GetComponent<UISprite>().color = new Color32( 255,255,255,255);
        picture2.GetComponent<TweenAlpha>().enabled = false;
        picture2.GetComponent<TweenPosition>().enabled = false;
        picture2.GetComponent<UIPlayTween>().enabled = false;

        picture3.SetActive(true);
        picture3.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        picture3.transform.localScale = Vector3.one;
        picture3.GetComponent<TweenAlpha>().enabled = false;
        picture3.GetComponent<TweenScale>().enabled = false;
        picture3.GetComponent<UIPlayTween>().enabled = false;

        picture4.SetActive(true);
        picture4.GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
        picture4.transform.localScale = Vector3.one;
        picture4.GetComponent<TweenAlpha>().enabled = false;
        picture4.GetComponent<TweenScale>().enabled = false;
        picture4.GetComponent<UIPlayTween>().enabled = false;

        // Invoke finds StartLoading by its name string, so renaming that method stops loading from
        // starting; loading begins one second after the pictures are shown complete.
        Invoke("StartLoading", 1);
    }

    public void StartLoading()
    {
        picture1.SetActive( false );
        picture2.SetActive(false);
        picture3.SetActive(false);
        picture4.SetActive(false);

        loading.SetActive(true);
        StartCoroutine(LoadLevelAsync());
    }

    IEnumerator LoadLevelAsync()
    {
        sceneLoadingOperation = Application.LoadLevelAsync("TopScene");

        // With activation held back, Unity stops progress at 0.9 until activation is allowed, so
        // the loop waits for 0.9 rather than for isDone alone.
        sceneLoadingOperation.allowSceneActivation = false;

        // Checks again at the end of each frame.
        while (!sceneLoadingOperation.isDone && sceneLoadingOperation.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();
        }
        StartGame();
    }

    public void StartGame()
    {
        // Lets the loaded TopScene activate and replace this scene.
        sceneLoadingOperation.allowSceneActivation = true;
        
    }

    /// <summary>
    /// Runs on both pause and resume, and hides the navigation UI again each time.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        HideSoftkey.DisableNavUI();
    }
}
