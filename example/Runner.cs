using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Feeds an input file to the input device and runs the frames. One line per run of frames:
/// "&lt;frames&gt; &lt;button or axis=value&gt; ...". Buttons named on a line are held for its frames, axes keep
/// their value; anything not named is released or 0. "#" starts a comment.
/// Prints one status line per second of game time.
/// </summary>
public static class Runner
{
    const int FramesPerSecond = 60;

    public static void Play(IEnumerable<string> lines, Action<string> status = null)
    {
        foreach (var raw in lines)
        {
            var line = raw.Split('#')[0].Trim();
            if (line.Length == 0) continue;
            var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            int frames = int.Parse(words[0], CultureInfo.InvariantCulture);
            Input.ClearAll();
            foreach (var word in words.Skip(1))
            {
                var pair = word.Split('=');
                if (pair.Length == 2) Input.SetAxis(pair[0], float.Parse(pair[1], CultureInfo.InvariantCulture));
                else Input.SetButton(word, true);
            }
            for (int i = 0; i < frames; i++)
            {
                EngineHost.Step();
                if (status != null && Time.frameCount % FramesPerSecond == 0) status(Status());
            }
        }
        Input.ClearAll();
    }

    /// <summary>Each root object with its position; characters with their behaviour and HP.</summary>
    public static string Status()
    {
        var parts = new List<string>();
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
        {
            var text = t.name + " " + Format(t.position);
            var player = t.GetComponent<Player>();
            if (player != null)
            {
                var character = player.Character.transform;
                text += " " + player.Character.tag + " " + Format(character.position)
                    + " " + character.GetComponent<PlayerBehavController>().CurrentBehav_str
                    + " hp " + player.statusOut.Hp;
            }
            var enemy = t.GetComponent<Enemy>();
            if (enemy != null)
                text += " " + t.GetComponent<EnemyBehaviorController>().GetCurrentBehaviorName() + " hp " + enemy.statusOut.Hp;
            parts.Add(text);
        }
        return string.Format(CultureInfo.InvariantCulture, "[{0:0.0}s] ", Time.time) + string.Join(" | ", parts);
    }

    static string Format(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.0},{1:0.0},{2:0.0})", v.x, v.y, v.z);
}
