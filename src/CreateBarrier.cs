/*
 * Single-stage behaviour: plays the barrier animation, and once the base marks it finished, runs
 * the supplied setup callback and returns Default.
 */
using UnityEngine;
using System;

public class CreateBarrier : EnemySingleBehavior {

    private Action SetUpMethod;

    public CreateBarrier(int _behavNum, EnemyComponentData _data, Action _SetUpMethod) : base(_behavNum, _data) {
        SetUpMethod = _SetUpMethod;
    }

    public int Main() {
        if (isFirstCall) {
            animator.SetTrigger("ToCreateBarrier");
        } else if (isFinish) {
            SetUpMethod();
            return (int)Fox.NextBehavior.Default;
        }
        return behavNum;
    }

    public void Finally() { }

}
