/*
 * Holds the player's tuning values as a ScriptableObject asset with read-only getters; some
 * getters derive values, such as speeds scaled from baseSpeed, gauge level thresholds scaled from
 * magicGaugeMax, and whole percentages turned into fractions.
 */
using UnityEngine;

/// <summary>
/// Adds an editor Create menu entry so table assets can be made and shared between player prefabs.
/// </summary>
[CreateAssetMenu(menuName = "ScriptableObject/Player/StatusTable")]
public class PlayerStatusTable : ScriptableObject
{
    // PlayerのStatusを記録しておくテーブル
    // プレイヤーが異なるPrefabになっても、同じテーブルを利用すれば、ステータスが同じになる。
    // Player操作変更、ステータス変更などはここに記録してあるパラメータを参照する。
    // （スクリプトには数値を直接記入しない）

    #region Player's basic status

    [SerializeField]
    private int maxHp;                // プレイヤーの最大Hp
    [SerializeField]
    private int baseATK;              // 攻撃力の基準値（ATKRateは、攻撃力の計算に利用する比例定数）
    /// <summary>
    /// baseSpeed feeds DashSpeed, CrouchSpeed, ClimbSpeed and RollSpeed, so changing it rescales
    /// all four and keeps their ratios.
    /// </summary>
    [SerializeField]
    private float baseSpeed;          // 移動速度の基準値 ( 別の移動速度はここからかけるべき倍率を計算して利用する）

    [SerializeField]
    private float jumpPower_vertical;         // ジャンプ力（垂直方向）
    [SerializeField]
    private float jumpPower_horizontal;       // ジャンプ力（水平方向）
    [SerializeField]
    private float coopJumpPower;      // 協力ジャンプの力・・・プレイヤーとターゲットとなる足場との距離が大きいほど、大きくなるように制御しているため、その制御に利用。

    /// <summary>
    /// No multiple has a getter of its own; each is read only through its speed getter as a factor
    /// on baseSpeed.
    /// </summary>
    [Header("Multiples")]

    [Tooltip("ダッシュのスピードがBaseSpeedの何倍か")]
    [SerializeField]
    private float dashMultiple;       //ダッシュスピードの倍率
    [Tooltip("しゃがみ歩きのスピードがBaseSpeedの何倍か")]
    [SerializeField]
    private float crouchMultiple;     //しゃがみ歩きスピードの倍率
    [Tooltip("登るスピードがBaseSpeedの何倍か")]
    [SerializeField]
    private float climbMultiple;      // 登るスピードの倍率
    [Tooltip("回避のスピードがBaseSpeedの何倍か")]
    [SerializeField]
    private float rollMultiple;       // 回避のスピードの倍率

    #endregion

    #region Player's MagicGauge related paramaters

    /// <summary>
    /// magicGaugeMax scales both level thresholds below, so changing it moves them in gauge units
    /// while their rates stay the same.
    /// </summary>
    [Header("MagicGauge")]
    [SerializeField]
    private int magicGaugeMax;        // 魔力ゲージのMax値

    /// <summary>
    /// Stored as a fraction; GaugeLevel2_Start multiplies it by magicGaugeMax and truncates to int,
    /// so 0.35 of a 100-point gauge gives 35 and 0.333 gives 33.
    /// </summary>
    [Tooltip("どこからが魔力レベル2か（0～1の範囲で、0が魔力ゲージ最小、1が魔力ゲージ最大）")]
    [Range(0, 1)]
    [SerializeField]
    private float gaugeLevel2Rate_Start;      //　魔力レベルがレベル2であると判断され始める値

    /// <summary>
    /// Converted the same way by GaugeLevel3_Start, e.g. 0.7 of a 100-point gauge gives 70; Range
    /// only limits what the inspector accepts.
    /// </summary>
    [Tooltip("どこからが魔力レベル3か（0～1の範囲で、0が魔力ゲージ最小、1が魔力ゲージ最大）")]
    [Range(0, 1)]
    [SerializeField]
    private float gaugeLevel3Rate_Start;     // 魔力レベルがレベル3であると判断され始める値

