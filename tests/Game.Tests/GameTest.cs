using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// The player loop and the game's statics are global: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh persistent data folder, a seeded loop with no objects, and the game's
/// run state as at launch. startFloor plays a new run's first floor; title opens the title screen.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        Environment.SetEnvironmentVariable("GAME_ASSETS", Environment.GetEnvironmentVariable("GAME_ASSETS") ?? assetsBesideTests());
        Environment.SetEnvironmentVariable("GAME_SEED", "7");
        Environment.SetEnvironmentVariable("GAME_ADS_FAIL", null);
        Host.Reset();
        GameManager.player = null;
        GameManager.saveId = string.Empty;
        GameManager.floors = 0;
        GameManager.currentLevel = 0;
        GameManager.topLevel = 0;
        GameManager.adviews = 0;
        GameManager.firstVisitToRestPoint = true;
        GameManager.initialBuffs = new List<Buff>();
        GameManager.chosenPlayer = "Player_Blue";
        GoogleAPIController.showAds = true;
        TitleSceneController.tapBegin = false;
        Application.quitCalled = false;
    }

    // The project's Assets folder, wherever the tests were built to.
    static string assetsBesideTests([CallerFilePath] string file = "")
    {
        return Path.GetFullPath(Path.Combine(Path.GetDirectoryName(file), "..", "..", "Assets"));
    }

    protected void title()
    {
        Host.LoadScene("TitleScene");
        Host.Run(1f);
    }

    protected PlayerController startFloor(string chosenPlayer = "Player_Blue")
    {
        GameManager.chosenPlayer = chosenPlayer;
        GameManager.saveId = GameManager.GenerateUniqueId();
        Host.LoadScene("GameplayScene");
        Host.Run(1f);
        return GameManager.player.GetComponent<PlayerController>();
    }

    /// <summary>A finger dragged across the screen: (1, 0) is a swipe to the right.</summary>
    protected static void swipe(int dx, int dy)
    {
        Vector2 from = new Vector2(300, 480);
        Host.PointerDown(from);
        Host.Frame();
        Host.PointerUp(from + new Vector2(dx, dy) * 120f);
        Host.Run(1f);
    }

    /// <summary>What a program of the project's prints to the console while it runs.</summary>
    protected static string printed(Action run)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(console);
        }
        return output.ToString();
    }

    /// <summary>Fails the test with the first exception a script threw.</summary>
    protected void noErrors()
    {
        Assert.True(Host.Exceptions.Count == 0, Host.Exceptions.Count == 0 ? "" : Host.Exceptions[0].ToString());
    }

    public void Dispose()
    {
        Host.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
