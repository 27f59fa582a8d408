using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

// The engine's state is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads a scene through the Player's entry and runs its commands, keeping what they print.</summary>
internal sealed class Session : IDisposable
{
    private readonly StringWriter output = new();
    private readonly TextWriter console = Console.Out;

    public Session(string scene = Game.GameScene)
    {
        Console.SetOut(output);
        Game = new Game(scene);
    }

    public Game Game { get; }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Run(params string[] commands)
    {
        int start = output.GetStringBuilder().Length;
        foreach (string command in commands) Game.Run(command);
        return output.ToString()[start..];
    }

    /// <summary>The lines of "show" that start with prefix.</summary>
    public string[] Show(string prefix) => Run("show").Split('\n').Where(l => l.StartsWith(prefix)).ToArray();

    /// <summary>Opens the game panel and places pieces: each pair is a toolbar button and a cell "X Y".</summary>
    public void Place(params string[] buttonsAndCells)
    {
        if (!Game.Find("GamePanel").activeSelf) Run("click NewGameButton");
        for (int i = 0; i < buttonsAndCells.Length; i += 2)
            Run("click " + buttonsAndCells[i], "lclick " + buttonsAndCells[i + 1]);
    }

    /// <summary>Where the pigments are, in the order they were made.</summary>
    public Vector3[] Pigments()
    {
        Transform pigments = Game.Find("Pigments").transform;
        return Enumerable.Range(0, pigments.childCount).Select(i => pigments.GetChild(i).position).ToArray();
    }

    /// <summary>The component T on the scene object of that name.</summary>
    public T Get<T>(string name) => Game.Find(name).GetComponent<T>();

    public void Dispose() => Console.SetOut(console);
}
