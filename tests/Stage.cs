using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Loads a scene as the example does, plays input lines and reads what the game printed.
/// </summary>
public static class Stage
{
    /// <summary>Everything printed since the last Load.</summary>
    public static readonly List<string> Log = new List<string>();

    public static void Load(string scene)
    {
        EngineHost.Reset();
        Log.Clear();
        EngineHost.Output = Log.Add;
        Scenes.Register();
        SceneManager.LoadScene(scene);
    }

    /// <summary>Runs input-file lines: "&lt;frames&gt; &lt;button or axis=value&gt; ...".</summary>
    public static void Play(params string[] inputLines) => Runner.Play(inputLines);

    public static GameObject Find(string name) => GameObject.Find(name);

    /// <summary>Player n's character (tagged "Player/Player&lt;n&gt;").</summary>
    public static GameObject Character(int n) => GameObject.FindGameObjectWithTag("Player/Player" + n);

    /// <summary>Runs frames until the condition holds (at most maxSeconds of game time).</summary>
    public static void RunUntil(Func<bool> condition, float maxSeconds = 90f)
    {
        for (int i = 0; i < maxSeconds * 60 && !condition(); i++) EngineHost.Step();
        Assert.True(condition(), "condition not reached");
    }
}
