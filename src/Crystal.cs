/*
 * A damageable object that emits particles when hit and is destroyed, with an effect and a sound,
 * after enough hits.
 */
using Utility;
using Utility.Effects;

public class Crystal : DamageWithParticle
{
    [UnityEngine.SerializeField]
    int AttackableTimes;

    public override void DamageProcess(UnityEngine.GameObject attacker, UnityEngine.GameObject attackCollider, float attack)
    {
        base.DamageProcess(attacker, attackCollider, attack);
        --AttackableTimes;

        // With AttackableTimes 3, the third hit destroys the crystal; a value of 0 or below
        // destroys it on the first hit.
        if (AttackableTimes <= 0)
        {
            EffectContainer.Instance["DestroyCrystal"].Play(this.transform);
            AudioManager.Instance.PlaySE("Assassinate", 0.0f);
            UnityEngine.Object.Destroy(this.gameObject);
        }
    }
}
