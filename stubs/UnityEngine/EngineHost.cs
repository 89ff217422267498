// Stand-in for the Unity player loop (Unity can't run here): EngineHost is the host's handle on the world (Reset, Step,
// scenes, prefabs, clips), and runs each frame in Unity's order: Start, fixed steps (FixedUpdate, physics, trigger
// and collision messages), Start, Update, coroutines, Invoke, animators, timers, LateUpdate, scene loads, destruction.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        public static event Action Timers;
        public static event Action OnReset;
        public static Action<string> Output = Console.WriteLine;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<(Object obj, double due)> pendingDestroy = new List<(Object, double)>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static bool inFrame;
        internal static double time, fixedTime;
        internal static bool inFixed;

        internal sealed class Invocation
        {
            public readonly MonoBehaviour owner; public readonly string method; public readonly double due;
            public Invocation(MonoBehaviour o, string m, double d) { owner = o; method = m; due = d; }
        }

        public static void Reset()
        {
            foreach (var g in objects) { g.destroyed = true; foreach (var c in g.comps) c.destroyed = true; }
            objects.Clear(); components.Clear(); pendingDestroy.Clear(); coroutines.Clear(); invokes.Clear(); scenes.Clear();
            Physics.ResetWorld();
            time = fixedTime = 0; inFrame = inFixed = false;
            Time.frameCountField = 0; Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
            Input.ResetAll(); Resources.Clear(); SceneManager.ResetScenes();
            Random.InitState(0);
            OnReset?.Invoke();
        }

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static GameObject CreatePrefab(string name)
        {
            var go = new GameObject(name);
            go.template = true;
            return go;
        }

        public static AnimationClip Clip(string name, float length, params AnimationEvent[] events)
        {
            var clip = new AnimationClip { name = name, length = length };
            foreach (var e in events) clip.AddEvent(e);
            return clip;
        }

        public static void Step()
        {
            inFrame = true;
            try
            {
                Time.frameCountField++;
                // deltaTime is a fixed 1/60 s times timeScale, not measured as in Unity; at
                // timeScale 0.5 each frame adds 1/120 s to time.
                Time.deltaTimeField = Time.timeScale / 60f;
                time += Time.deltaTimeField;
                Input.BeginFrame();

                StartPass();
                double fdt = Time.fixedDeltaTime;
                // A fixed step here lasts fixedDeltaTime times timeScale of game time, so the
                // number of steps per frame does not change with timeScale (fixedDeltaTime 0.02 at
                // half speed gives 0.01 s steps); Unity keeps each step at fixedDeltaTime, so
                // fewer of them run.
                while (Time.timeScale > 0f && fixedTime + fdt * Time.timeScale <= time + 1e-9)
                {
                    fixedTime += fdt * Time.timeScale;
                    inFixed = true;
                    try
                    {
                        CallAll(m => m.FixedUpdate);
                        Physics.Simulate((float)(fdt * Time.timeScale));
                        foreach (var co in coroutines.ToArray()) if (co.waitsFixed && Alive(co) && co.Ready(true)) co.Advance();
                    }
                    finally { inFixed = false; }
                }
                StartPass();
                CallAll(m => m.Update);
                coroutines.RemoveAll(c => c.done || !Alive(c));
                foreach (var co in coroutines.ToArray()) if (Alive(co) && co.Ready(false)) co.Advance();
                RunInvokes();
                foreach (var c in components.ToArray())
                    if (c is Animator a && a.enabledField && !a.destroyed && a.gameObject.activeInHierarchy) a.Tick(Time.deltaTimeField);
                if (Timers != null)
                    foreach (Action t in Timers.GetInvocationList())
                    {
                        try { t(); }
                        catch (Exception e) { Messages.Report(e); }
                    }
                CallAll(m => m.LateUpdate);
                SceneManager.RunPending();
                RunDestroy();
            }
            finally { inFrame = false; Input.EndFrame(); }
        }

        static bool Alive(Coroutine c) => !c.done && !c.owner.destroyed && c.owner.gameObject.activeInHierarchy;

        static void StartPass()
        {
            foreach (var c in components.ToArray())
                if (!c.started && c.awoken && !c.destroyed && c.IsEnabled && c.gameObjectField.activeInHierarchy)
                {
                    c.started = true;
                    Messages.Call(c.Msgs.Start, c);
                }
        }

        static void CallAll(Func<Messages, System.Reflection.MethodInfo> pick)
        {
            foreach (var c in components.ToArray())
            {
                var m = pick(c.Msgs);
                if (m != null && c.started && !c.destroyed && c.IsEnabled && c.gameObjectField.activeInHierarchy) Messages.Call(m, c);
            }
        }

        static void RunInvokes()
        {
            foreach (var inv in invokes.ToArray())
            {
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (time < inv.due - 1e-9 || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                var m = Messages.FindAny(inv.owner.GetType(), inv.method);
                if (m == null) Debug.LogError($"Trying to Invoke method: {inv.owner.GetType().Name}.{inv.method} couldn't be called.");
                else Messages.Call(m, inv.owner);
            }
        }

        static void RunDestroy()
        {
            for (int guard = 0; guard < 100; guard++)
            {
                var due = pendingDestroy.Where(p => p.due <= time + 1e-9).ToList();
                if (due.Count == 0) return;
                pendingDestroy.RemoveAll(p => p.due <= time + 1e-9);
                foreach (var p in due) DestroyNow(p.obj);
            }
        }

        // ---- activation and destruction ----
        internal static void Activate(Component c)
        {
            var go = c.gameObjectField;
            if (!c.awoken)
            {
                c.awoken = true;
                Messages.Call(c.Msgs.Awake, c);
            }
            if (!c.destroyed && c.IsEnabled && !c.enabledCalled && go.activeInHierarchy)
            {
                c.enabledCalled = true;
                Messages.Call(c.Msgs.OnEnable, c);
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (var c in go.comps.ToArray()) if (!c.destroyed && go.activeInHierarchy) Activate(c);
            foreach (var ch in go.transform.children.ToArray()) ActivateTree(ch.gameObject);
        }

        internal static void DeactivateTree(GameObject go)
        {
            foreach (var c in go.comps.ToArray()) Deactivate(c);
            foreach (var ch in go.transform.children.ToArray()) DeactivateTree(ch.gameObject);
        }

        static void Deactivate(Component c)
        {
            if (c is MonoBehaviour mb) mb.StopAllCoroutines();
            if (c.enabledCalled)
            {
                c.enabledCalled = false;
                Messages.Call(c.Msgs.OnDisable, c);
            }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabledField == value) return;
            b.enabledField = value;
            if (b.gameObjectField == null || !b.gameObjectField.activeInHierarchy) return;
            if (value) Activate(b);
            else if (b.enabledCalled) { b.enabledCalled = false; Messages.Call(b.Msgs.OnDisable, b); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) DeactivateTree(go);
                DestroyTree(go);
                go.transform.SetParentSilently(null);
            }
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c)
            {
                Deactivate(c);
                if (c.awoken) Messages.Call(c.Msgs.OnDestroy, c);
                c.destroyed = true;
                c.gameObjectField.comps.Remove(c);
                components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.comps.ToArray())
            {
                if (c.awoken) Messages.Call(c.Msgs.OnDestroy, c);
                c.destroyed = true;
                components.Remove(c);
            }
            go.destroyed = true;
            objects.Remove(go);
            foreach (var ch in go.transform.children.ToArray()) DestroyTree(ch.gameObject);
        }
    }

    public static class Time
    {
        internal static int frameCountField;
        internal static float deltaTimeField = 1f / 60f;
        public static float timeScale { get; set; } = 1f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time => (float)(EngineHost.inFixed ? EngineHost.fixedTime : EngineHost.time);
        /// <summary>
        /// Inside fixed steps deltaTime is fixedDeltaTime times timeScale here, where Unity gives
        /// fixedDeltaTime itself.
        /// </summary>
        public static float deltaTime => EngineHost.inFixed ? fixedDeltaTime * timeScale : deltaTimeField;
        public static int frameCount => frameCountField;
    }

    // The input device: the host holds buttons and sets axes per frame.
    public static class Input
    {
        static readonly HashSet<string> held = new HashSet<string>(), prev = new HashSet<string>(), frameHeld = new HashSet<string>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static void SetButton(string name, bool down) { if (down) held.Add(name); else held.Remove(name); }
        public static void SetAxis(string name, float value) => axes[name] = value;
        public static void ClearAll() { held.Clear(); axes.Clear(); }
        internal static void ResetAll() { held.Clear(); prev.Clear(); frameHeld.Clear(); axes.Clear(); }
        internal static void BeginFrame() { frameHeld.Clear(); frameHeld.UnionWith(held); }
        internal static void EndFrame() { prev.Clear(); prev.UnionWith(frameHeld); }

        static bool Now(string n) => EngineHost.inFrame ? frameHeld.Contains(n) : held.Contains(n);
        /// <summary>
        /// Button and axis names the host never set read as false or 0 here; Unity throws
        /// ArgumentException for a button or axis missing from its input settings.
        /// </summary>
        public static bool GetButton(string buttonName) => Now(buttonName);
        public static bool GetButtonDown(string buttonName) => Now(buttonName) && !prev.Contains(buttonName);
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out var v) ? v : 0f;
        public static bool GetMouseButtonDown(int button) => GetButtonDown("Mouse" + button);
    }

    public static class Debug
    {
        public static void Log(object message) => EngineHost.Output?.Invoke(Text(message));
        public static void LogWarning(object message) => EngineHost.Output?.Invoke("Warning: " + Text(message));
        public static void LogError(object message) => EngineHost.Output?.Invoke("Error: " + Text(message));
        static string Text(object m) => m == null ? "Null" : m.ToString();
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> registry = new Dictionary<string, Object>();
        public static void Register(string path, Object obj) => registry[path] = obj;
        internal static void Clear() => registry.Clear();
        public static Object Load(string path) => registry.TryGetValue(path, out var o) ? o : null;
    }

    public static class Application
    {
        static string root;
        static string Root
        {
            get
            {
                if (root != null) return root;
                for (var d = new System.IO.DirectoryInfo(System.IO.Directory.GetCurrentDirectory()); d != null; d = d.Parent)
                    if (System.IO.Directory.Exists(System.IO.Path.Combine(d.FullName, "assets"))) return root = d.FullName;
                return root = System.IO.Directory.GetCurrentDirectory();
            }
        }
        static string streaming;
        /// <summary>
        /// Settable here, and found by searching up from the working directory for a folder named
        /// assets; in Unity it is read-only.
        /// </summary>
        public static string streamingAssetsPath
        {
            get => streaming ?? System.IO.Path.Combine(Root, "assets", "StreamingAssets");
            set => streaming = value;
        }
    }

    [Serializable]
    public struct LayerMask
    {
        static string[] names = Defaults();
        static string[] Defaults()
        {
            var n = new string[32];
            n[0] = "Default"; n[1] = "TransparentFX"; n[2] = "Ignore Raycast"; n[4] = "Water"; n[5] = "UI";
            return n;
        }
        public int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        /// <summary>
        /// Only int to LayerMask converts implicitly here; Unity also converts a LayerMask back to
        /// int.
        /// </summary>
        public static implicit operator LayerMask(int v) => new LayerMask { m_Mask = v };

        public static void SetLayers(params string[] layerNames)
        {
            names = new string[32];
            for (int i = 0; i < layerNames.Length && i < 32; i++) names[i] = string.IsNullOrEmpty(layerNames[i]) ? null : layerNames[i];
        }
        public static int NameToLayer(string layerName) => string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? names[layer] ?? "" : "";
        public static int GetMask(params string[] layerNames)
        {
            int m = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) m |= 1 << l; }
            return m;
        }
    }
}
