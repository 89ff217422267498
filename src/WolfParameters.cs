/*
 * Adds wolf values to the shared enemy status: the radius in Units that a howl reaches, and the
 * largest turn in degrees during the bite wind-up.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Enemy/Wolf")]
public class WolfParameters : EnemyStatusTable
{
    #region パラメータ

    [Space(20)]
    [Header("Other Parameters")]
    [SerializeField, Tooltip("敵を呼んだときに届く範囲の半径（Unit）")] float howlRange;
    [SerializeField, Tooltip("かみつき予備動作中に最大でどれだけの角度回転するか")] int maxBiteDegree;

    #endregion
    #region プロパティ

    public float HowlRange => howlRange;
    public int MaxBiteDegree => maxBiteDegree;

    #endregion
}
