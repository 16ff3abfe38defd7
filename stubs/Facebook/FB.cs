// Facebook SDK service stand-in: logging in makes a local user; scores posted are kept and read back; avatars are blank textures.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public delegate void InitDelegate();
public delegate void FacebookDelegate(FBResult result);

public enum HttpMethod { GET, POST }

public class FBResult
{
    public string Text;
    public string Error;
    public Texture2D Texture;
}

public static class FB
{
    public static bool IsInitialized;
    public static bool IsLoggedIn;
    public static string UserId = "";
    static string userName = Environment.GetEnvironmentVariable("USER") ?? "Player";
    static Dictionary<string, int> scores = new Dictionary<string, int>();

    public static void Init(InitDelegate onInitComplete)
    {
        IsInitialized = true;
        onInitComplete();
    }

    public static void Login(string scope, FacebookDelegate callback)
    {
        IsLoggedIn = true;
        UserId = "me";
        callback(new FBResult { Text = "{\"user_id\":\"me\"}" });
    }

    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        FBResult r = new FBResult();
        if (query.Contains("/picture"))
            r.Texture = new Texture2D(128, 128);
        else if (method == HttpMethod.POST)
        {
            scores[UserId] = int.Parse(formData["score"]);
            r.Text = "true";
        }
        else
            r.Text = "{\"data\":[" + string.Join(",", scores.OrderByDescending(s => s.Value).Select(s =>
                "{\"user\":{\"id\":\"" + s.Key + "\",\"name\":\"" + userName + "\"},\"score\":" + s.Value + "}")) + "]}";
        callback(r);
    }
}
