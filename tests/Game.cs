using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game started the way README says, on a fresh data folder and a fixed seed, driven by the player's commands.</summary>
public sealed class Game
{
    readonly Player m_player = new Player();
    public readonly string Data;

    public const string NoServer = "http://127.0.0.1:9";
    static readonly string s_folders = Path.Combine(Path.GetTempPath(), "badminton-tests-" + Environment.ProcessId);

    /// <summary>Each test run keeps its data folders under a folder of its own, removed when the run ends. The game's web
    /// requests go to this machine, where nothing answers unless a test starts the server stand-in.</summary>
    static Game()
    {
        AppDomain.CurrentDomain.ProcessExit += (sender, e) => { if (Directory.Exists(s_folders)) Directory.Delete(s_folders, true); };
        Environment.SetEnvironmentVariable("WWW_SERVER", NoServer);
    }

    public Game(string data = null)
    {
        Data = data ?? NewFolder();
        m_player.Start(Data, 1);
    }

    /// <summary>A fresh folder for a test's data.</summary>
    public static string NewFolder() { return Path.Combine(s_folders, Guid.NewGuid().ToString("N")); }

    /// <summary>Starts the game again on the same data folder, as a second launch of the app.</summary>
    public Game Restart() { return new Game(Data); }

    /// <summary>Runs commands, one a line, and returns what the last prints; fails on any error the game logged.</summary>
    public string Do(params string[] commands)
    {
        string output = "";
        foreach (string c in commands) output = m_player.Execute(c);
        Assert.True(Engine.Errors.Count == 0, "the game logged errors:\n" + string.Join("\n", Engine.Errors));
        return output;
    }

    /// <summary>Starts and waits for the main menu.</summary>
    public static Game AtMainMenu(string data = null)
    {
        var game = new Game(data);
        game.Do("wait 5");
        return game;
    }

    public T Live<T>() where T : Component { return (T)Player.Live(typeof(T)); }
    public GameObject Named(string name) { return Player.Named(name); }
    public bool Shown(string name) { return Named(name) != null && Named(name).activeInHierarchy; }
    public string Get(string path) { return Do("get " + path); }
}