    #endregion

    #region Calculation-related paramaters

    /// <summary>
    /// ATKRate returns this unchanged; unlike the per-unit percentages below, it is not divided by
    /// 100.
    /// </summary>
    [Header("CalculationConsts")]
    [Tooltip("魔力ゲージが1上がるごとに攻撃力がどれだけ増加するか（比例定数）")]
    [SerializeField]
    private float aTKRate;          // 比例定数・・・魔力ゲージが1増加する毎に、攻撃力を何倍づつ増加させるか

    [Tooltip("高さが1上がるごとに落下ダメージがどれだけ増加するか（比例定数）")]
    [SerializeField]
    private float fallDamageRate;          // 比例定数・・・高さが1上がる毎に、落下ダメージを何倍づつ増加させるか

    [Tooltip("魔力のパーティクル1つにつき、魔力ゲージがどれだけ増加するか")]
    [SerializeField]
    private int gaugeAddPerParticle;    // "EmitMagicParticleScript.cs"を参照せよ。
    /// <summary>
    /// Returned unchanged as a float, so fractional decrease rates per second are possible.
    /// </summary>
    [Tooltip("魔力ゲージが標準で1秒間にどれだけ減少するか")]
    [SerializeField]
    private float gaugeDecreasePerSecond;      // 魔力ゲージの標準の減り幅
    [Tooltip("魔力ゲージの爆発によるダメージ量")]
    [SerializeField]
    private int damageByOverHeat;       // 魔力ゲージが溢れたときに受けるダメージ量
    /// <summary>
    /// Whole percent; AttackDecreasePerUnit returns it divided by 100 as a float, so 10 reads as
    /// 0.1.
    /// </summary>
    [Space(15)]
    [Tooltip("距離が1近くなるごとに攻撃力が何%増加するか（単位：Unit）")]
    [SerializeField]
    private int attackDecreasePerUnit;      // 距離が1ユニット近くなるごとに攻撃力が何%増加するか（10なら10%、50なら50%）
    /// <summary>
    /// Likewise returned by MagicDecreasePerUnit as a fraction, 50 becoming 0.5.
    /// </summary>
    [Tooltip("距離が1近くなるごとに魔力ゲージの減り幅が何%低下するか（単位：Unit）")]
    [SerializeField]
    private int magicDecreasePerUnit;       // 距離が1ユニット近くなるごとに魔力ゲージの減り速度が何%低下するか（10なら10%、50なら50%）
    [Tooltip("最後に魔力が上昇してから、魔力が減り始めるまでの秒数")]
    [SerializeField]
    private float magicDecreaseStartSecond;        // 魔力ゲージが下がる距離になってから、下がり始めるまでの秒数
    [Tooltip("攻撃力、減り幅が等倍となる距離（基準となる距離）")]
    [SerializeField]
    private float baseDist;             // 攻撃力と魔力ゲージの減り幅が等倍となる距離（基準となる距離）
    [Tooltip("Hpが回復する最大距離（単位：Unit）")]
    [SerializeField]
    private float healMaxDist;                //Hp が回復する最大距離（単位）Unit
    [Tooltip("Hpが回復する距離になってから、Hpが回復し始めるまでの秒数")]
    [SerializeField]
    private float healStartSecond;                //Hpが回復する距離になってから、回復し始めるまでの秒数
    [Tooltip("Hpが1秒間にどれだけ回復するか")]
    [SerializeField]
    private int healPerSecond;                //Hp が 1秒間にどれだけ回復するか

    [Tooltip("魔力ゲージが最大になったときに周囲にダメージを与える最大距離")]
    [SerializeField]
    private float damagedRangeByOverHeat;      //魔力が溜まりすぎて爆発したときに、何ユニット周りにダメージが入るか

    #endregion

    #region Getter

    // Player's basic status

