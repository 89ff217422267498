using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

/// <summary>
/// The enemies' part of the scenes: the settings every enemy shares (with the "!" and "?" canvases), the wolf
/// prefab as Unity would hold it, and the STAGE0 wolves with their waypoints.
/// </summary>
public static class EnemyBuild
{
    /// <summary>Each animator state the wolf's code triggers: clip length, looping, the state it leads to, and
    /// its root motion (forward units per second).</summary>
    static readonly (string state, float length, bool loop, string next, float rootSpeed)[] WolfStates =
    {
        ("ToWalk", 1f, true, null, 0f),
        ("ToRun", 0.6f, true, null, 0f),
        ("ToLookAround", Const.EnemyC.ANIMATIONSECOND_LOOKAROUND, false, null, 0f),
        ("ToHowl", Const.WolfC.ANIMATIONSECOND_HOWL, false, null, 0f),
        ("ToListenHowl", Const.WolfC.ANIMATIONSECOND_LISTENHOWL, false, null, 0f),
        ("ToBite", Const.WolfC.ANIMATIONSECOND_PREBITE, false, "Bite", 0f),
        ("Bite", Const.WolfC.ANIMATIONSECOND_BITE, false, "EndBite", Const.WolfC.BITE_MOVEDIST / Const.WolfC.ANIMATIONSECOND_BITE),
        ("EndBite", Const.WolfC.ANIMATIONSECOND_ENDBITE, false, null, 0f),
        ("ToFalter", Const.WolfC.ANIMATIONSECOND_FALTER, false, null, 0f),
        ("ToDie", Const.EnemyC.ANIMATIONSECOND_DIE, false, null, 0f),
    };

    /// <summary>The settings every enemy shares, with the "!" and "?" canvases shown over it.</summary>
    public static EnemyGeneralParameters GeneralParameters()
    {
        var general = Assets.Load<EnemyGeneralParameters>();
        var prefabs = ScriptableObject.CreateInstance<EnemyGeneralPrefabs>();
        Assets.Set(prefabs, "exclamationCanvas", EmotionCanvas("ExclamationCanvas", "!"));
        Assets.Set(prefabs, "questionCanvas", EmotionCanvas("QuestionCanvas", "?"));
        general.Prefabs = prefabs;
        return general;
    }

    /// <summary>The magic particles an enemy throws out when hit.</summary>
    public static GameObject MagicParticle()
    {
        var prefab = EngineHost.CreatePrefab("MagicParticle");
        prefab.tag = "MagicParticle";
        prefab.AddComponent<SphereCollider>().radius = 0.2f;
        prefab.AddComponent<Rigidbody>();
        return prefab;
    }

