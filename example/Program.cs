using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The engine's part: loads the named scene, feeds the input file to the input device and runs the frames.
/// Usage: dotnet run --project example -- &lt;scene&gt; &lt;input file&gt;
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 2)
        {
            Console.Error.WriteLine("usage: <scene> <input file>");
            return 2;
        }
        EngineHost.Reset();
        Scenes.Register();
        SceneManager.sceneLoaded += (scene, mode) => Console.WriteLine("Scene: " + scene.name + " (" + mode + ")");
        SceneManager.LoadScene(args[0]);
        Runner.Play(File.ReadAllLines(args[1]), Console.WriteLine);
        return 0;
    }
}
