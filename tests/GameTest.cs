using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test is a fresh launch of the game through the host, with its own save folder and a fixed seed.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    protected Host host;

    protected GameTest()
    {
        Directory.CreateDirectory(dataPath);
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dataPath);
        // No cross-promotion server unless a test starts one: a closed local port fails at once.
        Percent.PercentHttp.HOST = "http://127.0.0.1:9";
        Launch();
    }

    // Quits the running game (if any) and starts it again on the same save folder.
    protected void Launch()
    {
        host = Host.Start(1);
    }

    protected string Run(params string[] lines)
    {
        string last = "";
        foreach (var line in lines) last = host.Execute(line);
        return last;
    }

    public virtual void Dispose()
    {
        Engine.Quit();
        Engine.Clear();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