    /// <summary>
    /// The wolf prefab (pivot at the body's centre, 0.45 above its feet). It stands guard at a post of its own,
    /// facing the way it was placed; the post is its child, so it moves with the wolf. Stage0 gives its wolves a
    /// route instead, and the den's guards the marker they spawn at.
    /// </summary>
    public static GameObject WolfPrefab()
    {
        var wolf = EngineHost.CreatePrefab("Wolf");
        wolf.tag = "Enemy/Wolf";

        var head = Objects.Child(wolf, "Head", new Vector3(0f, 0.35f, 0.7f));
        // The core on the wolf's back: seen and struck from inside its area behind the wolf (assassination).
        var core = Objects.Child(wolf, "Core", new Vector3(0f, 0.95f, -0.3f));
        core.tag = "Enemy/Core";
        core.AddComponent<SphereCollider>().radius = 0.25f;
        var area = Objects.Child(core, "AreaCollider", new Vector3(0f, -0.95f, -1.7f));
        area.tag = "Enemy/AreaCollider";
        area.layer = LayerMask.NameToLayer("Ignore Raycast");
        var areaCollider = area.AddComponent<SphereCollider>();
        areaCollider.isTrigger = true;
        areaCollider.radius = 1.5f;
        var post = Objects.Child(wolf, "Post", new Vector3(0f, 0f, 0.01f));

        wolf.AddComponent<Rigidbody>().freezeRotation = true;
        wolf.AddComponent<BoxCollider>().size = new Vector3(0.6f, 0.9f, 1.4f);
        var nav = wolf.AddComponent<NavMeshAgent>();
        nav.angularSpeed = 240f;
        nav.stoppingDistance = 0.2f;
        var animator = wolf.AddComponent<Animator>();
        foreach (var s in WolfStates)
        {
            var events = s.state == "ToLookAround" ? new[] { new AnimationEvent("SetLookAroundFinish", s.length) } : new AnimationEvent[0];
            var clip = EngineHost.Clip(s.state, s.length, events);
            clip.averageSpeed = new Vector3(0f, 0f, s.rootSpeed);
            animator.AddState(s.state, clip, !s.loop, s.next);
        }
        animator.AddBehaviour(ScriptableObject.CreateInstance<EnemyStateMachine>());

        var patrol = wolf.AddComponent<Patrol>();
        patrol.targets = new[] { post.transform };
        patrol.notFixedLook = false;
        wolf.AddComponent<WolfBehavior>();
        wolf.AddComponent<EnemyBehaviorController>();
        wolf.AddComponent<EnemyViewChecker>().Head = head;
        wolf.AddComponent<EmitMagicParticle>().particle_prefab = MagicParticle();

        var parameters = Assets.Load<WolfParameters>();
        parameters.GeneralParameters = GeneralParameters();
        var script = wolf.AddComponent<Wolf>();
        script.ParameterTable = parameters;
        script.Head = head;
        script.AttackCollider = Bite();
        return wolf;
    }

    /// <summary>
    /// The STAGE0 wolves: one walks a loop, one goes back and forth beside it (within HowlRange of each other).
    /// </summary>
    public static void Stage0()
    {
        var prefab = WolfPrefab();
        Wolf("LoopWolf", prefab, false, new Vector3(-8f, 0f, 20f), new Vector3(-8f, 0f, 32f), new Vector3(0f, 0f, 32f), new Vector3(0f, 0f, 20f));
        Wolf("ReturnWolf", prefab, true, new Vector3(9f, 0f, 36f), new Vector3(9f, 0f, 22f));
    }

    static void Wolf(string name, GameObject prefab, bool isReturn, params Vector3[] points)
    {
        var waypoints = new Transform[points.Length];
        for (int i = 0; i < points.Length; i++)
        {
            waypoints[i] = new GameObject(name + "Point" + i).transform;
            waypoints[i].position = points[i] + Vector3.up * 0.45f;
        }
        var forward = Quaternion.LookRotation(points[1] - points[0]);
        var wolf = Object.Instantiate(prefab, waypoints[0].position, forward);
        wolf.name = name;
        var patrol = wolf.GetComponent<Patrol>();
        patrol.targets = waypoints;
        patrol.IsReturn = isReturn;
        patrol.notFixedLook = true;
    }

    /// <summary>The bite: a trigger the wolf puts on its head while it bites.</summary>
    static GameObject Bite()
    {
        var bite = EngineHost.CreatePrefab("WolfBite");
        var sphere = bite.AddComponent<SphereCollider>();
        sphere.isTrigger = true;
        sphere.radius = 0.6f;
        bite.AddComponent<AttackCollider>().PositionOffset = new Vector3(0f, 0f, 0.3f);
        return bite;
    }

    /// <summary>A mark over the enemy: one canvas per player's camera, each facing it (EnemyEmotionUI).</summary>
    static GameObject EmotionCanvas(string name, string mark)
    {
        var root = EngineHost.CreatePrefab(name);
        root.transform.localPosition = new Vector3(0f, 1.2f, 0f);
        var ui = root.AddComponent<EnemyEmotionUI>();
        for (int i = 0; i < 2; i++)
        {
            var canvas = Objects.Child(root, "Canvas" + (i + 1), Vector3.zero);
            canvas.AddComponent<Canvas>();
            Objects.Child(canvas, "Mark", Vector3.zero).AddComponent<Text>().text = mark;
            ui.canvases[i] = canvas;
        }
        return root;
    }
}
