using UnityEngine;

/// <summary>
/// The "TestScene": one object per debug and test script, with the fields the inspector sets, on a floor
/// (top y = 0, x and z in [-40, 40]), with the managers (effects) and the objects the scripts look for.
/// </summary>
public static class TestSceneBuild
{
    public static void Build()
    {
        FlowBuild.Managers();
        Objects.Field("Floor", new Vector3(0f, -0.5f, 0f), new Vector3(80f, 1f, 80f));

        // The debug line prefab ShowForward and ShowLine load.
        var line = EngineHost.CreatePrefab("Line");
        line.AddComponent<LineRenderer>();
        Resources.Register("Prefabs/Debug/Line", line);

        var forward = Objects.Child(null, "ShowForward", new Vector3(-10f, 0f, 0f)).AddComponent<ShowForward>();
        forward.transform.rotation = Quaternion.Euler(0f, 45f, 0f);
        forward.Length = 3f;
        forward.color = Color.red;
        var showLine = Objects.Child(null, "ShowLine", new Vector3(-10f, 0f, 5f)).AddComponent<ShowLine>();
        showLine.startPosition = new Vector3(-12f, 0f, 5f);
        showLine.endPosition = new Vector3(-8f, 2f, 5f);

        ViewTestArea(line);

        Assets.Set(Objects.Child(null, "MagicalCircle", new Vector3(-10f, 0.1f, -5f)).AddComponent<MagicalCircle>(), "rotatePerSecond", new Vector3(0f, 90f, 0f));

        // A quad (two triangles) for ObjExport to write out.
        var exported = Objects.Child(null, "ObjExport", new Vector3(-10f, 0f, -10f));
        exported.AddComponent<MeshFilter>().mesh = new Mesh
        {
            name = "Quad",
            vertices = new[] { new Vector3(0f, 0f, 0f), new Vector3(1f, 0f, 0f), new Vector3(1f, 0f, 1f), new Vector3(0f, 0f, 1f) },
            normals = new[] { Vector3.up, Vector3.up, Vector3.up, Vector3.up },
            uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(0f, 1f) },
            triangles = new[] { 0, 2, 1, 0, 3, 2 },
        };
        exported.AddComponent<ObjExport>();

        // Two balls drop onto the box at different times: the effect plays at each contact.
        var target = Objects.Box("CollisionEffectTest", null, new Vector3(-20f, 0.5f, -20f), new Vector3(4f, 1f, 4f), false);
        Assets.Set(target.AddComponent<CollisionEffectTest>(), "effectName", "Damaged");
        Ball("FallingBall1", new Vector3(-21f, 3f, -20f));
        Ball("FallingBall2", new Vector3(-19f, 6f, -20f));

        Assets.Set(Objects.Child(null, "EffectTestScript", new Vector3(0f, 1f, -20f)).AddComponent<EffectTestScript>(), "effectName", "DestroyCrystal");

        // A body whose colliders are its children: one ball lands on the solid child, one falls into the trigger child.
        var parent = Objects.Child(null, "ParentColliderTest", new Vector3(20f, 0f, -20f));
        parent.AddComponent<Rigidbody>().isKinematic = true;
        parent.AddComponent<ParentColliderTest>();
        Objects.Box("SolidChild", parent, new Vector3(0f, 0.5f, 0f), new Vector3(2f, 1f, 2f), false);
        Objects.Box("TriggerChild", parent, new Vector3(4f, 2f, 0f), new Vector3(2f, 2f, 2f), true);
        Ball("DropBall", new Vector3(20f, 3f, -20f));
        Ball("TriggerBall", new Vector3(24f, 5f, -20f));

        // Its idle clip loops, calling the three event targets with a string and an enum argument.
        var eventTest = Objects.Child(null, "AnimationEventTest", new Vector3(10f, 0f, 0f));
        eventTest.AddComponent<AnimationEventTest>();
        eventTest.AddComponent<Animator>().AddState("Idle", EngineHost.Clip("EventTest", 1f,
            new AnimationEvent("DisplayName", 0.25f),
            new AnimationEvent("DisplayArg_str", 0.5f) { stringParameter = "hello" },
            new AnimationEvent("DisplayEnum", 0.75f) { intParameter = (int)AnimationEventTest.AnimEnum.Type3 }), false);

        // The emitter floats away from the floor, so its particles fall clear of the other tests.
        var emitter = Objects.Child(null, "EmitMagicTest", new Vector3(100f, 5f, 0f));
        emitter.AddComponent<EmitMagicTest>();
        emitter.GetComponent<EmitMagicParticle>().particle_prefab = EnemyBuild.MagicParticle();

        Objects.Child(null, "GaussianRandomTest", new Vector3(0f, 0f, -30f)).AddComponent<GaussianRandomTest>().prefab = EngineHost.CreatePrefab("GaussianMarker");

        Objects.Child(null, "SumEnumerableTest", new Vector3(10f, 0f, 10f)).AddComponent<SumEnumerableTest>();
        Objects.Child(null, "TameWolf", new Vector3(12f, 0f, 10f)).tag = "Wolf";
        Objects.Child(null, "Boar", new Vector3(14f, 0f, 10f)).tag = "Enemy/Boar";

        Objects.Child(null, "lambdaTest", new Vector3(10f, 0f, -10f)).AddComponent<lambdaTest>();
        Objects.Child(null, "LogManager", new Vector3(0f, 0f, -5f)).AddComponent<LogManager>();
    }

    /// <summary>
    /// ViewTest on a wolf placed facing +z, off the line to Player1, with its line, two player dummies in its view
    /// and a wall that hides the nearer one (Player2), so the wolf turns and the line goes to Player1. Its patrol
    /// keeps no fixed look, so only ViewTest turns it.
    /// </summary>
    static void ViewTestArea(GameObject linePrefab)
    {
        var wolf = Object.Instantiate(EnemyBuild.WolfPrefab(), new Vector3(-2f, 0.45f, 20f), Quaternion.identity);
        wolf.name = "ViewTestWolf";
        wolf.GetComponent<Patrol>().notFixedLook = true;
        var players = Objects.Child(null, "Players", Vector3.zero);
        var player1 = PlayerDummy("Player1", players, new Vector3(0f, 0f, 28f));
        PlayerDummy("Player2", players, new Vector3(3f, 0f, 24f));
        var wall = Objects.Box("Wall", null, new Vector3(1.5f, 1f, 22f), new Vector3(1f, 2f, 1f), false);
        wall.layer = LayerMask.NameToLayer("Field");

        var viewLine = Object.Instantiate(linePrefab);
        viewLine.name = "ViewLine";
        var view = wolf.AddComponent<ViewTest>();
        view.Player = player1;
        view.Line = viewLine;
    }

    /// <summary>A player stand-in: a capsule on the Player layer, tagged "Player", under an untagged parent.</summary>
    static GameObject PlayerDummy(string name, GameObject parent, Vector3 position)
    {
        var player = Objects.Child(parent, name, position);
        player.tag = "Player";
        player.layer = LayerMask.NameToLayer("Player");
        var capsule = player.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0f, 1f, 0f);
        capsule.radius = 0.4f;
        return player;
    }

    static GameObject Ball(string name, Vector3 position)
    {
        var ball = Objects.Child(null, name, position);
        ball.AddComponent<SphereCollider>().radius = 0.25f;
        ball.AddComponent<Rigidbody>();
        return ball;
    }
}
