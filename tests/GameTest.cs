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
    }

    protected GameTest()
    {
        CultureInfo.CurrentUICulture = new CultureInfo("en-US");
        PlayerPrefs.DeleteAll();
    }

    public void Dispose()
    {
        Engine.Reset();
    }
}
