/*
 * Extends the shared enemy status with fox tuning: attack multipliers, behaviour timing, back-step
 * jump, fire-ball, burning-area, rush and barrier values. Fields are serialized privately and read
 * through properties. DangerHp is the one derived value; it combines dangerHpRate with the
 * inherited MaxHp. ProbabilityTable and BigFire_prefab are public references set in the editor,
 * which link this asset to its behaviour weights and the big fire-ball prefab.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Enemy/Fox/Parameters")]
public class FoxParameters : EnemyStatusTable
{
    #region パラメータ

    [Space(20)]
    [Header("Other Parameters")]
    [SerializeField] int barrierHp;
    /// <summary>
    /// These are multipliers. The explain text below says they are multiples of BaseATK, but this
    /// class never does the multiplication.
    /// </summary>
    [SerializeField, Tooltip("尻尾攻撃")] float tailATKMultiple;
    [SerializeField, Tooltip("小さい火の玉")] float smallFireATKMultiple;
    [SerializeField, Tooltip("大きい火の玉")] float bigFireATKMultiple;
    [SerializeField, Tooltip("火柱")] float blazingATKMultiple;

    [Space(20)]
    [SerializeField, Tooltip("各行動のインターバル")] float behaviorInterval_sec;

    [Space(10)]
    [Header("BackStep")]
    [SerializeField, Tooltip("ジャンプするときの水平方向の距離")] float jumpDist;
    [SerializeField, Tooltip("ジャンプするときの最大高度")] float jumpHeight;

    [Space(10)]
    [Header("SmallFire")]
    [SerializeField, Tooltip("FireBallを回す円の半径（Unit）")] float discRadius;
    [SerializeField, Tooltip("通常時のFireBallの数")] int smallFireAmount_Normal;
    [SerializeField, Tooltip("キツネの体力低下時のFireBallの数")] int smallFireAmount_Danger;
    [SerializeField] float smallFireSpeed;
    [SerializeField] float smallFireLifeTime;
    /// <summary>
    /// Range(0, 1) keeps this a fraction of MaxHp, and DangerHp turns it into an Hp threshold.
    /// </summary>
    [SerializeField, Tooltip("どれくらいのHpからキツネの体力が低下したとみなすか"), Range(0, 1)] float dangerHpRate;

    [Space(10)]
    [Header("BigFire")]
    [SerializeField] float bigFireRadius;
    [SerializeField] float chargeSecond;
    [SerializeField] float bigFireSpeed;
    [SerializeField] int burningAreaDamage;
    [SerializeField, Tooltip("ダメージを受けるインターバル")] float burningAreaInterval_sec;
    [SerializeField, Tooltip("エリアが何秒で消えるか")] float burningAreaContinueSecond;

    [Space(10)]
    [Header("Rush")]
    [SerializeField] float rushDistance;

    [Space(10)]
    [SerializeField, Tooltip("バリアが割れてから、もとに戻るまでの時間")] float barrierBrokenSecond;

    [SerializeField, TextArea(1, 3)] string explain = "BaseATKの何倍か";

    #endregion
    #region プロパティ

    public int BarrierHp => barrierHp;
    public float TailATKMultiple => tailATKMultiple;
    public float SmallFireATKMultiple => smallFireATKMultiple;
    public float BigFireATKMultiple => bigFireATKMultiple;
    public float BlazingATKMultiple => blazingATKMultiple;

    public float BehaviorInterval_sec => behaviorInterval_sec;

    public float JumpDist => jumpDist;
    public float JumpHeight => jumpHeight;

    public float DiscRadius => discRadius;
    public int SmallFireAmount_Normal => smallFireAmount_Normal;
    public int SmallFireAmount_Danger => smallFireAmount_Danger;
    public float SmallFireSpeed => smallFireSpeed;
    public float SmallFireLifeTime => smallFireLifeTime;
    /// <summary>
    /// The cast truncates toward zero: with dangerHpRate 0.3 and MaxHp 55, 16.5 becomes 16. MaxHp
    /// is read at call time, so editing the inherited max Hp moves the threshold without touching
    /// this rate.
    /// </summary>
    public int DangerHp => (int)(dangerHpRate * MaxHp);

    public float BigFireRadius => bigFireRadius;
    public float BigFireChargeSecond => chargeSecond;
    public float BigFireSpeed => bigFireSpeed;
    /// <summary>
    /// burningAreaDamage is stored as an int but is returned widened to float.
    /// </summary>
    public float BurningAreaDamage => burningAreaDamage;
    public float BurningAreaInterval_sec => burningAreaInterval_sec;
    public float BurningAreaContinueSecond => burningAreaContinueSecond;

    public float RushDistance => rushDistance;

    public float BarrierBrokenSecond => barrierBrokenSecond;

    #endregion

    public FoxProbabilityTable ProbabilityTable;
    public GameObject BigFire_prefab;
}
