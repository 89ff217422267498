/*
 * A base damage handler that bursts magic particles from the required emitter when hit. Subclasses
 * add their own reaction on top of it.
 */
using UnityEngine;

[RequireComponent(typeof(EmitMagicParticle))]
public abstract class DamageWithParticle : MonoBehaviour, IDamageable
{
    public int emitAmount;
    public float emitPower;
    private EmitMagicParticle emitter;

    protected virtual void Awake()
    {
        emitter = GetComponent<EmitMagicParticle>();
    }

    public virtual void DamageProcess(GameObject attacker,GameObject attackCollider, float attack)
    {
        // Hits whose collider has a parent tagged "Player" emit nothing.
        if (TagUtility.getParentTagName(attackCollider) != "Player")
        {
            emitter.Emit(emitAmount, emitPower);
        }
        return;
    }

}
