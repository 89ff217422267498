using UnityEngine.EventSystems;
using UnityEngine;

/// <summary>
/// Parameterless callback, distinct from System.EventHandler; unqualified uses resolve to this one.
/// </summary>
public delegate void EventHandler();

/// <summary>
/// 被ダメージ可能なオブジェクトが持ちたいインターフェース
/// </summary>
public interface IDamageable
{
    /// <summary>
    /// ダメージ時の処理
    /// </summary>
    /// <param name="attacker">攻撃側</param>
    /// <param name="attackCollider">ダメージを行なった攻撃側のコライダー</param>
    /// <param name="attack">被ダメージ側の攻撃力（０以下であった場合防御力とする）</param>
    void DamageProcess(GameObject attacker, GameObject attackCollider, float attack);
}

/// <summary>
/// 「咆哮を聞く」関数を持つスクリプトが持ちたいインターフェース
/// </summary>
public interface ICanListenHowl : IEventSystemHandler
{
    /// <summary>
    /// 咆哮の処理
    /// </summary>
    /// <param name="howlingObject">咆哮を行った側のオブジェクト</param>
    /// <param name="targetPlayer">索敵対象になるプレイヤー</param>
    void ListenHowlProcess(GameObject howlingObject, GameObject targetPlayer);
}

/// <summary>
/// ステータスクラスが持ちたいインターフェース
/// </summary>
public interface IStatus
{
    /// <summary>
    /// ダメージ計算
    /// </summary>
    void Damage(float attack);
}
