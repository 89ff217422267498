/*
 * Runs a behavior by reflectively invoking its Main method, which returns the next behavior
 * number, and sends the finally step to Finally.
 */
using Utility;

public class EnemySingleBehavior : EnemyBehavior {
    public EnemySingleBehavior(int _behavNum, EnemyComponentData _data) : base(_behavNum, _data) { }
    public override int Work(params object[] param) {
        int nextBehavNum = (int)MethodManagement.MethodInvoke(this, "Main", param);
        isFirstCall = false;
        return nextBehavNum;
    }
    protected override void CallFinally(object[] param) => MethodManagement.MethodInvoke(this, "Finally", param);
}
