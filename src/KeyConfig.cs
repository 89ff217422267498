/*
 * Stores the key or input name for each player action as a string set in the inspector, and
 * exposes each one read-only. The strings are only held here; what they must match depends on the
 * code that reads them.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Player/KeyConfig")]
public class KeyConfig : ScriptableObject
{
    #region フィールド

    [Header("KeyConfig")]
    [SerializeField] string dashKey;
    [SerializeField] string crouchKey;
    [SerializeField] string rollKey;
    [SerializeField] string jumpKey;
    [SerializeField] string lockOnKey;
    [SerializeField] string coopKey;

    [SerializeField] string attackKey;
    [SerializeField] string decideKey;
    [SerializeField] string cancelKey;

    [SerializeField] string throwItemKey;
    [SerializeField] string useItemKey;

    [SerializeField] string assassinateKey;
    [SerializeField] string stripKey;

    #endregion
    #region プロパティ

    public string DashKey => dashKey;
    public string CrouchKey => crouchKey;
    public string RollKey => rollKey;
    public string JumpKey => jumpKey;
    public string LockOnKey => lockOnKey;
    public string CoopKey => coopKey;

    public string AttackKey => attackKey;
    public string DecideKey => decideKey;
    public string CancelKey => cancelKey;

    public string ThrowItemKey => throwItemKey;
    public string UseItemKey => useItemKey;

    public string AssassinateKey => assassinateKey;
    public string StripKey => stripKey;

    #endregion
}
