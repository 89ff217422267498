using UnityEngine;

[RequireComponent(typeof(EmitMagicParticle))]
public class EmitMagicTest : MonoBehaviour
{
    private EmitMagicParticle emitter;

    // Use this for initialization
    void Start()
    {
        emitter = GetComponent<EmitMagicParticle>();
    }

    // Update is called once per frame
    void Update()
    {
        // Emits once every 60 rendered frames, so the interval in seconds depends on the frame
        // rate.
        if (Time.frameCount % 60 == 0)
        {
            emitter.Emit(10, 500);
        }
    }
}
