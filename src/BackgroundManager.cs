/*
 * Scrolls three UI texture layers sideways at different rates by shifting their UV rectangles, and
 * tints them with the saved color filter. Scrolling runs every frame only when the loaded scene is
 * TopScene; in other scenes the layers move only when MoveAll is called.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
    public UITexture mTextureBuild;
    public UITexture mTextureOil;
    public UITexture mTextureFence;

    private static BackgroundManager instance;

    private bool isTopScene;

    public static BackgroundManager Instance
    {
        get { return instance; }
		private set { instance = value; }
    }

    private void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        SetColor();

        if (Application.loadedLevelName.Equals( "TopScene") )
            isTopScene = true;
    }

    public void SetColor()
    {
        mTextureBuild.color = SaveManager.MySettings.ColorFilter;
        mTextureOil.color = SaveManager.MySettings.ColorFilter;
        mTextureFence.color = SaveManager.MySettings.ColorFilter;
    }

    private void Update()
    {
        if (isTopScene)
            MoveAll( 0.001f );
    }

    /// <summary>
    /// The fence moves at the full speed, the oil layer at a quarter and the buildings at a sixth;
    /// for example 0.001 gives 0.00025 and about 0.000167 per frame.
    /// </summary>
    public void MoveAll(float speed)
    {
        MoveBackgroud( mTextureBuild, speed / 6 );
        MoveBackgroud( mTextureOil, speed / 4 );
        MoveBackgroud( mTextureFence, speed );
    }

    private void MoveBackgroud(UITexture texture, float speed)
    {
        if (texture != null)
        {
            Rect newRect = texture.uvRect;
            newRect.x += speed;

            // Resetting to 0 at ±1 keeps the offset from growing without bound.
            if (newRect.x <= -1 || newRect.x >= 1)
                newRect.x = 0;

            texture.uvRect = newRect;
        }
    }
}
