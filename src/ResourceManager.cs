public class ResourceManager
{
    public static string CurrentLevelName;
}
