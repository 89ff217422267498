/*
 * Holds per-action timing values in seconds for the player's moves, in three groups: when an
 * action can be cancelled, when a combo can continue, and how long an attack leaves the player
 * stiff. Fields are serialized privately and read through properties of the same name with an
 * initial capital. Nothing here enforces any order between the groups.
 */
using UnityEngine;

[CreateAssetMenuAttribute(menuName = "ScriptableObject/Player/AnimationTimes")]
public class PlayerAnimationTimes : ScriptableObject
{
    #region フィールド

    [Header("CancelTimes")]
    [SerializeField, TextArea(1, 5)] string explain = "各行動が始まってから、その行動をキャンセルできるようになるまでの秒数";

    /// <summary>
    /// Per explain, this is measured from the start of the action. Roll has a cancel time but no
    /// combo or stiffness entry.
    /// </summary>
    [SerializeField] float roll_cancel;
    [SerializeField] float attack1_cancel;
    [SerializeField] float attack2_cancel;
    [SerializeField] float attack3_cancel;
    /// <summary>
    /// The fourth attack is split into three stages, 4_1 to 4_3. Each stage has its own cancel and
    /// stiffness time but no combo time.
    /// </summary>
    [SerializeField] float attack4_1_cancel;
    [SerializeField] float attack4_2_cancel;
    [SerializeField] float attack4_3_cancel;
    [SerializeField] float dashAttack_cancel;
    [SerializeField] float rollAttack_cancel;
    [SerializeField] float jumpAttack_cancel;

    [Space(20)]
    [Header("ComboTimes")]
    [SerializeField, TextArea(1, 5)] string explain2 = "各行動が終わってから、コンボが繋げられるようになるまでの秒数\n（ただし、Dashはモーションが始まってから、コンボの入力を待つまでの秒数）";

    /// <summary>
    /// Per explain2, this is measured from the end of the action. The exception is dash_combo,
    /// which counts from the start of the motion.
    /// </summary>
    [SerializeField] float attack1_combo;
    [SerializeField] float attack2_combo;
    [SerializeField] float attack3_combo;
    [SerializeField] float dash_combo;
    [SerializeField] float dashAttack_combo;
    [SerializeField] float rollAttack_combo;
    [SerializeField] float jumpAttack_combo;

    [Space(20)]
    [Header("StiffnessTimes")]
    [SerializeField, TextArea(1, 5)] string explain3 = "各攻撃の硬直時間";

    /// <summary>
    /// Only attacks have stiffness entries; roll and dash have none.
    /// </summary>
    [SerializeField] float attack1_stiff;
    [SerializeField] float attack2_stiff;
    [SerializeField] float attack3_stiff;
    [SerializeField] float attack4_1_stiff;
    [SerializeField] float attack4_2_stiff;
    [SerializeField] float attack4_3_stiff;
    [SerializeField] float dashAttack_stiff;
    [SerializeField] float rollAttack_stiff;
    [SerializeField] float jumpAttack_stiff;

    #endregion
    #region プロパティ

    public float Roll_cancel => roll_cancel;
    public float Attack1_cancel => attack1_cancel;
    public float Attack2_cancel => attack2_cancel;
    public float Attack3_cancel => attack3_cancel;
    public float Attack4_1_cancel => attack4_1_cancel;
    public float Attack4_2_cancel => attack4_2_cancel;
    public float Attack4_3_cancel => attack4_3_cancel;
    public float DashAttack_cancel => dashAttack_cancel;
    public float RollAttack_cancel => rollAttack_cancel;
    public float JumpAttack_cancel => jumpAttack_cancel;

    /// <summary>
    /// Dash_combo comes first here, though its field is declared later. This changes nothing,
    /// because each property reads its field by name.
    /// </summary>
    public float Dash_combo => dash_combo;
    public float Attack1_combo => attack1_combo;
    public float Attack2_combo => attack2_combo;
    public float Attack3_combo => attack3_combo;
    public float DashAttack_combo => dashAttack_combo;
    public float RollAttack_combo => rollAttack_combo;
    public float JumpAttack_combo => jumpAttack_combo;

    public float Attack1_stiff => attack1_stiff;
    public float Attack2_stiff => attack2_stiff;
    public float Attack3_stiff => attack3_stiff;
    public float Attack4_1_stiff => attack4_1_stiff;
    public float Attack4_2_stiff => attack4_2_stiff;
    public float Attack4_3_stiff => attack4_3_stiff;
    public float DashAttack_stiff => dashAttack_stiff;
    public float RollAttack_stiff => rollAttack_stiff;
    public float JumpAttack_stiff => jumpAttack_stiff;

    #endregion
}
