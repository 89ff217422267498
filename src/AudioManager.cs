using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the sound effects of the scene by their clip names.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class AudioManager : SingletonMonoBehaviour<AudioManager>
{
    [SerializeField]
    List<AudioClip> seList = new List<AudioClip>();

    AudioSource source;

    void Awake()
    {
        source = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Plays the clip with this name after delay seconds; sounds may overlap. An unknown name is
    /// logged and nothing plays.
    /// </summary>
    public void PlaySE(string name, float delay = 0)
    {
        AudioClip clip = seList.Find(c => c.name == name);
        if (clip == null)
        {
            Debug.LogError("SE not found: " + name);
            return;
        }

        if (delay > 0)
        {
            StartCoroutine(PlayAfter(clip, delay));
        }
        else
        {
            source.PlayOneShot(clip);
        }
    }

    IEnumerator PlayAfter(AudioClip clip, float delay)
    {
        yield return new WaitForSeconds(delay);
        source.PlayOneShot(clip);
    }
}
