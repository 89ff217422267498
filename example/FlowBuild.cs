using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;
using UnityEngine.UI;
using Utility;
using Utility.Effects;
using Utility.UI;

/// <summary>
/// The game flow's part of the scenes: the managers and split screen (both scenes) and the field's gimmicks,
/// cameras, prompts, story and timeline triggers (STAGE0). Stage0 and SplitScreen wire the players' cameras
/// and prompt canvases, so they run after the players are built.
/// </summary>
public static class FlowBuild
{
    /// <summary>Every sound effect name the game plays.</summary>
    static readonly string[] Sounds =
        { "Damaged", "Assassinate", "BarrierBreak", "BarrierCreate", "Fire1", "FireExplosion" };

    /// <summary>Every effect name the game plays, with its particle duration (0: loops) and whether it
    /// stays on the ground and is kept when its particles end.</summary>
    static readonly (string name, float duration, bool ground, bool preserve)[] Effects =
    {
        ("Damaged", 0.5f, false, false),
        ("EnemyAttacking", 0.5f, false, false),
        ("DestroyCrystal", 1f, false, false),
        ("BarrierBreak", 1f, false, false),
        ("FireBarrier", 0f, false, true),
        ("FireZone", 0f, true, true),
        ("BigFireExplosion", 1f, false, false),
    };

    public static void Managers()
    {
        var gameManager = new GameObject("GameManager") { tag = "GameManager" };
        gameManager.AddComponent<GameManager>();
        gameManager.AddComponent<Utility.Scene.SceneManager>();

        var audio = new GameObject("AudioManager").AddComponent<AudioManager>();
        var clips = new List<AudioClip>();
        foreach (var s in Sounds) clips.Add(new AudioClip(s, 1f));
        Assets.Set(audio, "seList", clips);

        var container = new GameObject("EffectContainer").AddComponent<EffectContainer>();
        container.groundLayerMask = LayerMask.GetMask("Field");
        var list = new List<EffectComponentElement>();
        foreach (var e in Effects) list.Add(Effect(e.name, e.duration, e.ground, e.preserve));
        Assets.Set(container, "effectList", list);
    }

    /// <summary>An effect entry with its particle prefab; it follows the transform it plays at.</summary>
    static EffectComponentElement Effect(string name, float duration, bool ground, bool preserve)
    {
        var prefab = EngineHost.CreatePrefab("Effect_" + name);
        prefab.AddComponent<ShurikenComponent>();
        var particles = prefab.GetComponent<ParticleSystem>();
        particles.duration = duration;
        particles.loop = duration <= 0f;

        var playAt = New<PlayAtTransform>();
        playAt.followPosition = Bools(true, true, true);
        playAt.followRotation = Bools(false, true, false);
        var element = new EffectComponentElement
        {
            name = name, prefab = prefab, playAtGround = ground, preserve = preserve,
            lookAtTransform = new LookAtTransform { lookAtRotation = Bools(true, false, true) },
        };
        Assets.Set(element, "playAtTransform", playAt);
        return element;
    }

