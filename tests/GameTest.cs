// Tests start the game through the host's own start (scene builder, frame loop, commands), one fresh game each.
using System;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly GameHost host;

    protected GameTest()
    {
        UnityEngine.StandIn.Engine.LogToConsole = false;
        host = new GameHost { DataFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N")) };
        host.Start();
    }

    /// <summary>Runs typed commands and returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
            output += host.Execute(line);
        return output;
    }

    /// <summary>Starts the same game again on its saved data, as a second start of the host would.</summary>
    protected void Restart()
    {
        host.Stop();
        host.Start();
    }

    /// <summary>A player past the tutorial (an unfinished one is wiped at every start), started again.</summary>
    protected void FinishTutorial()
    {
        UserData.Current.Tutorial = DataManager.Tutorial.Count;
        Restart();
    }

    /// <summary>Runs frames until the condition holds (server answers come in real time, in a later frame).</summary>
    protected void WaitFor(Func<bool> condition, int frames = 200, int sleep = 10)
    {
        for (int i = 0; i < frames && !condition(); i++)
        {
            Thread.Sleep(sleep);
            Run("wait 0.05");
        }
        Assert.True(condition());
    }

    public void Dispose()
    {
        host.Stop();
        Directory.Delete(host.DataFolder, true);
    }
}
