/*
 * Lazily created wrapper around the Facebook SDK. After the SDK initialises it logs in with the
 * intent to fetch scores, and a successful login marks the profile and dispatches the requested
 * action. Posting a score always triggers a fresh score fetch. OnListScores parses the "data"
 * array into SaveManager.ListScore and refreshes the menu ranking. CurrentTypeAction records the
 * request in flight and returns to NoAction after listing or a failed login.
 */
using System.Collections.Generic;
using System.Text.Json;

public class FacebookManager
{
    public enum TypeAction
    {
        NoAction,
        GetListScores,
        CreateOrUpdateScore
    }

    private static FacebookManager instance;
    public static FacebookManager Instance
    {
        get { return instance ?? (instance = new FacebookManager()); }
    }

    public TypeAction CurrentTypeAction = TypeAction.NoAction;

    public void Init()
    {
        FB.Init(() => LoginFB(TypeAction.GetListScores));
    }

    public void LoginFB(TypeAction action)
    {
        CurrentTypeAction = action;
        // The requested permissions go to FB.Login as one comma-separated string.
        FB.Login("public_profile,user_friends,publish_actions", result =>
        {
            if (FB.IsLoggedIn)
            {
                SaveManager.MyProfile.AllowLogUseFB = true;
                GetPermissions(action);
            }
            else
            {
                CurrentTypeAction = TypeAction.NoAction;
            }
        });
    }

    public void GetPermissions(TypeAction action)
    {
        CallFBAPI(action);
    }

    public void CallFBAPI(TypeAction action)
    {
        CurrentTypeAction = action;
        if (action == TypeAction.GetListScores)
        {
            FB.API("/app/scores", HttpMethod.GET, OnListScores);
        }
        else if (action == TypeAction.CreateOrUpdateScore)
        {
            Dictionary<string, string> formData = new Dictionary<string, string>();
            formData["score"] = SaveManager.MyProfile.Score.ToString();
            // The post result is ignored and the score list is fetched again, so the ranking
            // includes the new score.
            FB.API("/me/scores", HttpMethod.POST, result => CallFBAPI(TypeAction.GetListScores), formData);
        }
    }

    private void OnListScores(FBResult result)
    {
        if (string.IsNullOrEmpty(result.Error))
        {
            // IncludeFields lets System.Text.Json fill public fields as well as properties. The
            // response must contain a "data" key.
            SaveManager.ListScore = JsonSerializer.Deserialize<Dictionary<string, List<PlayerWithScore>>>(result.Text,
                new JsonSerializerOptions { IncludeFields = true })["data"];
            if (MenuScreen.instance != null)
            {
                MenuScreen.instance.RefreshRanking();
            }
        }
        // Runs on error too, leaving ListScore unchanged but clearing the pending action.
        CurrentTypeAction = TypeAction.NoAction;
    }

    public void GetAvartarById(string id, UITexture texture, int width, int height)
    {
        // The texture is assigned later, when the Graph API picture request returns.
        FB.API("/" + id + "/picture?width=" + width + "&height=" + height, HttpMethod.GET, result => texture.mainTexture = result.Texture);
    }
}
