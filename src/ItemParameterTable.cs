/*
 * Item effect tuning: heal and gauge-reduction rates that are scaled into integer amounts from the
 * referenced PlayerStatusTable, a defence multiplier, and effect durations in seconds.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/ItemParameterTable")]
public class ItemParameterTable : ScriptableObject
{
    public PlayerStatusTable statusTable;

    [Header("Effect Amounts")]
    [SerializeField, TextArea(1, 5)] string explain = "回復量などの、効果の量";

    [Tooltip("0は回復量0、1は最大Hpと同じ"), SerializeField, Range(0, 1)] float healRate;
    [Tooltip("0は減少量0、1は最大魔力ゲージと同じ"), SerializeField, Range(0, 1)] float gaugeDownRate;
    /// <summary>
    /// Unlike the two rates above, this has no Range, so values above 1 are allowed.
    /// </summary>
    [Tooltip("0は防御上昇量0、1は通常時の値と同じだけ上昇（つまり2倍）"), SerializeField] float defenceUpRate;

    [Header("Effect Times")]
    [SerializeField] string explain2 = "効果時間（秒）";

    [SerializeField] float defenceTime;
    [SerializeField] float hideTime;
    [SerializeField] float fireEnchantTime;

    /// <summary>
    /// The cast truncates: healRate 0.25 with MaxHp 110 gives 27. statusTable must be assigned, or
    /// this and GaugeDownAmount throw on access.
    /// </summary>
    public int HealAmount => (int)(healRate * statusTable.MaxHp);
    public int GaugeDownAmount => (int)(gaugeDownRate * statusTable.MagicGaugeMax);
    public float DefenceUpRate => defenceUpRate;

    #region 効果時間

    public float DefenceTime => defenceTime;
    public float HideTime => hideTime;
    public float FireEnchantTime => fireEnchantTime;

    #endregion
}
