// Small working replacement for 2D Toolkit's sprites and text meshes and for EasyFontTextMesh: they keep sprite, colour, clip and text.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour
{
    public Color color = Color.white;
    public string spriteName;

    public void SetSprite(string name)
    {
        spriteName = name;
    }
}

public class tk2dSprite : tk2dBaseSprite
{
}

public class tk2dClippedSprite : tk2dBaseSprite
{
    public Rect ClipRect = new Rect(0f, 0f, 1f, 1f);
}

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}

public class EasyFontTextMesh : MonoBehaviour
{
    public string Text = "";
}
