/*
 * Runs the fox boss scene through Stage, which loads a scene and plays frame-counted input lines,
 * and checks the fight from outside: the barrier and HP, the jump between attacks, the weighted
 * attack draw, small fire, big fire with its burning zone, the tail swing, and death leading to
 * the end scene. Each test starts from LoadFox, which loads the scene fresh and plays one frame
 * before looking up the Fox. Tests wait with RunUntil on the fox's behaviour number, compared with
 * casts of FoxEnum or EnemyEnum values, and read damage from statusOut HP on the fox or on a
 * player's Player component.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The fox boss fight in "STAGE0_BOSS MOVIE".</summary>
public class FoxTests
{
    /// <summary>
    /// The death test expects the scene named this plus " END" to be active once the fox dies.
    /// </summary>
    const string Boss = "STAGE0_BOSS MOVIE";

    static Fox LoadFox()
    {
        // Load resets the engine host and clears the log, so nothing from an earlier test carries
        // over; one frame is played before the Fox lookup.
        Stage.Load(Boss);
        Stage.Play("1");
        return UnityEngine.Object.FindObjectOfType<Fox>();
    }

    /// <summary>The attacks that the shipped probability table weights.</summary>
    static readonly int[] WeightedAttacks = { (int)FoxEnum.SmallFire, (int)FoxEnum.BigFire, (int)FoxEnum.TailAttack };

    /// <summary>
    /// The behaviour comes back as an int, so every comparison casts the enum value it expects.
    /// </summary>
    static int Behav(Fox fox) => fox.GetComponent<EnemyBehaviorController>().CurrentBehav_int;

    /// <summary>
    /// HP of player n, read from the Player component on the character or one of its parents.
    /// </summary>
    static int Hp(int n) => Stage.Character(n).GetComponentInParent<Player>().statusOut.Hp;

    /// <summary>
    /// Moves only the transform, to height 1 at the given x and z, to put a player in or out of
    /// reach of an attack.
    /// </summary>
    static void Put(int n, float x, float z) => Stage.Character(n).transform.position = new Vector3(x, 1f, z);

    [Fact]
    public void Barrier_TakesHitsFirst_BreaksThenHpIsHit_ThenInvincibleTailAttackAndRebuilt()
    {
        var fox = LoadFox();
        // Input lines run at 60 frames per second, as RunUntil counts, so this is 2.5 seconds of
        // stick forward, one attack press and half a second of waiting; after that first hit the
        // barrier reads 20 and the fox's HP still reads 40.
        Stage.Play("150 LStickY_1=1", "10 Attack_1", "30");
        Assert.Equal(20, fox.BarrierHp);
        Assert.Equal(40, fox.statusOut.Hp);
        Assert.NotNull(GameObject.Find("Effect_FireBarrier(Clone)"));

        // Two more hits empty the barrier and bring HP below 40; the barrier collider is switched
        // off, the break sound is logged and the barrier effect is gone.
        Stage.Play("10 Attack_1", "30", "10 Attack_1", "30");
        Assert.True(fox.BarrierHp <= 0);
        Assert.True(fox.statusOut.Hp < 40);
        Assert.False(fox.barrierCollider.enabled);
        Assert.Contains("Sound: BarrierBreak", Stage.Log);
        Assert.Null(GameObject.Find("Effect_FireBarrier(Clone)"));

        // BarrierBrokenSecond later: the tail attack, during which no hit counts.
        Stage.RunUntil(() => Behav(fox) == (int)FoxEnum.TailAttack, 5f);
        // A direct 10-point DamageProcess during the tail attack must leave HP where it was.
        int hp = fox.statusOut.Hp;
        fox.DamageProcess(Stage.Character(1), null, 10f);
        Assert.Equal(hp, fox.statusOut.Hp);

        // Within 10 seconds the barrier returns at 30 with its effect, and a 10-point hit then
        // comes off the barrier alone, 30 to 20, with HP unchanged.
        Stage.RunUntil(() => fox.barrierCollider.enabled, 10f);
        Assert.Equal(30, fox.BarrierHp);
        Assert.NotNull(GameObject.Find("Effect_FireBarrier(Clone)"));
        fox.DamageProcess(Stage.Character(1), null, 10f);
        Assert.Equal(20, fox.BarrierHp);
        Assert.Equal(hp, fox.statusOut.Hp);
    }

    [Fact]
    public void BetweenAttacks_FoxJumpsTurnsToAPlayer_ThenDrawsAnAttack()
    {
        var fox = LoadFox();
        // Players on opposite sides along x, so whichever one the fox turns to, its yaw should end
        // within 5 degrees of 90 or 270.
        Put(1, -10f, 0f);
        Put(2, 10f, 0f);
        Stage.RunUntil(() => Behav(fox) == (int)FoxEnum.ChangeForwardJump, 10f);
        // Steps one frame at a time while the jump lasts, keeping the highest y, which must pass
        // 1.
        float top = 0f;
        while (Behav(fox) == (int)FoxEnum.ChangeForwardJump)
        {
            top = Mathf.Max(top, fox.transform.position.y);
            EngineHost.Step();
        }
        Assert.True(top > 1f);
        // As soon as the jump ends, the next behaviour must already be one of the weighted
        // attacks.
        Assert.Contains(Behav(fox), WeightedAttacks);
        float yaw = fox.transform.eulerAngles.y;
        Assert.True(Mathf.Abs(Mathf.DeltaAngle(yaw, 90f)) < 5f || Mathf.Abs(Mathf.DeltaAngle(yaw, 270f)) < 5f, "yaw " + yaw);
    }

    [Fact]
    public void WeightedDraw_NeverRepeatsTheLastAttack_AndOnlyDrawsWeightedOnes()
    {
        var fox = LoadFox();
        Stage.RunUntil(() => WeightedAttacks.Contains(Behav(fox)));
        int last = Behav(fox);
        // 300 direct CalculateBehavior calls, deduplicated and sorted, must equal the weighted
        // attacks minus the one now running; e.g. while TailAttack runs only SmallFire and BigFire
        // may appear. The expected array is not sorted, so this relies on WeightedAttacks being
        // listed in ascending enum order.
        var draws = Enumerable.Range(0, 300).Select(_ => fox.CalculateBehavior()).Distinct().OrderBy(d => d).ToArray();
        Assert.Equal(WeightedAttacks.Where(d => d != last).ToArray(), draws);
    }

    [Fact]
    public void SmallFire_BallsGatherOnTheDisc_ThenFlyAtTheTargetAndHurt()
    {
        var fox = LoadFox();
        var disc = fox.GetComponent<FoxDisc>();
        Stage.RunUntil(() => Behav(fox) == (int)FoxEnum.SmallFire);
        // Away from any burning zone, side by side.
        Put(1, -8f, -10f);
        Put(2, -6f, -10f);
        // Wait mode on the FoxDisc marks the balls as gathered: exactly three FireBalls exist,
        // each below the fox in the hierarchy.
        Stage.RunUntil(() => disc.Mode == FoxDisc.Modes.Wait, 5f);
        var balls = UnityEngine.Object.FindObjectsOfType<FireBall>();
        Assert.Equal(3, balls.Length);
        Assert.All(balls, b => Assert.True(b.transform.IsChildOf(fox.transform)));

        // HP of both players is summed, so it does not matter which one the balls go for.
        int before = Hp(1) + Hp(2);
        Stage.RunUntil(() => Behav(fox) != (int)FoxEnum.SmallFire, 5f);
        Stage.Play("60");
        int lost = before - (Hp(1) + Hp(2));
        // Each ball hit costs 5, so the loss must be a positive multiple of 5; e.g. two hits give
        // 10.
        Assert.True(lost > 0 && lost % 5 == 0, "lost " + lost);
    }

    [Fact]
    public void SmallFire_AtOrBelowDangerHp_ChargesTheDangerAmount()
    {
        var fox = LoadFox();
        // Three seconds in, a 30-point hit must leave the fox at 12 HP or less.
        Stage.Play("180");
        fox.DamageProcess(Stage.Character(1), null, 30f);
        Assert.True(fox.statusOut.Hp <= 12);
        var disc = fox.GetComponent<FoxDisc>();
        Stage.RunUntil(() => Behav(fox) == (int)FoxEnum.SmallFire && disc.Mode == FoxDisc.Modes.Wait);
        // At that HP the charge makes five balls instead of three.
        Assert.Equal(5, UnityEngine.Object.FindObjectsOfType<FireBall>().Length);
    }

    [Fact]
    public void SmallFire_ChargedAgainWhileBallsRemain_TheOldBallsGo()
    {
        var fox = LoadFox();
        var disc = fox.GetComponent<FoxDisc>();
        for (int volley = 0; volley < 2; volley++)
        {
            // Initiate is called straight on the disc twice, without the SmallFire behaviour
            // running; only three balls remain after the second volley, so the first three were
            // removed.
            disc.Initiate(3);
            Stage.RunUntil(() => disc.Mode == FoxDisc.Modes.Wait, 5f);
        }
        Assert.NotEqual((int)FoxEnum.SmallFire, Behav(fox));
        Stage.Play("1");
        Assert.Equal(3, UnityEngine.Object.FindObjectsOfType<FireBall>().Length);
    }

    [Fact]
    public void Barrier_TheSameSwordHitsItAgainInALaterAttack()
    {
        var fox = LoadFox();
        Stage.RunUntil(() => fox.BarrierHp > 0, 5f);
        int barrier = fox.BarrierHp;
        // A bare trigger tagged Attack with an AttackCollider serves as the sword.
        var sword = new GameObject("Sword") { tag = "Attack" };
        sword.AddComponent<BoxCollider>().isTrigger = true;
        var hit = sword.AddComponent<AttackCollider>();
        hit.isObject = true;
        for (int attack = 0; attack < 2; attack++)
        {
            // Initial is called again before each pass, 10 damage from player 1; the sword sits
            // 4.5 above the fox's origin for 5 frames, then far away, and two passes must take 20
            // off the barrier, so the second entry counts too.
            hit.Initial(10, Stage.Character(1), null);
            // Into the barrier above the fox's body, then away.
            sword.transform.position = fox.transform.position + Vector3.up * 4.5f;
            Stage.Play("5");
            sword.transform.position = new Vector3(0f, 1f, -15f);
            Stage.Play("5");
        }
        Assert.Equal(barrier - 20, fox.BarrierHp);
    }

    [Fact]
    public void BigFire_ChargesThenLands_BurningZoneHurtsWhileInside_UntilItFades()
    {
        var fox = LoadFox();
        Stage.RunUntil(() => Behav(fox) == (int)FoxEnum.BigFire);
        // Half a second into the charge the fire is a child of the fox and not moving.
        Stage.Play("30");
        var fire = GameObject.FindGameObjectWithTag("BigFire");
        Assert.Equal(fox.transform, fire.transform.parent);
        Assert.Equal(0f, fire.GetComponent<Rigidbody>().velocity.magnitude);

        // When the behaviour ends, the fire is unparented and moves faster than 9 units per
        // second.
        Stage.RunUntil(() => Behav(fox) != (int)FoxEnum.BigFire, 2f);
        Assert.Null(fire.transform.parent);
        Assert.True(fire.GetComponent<Rigidbody>().velocity.magnitude > 9f);

        // On landing the BigFire object is gone, the explosion sound is logged and the zone effect
        // appears.
        Stage.RunUntil(() => GameObject.Find("Effect_FireZone(Clone)") != null, 3f);
        Assert.Null(GameObject.FindGameObjectWithTag("BigFire"));
        Assert.Contains("Sound: FireExplosion", Stage.Log);
        var zone = GameObject.Find("Effect_FireZone(Clone)").transform.position;
        // Player 2 is sent far off so only player 1 is in the zone; 130 frames inside cost 6 HP
        // and do not put player 1 into a damaged state.
        Put(1, zone.x, zone.z);
        Put(2, -15f, 15f);
        int hp = Hp(1);
        Stage.Play("130");
        Assert.Equal(hp - 6, Hp(1));
        Assert.Equal("Normal", Stage.Character(1).GetComponent<PlayerBehavController>().CurrentBehav_str);

        // Ten units to the side, a second passes with no HP lost.
        Put(1, zone.x + 10f, zone.z);
        hp = Hp(1);
        Stage.Play("60");
        Assert.Equal(hp, Hp(1));

        // Back in, then the floor goes: its damage stops with it.
        Put(1, zone.x, zone.z);
        Stage.Play("5");
        // Removing the BossFloor component stops the zone's damage for the next 70 frames.
        UnityEngine.Object.Destroy(Stage.Find("BossFloor").GetComponent<BossFloor>());
        hp = Hp(1);
        Stage.Play("70");
        Assert.Equal(hp, Hp(1));

        // Two more seconds and the zone effect has gone.
        Stage.Play("120");
        Assert.Null(GameObject.Find("Effect_FireZone(Clone)"));
    }

    [Fact]
    public void BigFire_HitOnTheWay_HurtsBaseAtkTimesBigFireAtkMultiple()
    {
        var fox = LoadFox();
        Stage.RunUntil(() => Behav(fox) == (int)FoxEnum.BigFire);
        // Waits for the charge to end, then for the flying fire to drop below y 2.2 before putting
        // player 1 under it.
        Stage.RunUntil(() => Behav(fox) != (int)FoxEnum.BigFire, 3f);
        var fire = GameObject.FindGameObjectWithTag("BigFire");
        Stage.RunUntil(() => fire.transform.position.y < 2.2f, 2f);
        Put(2, -15f, 15f);
        Put(1, fire.transform.position.x, fire.transform.position.z);
        int hp = Hp(1);
        Stage.Play("5");
        // One touch costs 20 and puts player 1 into Damaged.
        Assert.Equal(hp - 20, Hp(1));
        Assert.Equal("Damaged", Stage.Character(1).GetComponent<PlayerBehavController>().CurrentBehav_str);
    }

    [Fact]
    public void BigFire_CutShortWhileCharging_DropsTheFire()
    {
        var fox = LoadFox();
        Stage.RunUntil(() => Behav(fox) == (int)FoxEnum.BigFire);
        Stage.Play("10");
        Assert.NotNull(GameObject.FindGameObjectWithTag("BigFire"));
        // A 30-point hit while charging puts the fox into Damaged, and one frame later the fire is
        // gone.
        fox.DamageProcess(Stage.Character(1), null, 30f);
        Assert.Equal((int)EnemyEnum.Damaged, Behav(fox));
        Stage.Play("1");
        Assert.Null(GameObject.FindGameObjectWithTag("BigFire"));
    }

    [Fact]
    public void TailAttack_HurtsOnlyDuringTheSwing_WithABigFalter_EverySwingAgain()
    {
        var fox = LoadFox();
        // The hitbox is FoxBehavior's TailAttackCollider, which must be on the BossTail layer.
        var tail = fox.GetComponent<FoxBehavior>().TailAttackCollider;
        var tailCollider = tail.GetComponent<Collider>();
        Assert.Equal("BossTail", LayerMask.LayerToName(tail.layer));
        Stage.RunUntil(() => Behav(fox) == (int)FoxEnum.TailAttack);
        Put(1, 0f, -3.5f);
        Put(2, -15f, 15f);
        int hp = Hp(1);
        // Half a second into the swing the collider is still off and player 1, at z -3.5, has lost
        // nothing.
        Stage.Play("30");
        Assert.False(tailCollider.enabled);
        Assert.Equal(hp, Hp(1));

        // Within 1.5 seconds the hit lands for 15 while the collider is on, and a frame later
        // player 1 is in BigFalter.
        Stage.RunUntil(() => Hp(1) < hp, 1.5f);
        Assert.True(tailCollider.enabled);
        Assert.Equal(hp - 15, Hp(1));
        Stage.Play("1");
        Assert.True(Stage.Character(1).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BigFalter"));

        Stage.RunUntil(() => Behav(fox) != (int)FoxEnum.TailAttack, 2f);
        Assert.False(tailCollider.enabled);

        // The next swing hurts again; cut short (the hit that breaks the barrier makes the fox falter), it stops.
        Put(1, -15f, -15f);
        // Player 1 waits far off for up to 120 seconds for the next swing, then steps back in.
        Stage.RunUntil(() => Behav(fox) == (int)FoxEnum.TailAttack, 120f);
        Put(1, 0f, -3.5f);
        hp = Hp(1);
        Stage.RunUntil(() => Hp(1) < hp, 1.5f);
        Assert.Equal(hp - 15, Hp(1));
        // A 30-point hit mid-swing puts the fox into Damaged and the collider is off at once.
        fox.DamageProcess(Stage.Character(2), null, 30f);
        Assert.Equal((int)EnemyEnum.Damaged, Behav(fox));
        Assert.False(tailCollider.enabled);
    }

    [Fact]
    public void FoxHpZero_Dies_AndTheGameLoadsTheEndScene()
    {
        var fox = LoadFox();
        // 2.5 seconds of walking up, then eight attack presses half a second apart; the fox ends
        // at 0 HP or below in Die, and 2.5 seconds later the END scene is active.
        var lines = new List<string> { "150 LStickY_1=1" };
        for (int i = 0; i < 8; i++) lines.AddRange(new[] { "10 Attack_1", "30" });
        Stage.Play(lines.ToArray());
        Assert.True(fox.statusOut.Hp <= 0);
        Assert.Equal((int)EnemyEnum.Die, Behav(fox));
        Stage.Play("150");
        Assert.Equal("STAGE0_BOSS MOVIE END", SceneManager.GetActiveScene().name);
    }
}
