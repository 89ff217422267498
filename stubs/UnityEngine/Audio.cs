// Stand-in for UnityEngine's audio (Unity can't run here): the speaker prints one line "Sound: <clip name>"
// through EngineHost.Output when a clip starts; an AudioSource plays for its clip's length on game time.
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;

        bool scheduled, started;
        float startAt;

        /// <summary>True from Play until the clip's length has passed (always, when looping) or Stop.</summary>
        public bool isPlaying => scheduled && clip != null && (loop || Time.time < startAt + clip.length);

        public void Play() => PlayDelayed(0f);

        public void PlayDelayed(float delay)
        {
            if (clip == null) return;
            scheduled = true;
            started = false;
            startAt = Time.time + delay;
            if (delay <= 0f) Begin();
        }

        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) EngineHost.Output?.Invoke("Sound: " + clip.name);
        }

        public void Stop() => scheduled = false;

        void Update()
        {
            if (scheduled && !started && Time.time >= startAt) Begin();
        }

        void Begin()
        {
            started = true;
            EngineHost.Output?.Invoke("Sound: " + clip.name);
        }
    }
}
