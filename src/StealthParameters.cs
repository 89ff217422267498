/*
 * Stores the player's movement sound volumes and their decay rates for stealth as a
 * ScriptableObject asset whose getters return each field unchanged.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/StealthParameters")]
public class StealthParameters : ScriptableObject
{
    // Playerが動いているときに出す音の大きさに関する情報

    [SerializeField]
    private float walkVolume;           //歩行時に発する音の大きさ
    [SerializeField]
    private float dashVolume;           //ダッシュ時に発する音の大きさ
    [SerializeField]
    private float crouchVolume;         //しゃがみ歩き時に発する音の大きさ

    [Space(20)]
    [Header("Calculated Parameters")]

    [Tooltip("距離によってどのくらい減衰するか(大きいほうが減衰する。0なら減衰しない）（volume/unit）")]
    [SerializeField]
    private float decayRateByDistance;     // 距離に応じて、どのくらい減衰するか

    /// <summary>
    /// Range limits this to 0 through 1; per the tooltips it runs opposite to decayRateByDistance,
    /// where larger means more decay.
    /// </summary>
    [Tooltip("障害物によってどのくらい減衰するか（小さいほうが減衰する。0なら音量が0になり、1なら減衰しない）")]
    [SerializeField]
    [Range(0, 1)]
    private float decayRateByObstacle;     // 障害物に応じて、どのくらい減衰するか

    /// <summary>
    /// Private with no getter, so this text is for the inspector only and no other class reads it.
    /// </summary>
    [TextArea(1, 3)]
    [SerializeField]
    private string explain = "歩行時、ダッシュ時、しゃがみ歩き時に出す音の大きさ。敵が聞いたときに値が1以上なら、敵が異変を感じる";      //解説文

    #region Getter

    public float WalkVolume { get { return walkVolume; } }
    public float DashVolume { get { return dashVolume; } }
    public float CrouchVolume { get { return crouchVolume; } }

    public float DecayRateByDistance { get { return decayRateByDistance; } }
    public float DecayRateByObstacle { get { return decayRateByObstacle; } }

    #endregion
}
