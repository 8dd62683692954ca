using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using VelrerixAndroid;
using Xunit;

// The engine stand-in is one world per process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as Program.Main does, on a fresh world, and reads the screen.</summary>
public static class TestGame
{
    public static readonly UnityPlayerActivity Native = new UnityPlayerActivity();

    static TestGame()
    {
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId + ".json"));
        new AndroidJavaClass("com.unity3d.player.UnityPlayer").SetStatic("currentActivity", Native);
    }

    /// <summary>A fresh install: no saved progress.</summary>
    public static void Start(int seed = 1)
    {
        PlayerPrefs.DeleteAll();
        Restart(seed);
    }

    /// <summary>The app restarted: the scripts' static state is gone, saved progress stays.</summary>
    public static void Restart(int seed = 1)
    {
        Host.Reset();
        foreach (Type t in typeof(GameManager).Assembly.GetTypes())
        {
            if (t.IsGenericTypeDefinition || t.Name.Contains('<')) continue;
            foreach (FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
            // Reflection's Invoke of a type initializer is a no-op here; call it directly.
            if (t.TypeInitializer != null) unsafe { ((delegate*<void>)t.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
        }
        Native.Calls.Clear();
        UnityEngine.Random.InitState(seed);
        GameScene.Build();
        Host.RunFrame();
    }

    public static void Tap(string path) { Assert.Null(Host.Tap(path)); }

    public static bool IsOpen(string path) { return Host.Find(path) != null; }

    public static string Text(string path) { return Host.Find(path).GetComponent<Text>().text; }

    public static string Sprite(string path) { return Host.Find(path).GetComponent<Image>().overrideSprite?.name; }

    /// <summary>The recorded native calls whose line starts with the given text.</summary>
    public static string[] Calls(string start) { return Native.Calls.FindAll(c => c.StartsWith(start)).ToArray(); }
}
