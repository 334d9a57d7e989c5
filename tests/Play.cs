// Test helper: a fresh start of the game on its own temp save folder, driven through host/'s
// commands as a player would.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
    public readonly string Folder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    public Driver Game;
    public string Screen;

    // The game's static fields as a new process has them, put back before each test.
    static readonly (FieldInfo, object)[] fresh = typeof(MainMenu).Assembly.GetTypes()
        .Where(t => !t.IsGenericTypeDefinition)
        .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
        .Where(f => !f.IsInitOnly && !f.IsLiteral).Select(f => (f, f.GetValue(null))).ToArray();

    public Play(string scene = "MainMenu", int? level = null, string name = "Tester")
    {
        foreach (var (field, value) in fresh) field.SetValue(null, value);
        Start(scene, level);
        if (name != null && scene == "MainMenu" && Screen.Split('\n').Length < 3)
        {
            Do("type " + name);
            Do("Return");
        }
    }

    /// <summary>Starts the program again on the same save folder.</summary>
    public void Start(string scene = "MainMenu", int? level = null)
    {
        Game = new Driver(Path.Combine(Folder, "save"), Path.Combine(Folder, "data"), scene, level);
        Game.Frames(1f);
        Screen = Game.Screen();
    }

    public string Do(params string[] commands)
    {
        foreach (string c in commands) Screen = Game.Run(c);
        Assert.Empty(Engine.exceptions.Select(e => e.ToString()));
        return Screen;
    }

    public bool Shows(string text) => Screen.Split('\n').Any(l => l.EndsWith("] " + text));

    public void Dispose()
    {
        try { Directory.Delete(Folder, true); } catch (IOException) { }
    }
}