    public static void Stage0()
    {
        Objects.Field("Field", new Vector3(0f, -0.5f, 0f), new Vector3(120f, 1f, 120f));

        // Lever: an attack on it toggles the gate.
        var leverGate = new GameObject("LeverGate");
        leverGate.transform.position = new Vector3(-20f, 0f, 20f);
        var leverDoor = Gate<LeverDoor>(leverGate, "Door", Vector3.zero);
        Objects.Box("Lever", leverGate, new Vector3(0f, 1.1f, -8f), new Vector3(1f, 2f, 1f), true)
            .AddComponent<Lever>().Set("doors", new[] { leverDoor });

        // Count-down switch: an attack opens the gate for countTime seconds.
        var countGate = new GameObject("CountDownGate");
        countGate.transform.position = new Vector3(-30f, 0f, 20f);
        var countSwitch = Objects.Box("Switch", countGate, new Vector3(0f, 1.1f, -8f), new Vector3(1f, 2f, 1f), true)
            .AddComponent<CountDownGimmickHandler>();
        countSwitch.Set("door", Gate<Door>(countGate, "Door", Vector3.zero));
        countSwitch.Set("countTime", 3);

        // Count-down switch with an enemy door behind its gate: each hit respawns the door's wolves.
        var enemyGate = new GameObject("EnemyGate");
        enemyGate.transform.position = new Vector3(-40f, 0f, 20f);
        var enemyDoor = Gate<EnemyDoor>(enemyGate, "EnemyDoor", new Vector3(0f, 0f, 10f));
        enemyDoor.Set("objList", Spawns(enemyGate, new Vector3(0f, 0.45f, 16f)));
        var enemySwitch = Objects.Box("Switch", enemyGate, new Vector3(0f, 1.1f, -8f), new Vector3(1f, 2f, 1f), true)
            .AddComponent<CountDownGimmickWithEnemyDoor>();
        enemySwitch.Set("door", Gate<Door>(enemyGate, "Door", Vector3.zero));
        enemySwitch.Set("countTime", 5);
        enemySwitch.Set("enemDoors", new[] { enemyDoor });

        // An enemy door that spawns its wolf at the start and opens once it is gone.
        var denGate = new GameObject("WolfDen");
        denGate.transform.position = new Vector3(-30f, 0f, 45f);
        var denDoor = Gate<EnemyDoor>(denGate, "EnemyDoor", Vector3.zero);
        denDoor.Set("SpawnOnAwake", true);
        denDoor.Set("objList", Spawns(denGate, new Vector3(0f, 0.45f, 8f)));

        // Crystal: breaks after three hits, throwing magic out on each.
        var crystal = Objects.Box("Crystal", null, new Vector3(-20f, 1f, 0f), new Vector3(1f, 2f, 1f), false);
        crystal.tag = "Gimmick/Crystal";
        var crystalScript = crystal.AddComponent<Crystal>();
        crystalScript.Set("AttackableTimes", 3);
        crystalScript.emitAmount = 4;
        crystalScript.emitPower = 150f;
        crystal.GetComponent<EmitMagicParticle>().particle_prefab = EnemyBuild.MagicParticle();

        SplitScreen();

        // A virtual camera that takes over while player 1 stands in its area.
        var cameraArea = Objects.Box("CameraTrigger", null, new Vector3(0f, 1.1f, -16f), new Vector3(8f, 2f, 4f), true);
        var areaCamera = Objects.Child(cameraArea, "AreaCamera", new Vector3(0f, 4f, -6f));
        var trigger = cameraArea.AddComponent<TriggerCameraComposer>();
        trigger.Set("targetCamera", areaCamera.AddComponent<CinemachineVirtualCamera>());
        trigger.Set("targetTag", "Player1");
        trigger.Set("priorityInTrigger", 20);

        // A sign: its prompt shows on the canvas of the player standing at it.
        Objects.Box("SignTrigger", null, new Vector3(0f, 1.1f, -10f), new Vector3(8f, 2f, 4f), true)
            .AddComponent<UITrigger>().Set("text", "batu: read the sign");
        PromptCanvas("Player/Player1");
        PromptCanvas("Player/Player2");

        // Player 1 stepping here opens the story scene; the story's document loads its lines.
        var story = Objects.Box("StoryTrigger", null, new Vector3(0f, 1.1f, -22f), new Vector3(8f, 2f, 4f), true);
        var handler = story.AddComponent<TriggerEventHandler>();
        handler.Tag = "Player/Player1";
        handler.TargetObject = 1;
        handler.Set("methods", Messages(("RunStoryTeller", "STAGE0_Start")));
        Objects.Child(story, "StoryDocument", Vector3.zero).AddComponent<DocumentSerializer>().Set("conversation", new Conversation { Name = "STAGE0_Start" });

        // The cut-scene trigger: a subtitle timeline, then the boss scene.
        var gate = Objects.Box("TimelineTrigger", null, new Vector3(0f, 1.1f, -40f), new Vector3(20f, 2f, 4f), true);
        var text = Objects.Child(gate, "Subtitle", Vector3.zero).AddComponent<TextMeshProUGUI>();
        text.enabled = false;
        var director = gate.AddComponent<PlayableDirector>();
        director.playOnAwake = false;
        director.SetReferenceValue("Subtitle", text);
        var timeline = ScriptableObject.CreateInstance<TimelineAsset>();
        timeline.clips.Add(Subtitle(0.5, 2.0, "Something burns beyond the gate..."));
        timeline.clips.Add(Subtitle(3.0, 1.0, "The fox is waiting."));
        director.playableAsset = timeline;
        var timelineTrigger = gate.AddComponent<STAGE0_TimelineTrigger>();
        timelineTrigger.Set("director", director);
        timelineTrigger.Set("playOnce", true);
        timelineTrigger.Set("tags", new[] { "Player/Player1", "Player/Player2" });
    }

