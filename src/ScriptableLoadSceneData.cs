using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// TestScene用。　ロードシーンボタンが押されたときに、
/// どのシーンを新たに Addition(Loadのこと)し、どのシーンを Unload(LoadのModeをSingleにするということ)するかを制御。
/// ローディングシーンが Load された際の、ボタンのText から この情報を参照するわけだ。。
///テキスト表示 => シーンのリストの参照
/// 
/// </summary>
public class ScriptableLoadSceneData : ScriptableObject
{
    /// <summary>
    /// Scene names; UnloadSceneList is read separately from this list.
    /// </summary>
    public List<string> LoadSceneList;
    public List<string> UnloadSceneList;

}
