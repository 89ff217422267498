/*
 * Plays the STAGE0 field with two players through Stage input lines and checks walking, dashing
 * and crouching speeds, jumping and fall damage, rolling, the combo and special attacks, the magic
 * gauge, climbing, damage and death, assassination, the coop jump, and LockableValue on its own.
 * Start loads the field and places player 1 before ten frames run; Wolf and Particles add enemies
 * and magic particles built by EnemyBuild. Results are read from each character's behaviour name,
 * the state of animator layer 0 and the statusOut of the Player on its root.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The players on the STAGE0 field: moving, jumping, rolling, attacking, climbing, damage and prompts.</summary>
public class PlayerTests
{    static PlayerStatusOut Status(int n) => Stage.Character(n).transform.root.GetComponent<Player>().statusOut;
    /// <summary>
    /// Behaviour as a string, compared with names such as Normal, Move or Die.
    /// </summary>
    static string Behav(int n) => Stage.Character(n).GetComponent<PlayerBehavController>().CurrentBehav_str;
    static bool InState(int n, string state) => Stage.Character(n).GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);

    /// <summary>Loads STAGE0 and puts player 1's character at a point, facing yaw degrees.</summary>
    static Transform Start(Vector3 at, float yaw = 0f)
    {
        // Load resets the engine and clears the log, so each test starts on a fresh field.
        Stage.Load("STAGE0");
        var p = Stage.Character(1).transform;
        p.position = at;
        p.rotation = Quaternion.Euler(0f, yaw, 0f);
        Stage.Play("10");
        return p;
    }

    /// <summary>
    /// Spawns a wolf at a point with a yaw; 180 turns it toward -z.
    /// </summary>
    static Enemy Wolf(Vector3 at, float yaw) =>
        Object.Instantiate(EnemyBuild.WolfPrefab(), at, Quaternion.Euler(0f, yaw, 0f)).GetComponent<Enemy>();

    /// <summary>
    /// All count particles come from one prefab and start at the same point.
    /// </summary>
    static void Particles(int count, Vector3 at)
    {
        var prefab = EnemyBuild.MagicParticle();
        for (int i = 0; i < count; i++) Object.Instantiate(prefab, at, Quaternion.identity);
    }

    [Fact]
    public void MovesDashesAndCrouchesAlongTheCamera()
    {
        var p = Start(new Vector3(0f, 1f, 0f));
        // One second of stick -x walks about 4 units facing -x; a dashing second covers about 7
        // and a crouching one about 2, with capsule height 1 and Sound 0.3.
        Stage.Play("60 LStickX_1=-1");
        float walk = -p.position.x;
        Assert.Equal("Move", Behav(1));
        Assert.True(Vector3.Dot(p.forward, Vector3.left) > 0.99f);
        Stage.Play("60 LStickX_1=-1 Dash_1");
        float dash = -p.position.x - walk;
        Stage.Play("60 LStickX_1=-1 Crouch_1");
        float crouch = -p.position.x - walk - dash;
        Assert.InRange(walk, 3.5f, 4.5f);
        Assert.InRange(dash, 6.5f, 7.5f);
        Assert.InRange(crouch, 1.5f, 2.5f);
        Assert.Equal(1f, Stage.Character(1).GetComponent<CapsuleCollider>().height);
        Assert.Equal(0.3f, Status(1).Sound);
        // Five frames with no input return player 1 to Normal and height 2.
        Stage.Play("5");
        Assert.Equal("Normal", Behav(1));
        Assert.Equal(2f, Stage.Character(1).GetComponent<CapsuleCollider>().height);

        // A quarter turn of the camera: the stick's forward is now +x.
        Stage.Play("45 RStickX_1=1", "30 LStickY_1=1");
        // The last x was -(walk + dash + crouch), so after 0.75 s of camera turn, half a second of
        // stick forward must add more than 1.5 to x.
        Assert.True(p.position.x > -walk - dash - crouch + 1.5f);
    }

    [Fact]
    public void JumpsFromTheGroundOnlyAndALongDropCostsHp()
    {
        var p = Start(new Vector3(0f, 1f, 0f));
        Stage.Play("1 Jump_1", "20");
        Assert.Equal("Jump", Behav(1));
        Assert.True(p.position.y > 2f);
        // A jump from the ground lands in Normal with HP still 100.
        Stage.Play("60");
        Assert.Equal("Normal", Behav(1));
        Assert.Equal(100, Status(1).Hp);

        // In the air a jump does nothing; landing after 9 units costs 9 x FallDamageRate 3.
        p.position = new Vector3(0f, 10f, 0f);
        // The Jump press comes 5 frames after being put at 10, while still falling, and behaviour
        // stays Normal.
        Stage.Play("5", "1 Jump_1", "1");
        Assert.Equal("Normal", Behav(1));
        Stage.Play("90");
        // The existing rate gives 100 - 27 = 73; the range allows two points either way.
        Assert.InRange(Status(1).Hp, 71, 75);

        // A drop that takes the rest of the HP kills.
        p.position = new Vector3(0f, 30f, 0f);
        // From 30 the drop is 29 units, 87 HP, more than the 71 to 75 left, so HP ends at exactly
        // 0 and behaviour is Die.
        Stage.Play("160");
        Assert.Equal(0, Status(1).Hp);
        Assert.Equal("Die", Behav(1));
    }

    [Fact]
    public void RollsAndOnlyAJumpAfterRollCancelEndsIt()
    {
        var p = Start(new Vector3(0f, 1f, 0f));
        // A Jump 6 frames into the roll leaves it rolling; one 8 frames later switches to Jump,
        // with the player past x -1.5.
        Stage.Play("1 Roll_1 LStickX_1=-1", "5", "1 Jump_1");
        Assert.Equal("Roll", Behav(1));
        Stage.Play("8", "1 Jump_1", "2");
        Assert.Equal("Jump", Behav(1));
        Assert.True(p.position.x < -1.5f);
        // A Roll and 80 frames return to Normal.
        Stage.Play("1 Roll_1", "80");
        Assert.Equal("Normal", Behav(1));
    }

    [Fact]
    public void ComboBreaksTheCrystalAndItsMagicRaisesTheFinisher()
    {
        // Against the crystal at (-20, 1, 0), facing it; its 12 particles bring the gauge to level 3.
        Start(new Vector3(-18.9f, 1f, 0f), -90f);
        // Presses 15 frames apart advance to Attack2; the third, followed by 32 frames, reaches
        // Attack3, destroys the crystal and logs the Assassinate sound; the fourth goes to
        // Attack4_3.
        Stage.Play("1 Attack_1", "14", "1 Attack_1", "14");
        Assert.True(InState(1, "Attack2"));
        Stage.Play("1 Attack_1", "32");
        Assert.True(InState(1, "Attack3"));
        Assert.Null(Stage.Find("Crystal"));
        Assert.Contains("Sound: Assassinate", Stage.Log);
        Stage.Play("1 Attack_1", "5");
        Assert.True(InState(1, "Attack4_3"));
        Stage.Play("60");
        Assert.Equal("Normal", Behav(1));
    }

    [Fact]
    public void DashJumpAndRollAttacksStartFromMoveJumpAndRoll()
    {
        Start(new Vector3(0f, 1f, 0f));
        var wolf = Wolf(new Vector3(0f, 0.45f, 2f), 180f);
        // Attack while the stick is still held gives DashAttack, and the wolf 2 units ahead drops
        // to 20 HP.
        Stage.Play("2 LStickY_1=1", "1 LStickY_1=1 Attack_1", "10");
        Assert.True(InState(1, "DashAttack"));
        Assert.Equal(20, wolf.statusOut.Hp);
        Object.Destroy(wolf.gameObject);
        // Attack 10 frames into a jump gives JumpAttack, and 10 frames into a roll RollAttack.
        Stage.Play("40", "1 Jump_1", "10", "1 Attack_1", "5");
        Assert.True(InState(1, "JumpAttack"));
        Stage.Play("60", "1 Roll_1", "10", "1 Attack_1", "5");
        Assert.True(InState(1, "RollAttack"));
    }

    [Fact]
    public void GaugeGoesToTheNearestPlayerFallsAfterMagicDecreaseStartSecondAndStopsAtItsMaximum()
    {
        // Each particle collected adds GaugeAddPerParticle 5: six make 30, level 2.
        var p = Start(new Vector3(0f, 1f, 0f));
        // Six particles 1.5 to player 1's left reach player 1 only; player 2 stays at level 1.
        Particles(6, p.position + Vector3.left * 1.5f);
        Stage.Play("60");
        Assert.Equal(GaugeLevelEnum._2, Status(1).GaugeLevel);
        Assert.Equal(GaugeLevelEnum._1, Status(2).GaugeLevel);
        // Level 2 holds through 290 frames but is level 1 by 330.
        Stage.Play("230");
        Assert.Equal(GaugeLevelEnum._2, Status(1).GaugeLevel);
        Stage.Play("40");
        Assert.Equal(GaugeLevelEnum._1, Status(1).GaugeLevel);

        // 30 more stop at MagicGaugeMax 100: attack 10 x (1 + 0.02 x 100) = 30 takes a wolf's 30 HP exactly.
        Particles(30, p.position);
        Stage.Play("5");
        Assert.Equal(GaugeLevelEnum._3, Status(1).GaugeLevel);
        // A wolf 1.8 ahead, facing away; one attack takes it to 0 HP.
        var wolf = Wolf(new Vector3(0f, 0.45f, 1.8f), 0f);
        Stage.Play("1 Attack_1", "20");
        Assert.Equal(0, wolf.statusOut.Hp);
    }

    [Fact]
    public void ClimbsTheWallOntoItsTop()
    {
        // At x 16 facing +x, walking into the wall starts Climb; 5 seconds later player 1 is on
        // top at y about 7, past x 18.5.
        var p = Start(new Vector3(16f, 1f, 0f), 90f);
        Stage.Play("60 LStickX_1=1");
        Assert.Equal("Climb", Behav(1));
        Stage.Play("300");
        Assert.Equal("Normal", Behav(1));
        Assert.InRange(p.position.y, 6.9f, 7.1f);
        Assert.True(p.position.x > 18.5f);
    }

    [Fact]
    public void DamageFaltersNotWhileRollingAndHpZeroLoadsGameOver()
    {
        // A wolf facing player 1 sees it, howls, then bites.
        Start(new Vector3(0f, 1f, 0f));
        var wolf = Wolf(new Vector3(0f, 0.45f, 4f), 180f);
        // Steps one frame at a time, at most 400, until player 1 loses HP; the bite costs 10.
        for (int i = 0; i < 400 && Status(1).Hp == 100; i++) Stage.Play("1");
        Assert.Equal(90, Status(1).Hp);
        Stage.Play("1");
        Assert.Equal("Damaged", Behav(1));
        Assert.True(InState(1, "SmallFalter"));
        Object.Destroy(wolf.gameObject);
        Stage.Play("30");
        Assert.Equal("Normal", Behav(1));
        // Half a second after the hit, player 1 is back in Normal and pushed past z -0.5.
        Assert.True(Stage.Character(1).transform.position.z < -0.5f);

        var controller = Stage.Character(1).GetComponent<PlayerController>();
        // Five frames into a roll a 30-point hit leaves HP at 90.
        Stage.Play("1 Roll_1", "5");
        controller.DamageProcess(Stage.Character(2), null, 30f);
        Assert.Equal(90, Status(1).Hp);
        Stage.Play("60");
        // A 1000-point hit leaves exactly 0 HP and Die; two seconds later GameOver is the active
        // scene.
        controller.DamageProcess(Stage.Character(2), null, 1000f);
        Assert.Equal(0, Status(1).Hp);
        Assert.Equal("Die", Behav(1));
        Stage.Play("120");
        Assert.Equal("GameOver", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void SneakingUpOnAWolfsCoreAndPressingAttackAssassinatesIt()
    {
        // A wolf guarding toward +z; player 1 crouches up behind it.
        Start(new Vector3(0f, 1f, 5f));
        var wolf = Wolf(new Vector3(0f, 0.45f, 10f), 0f);
        // Forty crouching frames forward, then five crouching in place, leave player 1 behind the
        // wolf with the Attack event offered.
        Stage.Play("40 LStickY_1=1 Crouch_1", "5 Crouch_1");
        Assert.True(Stage.Character(1).GetComponent<PlayerInputEvent>().Contains(EventId.Attack));
        Stage.Play("1 Attack_1 Crouch_1", "3");
        Assert.Equal("Assassinate", Behav(1));
        Assert.Equal(0, wolf.statusOut.Hp);
        // After 2.5 seconds the wolf is destroyed, which Unity's == null reports, player 1 is
        // Normal and the Attack event is withdrawn.
        Stage.Play("150");
        Assert.Equal("Normal", Behav(1));
        Assert.True(wolf == null);
        Assert.False(Stage.Character(1).GetComponent<PlayerInputEvent>().Contains(EventId.Attack));
        // The button is back to its usual use.
        Stage.Play("1 Attack_1", "2");
        Assert.Equal("Attack", Behav(1));
    }

    [Fact]
    public void CoopJumpLeapsHigherOffTheBracingPartner()
    {
        var p = Start(new Vector3(1f, 1f, 0f));
        Stage.Play("5");
        // Within 5 frames of starting at x 1 the Coop event is offered.
        Assert.True(Stage.Character(1).GetComponent<PlayerInputEvent>().Contains(EventId.Coop));
        Stage.Play("1 Coop_1", "5");
        // The press puts player 1 in CoopJump and player 2 in CoopStance; within 40 frames player
        // 1 passes y 4.5, and both are Normal 1.5 s later.
        Assert.Equal("CoopJump", Behav(1));
        Assert.Equal("CoopStance", Behav(2));
        float top = 0f;
        for (int i = 0; i < 40; i++) { Stage.Play("1"); top = Mathf.Max(top, p.position.y); }
        Assert.True(top > 4.5f);
        Stage.Play("90");
        Assert.Equal("Normal", Behav(1));
        Assert.Equal("Normal", Behav(2));
    }

    [Fact]
    public void LockableValueIsReadOnlyByItsHolderUntilUnlocked()
    {
        object input = new object(), a = new object(), b = new object();
        var value = new LockableValue<bool>(false);
        // After a locks it, a write from a third owner is still read by a, while b reads false.
        Assert.True(value.Lock(a, false));
        value.SetValue(input, true);
        Assert.True(value.TryGetValue(a));
        Assert.False(value.TryGetValue(b));
        // With false as second argument b can neither lock nor unlock; with true, Lock takes it
        // from b's side and a reads false.
        Assert.False(value.Lock(b, false));
        Assert.False(value.UnLock(b, false));
        Assert.True(value.Lock(b, true));
        Assert.False(value.TryGetValue(a));
        // UnLock from a with true succeeds, and b still reads true.
        Assert.True(value.UnLock(a, true));
        Assert.True(value.TryGetValue(b));
    }
}
