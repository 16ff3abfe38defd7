using UnityEngine;

public class SocialManager
{
    private static SocialManager instance;
    public static SocialManager Instance
    {
        get { return instance ?? (instance = new SocialManager()); }
    }

    public void Init()
    {
        Social.localUser.Authenticate(success => Debug.Log("Social sign-in: " + success));
    }
}
