using UnityEngine;

/// <summary>
/// The boss scene's own objects (STAGE0_BOSS MOVIE), as the Unity scene holds them: the boss floor and the
/// fox with its barrier, tail, fire-ball disc and big fire. The managers and the players come from FlowBuild
/// and PlayerBuild.
/// </summary>
public static class FoxBuild
{
    /// <summary>
    /// Each animator state the fox code triggers: its clip (length), the state its exit leads to (a move in two
    /// states, e.g. wind-up then swing, tells the behaviour ToNext at each exit), and the clip's animation event.
    /// </summary>
    static readonly (string state, float length, string next, string function, float time)[] States =
    {
        ("ToCreateBarrier", 2f, null, "CreateBarrier", 1f),  // Fox.cs's clip "FoxRushBefore": the barrier half way
        ("ToBackStep", 0.5f, "BackStepJump", null, 0f),
        ("BackStepJump", 1.2f, null, null, 0f),
        ("ToEnd_BackStep", 0.5f, null, null, 0f),
        ("ToSmallFire", 2f, null, null, 0f),
        ("ToBigFire", 1.2f, null, null, 0f),
        ("ToTailAttack", 0.8f, "TailSwing", null, 0f),
        ("TailSwing", 0.8f, null, null, 0f),
        ("ToFalter", 4f, null, null, 0f),  // outlasts BarrierBrokenSecond: stunned until the TailAttack
        ("ToDie", Const.EnemyC.ANIMATIONSECOND_DIE, null, null, 0f),
    };

    public static void Boss()
    {
        var parameters = Assets.Load<FoxParameters>();
        parameters.GeneralParameters = EnemyBuild.GeneralParameters();
        parameters.ProbabilityTable = Assets.Load<FoxProbabilityTable>();
        parameters.BigFire_prefab = BigFirePrefab();

        // The boss floor: a Field box whose top is y = 0.
        Objects.Field("BossFloor", new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 40f)).AddComponent<BossFloor>().parameters = parameters;

        // The fox faces the players (-z). Built inactive so its fields are set before Awake, as a scene's are.
        var fox = new GameObject("Fox") { tag = "Enemy/Fox" };
        fox.SetActive(false);
        fox.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        var body = fox.AddComponent<BoxCollider>();
        body.center = new Vector3(0f, 1.25f, 0f);
        body.size = new Vector3(2f, 2.5f, 4f);
        fox.AddComponent<Fox>().ParameterTable = parameters;
        fox.GetComponent<Rigidbody>().freezeRotation = true;
        fox.AddComponent<EmitMagicParticle>().particle_prefab = EnemyBuild.MagicParticle();

        // The barrier: a sphere around the fox, just clear of the floor.
        var barrier = Objects.Child(fox, "Barrier", new Vector3(0f, 2.5f, 0f));
        barrier.tag = "Barrier";
        var barrierCollider = barrier.AddComponent<SphereCollider>();
        barrierCollider.radius = 2.45f;
        fox.GetComponent<Fox>().barrierCollider = barrierCollider;

        // The tail's swing: the area around the fox, hurting only while TailAttack enables it.
        var tail = Objects.Child(fox, "Tail", new Vector3(0f, 1f, 0f));
        tail.tag = "Enemy/Fox";
        tail.layer = LayerMask.NameToLayer("BossTail");
        var tailCollider = tail.AddComponent<BoxCollider>();
        tailCollider.isTrigger = true;
        tailCollider.size = new Vector3(8f, 2f, 8f);
        tail.AddComponent<AttackCollider>().isObject = true;
        fox.GetComponent<FoxBehavior>().TailAttackCollider = tail;

        var animator = fox.GetComponent<Animator>();
        AnimationClip smallFireClip = null;
        foreach (var s in States)
        {
            var events = s.function != null ? new[] { new AnimationEvent(s.function, s.time) } : new AnimationEvent[0];
            var clip = EngineHost.Clip(s.state, s.length, events);
            animator.AddState(s.state, clip, true, s.next);
            if (s.state == "ToSmallFire") smallFireClip = clip;
        }
        animator.AddBehaviour(ScriptableObject.CreateInstance<EnemyStateMachine>());

        var disc = fox.GetComponent<FoxDisc>();
        disc.ChargeClip = smallFireClip;
        disc.FireBall_prefab = FireBallPrefab();

        fox.SetActive(true);
    }

    /// <summary>A small fire ball: a trigger moved by FireBall once the disc lets it go.</summary>
    static GameObject FireBallPrefab()
    {
        var prefab = EngineHost.CreatePrefab("FireBall");
        prefab.tag = "FireBall";
        var collider = prefab.AddComponent<SphereCollider>();
        collider.isTrigger = true;
        collider.radius = 0.4f;
        var rigid = prefab.AddComponent<Rigidbody>();
        rigid.isKinematic = true;
        rigid.useGravity = false;
        prefab.AddComponent<FireBall>();
        prefab.AddComponent<AttackCollider>().isObject = true;
        return prefab;
    }

    /// <summary>The big fire: held above the fox's head while charging, then flying on its own body.</summary>
    static GameObject BigFirePrefab()
    {
        var prefab = EngineHost.CreatePrefab("BigFire");
        prefab.tag = "BigFire";
        prefab.transform.position = new Vector3(0f, 3.5f, 1.5f);
        var collider = prefab.AddComponent<SphereCollider>();
        collider.isTrigger = true;
        collider.radius = 0.8f;
        prefab.AddComponent<Rigidbody>().useGravity = false;
        prefab.AddComponent<AttackCollider>().isObject = true;
        return prefab;
    }
}
