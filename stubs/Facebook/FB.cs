// Facebook SDK service stand-in: logging in makes a local user; scores are kept in a text file of "id<TAB>name<TAB>score" lines (FB_SCORES_PATH), the local user's own line updated by a post, the others friends; avatars are blank textures.
using System;
using System.Collections.Generic;
using System.IO;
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

    static string FilePath
    {
        get
        {
            var p = Environment.GetEnvironmentVariable("FB_SCORES_PATH");
            return string.IsNullOrEmpty(p) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "shooter", "scores.txt") : p;
        }
    }

    static List<string[]> Scores() => File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).Where(f => f.Length == 3).ToList() : new List<string[]>();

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
            var scores = Scores();
            scores.RemoveAll(f => f[0] == UserId);
            scores.Add(new[] { UserId, userName, formData["score"] });
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(FilePath)));
            File.WriteAllLines(FilePath, scores.Select(f => string.Join("\t", f)));
            r.Text = "true";
        }
        else
            r.Text = "{\"data\":[" + string.Join(",", Scores().OrderByDescending(f => int.Parse(f[2])).Select(f =>
                "{\"user\":{\"id\":\"" + f[0] + "\",\"name\":\"" + f[1] + "\"},\"score\":" + f[2] + "}")) + "]}";
        callback(r);
    }
}