    public int MaxHp { get { return maxHp; } }

    public int BaseATK { get { return baseATK; } }

    public float BaseSpeed { get { return baseSpeed; } }

    public float JumpPower_Vertical { get { return jumpPower_vertical; } }

    public float JumpPower_Horizontal { get { return jumpPower_horizontal; } }

    public float CoopJumpPower { get { return coopJumpPower; } }


    /// <summary>
    /// Recomputed on each read, e.g. baseSpeed 4 with dashMultiple 1.5 gives 6, so edits to the
    /// asset show up at once.
    /// </summary>
    public float DashSpeed { get { return baseSpeed * dashMultiple; } } //もちろん、ダッシュの方がスピード速い。

    /// <summary>
    /// baseSpeed 4 with crouchMultiple 0.5 gives a CrouchSpeed of 2.
    /// </summary>
    public float CrouchSpeed { get { return baseSpeed * crouchMultiple; } } //普通に歩いている方がよっぽど足が早い。

    public float ClimbSpeed { get { return baseSpeed * climbMultiple; } } //登る時は、ちょっと遅い

    /// <summary>
    /// ClimbSpeed and RollSpeed follow the same rule: baseSpeed times their own multiple.
    /// </summary>
    public float RollSpeed { get { return baseSpeed * rollMultiple; } } // 回避は滑るように。


    // Player's MagicGauge related parameters

    public int MagicGaugeMax { get { return magicGaugeMax; } }

    //魔力レベル２と判断されはじめるゲージの値（0～MaxGauge）
    public int GaugeLevel2_Start { get { return (int)(gaugeLevel2Rate_Start * magicGaugeMax); } }

    //魔力レベル３と判断されはじめるゲージの値（0～MaxGauge）
    public int GaugeLevel3_Start { get { return (int)(gaugeLevel3Rate_Start * magicGaugeMax); } }


    // CalculationConsts

    //比例定数・・・魔力ゲージが1増加する毎に、攻撃力を何倍づつ増加させるか
    public float ATKRate { get { return aTKRate; } }

    //比例定数・・・なんメートル上から落下したら、ダメージが何倍になるか。
    public float FallDamageRate { get { return fallDamageRate; } }

    // "EmitMagicParticleScript.cs"を参照せよ。
    public int GaugeAddPerParticle { get { return gaugeAddPerParticle; } }

    //魔力ゲージの標準の減り速度
    public float GaugeDecreasePerSecond { get { return gaugeDecreasePerSecond; } }

    //魔力ゲージがオーバーヒートしたとき、プレイヤーが受けるダメージ量
    public int DamageByOverHeat { get { return damageByOverHeat; } }


    //--------以下、プレイヤーの距離依存のステータスに関する定義------------------

    // 10なら、ユニット1近くなるごとに攻撃力10%アップ。30なら、30％アップ。
    public float AttackDecreasePerUnit { get { return attackDecreasePerUnit / 100f; } }
    // 移動によるステータスの減衰は、距離が長くなるごとにMagicGaugeの減り速度を数%ずつアップという形で計算する。
    public float MagicDecreasePerUnit { get { return magicDecreasePerUnit / 100f; } }
    // ゲージが一定値以下になったときゲージの減少を始めるまでの時間
    public float MagicDecreaseStartSecond { get { return magicDecreaseStartSecond; } }
    // 基準となる距離
    public float BaseDist { get { return baseDist; } }

    // Hpが回復する距離

    //Player が 回復する最大距離（単位）Unit
    public float HealMaxDist { get { return healMaxDist; } }

    //回復する距離になってから、回復し始めるまでの秒数
    public float HealStartSecond { get { return healStartSecond; } }

    //Player の 1秒間にどれだけ回復するか
    public int HealPerSecond { get { return healPerSecond; } }

    //魔力が溜まりすぎて爆発したときに、何ユニット周りにダメージが入るか
    public float DamagedRangeByOverHeat { get { return damagedRangeByOverHeat; } }

    #endregion

}
