/*
 * Plays the named effect on this transform at start and keeps the returned component; each left
 * click replays that component, or asks the EffectContainer for a new one when none is held; Stop
 * is scheduled ten seconds after start.
 */
using UnityEngine;

using Utility.Effects;

public class EffectTestScript : MonoBehaviour
{
    private EffectContainer container;

    [SerializeField]
    private string effectName;

    private EffectComponent component;

    // Use this for initialization
    void Start () {
        container = SingletonMonoBehaviour<EffectContainer>.Instance;

        component = container[effectName].Play(transform);

        // 10秒後にStopを実行。
        Invoke("Stop", 10);
	}
	
	// Update is called once per frame
	void Update () {
        if(Input.GetMouseButtonDown(0) && component != null)
        {
            component.Play();
        }
		else if(Input.GetMouseButtonDown(0))
        {
            component = container[effectName].Play(transform);
        }
	}

    private void Stop()
    {
    }
}
