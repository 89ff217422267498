/*
 * When an object whose full tag equals Tag enters the trigger, sends each configured method name
 * and string parameter in array order through SendMessage, either to the entering object or to the
 * GameManager singleton's object.
 */
using UnityEngine;

/// <summary>
/// GameManagerに、指定したメソッドを呼ばせます。
/// </summary>
public class TriggerEventHandler : MonoBehaviour
{
    /// <summary>
    /// 衝突判定対象のプレイヤーのタグ
    /// </summary>
    public string Tag;

    /// <summary>
    /// メソッドを呼ぶ対象（0: 衝突したオブジェクト、1: GameManager）
    /// </summary>
    public int TargetObject;
    
    /// <summary>
    /// 呼び出したいメソッド
    /// </summary>
    [SerializeField]
    private MethodMessage[] methods;

    /// <summary>
    /// 衝突時
    /// </summary>
    /// <param name="other"></param>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == Tag)
        {
            GameObject targetObject = null;

            // 0 picks the entering object and 1 the GameManager; any other value leaves the target
            // null and throws below.
            if (TargetObject == 0)
            {
                targetObject = other.gameObject;
            }
            else if (TargetObject == 1)
            {
                targetObject = SingletonMonoBehaviour<GameManager>.Instance.gameObject;
            }
            if (targetObject == null)
            {
                throw new System.Exception("Target Gameobject is null");
            }

            foreach (MethodMessage method in methods)
            {
                // SendMessage calls the named method on every MonoBehaviour of the target object
                // that defines it.
                targetObject.SendMessage(method.MethodName, method.Param);
            }
        }
    }

    /// <summary>
    /// 呼び出したいメソッド
    /// </summary>
    [System.Serializable]
    private class MethodMessage
    {
        public string MethodName;
        public string Param;
    }
}
