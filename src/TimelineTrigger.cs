/*
 * Plays a PlayableDirector when an object whose tag exactly matches one in tags enters the
 * trigger, then a coroutine waits until the director's time reaches its duration and calls the
 * overridable OnFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;

public class TimelineTrigger : MonoBehaviour
{
    [SerializeField]
    private PlayableDirector director;

    [SerializeField]
    private bool playOnce;                  // タグのついているオブジェクトがトリガーを踏んだとき、1度だけ再生するか

    [SerializeField]
    private string[] tags;

    private int playCount = 0;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnTriggerEnter(Collider other)
    {
        foreach(var tag in tags)
        {
            if (other.tag == tag)
            {
                // With playOnce set, only the first matching entry plays; otherwise each entry
                // restarts the director and starts another waiting coroutine.
                if (playCount == 0 || playOnce == false)
                {
                    director.Play();
                    StartCoroutine(Waitfinish());
                    playCount++;
                }
                break;
            }
        }
    }

    IEnumerator Waitfinish()
    {
        yield return new WaitUntil(() => (director.time >= director.duration));

        OnFinish();
    }

    virtual protected void OnFinish() { }


}
