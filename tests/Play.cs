using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in is one world: tests run one at a time, each on a fresh world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: each starts the example's world on its own save folder, then drives it with
/// the example's typed commands and reads the game's objects.
/// </summary>
public abstract class Play
{
    protected Play()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Application.systemLanguage = SystemLanguage.English;
    }

    protected static void Start(string scene = "Main") => Program.Start(scene);

    protected static string Run(params string[] lines) => string.Concat(lines.Select(Program.Run));

    protected static PlayerControl Player => Program.Player();

    protected static GameObject Find(string name) => Program.Find(name);

    protected static GameState State => Assets.gameStatus.gameState.Value;

    /// <summary>From the menu's New button to the first generated map, in play.</summary>
    protected static void NewGame()
    {
        Start();
        Run("wait 0.5", "click New", "wait 4.5");
        Assert.Equal(GameState.InLevel, State);
    }
}
