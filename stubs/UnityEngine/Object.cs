// Stand-in for UnityEngine.Object and ScriptableObject (Unity can't run here): names, Unity's null semantics for
// destroyed objects, Instantiate (deep clone of a GameObject hierarchy), Destroy, DontDestroyOnLoad and the Find calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Gives every Object a rising instance ID and makes == treat a destroyed object as equal to
    /// null, as Unity does. Instantiate hands the work to Cloner. Cloner first builds a shell copy
    /// of the whole hierarchy, marked as template, with a map from each original GameObject and
    /// component to its copy. It then copies serialized fields through that map so internal
    /// references point at the copies, calls AfterClone, and only then parents, registers and
    /// activates the new objects. Destroy either runs at once or queues the object in EngineHost
    /// with a due time, and the Find calls scan EngineHost's lists.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => objName;
        internal virtual void SetName(string v) => objName = v;
        public int GetInstanceID() => id;

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o == null ? destroyed : ReferenceEquals(this, o);
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        // ---- Instantiate ----
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, position, rotation);

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        /// <summary>
        /// When EngineHost.inFrame is false and t is zero or less, the object is destroyed at once,
        /// unlike Unity, which always delays destruction until after the current Update loop. Every
        /// other call is queued with its due time.
        /// </summary>
        public static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            if (!EngineHost.inFrame && t <= 0f) { EngineHost.DestroyNow(obj); return; }
            EngineHost.pendingDestroy.Add((obj, EngineHost.time + Math.Max(0f, t)));
        }
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            go = go.transform.root.gameObject;
            go.sceneHandle = SceneManager.dontDestroyHandle;
        }

        // ---- Find ----
        public static Object FindObjectOfType(Type type) => FindObjectsOfType(type).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        static Object[] FindObjectsOfType(Type type)
        {
            var list = new List<Object>();
            // FindObjectsOfType<GameObject>() lists every active GameObject (SumEnumerableTest, LogManager).
            if (type == typeof(GameObject))
                foreach (var g in EngineHost.objects) if (!g.destroyed && g.activeInHierarchy) list.Add(g);
            foreach (var c in EngineHost.components)
                if (type.IsInstanceOfType(c) && !c.destroyed && c.gameObject.activeInHierarchy) list.Add(c);
            return list.ToArray();
        }
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Messages.For(type).Call(so, "Awake");
            Messages.For(type).Call(so, "OnEnable");
            return so;
        }
    }

    // Deep clone for Instantiate. Serialized fields of game classes are copied (Unity's rule: public or [SerializeField],
    // not [NonSerialized]); stand-in classes copy all their fields of serializable types and dictionaries. Arrays, lists and
    // [Serializable] plain classes are copied; references into the cloned hierarchy go to the copies; assets are shared.
    internal static class Cloner
    {
        static readonly Assembly standIn = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        public static Object Clone(Object original, Transform parent, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var order = new List<GameObject>();
            GameObject root = CreateShell(srcGo, map, order);
            root.name = srcGo.name + "(Clone)";
            foreach (var kv in map.ToList())
                if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, kv.Value, map);
            foreach (var v in map.Values) (v as Component)?.AfterClone();

            // Place and register the copy, then wake it up.
            Transform rt = root.transform;
            rt.SetParentSilently(parent);
            if (pos.HasValue) { rt.position = pos.Value; rt.rotation = rot.Value; }
            foreach (var g in order) g.template = false;
            root.sceneHandle = parent != null ? parent.root.gameObject.sceneHandle : SceneManager.activeSceneHandle;
            foreach (var g in order) { EngineHost.objects.Add(g); foreach (var c in g.comps) EngineHost.components.Add(c); }
            if (root.activeInHierarchy) EngineHost.ActivateTree(root);
            return map[original];
        }

        static GameObject CreateShell(GameObject src, Dictionary<Object, Object> map, List<GameObject> order)
        {
            var go = new GameObject(src.name, true);
            go.tag = src.tag; go.layer = src.layer; go.activeSelfField = src.activeSelf; go.template = true;
            map[src] = go; order.Add(go);
            Transform s = src.transform, t = go.transform;
            t.localPositionField = s.localPosition; t.localRotationField = s.localRotation; t.localScaleField = s.localScale;
            map[s] = t;
            foreach (var sc in src.comps)
            {
                if (sc is Transform) continue;
                var c = (Component)Activator.CreateInstance(sc.GetType(), true);
                if (sc is Behaviour sb) ((Behaviour)c).enabledField = sb.enabledField;
                go.Attach(c, false);
                map[sc] = c;
            }
            foreach (Transform child in s)
            {
                var cg = CreateShell(child.gameObject, map, order);
                cg.transform.SetParentSilently(t);
            }
            return go;
        }

        static FieldInfo[] Fields(Type type)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(type, out var f)) return f;
                var list = new List<FieldInfo>();
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component)
                     && t != typeof(Object) && t != typeof(ScriptableObject) && t != typeof(object); t = t.BaseType)
                {
                    bool own = t.Assembly == standIn;
                    foreach (var fi in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        Type ft = fi.FieldType;
                        bool dict = ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(Dictionary<,>);
                        if (own ? !(Serializable(ft) || dict)
                                : fi.IsInitOnly || fi.IsDefined(typeof(NonSerializedAttribute), false) || !Serializable(ft) || (!fi.IsPublic && fi.GetCustomAttribute<SerializeField>() == null)) continue;
                        list.Add(fi);
                    }
                }
                return fieldCache[type] = list.ToArray();
            }
        }

        internal static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsValueType) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;
        }

        static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth = 0)
        {
            foreach (var fi in Fields(src.GetType()))
                fi.SetValue(dst, CopyValue(fi.GetValue(src), map, depth));
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var c) ? c : o;
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || depth > 10) return v;
            if (t.IsValueType)
            {
                if (t.Assembly == standIn) return v;
                CopyFields(v, v, map, depth + 1); return v;
            }
            if (v is Array a)
            {
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
                return nl;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(Dictionary<,>))
            {
                var nd = (IDictionary)Activator.CreateInstance(t);
                foreach (DictionaryEntry e in (IDictionary)v) nd[e.Key] = e.Value;
                return nd;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                var n = Activator.CreateInstance(t, true);
                CopyFields(v, n, map, depth + 1);
                return n;
            }
            return v;
        }
    }
}
