using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Base of every test: a fresh save folder, the example's scenes booted to the lobby, and what the
/// engine stand-in reports as exceptions caught (it prints them and goes on, as a phone does).
/// </summary>
public abstract class GameTest : IDisposable
{
    readonly string mDataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    readonly TextWriter mOldError = Console.Error;
    protected readonly StringWriter Errors = new StringWriter();

    protected GameTest()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", mDataDir);
        // The tests read the English texts, which a new player gets on a machine in no listed language.
        CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.InvariantCulture;
        Console.SetError(Errors);
        ExampleGame.Boot();
    }

    public void Dispose()
    {
        Console.SetError(mOldError);
        EngineHost.Reset();
        if (Directory.Exists(mDataDir))
        {
            Directory.Delete(mDataDir, true);
        }
    }

    /// <summary> Quits (which saves) and starts the game again on the same save folder. </summary>
    protected void Restart()
    {
        EngineHost.Quit();
        ExampleGame.Boot();
    }

    /// <summary> A tap as the start sends it (ExampleGame.Execute); it must reach its handler. </summary>
    protected static void Tap(string _path, string _method)
    {
        StringWriter output = new StringWriter();
        ExampleGame.Execute("send \"" + _path + "\" " + _method, output);
        Assert.Equal("", output.ToString());
    }

    /// <summary> Runs the game for that many seconds and checks that nothing threw meanwhile. </summary>
    protected void Run(float _seconds)
    {
        EngineHost.Run(_seconds);
        Assert.Equal("", Errors.ToString());
    }
}
