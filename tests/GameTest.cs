/*
 * Base for all game tests. The static constructor points PlayerPrefs and the score file at
 * per-process temp paths. Each test's constructor sets en-US, wipes PlayerPrefs and empties the
 * scores, and Dispose resets the engine. Tests run one at a time because they all share this
 * global state.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    static GameTest()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", Path.Combine(Path.GetTempPath(), "tests-" + Environment.ProcessId + ".prefs"));
        Environment.SetEnvironmentVariable("FB_SCORES_PATH", Path.Combine(Path.GetTempPath(), "tests-" + Environment.ProcessId + ".scores"));
    }

    protected GameTest()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        PlayerPrefs.DeleteAll();
        File.WriteAllText(Environment.GetEnvironmentVariable("FB_SCORES_PATH"), "");
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}
