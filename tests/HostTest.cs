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

    protected static GameObject find(string name)
    {
        return EngineHost.AllObjects().FirstOrDefault(go => go.name == name);
    }

    protected static bool shown(string name)
    {
        GameObject go = find(name);
        return go != null && go.activeInHierarchy;
    }

    /// <summary>
    /// Plays a round to its end, from the menu in a plain game (the tutorial marked done, as
    /// TutorialManager does): tiles with no equal neighbours on cells 0 to 13 and a queue of 4, 4, 3;
    /// the 4 on cell 14 merges with cell 13's into a 5, a 4 refills 13 and the 3 fills 15, and no
    /// move is left. Returns what the moves and lastWait printed.
    /// </summary>
    protected string[] playToGameOver(string lastWait = "wait 6")
    {
        if (Host.CurrentScene != AppConfig.SCENE_NAME_GAME)
        {
            PlayerDataManager.Instance.playerData.isTutorialComplete = true;
            run("click ButtonPlay", "wait 1");
        }
        PuzzleGameManager gm = PuzzleGameManager.Instance;
        int[] values = { 1, 2, 1, 2, 3, 4, 3, 4, 1, 2, 1, 2, 3, 4 };
        for (int i = 0; i < values.Length; i++)
        {
            gm.setTileAtGridSpace(values[i], i);
        }
        gm.palette[0].init(new[] { 4, 4, 3 });
        return run("tap 14", "wait 1", "tap 13", "wait 1", "tap 15", lastWait);
    }

    protected static bool printed(string[] lines, string start)
    {
        return lines.Any(l => l.StartsWith(start));
    }
}
