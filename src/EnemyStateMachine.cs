/*
 * Moves the enemy's behavior controller on once per animator state. It fires when the state is
 * half played or when it exits, whichever comes first. It only does so if layer 0's current
 * transition has the user name "HasExitTime". alreadyGoToNext is reset on enter, so the controller
 * advances at most once per entry.
 */
using UnityEngine;

public class EnemyStateMachine : StateMachineBehaviour {
	bool alreadyGoToNext;

	public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		alreadyGoToNext = false;
	}

	//ステートの再生が終わる前に次のステートに遷移する
	public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex, UnityEngine.Animations.AnimatorControllerPlayable controller)
	{
		//再生が半分終わったらとりあえず次のステートに遷移
		if(stateInfo.normalizedTime >= 0.5)
		{
			ToNext (animator);
		}
	}

	//ステートを読み込んでから再生が終了するまでのステートに遷移する
	public override void OnStateExit (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		ToNext (animator);
	}

	void ToNext(Animator animator)
	{
		//HasExitTimeになっていないと遷移しない
		if (animator.GetAnimatorTransitionInfo (0).IsUserName("HasExitTime") && !alreadyGoToNext) 
		{
			animator.GetComponent<EnemyBehaviorController>().ToNext ();
			// Without this flag, every update past the halfway point and the exit would each
			// advance the controller again.
			alreadyGoToNext = true;
			Debug.LogWarning ("ToNext");
		}
	}
}
