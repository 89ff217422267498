using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The STAGE0 wolves: patrol, sight and howl, hearing, being hit; the rules beneath them.</summary>
public class EnemyTests
{
    static Transform P1 => GameObject.FindGameObjectWithTag("Player/Player1").transform;
    static int Hp1 => P1.GetComponentInParent<Player>().statusOut.Hp;
    static Enemy Wolf(string name) => Stage.Find(name)?.GetComponent<Enemy>();
    static EnemyBehaviorController Con(string name) => Stage.Find(name).GetComponent<EnemyBehaviorController>();
    static string Behav(string name) => Con(name).GetCurrentBehaviorName();

    /// <summary>What the wolves do over the input lines: each one's behaviours (repeats dropped) and the marks
    /// shown over it ("!" "?"), and the most magic particles seen at once.</summary>
    class Trace
    {
        public Dictionary<string, List<string>> Behavs = new Dictionary<string, List<string>>();
        public HashSet<string> Marks = new HashSet<string>();
        public int Particles;

        public Trace(params string[] lines)
        {
            Action record = () =>
            {
                foreach (var con in UnityEngine.Object.FindObjectsOfType<EnemyBehaviorController>())
                {
                    var b = con.GetCurrentBehaviorName();
                    if (!Behavs.TryGetValue(con.name, out var list)) Behavs[con.name] = list = new List<string>();
                    if (list.Count == 0 || list[list.Count - 1] != b) list.Add(b);
                    foreach (var mark in con.GetComponentsInChildren<EnemyEmotionUI>())
                        Marks.Add(con.name + mark.GetComponentInChildren<UnityEngine.UI.Text>().text);
                }
                Particles = Math.Max(Particles, GameObject.FindGameObjectsWithTag("MagicParticle").Length);
            };
            EngineHost.Timers += record;
            try { Stage.Play(lines); }
            finally { EngineHost.Timers -= record; }
        }

        /// <summary>True when the wolf's behaviours appear in this order (others may come between).</summary>
        public bool Did(string wolf, params string[] order)
        {
            int i = 0;
            foreach (var b in Behavs[wolf]) if (i < order.Length && b == order[i]) i++;
            return i == order.Length;
        }
    }

    /// <summary>Puts player 1 at a point in the wolf's own frame (right, forward), facing the wolf.</summary>
    static void Put(string wolf, float right, float forward)
    {
        var w = Stage.Find(wolf).transform;
        P1.position = w.TransformPoint(new Vector3(right, 0f, forward)) + Vector3.up * 0.55f;
        P1.rotation = Quaternion.LookRotation(Vector3.ProjectOnPlane(w.position - P1.position, Vector3.up));
    }

    static bool Near(string wolf, float x, float z) =>
        Vector3.ProjectOnPlane(Stage.Find(wolf).transform.position - new Vector3(x, 0f, z), Vector3.up).magnitude < 0.5f;

    static float Yaw(string wolf) => Stage.Find(wolf).transform.eulerAngles.y;

    [Fact]
    public void WolvesWalkTheirRoutesTurningTowardEachNextPoint()
    {
        Stage.Load("STAGE0");
        // The loop: (-8,20) (-8,32) (0,32) (0,20) and round again.
        Stage.RunUntil(() => Near("LoopWolf", -8f, 32f), 10f);
        Stage.RunUntil(() => Near("LoopWolf", 0f, 32f), 10f);
        Assert.InRange(Yaw("LoopWolf"), 85f, 95f);
        Stage.RunUntil(() => Near("LoopWolf", 0f, 20f), 12f);
        Stage.RunUntil(() => Near("LoopWolf", -8f, 20f), 10f);
        Stage.Play("200");
        Assert.True(Yaw("LoopWolf") < 5f || Yaw("LoopWolf") > 355f);
        Assert.True(Stage.Find("LoopWolf").transform.position.z > 21f);

        // Back and forth: (9,36) to (9,22), then back toward (9,36) the way it came.
        Stage.Load("STAGE0");
        Stage.RunUntil(() => Near("ReturnWolf", 9f, 22f), 12f);
        Assert.Equal(180f, Yaw("ReturnWolf"), 1f);
        Stage.RunUntil(() => Stage.Find("ReturnWolf").transform.position.z > 24f, 6f);
        Assert.True(Yaw("ReturnWolf") < 5f || Yaw("ReturnWolf") > 355f);
        Assert.Equal("Normal", Behav("ReturnWolf"));
    }

    [Fact]
    public void ASeenPlayerIsHowledAtChasedAndBittenByTheWolvesInHowlRange()
    {
        Stage.Load("STAGE0");
        // Player 1 walks up beside the back-and-forth wolf's way: it sees him, howls, and the other comes too;
        // the den's wolf, beyond HowlRange, stays at its post.
        var t = new Trace("60", "60 LStickX_1=1", "300 LStickY_1=1", "600");
        Assert.Contains("ReturnWolf!", t.Marks);
        Assert.True(t.Did("ReturnWolf", "Normal", "Howl", "Chase", "Bite", "Chase"));
        Assert.True(t.Did("LoopWolf", "Normal", "ListenHowl", "Chase", "Bite", "Chase"));
        Assert.Equal(new[] { "Normal" }, t.Behavs["Wolf(Clone)"]);
        Assert.True(Hp1 < 100);
    }

