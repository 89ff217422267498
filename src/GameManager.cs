/*
 * A singleton that outlives scene loads. It keeps a string-keyed store of objects handed between
 * scenes and starts the story, game-over and clear scene changes. Game over records the active
 * scene under "RetryKey" and loads "GameOver". It then ignores further game-over calls until the
 * active scene name differs from the recorded one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Utility;
using Utility.Effects;
using DG.Tweening;
using Utility.Scene;
using System;
using UniRx;

public class GameManager : SingletonMonoBehaviour<GameManager>
{
    string latestSceneName = null;

    Dictionary<string, object> templeteDictionary = new Dictionary<string, object>();
    bool gameOverAvailable = true;

    // ゲーム起動後1回実行される関数
    void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        // A newly loaded copy finds the existing object with the same tag and destroys itself, so
        // the first instance keeps running.
        GameObject[] objs = GameObject.FindGameObjectsWithTag(this.gameObject.tag);

        foreach(GameObject obj in objs)
        {
            if(obj != this.gameObject)
            {
                Destroy(this.gameObject);
            }
        }
    }


    public void AddTempleteObject(string key,object obj)
    {
        // Removing first lets the key be overwritten instead of Add throwing.
        if(templeteDictionary.ContainsKey(key))
        {
            templeteDictionary.Remove(key);
        }

        templeteDictionary.Add(key,obj);
    }

    public T GetTempleteObject<T>(string key)
    {
        if(!templeteDictionary.ContainsKey(key))
        {
            // A missing key throws; a stored value of another type makes the cast below throw.
            throw new Exception("Directionary does not contain key" + " : " + key);
        }
        object templete;
        templeteDictionary.TryGetValue(key, out templete);
        return (T)templete;
    }


    // ストーリーシーンへ移動
    public void RunStoryTeller(string ID)
    {
        // 既にStoryScene読み込み済みなら何もしない。
        if (SceneManager.Instance.IsLoadedScene("Scenes/StoryScene"))
        {
            return;
        }

        // IDとシーン名をテンプレートオブジェクトに登録
        AddTempleteObject("CurrentStoryIDKey", ID);
        AddTempleteObject("CurrentStorySceneKey", "Scenes/StoryScene");

        // 読み込み登録！
        SceneManager.Instance.AddScene("Scenes/StoryScene");
    }

    // ゲームオーバー
    public static void GameOver()
    {

        // The flag stops repeated deaths from reloading the game-over scene while the first load
        // is pending.
        if (Instance.gameOverAvailable)
        {
            // リトライ用にシーン名を記録
            Instance.AddTempleteObject("RetryKey", SceneManager.Instance.GetActiveSceneName());
            Instance.latestSceneName = SceneManager.Instance.GetActiveSceneName();
            Instance.StartCoroutine(Instance.WaitSceneChange());

            Instance.gameOverAvailable = false;

            
            SceneManager.Instance.LoadScene("GameOver");
        }
    }

    // 次シーンに遷移
    public static void GameClear()
    {
        SceneManager.Instance.LoadScene("STAGE0_BOSS MOVIE END");
    }

    IEnumerator WaitSceneChange()
    {
        // Example: dying in "Stage1" records "Stage1"; once the active scene is any other name,
        // game over is allowed again.
        yield return new WaitUntil(() => SceneManager.Instance.GetActiveSceneName() != latestSceneName);
        gameOverAvailable = true;

        yield break;
    }
}
