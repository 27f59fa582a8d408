using System;
using System.IO;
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

    /// <summary>The component T on the scene object of that name.</summary>
    public T Get<T>(string name) => Game.Find(name).GetComponent<T>();

    public void Dispose() => Console.SetOut(console);
}
