using System;
using System.IO;
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine over an empty persistent data folder, the host's scenes and
/// prefabs registered and the Loader scene started, as `dotnet run --project example` does.
/// </summary>
public abstract class HostTest : IDisposable
{
    protected readonly string dataPath;

    protected HostTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        EngineHost.PersistentDataPath = dataPath;
        EngineHost.Out = line => { };
        EngineHost.Reset();
        UnityEngine.Random.InitState(7);
        Host.Boot();
    }

    public void Dispose()
    {
        Environment.SetEnvironmentVariable("DEVELOPMENT_BUILD", null);
        EngineHost.Reset();
        Directory.Delete(dataPath, true);
    }

    /// <summary>Runs host commands and returns what they printed.</summary>
    protected string[] run(params string[] commands)
    {
        int from = EngineHost.Lines.Count;
        foreach (string command in commands)
        {
            Host.Execute(command);
        }
        return EngineHost.Lines.Skip(from).ToArray();
    }

    /// <summary>Starts the engine again over the same data, as a second run of the host would.</summary>
    protected void restartHost()
    {
        EngineHost.Reset();
        Host.Boot();
    }

    /// <summary>Starts the engine again as a development build, which has the debug UI.</summary>
    protected void restartAsDevelopmentBuild()
    {
        Environment.SetEnvironmentVariable("DEVELOPMENT_BUILD", "1");
        restartHost();
    }

    protected static bool printed(string[] lines, string start)
    {
        return lines.Any(l => l.StartsWith(start));
    }
}
