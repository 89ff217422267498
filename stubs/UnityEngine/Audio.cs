// Stand-in for UnityEngine's audio (Unity can't run here): the speaker prints one line "Sound: <clip name>"
// through EngineHost.Output when an AudioSource's PlayOneShot starts a clip.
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
        public void PlayOneShot(AudioClip clip)
        {
            if (clip != null) EngineHost.Output?.Invoke("Sound: " + clip.name);
        }
    }
}