    [Fact]
    public void AWolfGivesUpAPlayerOutOfSightAndWalksItsRouteAgain()
    {
        Stage.Load("STAGE0");
        // Seen, then off at a dash while the wolf howls.
        var t = new Trace("60", "60 LStickX_1=1", "300 LStickY_1=1", "150 LStickY_1=-1 Dash_1", "900");
        Assert.True(t.Did("ReturnWolf", "Normal", "Howl", "Chase", "Normal"));
        Assert.True(t.Did("LoopWolf", "Normal", "ListenHowl", "LookAround", "Normal"));
        Assert.DoesNotContain("Bite", t.Behavs["ReturnWolf"]);
        Assert.Equal(100, Hp1);
    }

    [Fact]
    public void AHeardPlayerIsSearchedForAndTheWolfGoesBackToItsRouteOrPost()
    {
        Stage.Load("STAGE0");
        Stage.Play("1");
        Put("LoopWolf", 0f, -12f);
        // Dashing away 12 m behind the wolf: heard, not seen.
        Assert.Equal("Normal", Behav("LoopWolf"));
        var t = new Trace("90 LStickY_1=-1 Dash_1", "480");
        Assert.Contains("LoopWolf?", t.Marks);
        Assert.Equal(new[] { "GoToNoisyPosition", "LookAround", "Normal" }, t.Behavs["LoopWolf"]);
        Assert.Equal(100, Hp1);

        // The den's guard, out beyond its gate: it walks to the noise too, then back to its post.
        var post = Stage.Find("Wolf(Clone)").transform.position;
        Put("Wolf(Clone)", 4f, -12f);
        t = new Trace("90 LStickY_1=-1 Dash_1", "900");
        Assert.Equal(new[] { "GoToNoisyPosition", "LookAround", "Normal" }, t.Behavs["Wolf(Clone)"]);
        Assert.True(Near("Wolf(Clone)", post.x, post.z));
    }

    /// <summary>Whether the standing LoopWolf hears player 1 moving away from `back` m behind it.</summary>
    static bool Heard(float back, string gait, bool wall = false)
    {
        Stage.Load("STAGE0");
        Stage.Play("1");
        Put("LoopWolf", 0f, -back);
        if (wall)
        {
            var box = new GameObject("TestWall") { layer = LayerMask.NameToLayer("Field") };
            box.transform.position = Stage.Find("LoopWolf").transform.TransformPoint(new Vector3(0f, 0.5f, -back / 2f));
            box.AddComponent<BoxCollider>().size = new Vector3(4f, 3f, 0.3f);
        }
        Stage.Play("10 LStickY_1=-1 " + gait);
        return Behav("LoopWolf") == "GoToNoisyPosition";
    }

    [Fact]
    public void HearingCarriesFartherForDashesNotForCrouchingAndNotThroughWalls()
    {
        Assert.True(Heard(5f, ""));
        Assert.False(Heard(9f, ""));
        Assert.True(Heard(9f, "Dash_1"));
        Assert.False(Heard(2.5f, "Crouch_1"));
        Assert.False(Heard(5f, "", wall: true));
    }

    [Fact]
    public void AHitWolfFaltersNotAgainWithinFalterIntervalHowlsChasesAndDiesAtZeroHp()
    {
        Stage.Load("STAGE0");
        Stage.Play("10");
        // At its right side: out of its view and away from its core's area.
        Put("ReturnWolf", 1.6f, 0f);
        var hit = new Trace("20 Attack_1", "90");
        Assert.Equal(20, Wolf("ReturnWolf").statusOut.Hp);
        Assert.True(hit.Particles > 0);
        Assert.True(hit.Did("ReturnWolf", "Falter", "LookPlayerTransform"));
        // A second hit within FalterInterval hurts without a falter.
        Wolf("ReturnWolf").DamageProcess(P1.gameObject, null, 5f);
        var after = new Trace("240");
        Assert.Equal(15, Wolf("ReturnWolf").statusOut.Hp);
        Assert.DoesNotContain("Falter", after.Behavs["ReturnWolf"]);
        Assert.True(after.Did("ReturnWolf", "Howl", "Chase"));
        Assert.InRange(Vector3.Angle(Stage.Find("ReturnWolf").transform.forward, P1.position - Stage.Find("ReturnWolf").transform.position), 0f, 45f);

        var wolf = Wolf("ReturnWolf");
        var dying = new Trace("20 Attack_1", "40", "20 Attack_1", "40", "20 Attack_1", "40", "20 Attack_1", "40");
        Assert.True(wolf.statusOut.Hp <= 0);
        Assert.Contains("EnemyDie", dying.Behavs["ReturnWolf"]);
        Stage.Play("130");
        Assert.True(wolf == null);
    }

    [Fact]
    public void TheControllerFallsBackToNormalAndADyingWolfStaysDying()
    {
        Stage.Load("STAGE0");
        Stage.Play("2");
        var con = Con("LoopWolf");
        con.SetBehavior(999);
        Assert.Equal((int)EnemyEnum.Normal, con.CurrentBehav_int);
        con.SetBehavior((int)EnemyEnum.Die);
        con.SetBehavior((int)EnemyEnum.Chase);
        Wolf("LoopWolf").DamageProcess(P1.gameObject, null, 5f);
        Assert.Equal("EnemyDie", con.GetCurrentBehaviorName());
        Assert.Equal(30, Wolf("LoopWolf").statusOut.Hp);
    }

    [Fact]
    public void OverlappingAttackBuffsEachTakeBackOnlyTheirOwnRaise()
    {
        Stage.Load("STAGE0");
        var status = new EnemyStatusIn(Wolf("LoopWolf").ParameterTable);
        int attack = status.Attack;
        status.AttackBuff(2f, 1f);
        Stage.Play("30");
        status.AttackBuff(2f, 2f);
        Assert.Equal(attack * 4, status.Attack);
        Stage.Play("150");
        Assert.Equal(attack, status.Attack);
    }
}
