/*
 * After the inherited timeline finishes, logs and has the scene manager singleton load the boss
 * movie scene.
 */
using UnityEngine;

public class STAGE0_TimelineTrigger : TimelineTrigger
{
    protected override void OnFinish()
    {
        base.OnFinish();

        Debug.Log("Finish!");
        SingletonMonoBehaviour<Utility.Scene.SceneManager>.Instance.LoadScene("STAGE0_BOSS MOVIE");

    }
}
