// Stand-in for UnityEngine.Playables and Timeline (Unity can't run here): a PlayableDirector plays a
// TimelineAsset's clips on the frame loop. On Play each clip's asset makes its playable and gets OnGraphStart;
// each frame a clip gets OnBehaviourPlay when it starts, PrepareFrame/ProcessFrame while it plays and
// OnBehaviourPause when it ends; at the end the director holds time at duration and sends OnGraphStop.
// ExposedReference resolves through the director's reference table.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Timeline;

namespace UnityEngine
{
    public readonly record struct PropertyName(string name)
    {
        public static implicit operator PropertyName(string name) => new PropertyName(name);
    }

    public interface IExposedPropertyTable
    {
        Object GetReferenceValue(PropertyName id, out bool idValid);
    }

    /// <summary>A scene object named by exposedName in the resolver's table, else defaultValue.</summary>
    [System.Serializable]
    public struct ExposedReference<T> where T : Object
    {
        public PropertyName exposedName;
        public Object defaultValue;

        public T Resolve(IExposedPropertyTable resolver)
        {
            if (resolver != null)
            {
                var value = resolver.GetReferenceValue(exposedName, out bool valid);
                if (valid) return value as T;
            }
            return defaultValue as T;
        }
    }
}

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }

    public struct FrameData
    {
    }

    public struct Playable
    {
        internal PlayableBehaviour behaviour;
        public static Playable Null => default;
    }

    public struct PlayableGraph
    {
        internal PlayableDirector director;
        public IExposedPropertyTable GetResolver() => director;
    }

    public struct ScriptPlayable<T> where T : PlayableBehaviour, new()
    {
        T behaviour;

        public static ScriptPlayable<T> Create(PlayableGraph graph, T template, int inputCount = 0) =>
            new ScriptPlayable<T> { behaviour = template ?? new T() };

        public static implicit operator Playable(ScriptPlayable<T> playable) => new Playable { behaviour = playable.behaviour };
    }

    public abstract class PlayableBehaviour
    {
        public virtual void OnGraphStart(Playable playable) { }
        public virtual void OnGraphStop(Playable playable) { }
        public virtual void OnBehaviourPlay(Playable playable, FrameData info) { }
        public virtual void OnBehaviourPause(Playable playable, FrameData info) { }
        public virtual void PrepareFrame(Playable playable, FrameData info) { }
        public virtual void ProcessFrame(Playable playable, FrameData info, object playerData) { }
    }

    public abstract class PlayableAsset : ScriptableObject
    {
        public abstract Playable CreatePlayable(PlayableGraph graph, GameObject owner);
        public virtual double duration => double.PositiveInfinity;
    }

    public class PlayableDirector : Behaviour, IExposedPropertyTable
    {
        public PlayableAsset playableAsset;
        /// <summary>Plays at Start (Unity: on Awake), so the host can set playableAsset after AddComponent.</summary>
        public bool playOnAwake = true;
        public double time;
        public PlayState state { get; private set; }
        public double duration => playableAsset == null ? 0 : playableAsset.duration;

        readonly Dictionary<PropertyName, Object> references = new Dictionary<PropertyName, Object>();
        List<TimelineClip> clips;
        Playable[] playables;
        bool[] playing;

        public void SetReferenceValue(PropertyName id, Object value) => references[id] = value;
        public Object GetReferenceValue(PropertyName id, out bool idValid) { idValid = references.TryGetValue(id, out var v); return v; }

        void Start() { if (playOnAwake) Play(); }

        /// <summary>Starts from the beginning (or from time, if stopped part-way); nothing while playing.</summary>
        public void Play()
        {
            if (state == PlayState.Playing || playableAsset == null) return;
            if (time >= duration) time = 0;
            var graph = new PlayableGraph { director = this };
            clips = playableAsset is TimelineAsset timeline ? timeline.clips
                : new List<TimelineClip> { new TimelineClip { duration = playableAsset.duration, asset = playableAsset } };
            playables = clips.Select(c => c.asset.CreatePlayable(graph, gameObject)).ToArray();
            playing = new bool[clips.Count];
            state = PlayState.Playing;
            foreach (var p in playables) p.behaviour?.OnGraphStart(p);
            Evaluate();
        }

        void Update()
        {
            if (state != PlayState.Playing) return;
            time += Time.deltaTime;
            if (time >= duration) { time = duration; End(); }
            else Evaluate();
        }

        void Evaluate()
        {
            var info = new FrameData();
            for (int i = 0; i < clips.Count; i++)
            {
                var b = playables[i].behaviour;
                bool on = time >= clips[i].start && time < clips[i].end;
                if (on && !playing[i]) b?.OnBehaviourPlay(playables[i], info);
                if (on) { b?.PrepareFrame(playables[i], info); b?.ProcessFrame(playables[i], info, null); }
                else if (playing[i]) b?.OnBehaviourPause(playables[i], info);
                playing[i] = on;
            }
        }

        void End()
        {
            state = PlayState.Paused;
            for (int i = 0; i < clips.Count; i++)
                if (playing[i]) playables[i].behaviour?.OnBehaviourPause(playables[i], new FrameData());
            foreach (var p in playables) p.behaviour?.OnGraphStop(p);
        }
    }
}

namespace UnityEngine.Timeline
{
    /// <summary>A clip on a timeline: its asset plays from start for duration seconds.</summary>
    public class TimelineClip
    {
        public double start;
        public double duration;
        public Playables.PlayableAsset asset;
        public double end => start + duration;
    }

    /// <summary>The clips a director plays; its duration is the end of the last clip.</summary>
    public class TimelineAsset : Playables.PlayableAsset
    {
        public List<TimelineClip> clips = new List<TimelineClip>();
        public override double duration => clips.Count == 0 ? 0 : clips.Max(c => c.end);
        public override Playables.Playable CreatePlayable(Playables.PlayableGraph graph, GameObject owner) => Playables.Playable.Null;
    }
}
