using UnityEngine;

/// <summary>
/// The players' part of the scenes: the player prefab as Unity would hold it (root with PlayerInput and Player,
/// the character with its body, animator and scripts, the camera), the two players of each scene, and the
/// climbable wall of STAGE0.
/// </summary>
public static class PlayerBuild
{
    /// <summary>Each animator state the player code triggers: clip length, looping, and its animation events.</summary>
    static readonly (string state, float length, bool loop, string[] events)[] States =
    {
        ("Move", 1f, true, new string[0]),
        ("Jump", 1f, false, new[] { "CreateComboEvent" }),
        ("CoopJump", 1f, false, new string[0]),
        ("Roll", 0.5f, false, new[] { "CreateComboEvent" }),
        ("Attack1", 0.5f, false, new[] { "CreateAttackCollider", "CreateComboEvent" }),
        ("Attack2", 0.5f, false, new[] { "CreateAttackCollider", "CreateComboEvent" }),
        ("Attack3", 0.6f, false, new[] { "CreateAttackCollider", "CreateComboEvent" }),
        ("Attack4_1", 0.8f, false, new[] { "CreateAttackCollider" }),
        ("Attack4_2", 0.8f, false, new[] { "CreateAttackCollider" }),
        ("Attack4_3", 0.8f, false, new[] { "CreateAttackCollider" }),
        ("DashAttack", 0.5f, false, new[] { "CreateAttackCollider", "CreateComboEvent" }),
        ("JumpAttack", 0.5f, false, new[] { "CreateAttackCollider", "CreateComboEvent" }),
        ("RollAttack", 0.5f, false, new[] { "CreateAttackCollider", "CreateComboEvent" }),
        ("Climb", 1f, true, new string[0]),
        ("SmallFalter", 0.4f, false, new string[0]),
        ("BigFalter", 0.8f, false, new string[0]),
        ("Die", 1.5f, false, new string[0]),
        ("Assassinate", 1f, false, new string[0]),
        ("Strip", 0.8f, false, new string[0]),
        ("UseItem", 0.8f, false, new string[0]),
        ("CoopStance", 1f, true, new string[0]),
    };

    public static void Stage0()
    {
        var settings = Settings();
        Spawn(settings, 1, new Vector3(0f, 0f, 0f));
        Spawn(settings, 2, new Vector3(3f, 0f, 0f));
    }

    public static void Boss()
    {
        var settings = Settings();
        Spawn(settings, 1, new Vector3(0f, 0f, -12f));
        Spawn(settings, 2, new Vector3(3f, 0f, -12f));
    }

    /// <summary>
    /// A 6-high block (the Field) whose -x face carries a thin climbable plate, from the floor to the block's top.
    /// </summary>
    public static void Stage0Props()
    {
        Objects.Field("Wall", new Vector3(21.5f, 3f, 0f), new Vector3(7f, 6f, 10f));

        var face = new GameObject("ClimbableWall");
        face.tag = "Climbable";
        face.transform.position = new Vector3(17.95f, 3f, 0f);
        face.AddComponent<BoxCollider>().size = new Vector3(0.1f, 6f, 10f);
        var climbable = face.AddComponent<ClimbableObject>();
        Assets.Set(climbable, "startPoint", Objects.Child(face, "ClimbStart", new Vector3(-0.05f, -3f, 0f)));
        Assets.Set(climbable, "endPoint", Objects.Child(face, "ClimbEnd", new Vector3(0.5f, 3f, 0f)));
    }

    /// <summary>The player's settings assets, shared by both players as one prefab's assets are.</summary>
    static PlayerScriptableObjects Settings()
    {
        var settings = ScriptableObject.CreateInstance<PlayerScriptableObjects>();
        settings.keyConfig = Assets.Load<KeyConfig>();
        settings.animationTimes = Assets.Load<PlayerAnimationTimes>();
        settings.statusTable = Assets.Load<PlayerStatusTable>();
        settings.otherParameters = Assets.Load<PlayerOtherParameters>();
        settings.stealthParameters = Assets.Load<StealthParameters>();
        settings.itemParameters = Assets.Load<ItemParameterTable>();
        settings.itemParameters.statusTable = settings.statusTable;
        settings.colliderTable = ScriptableObject.CreateInstance<PlayerColliderTable>();
        settings.colliderTable.AttackCollider1 = AttackCollider("AttackCollider1", new Vector3(1.2f, 1.2f, 1.5f));
        settings.colliderTable.AttackCollider2 = AttackCollider("AttackCollider2", new Vector3(1.5f, 1.2f, 1.5f));
        settings.colliderTable.AttackCollider3 = AttackCollider("AttackCollider3", new Vector3(2f, 1.5f, 2f));
        return settings;
    }

    static void Spawn(PlayerScriptableObjects settings, int number, Vector3 position)
    {
        var player = Object.Instantiate(Prefab(settings, number), position, Quaternion.identity);
        player.name = "Player" + number;
    }

    /// <summary>The player prefab; number picks the character's tag ("Player/Player1" or "Player/Player2").</summary>
    public static GameObject Prefab(PlayerScriptableObjects settings, int number)
    {
        var root = EngineHost.CreatePrefab("Player" + number);

        // Children join the template before they get components, so nothing wakes up here.
        var character = Objects.Child(root, "Character", new Vector3(0f, 1f, 0f));
        character.tag = "Player/Player" + number;
        character.layer = LayerMask.NameToLayer("Player");
        character.AddComponent<Rigidbody>();
        character.AddComponent<CapsuleCollider>();
        Animator(character.AddComponent<Animator>());
        character.AddComponent<PlayerController>();
        character.AddComponent<PlayerCollider>();

        var coopArea = Objects.Child(character, "CoopArea", Vector3.zero);
        coopArea.tag = "CoopAreaCollider";
        var area = coopArea.AddComponent<SphereCollider>();
        area.isTrigger = true;
        area.radius = 1.5f;

        var rightHand = Objects.Child(character, "RightHand", new Vector3(0.4f, 0.2f, 0.3f));
        var swordTip = Objects.Child(rightHand, "SwordTip", new Vector3(-0.4f, 0f, 0.7f));
        var behaviors = character.GetComponent<PlayerBehaviors>();
        behaviors.rightHand = rightHand;
        behaviors.swordTip = swordTip;

        var camera = Objects.Child(root, "Camera", new Vector3(0f, 3f, -6f));
        camera.tag = "MainCamera";
        camera.layer = LayerMask.NameToLayer("Camera" + number);
        camera.transform.rotation = Quaternion.Euler(15f, 0f, 0f);
        camera.AddComponent<Camera>();
        camera.AddComponent<PlayerCamera>();

        root.AddComponent<PlayerInput>();
        var player = root.AddComponent<Player>();
        player.scriptableObjects = settings;
        player.Character = character;
        return root;
    }

    static void Animator(Animator animator)
    {
        foreach (var s in States)
        {
            var events = new AnimationEvent[s.events.Length];
            for (int i = 0; i < events.Length; i++)
                events[i] = new AnimationEvent { functionName = s.events[i], time = 0.1f + 0.05f * i };
            animator.AddState(s.state, EngineHost.Clip(s.state, s.length, events), !s.loop);
        }
    }

    /// <summary>A hit collider of the collider table: a trigger tagged "Attack" carrying its AttackCollider.</summary>
    static BoxCollider AttackCollider(string name, Vector3 size)
    {
        var prefab = EngineHost.CreatePrefab(name);
        prefab.tag = "Attack";
        var box = prefab.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        prefab.AddComponent<AttackCollider>();
        return box;
    }
}
