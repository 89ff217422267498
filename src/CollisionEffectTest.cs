/*
 * Plays the effect registered under effectName at each contact point of every collision, through
 * the EffectContainer singleton fetched in Start.
 */
using UnityEngine;
using Utility.Effects;

public class CollisionEffectTest : MonoBehaviour
{
    [SerializeField]
    private string effectName;
    private EffectContainer container;

	// Use this for initialization
	void Start () {
        container = SingletonMonoBehaviour<EffectContainer>.Instance;


	}

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// A collision with several contacts plays the effect once per contact, each with identity
    /// rotation.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        foreach(var point in other.contacts)
        {
            var position = point.point;

            container[effectName].Play(position, Quaternion.identity);
        }
    }
}
