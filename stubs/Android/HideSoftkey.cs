// Android navigation bar stand-in: there is no bar to hide here.
public static class HideSoftkey
{
    public static void DisableNavUI()
    {
    }
}
