/*
 * Holds the enemy settings shared by every enemy kind as an editor-created asset: a link to the
 * prefab asset, values for sight, turning, alert icons, falter and losing the player, and amounts
 * for magic emission. Each value is a private serialized field read through a read-only property,
 * so game code can read the values but cannot change them at runtime.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Enemy/GeneralParameters")]
public class EnemyGeneralParameters : ScriptableObject
{
    public EnemyGeneralPrefabs Prefabs;

    [Space(20)]
    [SerializeField, Tooltip("視認範囲（度）。実際はこの値の2倍になる")] int viewAngle;
    [SerializeField, Tooltip("視認距離（Unit)")] float viewDist;
    [SerializeField, Tooltip("回転速度の比例定数（度/(m/s))（BaseSpeedに比例する）")] float turnSpeedRate;
    [SerializeField, Tooltip("「！」や「？」を表示する秒数")] float canvasDestroyTime;
    [SerializeField, Tooltip("怯んだ後に怯まなくなる秒数")] float falterInterval;
    [SerializeField, Tooltip("プレイヤーが視界から消えてから追わなくなるまでの秒数")] float missPlayerSecond;

    [Space(20)]
    [SerializeField, Tooltip("攻撃されたときに魔力のパーティクルをいくつ出すか")] int emitMagicAmount;
    [SerializeField, Tooltip("魔力を拡散させる時にAddForceする力の大きさ")] float emitMagicPower;

    [Space(20)]
    [SerializeField, TextArea(1, 3)] string explain = "システムで使うステータス以外の量";

    public int ViewAngle => viewAngle;
    public float ViewDist => viewDist;
    public float TurnSpeedRate => turnSpeedRate;
    public float CanvasDestroyTime => canvasDestroyTime;
    public float FalterInterval => falterInterval;
    public float MissPlayerSecond => missPlayerSecond;
    public int EmitMagicAmount => emitMagicAmount;
    public float EmitMagicPower => emitMagicPower;
}
