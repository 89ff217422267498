using UnityEngine;
using Xunit;
public class FoxTmpTests
{
    [Fact]
    public void SecondSwing()
    {
        Stage.Load("STAGE0_BOSS MOVIE");
        Stage.Play("1");
        var fox = Object.FindObjectOfType<Fox>();
        var bc = fox.GetComponent<EnemyBehaviorController>();
        var c1 = GameObject.FindGameObjectWithTag("Player/Player1");
        var p = c1.GetComponentInParent<Player>();
        int swings = 0; var log = "";
        for (int i = 0; i < 60 * 200 && swings < 3; i++)
        {
            if (bc.CurrentBehav_int == 404)
            {
                GameObject.FindGameObjectWithTag("Player/Player2").transform.position = new Vector3(-15, 1, 15);
                c1.transform.position = new Vector3(0, 1, -3.5f);
                int hp = p.statusOut.Hp;
                while (bc.CurrentBehav_int == 404) EngineHost.Step();
                log += (hp - p.statusOut.Hp) + " ";
                swings++;
                c1.transform.position = new Vector3(-15, 1, -15);
            }
            EngineHost.Step();
        }
        Assert.Equal("", log);
    }
}
