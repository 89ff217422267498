/// <summary>
/// EnemyEnum.Normal: nothing going on. An enemy with a NavController walks it (the wolf's patrol);
/// one without stands.
/// </summary>
public class Normal : EnemySingleBehavior
{
    public Normal(int _behavNum, EnemyComponentData _data) : base(_behavNum, _data) { }

    public int Main()
    {
        if (navCon != null)
        {
            if (isFirstCall)
            {
                navCon.Initial(statusOut.WalkSpeed);
            }
            navCon.Process();
        }
        return behavNum;
    }

    public void Finally() { }
}
