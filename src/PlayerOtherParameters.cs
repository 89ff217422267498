/*
 * Miscellaneous player tuning values for fall damage, climbing, the assassination view angle,
 * pickup forces and the roll speed curve. All are read-only through properties.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Player/OtherParameters")]
public class PlayerOtherParameters : ScriptableObject
{
    [Tooltip("どれくらいの高さから落下ダメージを有効化するか"), SerializeField] float fallDamageMinLength;
    [SerializeField] float climbStartTime;
    [SerializeField] float climbAnimationSpeed;
    [SerializeField, Tooltip("コアが視界のどれだけの範囲にあったら不意打ちができるようになるか（実際にはこの値の2倍になる）")] float assassinateViewDegree;
    [SerializeField, Tooltip("魔力を回収するときのAddForceの大きさ")] float magicPickUpPower;
    [SerializeField, Tooltip("アイテムを回収するときのAddForceの大きさ")] float itemPickUpPower;

    /// <summary>
    /// Per its tooltip, x runs from 0 at roll start to 1 at roll end, so the curve is meant to be
    /// sampled with normalized roll time, and the y value gives the speed.
    /// </summary>
    [SerializeField, Tooltip("回避速度と時間の関係（横軸が0の地点が回避開始直後、横軸が1の地点が回避終了時）")] AnimationCurve rollCurve;

    public float FallDamageMinLength => fallDamageMinLength;
    public float ClimbStartTime => climbStartTime;
    public float ClimbAnimationSpeed => climbAnimationSpeed;
    public float AssassinateViewDegree => assassinateViewDegree;
    public float MagicPickUpPower => magicPickUpPower;
    public float ItemPickUpPower => itemPickUpPower;
    public AnimationCurve RollCurve => rollCurve;
}
