// Stand-in for UnityEngine.GameObject (Unity can't run here): components, tag, layer, active state, scene membership,
// SendMessage and the static Find calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new List<Component>();
        internal bool activeSelfField = true;
        internal bool template;        // a prefab template root (outside every scene, never gets messages)
        internal int sceneHandle;      // scene handle (roots only matter)
        readonly Transform trans;
        string tagField = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false)
        {
            sceneHandle = SceneManager.buildingSceneHandle;
            EngineHost.objects.Add(this);
            EngineHost.components.Add(trans);
        }
        internal GameObject(string name, bool shell)
        {
            this.name = name;
            trans = new Transform();
            Attach(trans, false);
        }

        public GameObject gameObject => this;
        public Transform transform => trans;
        /// <summary>
        /// Any string is stored as the tag, and null becomes "Untagged"; Unity only accepts tags
        /// that are defined in its tag manager and reports an error for any other.
        /// </summary>
        public string tag { get => tagField; set => tagField = value ?? "Untagged"; }
        /// <summary>
        /// Any int is stored as the layer; Unity rejects layers outside 0 to 31 with an error.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = trans; t != null; t = t.parentField)
                    if (!t.gameObject.activeSelfField) return false;
                return !trans.root.gameObject.template && !destroyed;
            }
        }
        internal bool ActiveChain
        {
            get { for (Transform t = trans; t != null; t = t.parentField) if (!t.gameObject.activeSelfField) return false; return true; }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            bool was = activeInHierarchy;
            activeSelfField = value;
            bool now = activeInHierarchy;
            if (!was && now) EngineHost.ActivateTree(this);
            else if (was && !now) EngineHost.DeactivateTree(this);
        }

        internal void Attach(Component c, bool register)
        {
            c.gameObjectField = this;
            comps.Add(c);
            if (register) EngineHost.components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            // Only the first type of each RequireComponent attribute (m_Type0) is read here; Unity
            // also adds the second and third types that the attribute names.
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    var req = rc.m_Type0;
                    if (req == null || GetComponent(req) != null) continue;
                    Type add = req == typeof(Collider) ? typeof(BoxCollider) : req;
                    if (!add.IsAbstract) AddComponent(add);
                }
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c, true);
            if (activeInHierarchy) EngineHost.Activate(c);
            return c;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in comps) if (type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public T[] GetComponents<T>() => comps.OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !ActiveChain) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var ch in trans.children)
            {
                c = ch.gameObject.GetComponentInChildren(type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list);
            return list.ToArray();
        }
        void Collect(Type type, bool includeInactive, List<Component> list)
        {
            if (!includeInactive && !activeSelfField) return;
            foreach (var c in comps) if (type.IsInstanceOfType(c)) list.Add(c);
            foreach (var ch in trans.children) ch.gameObject.Collect(type, includeInactive, list);
        }
        public T GetComponentInParent<T>(bool includeInactive = false) => (T)(object)GetComponentInParent(typeof(T), includeInactive);
        public Component GetComponentInParent(Type type, bool includeInactive = false)
        {
            for (Transform t = trans; t != null; t = t.parentField)
            {
                if (!includeInactive && !t.gameObject.ActiveChain) continue;
                var c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value = null)
        {
            if (!Messages.Send(this, methodName, value)) Debug.LogError($"SendMessage {methodName} has no receiver!");
        }

        // ---- finding ----
        static IEnumerable<GameObject> Live() => EngineHost.objects.Where(g => !g.destroyed && g.activeInHierarchy);
        /// <summary>
        /// Only an exact match on the name is found here; Unity also treats a name containing '/'
        /// as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Live().FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined simply finds nothing here; Unity throws a UnityException for a
        /// tag that is not defined.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Live().FirstOrDefault(g => g.tagField == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Live().Where(g => g.tagField == tag).ToArray();
    }
}