    /// <summary>A subtitle clip showing message on the "Subtitle" text from start for duration seconds.</summary>
    static TimelineClip Subtitle(double start, double duration, string message)
    {
        var subtitle = ScriptableObject.CreateInstance<SubtitlePlayableAsset>();
        subtitle.message = message;
        subtitle.textField = new ExposedReference<TextMeshProUGUI> { exposedName = "Subtitle" };
        return new TimelineClip { start = start, duration = duration, asset = subtitle };
    }

    /// <summary>A door between two markers under the root: closed at offset, open 3 units higher.</summary>
    static T Gate<T>(GameObject root, string name, Vector3 offset) where T : Door
    {
        var closed = offset + new Vector3(0f, 1.5f, 0f);
        var door = Objects.Box(name, root, closed, new Vector3(4f, 3f, 0.5f), false).AddComponent<T>();
        door.Set("closePosition", Objects.Child(root, name + "Closed", closed));
        door.Set("openPosition", Objects.Child(root, name + "Open", closed + new Vector3(0f, 3f, 0f)));
        return door;
    }

    /// <summary>The wolf to spawn and the marker it spawns at, which stays behind as the guard's post.</summary>
    static List<GameObjectWithTransformObj> Spawns(GameObject root, Vector3 at)
    {
        var wolf = EnemyBuild.WolfPrefab();
        var marker = Objects.Child(root, "WolfSpawn", at);
        wolf.GetComponent<Patrol>().targets = new[] { marker.transform };
        return new List<GameObjectWithTransformObj> { new GameObjectWithTransformObj { obj = wolf, transformObj = marker } };
    }

    /// <summary>Split screen: player 1's camera on the left, player 2's on the right.</summary>
    public static void SplitScreen()
    {
        var composer = new GameObject("CameraComposer").AddComponent<CameraComposer>();
        composer.Set("firstCameraObject", PlayerCamera("Player/Player1"));
        composer.Set("isUseFirst", true);
        composer.Set("secondCameraObject", PlayerCamera("Player/Player2"));
        composer.Set("isUseSecond", true);
    }

    static GameObject PlayerCamera(string characterTag) =>
        GameObject.FindGameObjectWithTag(characterTag).transform.root.GetComponentInChildren<Camera>().gameObject;

    /// <summary>A prompt canvas over the character, facing its player's camera.</summary>
    static void PromptCanvas(string characterTag)
    {
        var character = GameObject.FindGameObjectWithTag(characterTag);
        var canvasObject = Objects.Child(character, "PromptCanvas", new Vector3(0f, 2.2f, 0f));
        canvasObject.AddComponent<Canvas>();
        var prompt = Objects.Child(canvasObject, "PromptText", Vector3.zero);
        prompt.AddComponent<Text>();
        prompt.SetActive(false);
        var canvas = canvasObject.AddComponent<CharacterCanvas>();
        canvas.Set("showText", prompt);
        var controller = canvasObject.AddComponent<CharacterCanvasController>();
        controller.Set("canvas", canvas);
        controller.Set("targetCamera", PlayerCamera(characterTag));
    }

    /// <summary>TriggerEventHandler's private method list, as the inspector fills it.</summary>
    static System.Array Messages(params (string method, string param)[] calls)
    {
        var type = typeof(TriggerEventHandler).GetNestedType("MethodMessage", System.Reflection.BindingFlags.NonPublic);
        var array = System.Array.CreateInstance(type, calls.Length);
        for (int i = 0; i < calls.Length; i++)
        {
            var message = System.Activator.CreateInstance(type, true);
            Assets.Set(message, "MethodName", calls[i].method);
            Assets.Set(message, "Param", calls[i].param);
            array.SetValue(message, i);
        }
        return array;
    }

    static BoolVector3 Bools(bool x, bool y, bool z)
    {
        var b = New<BoolVector3>();
        b.x = x; b.y = y; b.z = z;
        return b;
    }

    /// <summary>A serialized class without a usable constructor, made as Unity's serializer makes it.</summary>
    static T New<T>() => (T)RuntimeHelpers.GetUninitializedObject(typeof(T));

    static void Set(this Component target, string field, object value) => Assets.Set(target, field, value);
}
