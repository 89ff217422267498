// Stand-in for Unity's Animator and animation assets (Unity can't run here): parameters, states the host adds (a
// trigger named like a state starts it; it plays its clip, fires the clip's AnimationEvents by name on the object's
// MonoBehaviours, then leaves through the "HasExitTime" transition to "Idle"), StateMachineBehaviour callbacks,
// AnimationClip/AnimationEvent and AnimationCurve (linear between keys).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Animations;

namespace UnityEngine.Animations
{
    public struct AnimatorControllerPlayable { }
}

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        public float length { get; set; } = 1f;
        // Root motion of the clip (local units per second): moves the object while it plays with applyRootMotion.
        public Vector3 averageSpeed { get; set; }
        internal readonly List<AnimationEvent> eventList = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent e) { eventList.Add(e); eventList.Sort((a, b) => a.time.CompareTo(b.time)); }
    }

    public class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public string stringParameter = "";
        public int intParameter;
        public float floatParameter;
        public Object objectReferenceParameter;
        public AnimationEvent() { }
        public AnimationEvent(string functionName, float time) { this.functionName = functionName; this.time = time; }
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        internal float time, len;
        /// <summary>
        /// Any prefix before the dot matches here, so "Other Layer.Idle" is true for state Idle;
        /// Unity matches only the full path or the short name.
        /// </summary>
        public bool IsName(string name) => name == stateName || name.EndsWith("." + stateName);
        public float normalizedTime => len > 0f ? time / len : 0f;
    }

    public struct AnimatorTransitionInfo
    {
        internal string userName;
        public bool IsUserName(string name) => userName != null && userName == name;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) =>
            OnStateEnter(animator, stateInfo, layerIndex);
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) =>
            OnStateUpdate(animator, stateInfo, layerIndex);
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, AnimatorControllerPlayable controller) =>
            OnStateExit(animator, stateInfo, layerIndex);
    }

    public class Animator : Behaviour
    {
        sealed class State { public string name; public AnimationClip clip; public bool hasExitTime; public string next; }

        Dictionary<string, State> states = new Dictionary<string, State>();
        List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<string> triggers = new List<string>();
        State current;
        float stateTime;
        bool entered;
        int exitFrame = -1;
        bool exiting;

        public float speed { get; set; } = 1f;
        public bool applyRootMotion { get; set; }

        // ---- host side ----
        // next: the state its "HasExitTime" transition leads to (default "Idle").
        public void AddState(string stateName, AnimationClip clip, bool hasExitTime = true, string next = null) =>
            states[stateName] = new State { name = stateName, clip = clip, hasExitTime = hasExitTime, next = next };
        public void AddBehaviour(StateMachineBehaviour b) => behaviours.Add(b);
        /// <summary>The state playing now, as the editor's Animator window shows it.</summary>
        public string currentStateName => current?.name ?? "Idle";
        internal override void AfterClone()
        {
            states = new Dictionary<string, State>(states);
            behaviours = behaviours.Select(b => Instantiate(b)).ToList();
            parameters = new Dictionary<string, object>(parameters);
            triggers = new List<string>(); current = null; entered = false; exitFrame = -1;
        }

        // ---- parameters ----
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        /// <summary>
        /// Bool and integer parameters are stored, but no transition reads them in this stub: only
        /// a trigger named like a state changes state, unlike Unity's condition-driven transitions.
        /// </summary>
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;

        // ---- state ----
        State Idle => states.TryGetValue("Idle", out var s) ? s : (states["Idle"] = new State { name = "Idle", hasExitTime = false });
        static float Len(State s) => s.clip != null ? Math.Max(s.clip.length, 1e-4f) : 1f;
        AnimatorStateInfo Info(State s) => new AnimatorStateInfo { stateName = s.name, time = stateTime, len = Len(s) };

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => Info(current ?? Idle);
        /// <summary>
        /// Transitions are instant here, so the exit-time transition is reported only during
        /// OnStateExit and for the rest of that frame, not over a blend as in Unity.
        /// </summary>
        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex) =>
            exiting || exitFrame == Time.frameCount ? new AnimatorTransitionInfo { userName = "HasExitTime" } : default;

        void CallBehaviours(Action<StateMachineBehaviour, AnimatorStateInfo> f)
        {
            var info = Info(current);
            foreach (var b in behaviours.ToArray())
            {
                try { f(b, info); }
                catch (Exception e) { Messages.Report(e); }
            }
        }

        /// <summary>
        /// The old state's OnStateExit runs before the new state's OnStateEnter, in one call and
        /// with no blend; in Unity the two states overlap for the transition's duration.
        /// </summary>
        void Enter(State s, bool endedByExitTime)
        {
            if (entered && current != null)
            {
                exiting = endedByExitTime;
                if (endedByExitTime) exitFrame = Time.frameCount;
                CallBehaviours((b, i) => b.OnStateExit(this, i, 0, default));
                exiting = false;
            }
            current = s; stateTime = 0f; entered = true;
            CallBehaviours((b, i) => b.OnStateEnter(this, i, 0, default));
            FireEvents(-1f, 0f);
        }

        internal void Tick(float dt)
        {
            if (!entered) Enter(Idle, false);
            // A set trigger that names a state starts that state.
            foreach (var t in triggers.ToArray())
                if (states.ContainsKey(t))
                {
                    triggers.Remove(t);
                    Enter(states[t], false);
                    return;
                }
            float len = Len(current);
            float prev = stateTime;
            stateTime += dt * speed;
            if (applyRootMotion && current.clip != null)
                transform.position += transform.rotation * current.clip.averageSpeed * (dt * speed);
            FireEvents(prev, stateTime);
            if (destroyed || current == null) return;
            if (current.hasExitTime && current != Idle && stateTime >= len - 1e-5f)
            {
                Enter(current.next != null && states.TryGetValue(current.next, out var next) ? next : Idle, true);
                return;
            }
            if (!current.hasExitTime && stateTime >= len - 1e-5f)
            {
                // Looping states wrap stateTime back to the start, so normalizedTime stays below 1
                // here; Unity's keeps growing, with its integer part counting loops.
                stateTime -= len;
                FireEvents(-1f, stateTime);
            }
            CallBehaviours((b, i) => b.OnStateUpdate(this, i, 0, default));
        }

        void FireEvents(float from, float to)
        {
            var clip = current?.clip;
            if (clip == null) return;
            foreach (var e in clip.eventList.ToArray())
            {
                if (!(e.time > from + 1e-5f && e.time <= to + 1e-5f)) continue;
                bool got = Messages.Send(gameObject, e.functionName, t =>
                    t == typeof(string) ? e.stringParameter :
                    t == typeof(int) ? e.intParameter :
                    t == typeof(float) ? e.floatParameter :
                    t == typeof(AnimationEvent) ? e :
                    t.IsEnum ? Enum.ToObject(t, e.intParameter) :
                    typeof(Object).IsAssignableFrom(t) ? e.objectReferenceParameter : null);
                if (!got)
                    Debug.LogError($"'{name}' AnimationEvent '{e.functionName}' on animation '{clip.name}' has no receiver! Are you missing a component?");
                if (destroyed || !gameObject.activeInHierarchy) return;
            }
        }
    }

    [Serializable]
    public struct Keyframe
    {
        public float time, value;
    }

    [Serializable]
    public class AnimationCurve
    {
        public Keyframe[] keys = new Keyframe[0];
        public AnimationCurve() { }
        /// <summary>
        /// Linear between keys and clamped to the end values; Unity's curve uses the keys' tangents
        /// and wrap modes, which Keyframe lacks here.
        /// </summary>
        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0) return 0f;
            var k = keys;
            if (time <= k[0].time) return k[0].value;
            for (int i = 1; i < k.Length; i++)
                if (time <= k[i].time)
                {
                    float span = k[i].time - k[i - 1].time;
                    return span <= 0f ? k[i].value : k[i - 1].value + (k[i].value - k[i - 1].value) * (time - k[i - 1].time) / span;
                }
            return k[k.Length - 1].value;
        }
    }
}
