using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Feeds an input file to the input device and runs the frames. One line per run of frames:
/// "&lt;frames&gt; &lt;button or axis=value&gt; ...". Buttons named on a line are held for its frames, axes keep
/// their value; anything not named is released or 0. "#" starts a comment.
/// Prints what the screen shows (texts, cameras) each time it changes, and one status line per second of game time.
/// </summary>
public static class Runner
{
    const int FramesPerSecond = 60;

    public static void Play(IEnumerable<string> lines, Action<string> status = null)
    {
        var shown = new string[2];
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
                if (status == null) continue;
                var screens = new[] { Texts(), Cameras() };
                for (int k = 0; k < screens.Length; k++)
                    if (screens[k] != shown[k]) status(shown[k] = screens[k]);
                if (Time.frameCount % FramesPerSecond == 0) status(Status());
            }
        }
        Input.ClearAll();
    }

    /// <summary>
    /// Each root object with its position and facing; characters with their behaviour, animator state, magic
    /// gauge and HP; lines with their two points.
    /// </summary>
    public static string Status()
    {
        var parts = new List<string>();
        foreach (var t in UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.parent == null))
        {
            var text = t.name + " " + Place(t);
            var player = t.GetComponent<Player>();
            if (player != null)
            {
                var character = player.Character.transform;
                text += " " + player.Character.tag + " " + Place(character)
                    + " " + character.GetComponent<PlayerBehavController>().CurrentBehav_str
                    + "/" + character.GetComponent<Animator>().currentStateName
                    + string.Format(CultureInfo.InvariantCulture, " gauge {0:0.0}", Assets.Get(Assets.Get(player, "statusIn"), "gauge"))
                    + " hp " + player.statusOut.Hp;
            }
            var enemy = t.GetComponent<Enemy>();
            if (enemy != null)
                text += " " + t.GetComponent<EnemyBehaviorController>().GetCurrentBehaviorName() + " hp " + enemy.statusOut.Hp;
            foreach (var line in t.GetComponentsInChildren<LineRenderer>())
                text += " line " + Format(line.GetPosition(0)) + "-" + Format(line.GetPosition(1));
            parts.Add(text);
        }
        return string.Format(CultureInfo.InvariantCulture, "[{0:0.0}s] ", Time.time) + string.Join(" | ", parts);
    }

    /// <summary>
    /// The texts on screen: each UI text that is active, enabled and not empty, named by its root object (the
    /// two canvases of one mark, one per player's camera, count once).
    /// </summary>
    static string Texts()
    {
        var texts = UnityEngine.Object.FindObjectsOfType<Graphic>().Where(g => g.enabled)
            .Select(g => (root: g.transform.root.name, text: (g as Text)?.text ?? (g as TMP_Text)?.text))
            .Where(g => !string.IsNullOrEmpty(g.text))
            .Select(g => g.root + " \"" + g.text + "\"").Distinct().ToList();
        return "Screen: " + (texts.Count > 0 ? string.Join(" | ", texts) : "(nothing)");
    }

    /// <summary>Each enabled camera's viewport rect and each virtual camera's priority.</summary>
    static string Cameras()
    {
        var cameras = UnityEngine.Object.FindObjectsOfType<Camera>().Where(c => c.enabled)
            .Select(c => string.Format(CultureInfo.InvariantCulture, "{0} rect ({1:0.##},{2:0.##},{3:0.##},{4:0.##})",
                Path(c.transform), c.rect.x, c.rect.y, c.rect.width, c.rect.height))
            .Concat(UnityEngine.Object.FindObjectsOfType<CinemachineVirtualCamera>().Select(v => Path(v.transform) + " priority " + v.Priority));
        return "Cameras: " + (cameras.Any() ? string.Join(" | ", cameras) : "(none)");
    }

    static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

    /// <summary>The position, then the facing (yaw in whole degrees).</summary>
    static string Place(Transform t) => Format(t.position) + " " + Mathf.RoundToInt(t.eulerAngles.y) % 360 + "°";

    static string Format(Vector3 v) => string.Format(CultureInfo.InvariantCulture, "({0:0.0},{1:0.0},{2:0.0})", v.x, v.y, v.z);
}
