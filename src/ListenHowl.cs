using UnityEngine;

/// <summary>
/// EnemyEnum.ListenHowl: hears another enemy's howl, turns to it for ANIMATIONSECOND_LISTENHOWL, then
/// runs to where the player was; chases once it sees the player, else looks around there.
/// </summary>
public class ListenHowl : EnemySingleBehavior
{
    const float NearDistance = 1f;

    float startTime;
    Vector3 playerPosition;

    public ListenHowl(int _behavNum, EnemyComponentData _data) : base(_behavNum, _data) { }

    public int Main(GameObject howlingObject, GameObject targetPlayer)
    {
        if (isFirstCall)
        {
            methods.Stop();
            animator.SetTrigger("ToListenHowl");
            startTime = Time.time;
            playerPosition = targetPlayer.transform.position;
        }
        if (canChase)
        {
            return (int)EnemyEnum.Chase;
        }
        if (Time.time - startTime < Const.EnemyC.ANIMATIONSECOND_LISTENHOWL)
        {
            methods.Slerp(methods.AngleTo(howlingObject.transform.position));
            return behavNum;
        }
        methods.MoveTo(playerPosition, statusOut.DashSpeed);
        if (methods.DistanceTo(playerPosition) <= NearDistance)
        {
            return (int)EnemyEnum.LookAround;
        }
        return behavNum;
    }

    public void Finally()
    {
        methods.Stop();
    }
}
