using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as the player does, through examples/Play. Each start is a fresh program: the
/// game's static fields go back to the values they had before anything ran.
/// </summary>
public static class TestGame
{
    static readonly List<(FieldInfo field, object value)> initial = new List<(FieldInfo, object)>();

    [ModuleInitializer]
    internal static void Snapshot()
    {
        var types = typeof(MainMenu).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters).ToList();
        types.AddRange(types.Select(t => t.BaseType).Where(b => b != null && b.IsConstructedGenericType && b.Assembly == typeof(MainMenu).Assembly).ToList());
        foreach (var type in types.Distinct())
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly)
                    initial.Add((f, f.GetValue(null)));
    }

    public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), "pool-test-" + Guid.NewGuid() + ".prefs"); }

    /// <summary>Opens the game; returns its first screen.</summary>
    public static string Open(string prefs)
    {
        UnityEngine.Application.Quit(); // the player closes the game that ran before
        foreach (var (field, value) in initial)
            field.SetValue(null, value is ICollection && !(value is Array) ? Activator.CreateInstance(value.GetType()) : value);
        Program.Start(prefs, realTime: false);
        return Program.Screen();
    }

    /// <summary>Opens the game and gets past the loader to the main menu.</summary>
    public static string ToMenu(string prefs = null)
    {
        Open(prefs ?? NewPrefs());
        if (UnityEngine.GameObject.Find("accept") != null) Do("click accept");
        return Do("wait 1");
    }

    public static string Do(string command) { return Program.Execute(command); }
}
