// Stand-in for UnityEngine's Component, Behaviour and MonoBehaviour (Unity can't run here): the GetComponent family,
// enabled, coroutines (yield null / WaitForSeconds / WaitUntil / nested IEnumerator / Coroutine), Invoke, and the
// by-name message lookup Unity uses for Awake, Update, OnTriggerEnter and the rest.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObjectField;
        internal bool awoken, started, enabledCalled;
        Messages msgs;
        internal Messages Msgs => msgs ??= Messages.For(GetType());
        internal virtual bool IsEnabled => true;
        internal virtual void AfterClone() { }

        public GameObject gameObject => gameObjectField;
        public Transform transform => gameObjectField.transform;
        public string tag { get => gameObjectField.tag; set => gameObjectField.tag = value; }
        internal override string GetName() => gameObjectField != null ? gameObjectField.name : base.GetName();
        internal override void SetName(string v) { if (gameObjectField != null) gameObjectField.name = v; else base.SetName(v); }

        public T GetComponent<T>() => gameObjectField.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObjectField.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>(bool includeInactive = false) => gameObjectField.GetComponentInParent<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;
        internal override bool IsEnabled => enabledField;
        public bool enabled { get => enabledField; set => EngineHost.SetEnabled(this, value); }
        public bool isActiveAndEnabled => enabledField && gameObjectField != null && gameObjectField.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        /// <summary>
        /// Only a parameterless method can be started by name here; Unity's StartCoroutine(string,
        /// object) can also pass one value to it.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Messages.FindAny(GetType(), methodName);
            if (m == null || m.GetParameters().Length > 0 || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError($"Coroutine '{methodName}' couldn't be started!");
                return null;
            }
            return StartCoroutine((IEnumerator)m.Invoke(this, null));
        }
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) return null;
            if (gameObjectField == null || !gameObjectField.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            routines.Add(co);
            EngineHost.coroutines.Add(co);
            co.Advance();
            return co;
        }
        public void StopCoroutine(Coroutine routine) { routine?.Stop(); }
        public void StopAllCoroutines() { foreach (var c in routines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) => EngineHost.invokes.Add(new EngineHost.Invocation(this, methodName, EngineHost.time + time));
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    public sealed class WaitUntil : YieldInstruction
    {
        internal Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        double resumeAt;
        int yieldFrame;
        internal bool waitsFixed => wait is WaitForFixedUpdate;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Stop() { done = true; owner.routines.Remove(this); }

        internal bool Ready(bool fixedPhase)
        {
            if (done) return false;
            switch (wait)
            {
                case WaitForFixedUpdate _: return fixedPhase;
                case WaitForSeconds _: return !fixedPhase && Time.frameCount > yieldFrame && EngineHost.time >= resumeAt - 1e-9;
                case WaitUntil u: return !fixedPhase && u.predicate();
                case Coroutine c: return !fixedPhase && c.done;
                default: return !fixedPhase && Time.frameCount > yieldFrame;
            }
        }

        internal void Advance()
        {
            while (!done)
            {
                if (stack.Count == 0) { Stop(); return; }
                var e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Messages.Report(ex); Stop(); return; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                object y = e.Current;
                if (y is IEnumerator inner) { stack.Push(inner); continue; }
                wait = y; yieldFrame = Time.frameCount;
                if (y is WaitForSeconds ws) resumeAt = EngineHost.time + ws.seconds;
                if (y is WaitUntil u && u.predicate()) continue;
                if (y is Coroutine c && c.done) continue;
                return;
            }
        }
    }

    // By-name message lookup, cached per type. Unity calls the most-derived declaration whatever its visibility.
    internal sealed class Messages
    {
        static readonly Dictionary<Type, Messages> cache = new Dictionary<Type, Messages>();
        static readonly Dictionary<(Type, string), MethodInfo[]> anyCache = new Dictionary<(Type, string), MethodInfo[]>();
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public readonly MethodInfo Awake, OnEnable, Start, Update, FixedUpdate, LateUpdate, OnDisable, OnDestroy;
        public readonly MethodInfo TriggerEnter, TriggerStay, TriggerExit, CollisionEnter, CollisionStay, CollisionExit;

        Messages(Type t)
        {
            Awake = Find(t, "Awake"); OnEnable = Find(t, "OnEnable"); Start = Find(t, "Start"); Update = Find(t, "Update");
            FixedUpdate = Find(t, "FixedUpdate"); LateUpdate = Find(t, "LateUpdate"); OnDisable = Find(t, "OnDisable"); OnDestroy = Find(t, "OnDestroy");
            TriggerEnter = Find(t, "OnTriggerEnter", 1); TriggerStay = Find(t, "OnTriggerStay", 1); TriggerExit = Find(t, "OnTriggerExit", 1);
            CollisionEnter = Find(t, "OnCollisionEnter", 1); CollisionStay = Find(t, "OnCollisionStay", 1); CollisionExit = Find(t, "OnCollisionExit", 1);
        }

        public static Messages For(Type t)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(t, out var m)) cache[t] = m = new Messages(t);
                return m;
            }
        }

        static MethodInfo Find(Type type, string name, int maxParams = 0)
        {
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                var ms = t.GetMethods(Flags).Where(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= maxParams).ToArray();
                if (ms.Length > 0) return ms.OrderByDescending(m => m.GetParameters().Length).First();
            }
            return null;
        }

        // Any method of that name (inherited too), as SendMessage / Invoke / StartCoroutine(string) find it.
        internal static MethodInfo[] FindAll(Type type, string name)
        {
            lock (anyCache)
            {
                if (anyCache.TryGetValue((type, name), out var r)) return r;
                var list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                    list.AddRange(t.GetMethods(Flags).Where(m => m.Name == name && !m.IsGenericMethod && m.GetParameters().Length <= 1
                                                              && !list.Any(o => o.GetBaseDefinition() == m.GetBaseDefinition())));
                return anyCache[(type, name)] = list.ToArray();
            }
        }
        internal static MethodInfo FindAny(Type type, string name) => FindAll(type, name).FirstOrDefault(m => m.GetParameters().Length == 0);

        public void Call(object target, string name)
        {
            var f = typeof(Messages).GetField(name);
            Call((MethodInfo)f.GetValue(this), target);
        }

        static readonly Dictionary<MethodInfo, bool> takesArg = new Dictionary<MethodInfo, bool>();
        public static object Call(MethodInfo m, object target, object arg = null)
        {
            if (m == null) return null;
            try
            {
                bool one;
                lock (takesArg) if (!takesArg.TryGetValue(m, out one)) takesArg[m] = one = m.GetParameters().Length == 1;
                object r = m.Invoke(target, one ? new[] { arg } : null);
                if (r is IEnumerator e && target is MonoBehaviour mb && mb.gameObject != null && (m.Name == "Start" || m.Name.StartsWith("On")))
                    mb.StartCoroutine(e);
                return r;
            }
            catch (TargetInvocationException ex) { Report(ex.InnerException); return null; }
        }

        internal static void Report(Exception ex) => EngineHost.Output?.Invoke("Error: " + ex);

        // SendMessage: call the method on every MonoBehaviour of the object; argFor picks the argument for its parameter type.
        internal static bool Send(GameObject go, string name, Func<Type, object> argFor)
        {
            bool any = false;
            foreach (var c in go.comps.ToArray())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var ms = FindAll(c.GetType(), name);
                if (ms.Length == 0) continue;
                var m = ms.FirstOrDefault(x => x.GetParameters().Length == 1) ?? ms[0];
                var ps = m.GetParameters();
                Call(m, c, ps.Length == 1 ? argFor(ps[0].ParameterType) : null);
                any = true;
            }
            return any;
        }
        internal static bool Send(GameObject go, string name, object value) =>
            Send(go, name, t => value != null && t.IsInstanceOfType(value) ? value : t.IsValueType ? Activator.CreateInstance(t) : null);
    }
}
