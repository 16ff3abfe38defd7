/*
 * A persistent singleton that picks a language from the system setting, falling back to English.
 * It loads the Resources text asset "Localization/<LANGUAGE>" and copies its key=value lines into
 * TextInGame's public string fields by reflection.
 */
using System.Reflection;
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager Instance;

    public TextInGame TextInGame = new TextInGame();

    void Awake()
    {
        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
        DontDestroyOnLoad(gameObject);
        SetLocalTextInGame(GetCurrentLanguage());
    }

    public LanguageType GetCurrentLanguage()
    {
        switch (Application.systemLanguage)
        {
            case SystemLanguage.Japanese:
                return LanguageType.JAPANESE;
            case SystemLanguage.Chinese:
                return LanguageType.CHINESE;
            case SystemLanguage.Russian:
                return LanguageType.RUSSIAN;
            case SystemLanguage.Vietnamese:
                return LanguageType.VIETNAMESE;
            case SystemLanguage.Thai:
                return LanguageType.THAI;
            default:
                return LanguageType.ENGLISH;
        }
    }

    public void SetLocalTextInGame(LanguageType type)
    {
        TextAsset data = Resources.Load("Localization/" + type) as TextAsset;
        // Parsing fills a fresh object that replaces the old one only at the end. Keys missing
        // from the file keep TextInGame's default values.
        TextInGame text = new TextInGame();
        foreach (string line in data.text.Split('\n'))
        {
            int split = line.IndexOf('=');
            // Lines without '=' or starting with it are skipped, as are keys matching no public
            // field. Keys are trimmed.
            FieldInfo field = split > 0 ? typeof(TextInGame).GetField(line.Substring(0, split).Trim()) : null;
            if (field != null)
            {
                // The value keeps any leading spaces, loses a trailing CR from CRLF files and
                // turns literal "\n" into line breaks. For example, "Title = Hi\nThere" gives "
                // Hi", a newline, then "There".
                field.SetValue(text, line.Substring(split + 1).TrimEnd('\r').Replace("\\n", "\n"));
            }
        }
        TextInGame = text;
    }
}
