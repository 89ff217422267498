/*
 * Each test loads "STAGE0", moves characters or creates hits, and advances frames with Stage.Play.
 * It then reads door heights, the active scene name, counts of tagged objects or lines in
 * Stage.Log to check the game's managers, gimmicks, effects, cameras and prompts. Put and Hit
 * leave time for triggers to react by playing frames before they return, so the assertions that
 * follow see the results.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Utility.Effects;
using Utility.UI;
using Xunit;
using Cinemachine;
using SceneManager = Utility.Scene.SceneManager;
using Object = UnityEngine.Object;

/// <summary>Game flow, scenes, sound, effects, gimmicks, cameras and prompts.</summary>
public class FlowTests
{
    /// <summary>Puts a player's character at (x, z) for some frames.</summary>
    static void Put(int n, float x, float z, int frames = 10)
    {
        // Sets the position directly and then plays frames, so area triggers see the character
        // arrive.
        Stage.Character(n).transform.position = new Vector3(x, 1f, z);
        Stage.Play(frames.ToString());
    }

    /// <summary>A hit tagged "Attack" at a point for a few frames; with an owner, an attack collider.</summary>
    static void Hit(Vector3 at, GameObject owner = null)
    {
        var hit = new GameObject("Hit") { tag = "Attack" };
        hit.transform.position = at;
        // In Unity a trigger contact needs a Rigidbody on one side, and a kinematic one keeps the
        // hit from moving.
        hit.AddComponent<Rigidbody>().isKinematic = true;
        hit.AddComponent<BoxCollider>().isTrigger = true;
        if (owner != null)
        {
            var attack = hit.AddComponent<AttackCollider>();
            attack.isObject = true;
            attack.Initial(10, owner, null);
        }
        // The hit stays for 5 frames, and the extra frame after Destroy lets the removal take
        // effect.
        Stage.Play("5");
        Object.Destroy(hit);
        Stage.Play("1");
    }

    /// <summary>
    /// transform.Find looks the door up by name under the root, so the door's local height is read.
    /// </summary>
    static float DoorY(string root, string door) => Stage.Find(root).transform.Find(door).localPosition.y;
    static string Active => SceneManager.Instance.GetActiveSceneName();
    static int Magic => GameObject.FindGameObjectsWithTag("MagicParticle").Length;
    /// <summary>
    /// Counts every log line that contains the text, so a message logged twice counts 2.
    /// </summary>
    static int Count(string text) => Stage.Log.Count(l => l.Contains(text));

    [Fact]
    public void GameManagerStoresTemplatesGoesToGameOverOnceAndClears()
    {
        Stage.Load("STAGE0");
        Stage.Play("1");
        var gm = GameManager.Instance;
        gm.AddTempleteObject("k", 1);
        // A second add with the same key replaces the value.
        gm.AddTempleteObject("k", 2);
        Assert.Equal(2, gm.GetTempleteObject<int>("k"));
        // An unknown key throws rather than returning a default.
        Assert.Throws<Exception>(() => gm.GetTempleteObject<int>("missing"));

        GameManager.GameOver();
        gm.AddTempleteObject("RetryKey", "mark");
        // A repeated GameOver before the scene has switched leaves the key set above unchanged.
        GameManager.GameOver();
        Assert.Equal("mark", gm.GetTempleteObject<string>("RetryKey"));
        Stage.Play("2");
        Assert.Equal("GameOver", Active);
        GameManager.GameOver();
        // Called again once the GameOver scene is active, the key now reads "GameOver".
        Assert.Equal("GameOver", gm.GetTempleteObject<string>("RetryKey"));

        GameManager.GameClear();
        Stage.Play("1");
        Assert.Equal("STAGE0_BOSS MOVIE END", Active);
        // The same GameManager survives the scene change.
        Assert.Same(gm, GameManager.Instance);
    }

    [Fact]
    public void ManagersOfAReloadedSceneLeaveTheFirstOnes()
    {
        Stage.Load("STAGE0");
        Stage.Play("1");
        var gm = GameManager.Instance;
        var sm = SceneManager.Instance;
        sm.LoadScene("STAGE0");
        Stage.Play("2");
        // After the reload there is a single manager of each kind, and it is the first instance.
        Assert.Same(gm, Object.FindObjectsOfType<GameManager>().Single());
        Assert.Same(sm, Object.FindObjectsOfType<SceneManager>().Single());
        Assert.NotNull(Stage.Find("Field"));
    }

    [Fact]
    public void StoryTriggerCallsItsTargetForItsTagOnly()
    {
        Stage.Load("STAGE0");
        Put(2, 0f, -22f);
        // Player 2 entering the trigger does not load the story scene, but player 1 does.
        Assert.False(SceneManager.Instance.IsLoadedScene("Scenes/StoryScene"));
        Put(1, 0f, -22f);
        Assert.True(SceneManager.Instance.IsLoadedScene("Scenes/StoryScene"));
        // Field is still present, so the story scene is loaded alongside the stage.
        Assert.NotNull(Stage.Find("Field"));
        GameManager.Instance.RunStoryTeller("B");
        Assert.Equal("STAGE0_Start", GameManager.Instance.GetTempleteObject<string>("CurrentStoryIDKey"));

        // 0: the entering character gets the call (and has no such method); 2: no target, throws.
        var handler = Stage.Find("StoryTrigger").GetComponent<TriggerEventHandler>();
        handler.TargetObject = 0;
        // Moving away and back makes the character enter the trigger again.
        Put(1, 0f, 0f);
        Put(1, 0f, -22f);
        Assert.Equal(1, Count("SendMessage RunStoryTeller has no receiver!"));
        handler.TargetObject = 2;
        Put(1, 0f, 0f);
        Put(1, 0f, -22f);
        Assert.Equal(1, Count("Target Gameobject is null"));
    }

    [Fact]
    public void TimelineShowsSubtitlesOnceThenLoadsTheBossScene()
    {
        Stage.Load("STAGE0");
        var text = Stage.Find("Subtitle").GetComponent<TextMeshProUGUI>();
        Put(1, 0f, -40f, 60);
        // Player 1 reaching the area starts the timeline and shows the first subtitle.
        Assert.True(text.enabled);
        Assert.Equal("Something burns beyond the gate...", text.text);
        Put(2, 3f, -40f, 100);
        Assert.False(text.enabled);
        Stage.Play("30");
        Assert.Equal("The fox is waiting.", text.text);
        Stage.Play("60");
        // "Finish!" is logged once, and the boss movie scene becomes active.
        Assert.Equal(1, Count("Finish!"));
        Assert.Equal("STAGE0_BOSS MOVIE", Active);
    }

    [Fact]
    public void EffectsFollowSnapLookAndEnd()
    {
        Stage.Load("STAGE0");
        Stage.Play("1");
        var container = EffectContainer.Instance;
        // Looking up an unknown effect name throws.
        Assert.Throws<Exception>(() => container["Nothing"]);

        var damaged = container["Damaged"].Play(Stage.Character(1).transform);
        Stage.Character(1).transform.position = new Vector3(-2f, 1f, 4f);
        Stage.Play("60");
        // The effect played on a transform keeps following it after the character moves.
        Assert.True(Vector3.Distance(Stage.Character(1).transform.position, damaged.transform.position) < 0.01f);
        Stage.Play("30");
        // After 90 frames it has stopped but still exists, and it is destroyed later. Unity's ==
        // reports a destroyed object as null.
        Assert.True(damaged != null && !damaged.isPlayed);
        Stage.Play("60");
        Assert.True(damaged == null);

        var zone = container["FireZone"].Play(new Vector3(5f, 3f, 5f), Quaternion.identity);
        zone.playAtTransform.playAtPositionOffset = Vector3.right;
        Stage.Play("200");
        // Played at (5,3,5) with an offset of one unit right, the effect ends at x 6 and y 0.
        Assert.Equal(0f, zone.transform.position.y, 3);
        Assert.Equal(6f, zone.transform.position.x, 3);
        zone.Stop();
        Stage.Play("120");
        // Stop alone does not destroy the FireZone within 120 frames.
        Assert.True(zone != null);

        container["BigFireExplosion"].lookAtTransform.transform = Stage.Character(2).transform;
        var look = container["BigFireExplosion"].Play(Stage.Character(1).transform);
        // Setting lookAtTransform on the container entry makes the played instance face from
        // character 1 toward character 2.
        Assert.True(Vector3.Angle(look.transform.forward, Stage.Character(2).transform.position - Stage.Character(1).transform.position) < 1f);

        container["DestroyCrystal"].prefab = null;
        // An entry without a prefab throws on lookup.
        Assert.Throws<Exception>(() => container["DestroyCrystal"]);
    }

    [Fact]
    public void SoundsPlayByNameAfterTheirDelay()
    {
        Stage.Load("STAGE0");
        Stage.Play("1");
        // Damage to a player logs the "Damaged" sound.
        Stage.Character(1).GetComponent<PlayerController>().DamageProcess(Stage.Character(2), null, 5f);
        Assert.Contains("Sound: Damaged", Stage.Log);

        AudioManager.Instance.PlaySE("Fire1", 0.5f);
        Stage.Play("20");
        // With a delay of 0.5, the sound has not played after 20 frames but has after 40.
        Assert.DoesNotContain("Sound: Fire1", Stage.Log);
        Stage.Play("20");
        Assert.Contains("Sound: Fire1", Stage.Log);

        AudioManager.Instance.PlaySE("Unknown");
        // An unknown name is logged once.
        Assert.Equal(1, Count("SE not found: Unknown"));
    }

    [Fact]
    public void LeverTogglesItsDoor()
    {
        Stage.Load("STAGE0");
        Hit(new Vector3(-20f, 1.1f, 12f));
        Stage.Play("70");
        // The first hit on the lever raises Door to 4.5, and the second brings it back to 1.5.
        Assert.Equal(4.5f, DoorY("LeverGate", "Door"), 2);
        Hit(new Vector3(-20f, 1.1f, 12f));
        Stage.Play("70");
        Assert.Equal(1.5f, DoorY("LeverGate", "Door"), 2);
    }

    [Fact]
    public void CountDownClosesAfterItsTimeAndRestartsOnAHit()
    {
        Stage.Load("STAGE0");
        Hit(new Vector3(-30f, 1.1f, 12f));
        Stage.Play("114");
        Assert.Equal(4.5f, DoorY("CountDownGate", "Door"), 2);
        Hit(new Vector3(-30f, 1.1f, 12f));
        // The second hit restarts the countdown: the door is still at 4.5 after 126 frames and
        // back at 1.5 after 246.
        Stage.Play("120");
        Assert.Equal(4.5f, DoorY("CountDownGate", "Door"), 2);
        Stage.Play("120");
        Assert.Equal(1.5f, DoorY("CountDownGate", "Door"), 2);
    }

    [Fact]
    public void EnemyDoorsCloseWhileTheirWolvesLive()
    {
        Stage.Load("STAGE0");
        Stage.Play("70");
        // At the start, the den's EnemyDoor is down at 1.5 and the gate's EnemyDoor is up at 4.5.
        Assert.Equal(1.5f, DoorY("WolfDen", "EnemyDoor"), 2);
        Assert.Equal(4.5f, DoorY("EnemyGate", "EnemyDoor"), 2);

        Hit(new Vector3(-40f, 1.1f, 12f));
        Stage.Play("70");
        Assert.Equal(4.5f, DoorY("EnemyGate", "Door"), 2);
        // Hitting the gate's lever raises Door and lowers the gate's EnemyDoor.
        Assert.Equal(1.5f, DoorY("EnemyGate", "EnemyDoor"), 2);

        foreach (var wolf in Object.FindObjectsOfType<Wolf>().Where(w => w.transform.position.x < -25f))
            Object.Destroy(wolf.gameObject);
        Stage.Play("70");
        // Once the wolves west of x -25 are gone, both EnemyDoors rise to 4.5.
        Assert.Equal(4.5f, DoorY("EnemyGate", "EnemyDoor"), 2);
        Assert.Equal(4.5f, DoorY("WolfDen", "EnemyDoor"), 2);
    }

    [Fact]
    public void CrystalThrowsMagicAndBreaksAfterItsHits()
    {
        Stage.Load("STAGE0");
        var crystal = Stage.Find("Crystal");
        Hit(new Vector3(-20f, 1f, -0.6f), Stage.Character(1));
        // One hit from an owner's attack collider throws 4 magic particles.
        Assert.Equal(4, Magic);
        crystal.GetComponent<Crystal>().DamageProcess(Stage.Character(1), Stage.Character(1), 1f);
        // A direct DamageProcess of 1 neither adds particles nor breaks the crystal.
        Assert.Equal(4, Magic);
        Assert.True(crystal != null);
        Assert.DoesNotContain("Sound: Assassinate", Stage.Log);
        Hit(new Vector3(-20f, 1f, -0.6f), Stage.Character(1));
        // The second Hit breaks it, plays "Assassinate" and spawns the DestroyCrystal effect.
        Assert.True(crystal == null);
        Assert.Contains("Sound: Assassinate", Stage.Log);
        Assert.NotNull(Stage.Find("Effect_DestroyCrystal(Clone)"));
    }

    [Fact]
    public void CamerasSplitTheScreenAndAreasRaiseTheirCamera()
    {
        Stage.Load("STAGE0");
        Stage.Play("1");
        var composer = Stage.Find("CameraComposer").GetComponent<CameraComposer>();
        Camera cam1 = Stage.Character(1).transform.root.GetComponentInChildren<Camera>(), cam2 = Stage.Character(2).transform.root.GetComponentInChildren<Camera>();
        // With both players present, each camera takes half the screen.
        Assert.Equal(new Rect(0f, 0f, 0.5f, 1f), cam1.rect);
        Assert.Equal(new Rect(0.5f, 0f, 0.5f, 1f), cam2.rect);
        composer.SetViewPort(false, true);
        Assert.False(cam1.gameObject.activeSelf);
        // Hiding player 1's view gives player 2's camera the full screen.
        Assert.Equal(new Rect(0f, 0f, 1f, 1f), cam2.rect);
        Assert.Throws<Exception>(() => composer.SetViewPort(false, false));
        // Even with both views off, where the call throws, camera 2 has already been deactivated.
        Assert.False(cam2.gameObject.activeSelf);

        var vcam = Stage.Find("AreaCamera").GetComponent<CinemachineVirtualCamera>();
        Put(2, 0f, -16f);
        Assert.Equal(10, vcam.Priority);
        Put(1, 0f, -16f);
        // The area camera's priority rises from 10 to 20 only while player 1 is inside, and falls
        // back when he leaves.
        Assert.Equal(20, vcam.Priority);
        Put(1, 0f, 0f);
        Assert.Equal(10, vcam.Priority);
    }

    [Fact]
    public void PromptShowsInTheAreaUntilPushedOrLeft()
    {
        Stage.Load("STAGE0");
        GameObject Prompt(int n) => Stage.Character(n).transform.Find("PromptCanvas/PromptText").gameObject;
        Put(1, 0f, -10f);
        Assert.True(Prompt(1).activeSelf);
        Assert.False(Prompt(2).activeSelf);
        Assert.Equal("batu: read the sign", Prompt(1).GetComponent<Text>().text);
        Stage.Play("2 batu_1", "10");
        // Pushing the button logs the push and hides that player's prompt.
        Assert.Contains("SignTrigger: pushed", Stage.Log);
        Assert.False(Prompt(1).activeSelf);
        // Player 2's prompt listens to player 2's button only.
        Put(2, 2f, -10f);
        Stage.Play("2 batu_1", "10");
        Assert.True(Prompt(2).activeSelf);
        Stage.Play("2 batu_2", "10");
        Assert.False(Prompt(2).activeSelf);
        Put(2, 3f, 0f);
        Put(1, 0f, 0f);
        Put(1, 0f, -10f);
        // Leaving and re-entering shows the prompt again, and leaving hides it.
        Assert.True(Prompt(1).activeSelf);
        Put(1, 0f, 0f);
        Assert.False(Prompt(1).activeSelf);
    }

    [Fact]
    public void EmotionCanvasesFaceTheirPlayersCameras()
    {
        Stage.Load("STAGE0");
        Stage.Play("1");
        GameObject[] Canvases()
        {
            // Each call builds a new EnemyEmotionUI with two canvases at (0,2,10) and gives it one
            // frame to set them up.
            var ui = new GameObject("Emotion").AddComponent<EnemyEmotionUI>();
            ui.canvases = new[] { new GameObject("C1"), new GameObject("C2") };
            foreach (var c in ui.canvases) c.transform.position = new Vector3(0f, 2f, 10f);
            Stage.Play("1");
            return ui.canvases;
        }
        var two = Canvases();
        Assert.Equal(LayerMask.NameToLayer("Camera2"), two[1].layer);
        var cam2 = Stage.Character(2).transform.root.GetComponentInChildren<Camera>().gameObject;
        // The second canvas goes on player 2's camera layer and faces along the line from that
        // camera.
        Assert.True(Vector3.Angle(two[1].transform.forward, two[1].transform.position - cam2.transform.position) < 1f);

        Stage.Find("CameraComposer").GetComponent<CameraComposer>().enabled = false;
        cam2.SetActive(false);
        // With the composer disabled and camera 2 off, the second canvas falls back to the Camera1
        // layer.
        Assert.Equal(LayerMask.NameToLayer("Camera1"), Canvases()[1].layer);
        Stage.Character(1).transform.root.GetComponentInChildren<Camera>().gameObject.SetActive(false);
        Canvases();
        // With both cameras off, an InvalidOperationException is logged exactly once.
        Assert.Equal(1, Count("InvalidOperationException"));
    }

    [Fact]
    public void StageButtonAndSpawnPointDoTheirPart()
    {
        Stage.Load("STAGE0");
        var button = new GameObject("StageButton");
        button.AddComponent<Button>();
        var selectable = button.AddComponent<StageSelectable>();
        var spawn = new GameObject("SpawnPoint");
        spawn.transform.position = new Vector3(5f, 0f, 5f);
        var point = spawn.AddComponent<PlayerSpawnPoint>();
        // Assets.Set fills the components' fields by name before their first frame.
        Assets.Set(point, "playerPrefab", EngineHost.CreatePrefab("Body"));
        Assets.Set(point, "name", "Spawned");
        Stage.Play("1");
        // The button is not interactable until selectable is set, and then it is.
        Assert.False(button.GetComponent<Button>().interactable);
        selectable.selectable = true;
        Stage.Play("1");
        Assert.True(button.GetComponent<Button>().interactable);
        // The spawn point creates the prefab under the given name at its own position.
        Assert.Equal(new Vector3(5f, 0f, 5f), Stage.Find("Spawned").transform.position);
    }

    [Fact]
    public void DocumentLoadsItsStoryAndSavesItBack()
    {
        Stage.Load("STAGE0");
        Stage.Play("1");
        // Loading the scene finds its story file once, and a story name with no file logs "File
        // Not Found" once.
        Assert.Equal(1, Count("File Found in : "));
        var missing = new GameObject("Missing").AddComponent<DocumentSerializer>();
        Assets.Set(missing, "conversation", new Conversation { Name = "NoSuchStory" });
        Stage.Play("1");
        Assert.Equal(1, Count("File Not Found in : "));

        // A unique temporary folder keeps the saved file apart from the assets and from other
        // runs.
        var folder = Path.Combine(Path.GetTempPath(), "flowtests-" + Guid.NewGuid());
        Directory.CreateDirectory(Path.Combine(folder, "Stories"));
        try
        {
            // Pointing streamingAssetsPath at the folder makes the save land under Stories in it,
            // named after the story id.
            Application.streamingAssetsPath = folder;
            Stage.Find("StoryDocument").GetComponent<DocumentSerializer>().OnButtonClicked();
            var saved = File.ReadAllText(Path.Combine(folder, "Stories", "STAGE0_Start.json"));
            Assert.Contains("The forest is quiet tonight.", saved);
        }
        finally
        {
            // The path is reset and the folder deleted even when an assertion fails.
            Application.streamingAssetsPath = null;
            Directory.Delete(folder, true);
        }
    }
}
