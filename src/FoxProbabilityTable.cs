/*
 * Holds the weights that drive the fox's choice among six behaviours. Each behaviour has a base
 * probability, plus coefficients for how it shifts with player distance and with remaining barrier
 * Hp. The explain texts expect the base values to total 1 and each coefficient set to total 0,
 * which keeps the adjusted weights summing to 1, but nothing here checks either rule. Values are
 * doubles with editor Range limits and are only read through properties.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Enemy/Fox/Probabilities")]
public class FoxProbabilityTable : ScriptableObject
{
    #region パラメータ

    [Header("First Probabilities")]
    [SerializeField, TextArea(1, 5)] string explain = "キツネの各行動の出やすさ（初期値）。\n※全体を足し合わせて1になることを想定しているため、そうしない場合の動作は保証しない";
    
    /// <summary>
    /// Base weights in [0, 1]. For example, 0.2, 0.2, 0.15, 0.15, 0.2 and 0.1 sum to 1, as the
    /// explain text expects.
    /// </summary>
    [SerializeField, Range(0, 1)] double backStep;
    [SerializeField, Range(0, 1)] double smallFire;
    [SerializeField, Range(0, 1)] double bigFire;
    [SerializeField, Range(0, 1)] double blazingColumn;
    [SerializeField, Range(0, 1)] double tailAttack;
    [SerializeField, Range(0, 1)] double rush;

    [Space(20)]
    [Header("Calculated Parameters")]
    [SerializeField, TextArea(1, 5)] string explain2 = "プレイヤーとキツネの間の距離、バリアの残りHpに応じて各確率がどのくらい変化するかを表す値など。\n※全体を足し合わせて0になることを想定しているため、そうしない場合の動作は保証しない";

    [Space(10)]
    [SerializeField, Tooltip("距離が1増えるごとにどのくらい変化するか（単位：/Unit）"), Range(-1, 1)] double backStepPerDist;
    [SerializeField, Tooltip("距離が1増えるごとにどのくらい変化するか（単位：/Unit）"), Range(-1, 1)] double smallFirePerDist;
    [SerializeField, Tooltip("距離が1増えるごとにどのくらい変化するか（単位：/Unit）"), Range(-1, 1)] double bigFirePerDist;
    [SerializeField, Tooltip("距離が1増えるごとにどのくらい変化するか（単位：/Unit）"), Range(-1, 1)] double blazingColumnPerDist;
    [SerializeField, Tooltip("距離が1増えるごとにどのくらい変化するか（単位：/Unit）"), Range(-1, 1)] double tailAttackPerDist;
    [SerializeField, Tooltip("距離が1増えるごとにどのくらい変化するか（単位：/Unit）"), Range(-1, 1)] double rushPerDist;

    [Space(20)]
    [SerializeField, Tooltip("バリアのHpが1残っているごとに、どのくらい変化するか（バリアのHpが減ると、この逆の変化が起こる）"), Range(-1, 1)] double backStepPerBarrierHp;
    [SerializeField, Tooltip("バリアのHpが1残っているごとに、どのくらい変化するか（バリアのHpが減ると、この逆の変化が起こる）"), Range(-1, 1)] double smallFirePerBarrierHp;
    [SerializeField, Tooltip("バリアのHpが1残っているごとに、どのくらい変化するか（バリアのHpが減ると、この逆の変化が起こる）"), Range(-1, 1)] double bigFirePerBarrierHp;
    [SerializeField, Tooltip("バリアのHpが1残っているごとに、どのくらい変化するか（バリアのHpが減ると、この逆の変化が起こる）"), Range(-1, 1)] double blazingColumnPerBarrierHp;
    [SerializeField, Tooltip("バリアのHpが1残っているごとに、どのくらい変化するか（バリアのHpが減ると、この逆の変化が起こる）"), Range(-1, 1)] double tailAttackPerBarrierHp;
    [SerializeField, Tooltip("バリアのHpが1残っているごとに、どのくらい変化するか（バリアのHpが減ると、この逆の変化が起こる）"), Range(-1, 1)] double rushPerBarrierHp;

    #endregion
    #region プロパティ

    public double BackStep => backStep;
    public double SmallFire => smallFire;
    public double BigFire => bigFire;
    public double BlazingColumn => blazingColumn;
    public double TailAttack => tailAttack;
    public double Rush => rush;
    public double BackStepPerDist => backStepPerDist;
    public double SmallFirePerDist => smallFirePerDist;
    public double BigFirePerDist => bigFirePerDist;
    public double BlazingColumnPerDist => blazingColumnPerDist;
    public double TailAttackPerDist => tailAttackPerDist;
    public double RushPerDist => rushPerDist;
    public double BackStepPerBarrierHp => backStepPerBarrierHp;
    public double SmallFirePerBarrierHp => smallFirePerBarrierHp;
    public double BigFirePerBarrierHp => bigFirePerBarrierHp;
    public double BlazingColumnPerBarrierHp => blazingColumnPerBarrierHp;
    public double TailAttackPerBarrierHp => tailAttackPerBarrierHp;
    public double RushPerBarrierHp => rushPerBarrierHp;

    #endregion
}
