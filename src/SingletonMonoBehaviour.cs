/*
 * Gives each type T one cached static instance: the first read of Instance looks up an active
 * object of type T and caches it, later reads reuse it, and a lookup that finds nothing logs an
 * error and returns null.
 */
using UnityEngine;

/// <summary>
/// シングルトンのクラス
/// プロジェクト中で、１つのインスタンスしか存在し得ない。
/// </summary>
public class SingletonMonoBehaviour<T> : MonoBehaviour 
    where T : MonoBehaviour
{

    //T型のプロパティ変数
    private static T instance;

    public static T Instance
    {
        //プロパティ
        get
        {
            //参照されたときに、まだ、インスタンスがなければ探す
            if (instance == null)
            {
                // このクラスの型を持つオブジェクトをインスタンスにアタッチ
                instance = (T)FindObjectOfType(typeof(T));

                // もし、見つからなかったらエラー表示
                if (instance == null)
                {
                    Debug.LogError(typeof(T) + "is nothing");
                }
            }

            return instance;
        }
    }

    //自分をシーンに複数設置することは、非推奨。１つしか配置できないことが前提。
    //同じシーンに置くと、シーン切り替え時、１つのシーンに２つのマネージャーができて、ゲーム進行のバグの原因になるので注意。
    //MasterSceneのみに配置する
    

}
