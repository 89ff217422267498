/*
 * Base status values for enemy parameter assets. It has no CreateAssetMenu of its own, so assets
 * come from subclasses such as FoxParameters and WolfParameters, which inherit these fields.
 */
using UnityEngine;

public class EnemyStatusTable : ScriptableObject
{
    public EnemyGeneralParameters GeneralParameters;

    [Header("Status")]
    [SerializeField] int maxHp;
    [SerializeField] float baseSpeed;
    [SerializeField] float dashMultiple;
    [SerializeField] int baseATK;
    [SerializeField, Tooltip("聴覚レベル。聞き取った音を何倍するかを表す")] float hearMultiple = 1;

    public int MaxHp => maxHp;
    public float BaseSpeed => baseSpeed;
    public float DashMultiple => dashMultiple;
    public int BaseATK => baseATK;
    public float HearMultiple => hearMultiple;
}
