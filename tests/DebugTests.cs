/*
 * Each scene test loads "TestScene" afresh with Stage.Load, advances it with Stage.Play, and then
 * reads line renderers, transforms, spawned "(Clone)" objects or Stage.Log to check what the debug
 * scripts did. The later tests call the Utility helpers directly and start with EngineHost.Reset
 * wherever they build their own GameObjects. Scene state does not carry over because each scene
 * test begins with its own load.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Sellelia.SabreCSG;
using UnityEngine;
using Utility;
using Xunit;

/// <summary>The debug and test scripts of the "TestScene", and the utility libraries.</summary>
public class DebugTests
{
    /// <summary>
    /// Walks every Transform in the scene rather than using Stage.Find, so it returns all objects
    /// that share a name, such as several clones, and an empty list when there are none.
    /// </summary>
    static List<GameObject> Named(string name) =>
        Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToList();

    /// <summary>
    /// GetComponentInChildren also searches the named object itself, so the renderer may sit on it
    /// or on any child.
    /// </summary>
    static LineRenderer LineUnder(string name) => Stage.Find(name).GetComponentInChildren<LineRenderer>();

    /// <summary>
    /// Uses a distance tolerance of 1 mm and puts both vectors in the failure message.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 1e-3f, $"{expected} != {actual}");

    [Fact]
    public void DebugLinesFollowForwardAndPoints()
    {
        // A first frame lets the scripts start before the test moves the objects, and the second
        // Play makes them redraw from the new values.
        Stage.Load("TestScene");
        Stage.Play("1");
        var forward = Stage.Find("ShowForward").transform;
        forward.position = new Vector3(-10f, 0f, 2f);
        forward.rotation = Quaternion.Euler(0f, 90f, 0f);
        Stage.Find("ShowLine").GetComponent<ShowLine>().endPosition = new Vector3(0f, 5f, 0f);
        Stage.Play("1");
        var line = LineUnder("ShowForward");
        Near(new Vector3(-10f, 0f, 2f), line.GetPosition(0));
        Near(new Vector3(-7f, 0f, 2f), line.GetPosition(1));
        Assert.Equal(Color.red, line.startColor);
        // The test never sets ShowLine's start, so it comes from the scene, while the end follows
        // endPosition.
        Near(new Vector3(-12f, 0f, 5f), LineUnder("ShowLine").GetPosition(0));
        Near(new Vector3(0f, 5f, 0f), LineUnder("ShowLine").GetPosition(1));
    }

    [Fact]
    public void ViewTestTurnsToItsPlayerAndLinesTheNearestSeen()
    {
        Stage.Load("TestScene");
        Stage.Play("1");
        var wolf = Stage.Find("ViewTestWolf").transform;
        var line = Stage.Find("ViewLine").GetComponent<LineRenderer>();
        // Placed facing +z, turned to Player1 8 m ahead and 2 m right.
        Near(new Vector3(2f, 0f, 8f).normalized, wolf.forward);
        // Player2 is nearer, but the wall hides it.
        Near(Stage.Find("Player1").transform.position, line.GetPosition(1));

        // With the wall gone, the nearer Player2 is seen and wins over Player1.
        Stage.Find("Wall").SetActive(false);
        Stage.Play("1");
        Near(Stage.Find("Player2").transform.position, line.GetPosition(1));
        // A player at the scene root counts too.
        Stage.Find("Player2").transform.parent = null;
        Stage.Find("Player2").transform.position = new Vector3(2f, 0f, 24f);
        Stage.Play("1");
        Near(new Vector3(2f, 0f, 24f), line.GetPosition(1));

        // Out of view distance, and Player2 now behind: nothing seen, the line shrinks to the wolf.
        Stage.Find("Player1").transform.position = new Vector3(-20f, 3f, 20f);
        Stage.Play("1");
        Near(Vector3.left, wolf.forward);
        // Both ends sit on the wolf, so the line has zero length.
        Near(wolf.position, line.GetPosition(0));
        Near(wolf.position, line.GetPosition(1));
    }

    [Fact]
    public void MagicalCircleTurnsByRotatePerSecond()
    {
        Stage.Load("TestScene");
        // After 30 frames the yaw must be 45 degrees, checked to one decimal place.
        Stage.Play("30");
        Assert.Equal(45f, Stage.Find("MagicalCircle").transform.eulerAngles.y, 1);
    }

    [Fact]
    public void ObjExportWritesTheMeshAsObj()
    {
        // The old export is deleted first, so the read below sees only the file written during
        // this run.
        if (File.Exists("Assets/file.obj")) File.Delete("Assets/file.obj");
        Stage.Load("TestScene");
        Stage.Play("1");
        var lines = File.ReadAllLines("Assets/file.obj");
        // There are four vertex lines, all with an up normal, so the export is a single flat quad
        // facing +y.
        Assert.Equal(4, lines.Count(l => l.StartsWith("v ")));
        Assert.Contains("v 1 0 1", lines);
        Assert.Equal(4, lines.Count(l => l == "vn 0 1 0"));
        Assert.Contains("vt 1 1", lines);
        // Each face lists 1-based v/vt/vn indices in the OBJ format, so the quad is two triangles
        // that share vertices 1 and 3.
        Assert.Equal(new[] { "f 1/1/1 3/3/3 2/2/2", "f 1/1/1 4/4/4 3/3/3" }, lines.Where(l => l.StartsWith("f ")));
    }

    [Fact]
    public void CollisionEffectTestPlaysAtEachContact()
    {
        Stage.Load("TestScene");
        Stage.Play("66");
        // The clones are sorted by x so that the two contacts can be checked in a fixed order.
        var effects = Named("Effect_Damaged(Clone)").Select(e => e.transform.position).OrderBy(p => p.x).ToList();
        Assert.Equal(2, effects.Count);
        Assert.Equal(-21f, effects[0].x, 1);
        Assert.Equal(-19f, effects[1].x, 1);
        Assert.Equal(1f, effects[0].y, 1);
    }

    [Fact]
    public void EffectTestScriptReplaysOnClickAndMakesANewOneOnceGone()
    {
        Stage.Load("TestScene");
        Stage.Play("1");
        var first = Named("Effect_DestroyCrystal(Clone)").Single().GetComponent<ParticleSystem>();
        Assert.True(first.isPlaying);
        // After 110 more frames the first effect has stopped playing.
        Stage.Play("110");
        Assert.False(first.isPlaying);
        // Still there (stopped, destroyed a second later): the click replays the same one.
        Stage.Play("1 Mouse0");
        Assert.True(first.isPlaying);
        Assert.Single(Named("Effect_DestroyCrystal(Clone)"));
        // By 240 frames later the stopped effect has been destroyed, so the next click must create
        // a new one.
        Stage.Play("240");
        Assert.Empty(Named("Effect_DestroyCrystal(Clone)"));
        Stage.Play("1 Mouse0");
        Assert.True(Named("Effect_DestroyCrystal(Clone)").Single().GetComponent<ParticleSystem>().isPlaying);
    }

    [Fact]
    public void ParentColliderTestLogsItsChildrensEntries()
    {
        Stage.Load("TestScene");
        Stage.Play("120");
        // Assert.Single with a value means exactly one log line equals it, so each child's entry
        // is logged once.
        Assert.Single(Stage.Log, "Warning: OnCollisionEnter\tcollider: DropBall");
        Assert.Single(Stage.Log, "Warning: OnTriggerEnter\tcollider: TriggerBall");
    }

    [Fact]
    public void AnimationEventTestLogsWhatItsEventsPass()
    {
        Stage.Load("TestScene");
        Stage.Play("60");
        // The filter keeps only the event lines, and Equal then also checks the order in which
        // they were logged.
        var logged = Stage.Log.Where(l => new[] { "name: ", "Arg_str: ", "AnimEnum: " }.Any(l.Contains)).ToList();
        Assert.Equal(new[] { "Warning: name: AnimationEventTest", "Warning: Arg_str: hello", "Warning: AnimEnum: Type3" }, logged);
    }

    [Fact]
    public void EmitMagicTestEmitsTenEvenlySpreadEverySixtyFrames()
    {
        Stage.Load("TestScene");
        // Nothing is emitted in the first 59 frames, and the burst appears within the next 3.
        Stage.Play("59");
        Assert.Empty(Named("MagicParticle(Clone)"));
        Stage.Play("3");
        var particles = Named("MagicParticle(Clone)");
        Assert.Equal(10, particles.Count);
        // Pushed out around Y in 36 degree steps (a steep one may lean over to the opposite side).
        var angles = particles.Select(p => p.GetComponent<Rigidbody>().velocity).Select(v => Mathf.Atan2(v.x, v.z) * Mathf.Rad2Deg).ToList();
        // Repeat(d + 18, 36) - 18 folds the difference d from the first angle into [-18, 18). For
        // example, d = 72 gives Repeat(90, 36) - 18 = 0, so every angle must lie on the same 36
        // degree grid.
        foreach (var a in angles) Assert.Equal(0f, Mathf.Repeat(a - angles[0] + 18f, 36f) - 18f, 1);
        // The range from 8 to 10 distinct rounded headings allows for the leaning particles that
        // land on another particle's heading.
        Assert.InRange(angles.Select(a => Mathf.RoundToInt(Mathf.Repeat(a, 360f))).Distinct().Count(), 8, 10);
        Stage.Play("60");
        // The second burst adds ten more while the first ten still exist.
        Assert.Equal(20, Named("MagicParticle(Clone)").Count);
    }

    [Fact]
    public void GaussianRandomTestSpawnsSpreadMarkersUntilFrame1000()
    {
        Stage.Load("TestScene");
        // At frame 1000 the spawner still exists, and within 5 more frames it has removed itself.
        Stage.Play("1000");
        Assert.NotNull(Stage.Find("GaussianRandomTest"));
        Stage.Play("5");
        Assert.Null(Stage.Find("GaussianRandomTest"));
        var xs = Named("GaussianMarker(Clone)").Select(m => m.transform.position.x).ToList();
        // There are 1001 markers in all.
        Assert.Equal(1001, xs.Count);
        // GetGaussianRandom(0, 2) * 4: mean 0, standard deviation 8.
        float mean = xs.Average(), sd = Mathf.Sqrt(xs.Select(x => (x - mean) * (x - mean)).Average());
        Assert.InRange(mean, -1f, 1f);
        // The bounds allow about 9 percent either way around 8 for 1001 samples.
        Assert.InRange(sd, 7.3f, 8.7f);
    }

    [Fact]
    public void SumEnumerableTestLogsWolvesThenBoarsEachFrame()
    {
        Stage.Load("TestScene");
        Stage.Play("2");
        var names = new[] { "Warning: ViewTestWolf", "Warning: TameWolf", "Warning: Boar" };
        // Over two frames the same three names must appear twice, in this order, so each frame
        // logs the wolves before the boar.
        Assert.Equal(names.Concat(names), Stage.Log.Where(l => names.Contains(l)));
    }

    [Fact]
    public void LambdaTestLogsTheFieldsLaterValue()
    {
        Stage.Load("TestScene");
        Stage.Play("299");
        // Nothing has logged "200" after 299 frames, and two frames later it has been logged
        // exactly once.
        Assert.DoesNotContain("200", Stage.Log);
        Stage.Play("2");
        Assert.Single(Stage.Log, "200");
    }

    [Fact]
    public void LogManagerListsRootObjectsAndLogs()
    {
        Stage.Load("TestScene");
        // Two roots named alike: the first is kept, and the roots after them are still listed.
        new GameObject("Floor");
        new GameObject("Twin");
        Stage.Play("1");
        var manager = Stage.Find("LogManager").GetComponent<LogManager>();
        // Only root objects get a check box, so Player1, which sits under Players, is absent.
        Assert.Contains("Twin", manager.checkBoxs.Keys);
        Assert.Contains("Players", manager.checkBoxs.Keys);
        Assert.Contains("Floor", manager.checkBoxs.Keys);
        Assert.DoesNotContain("Player1", manager.checkBoxs.Keys);
        // The entry for "Floor" holds the scene's object, not the one added above.
        Assert.Same(Stage.Find("Floor"), manager.checkBoxs["Floor"].obj);
        manager.Log("a");
        manager.Warning("b");
        manager.Assertion("c");
        // The filter would also catch any line ending in "c", so the expected pair shows that
        // Assertion("c") adds no such line to Stage.Log.
        Assert.Equal(new[] { "a", "Warning: b" }, Stage.Log.Where(l => l == "a" || l.EndsWith(" b") || l.EndsWith("c")));
    }

    [Fact]
    public void CodeSwapsAndJoinsInArgumentOrder()
    {
        int a = 1, b = 2;
        Code.Swap(ref a, ref b);
        Assert.Equal((2, 1), (a, b));
        // The arrays are joined in argument order, and an empty array in the middle adds nothing.
        Assert.Equal(new[] { 1, 2, 3 }, Code.SumArray(new[] { 1 }, new int[0], new[] { 2, 3 }));
        // With no arrays at all, the result is an empty array.
        Assert.Empty(Code.SumArray<int>());
        Assert.Equal(new List<int> { 3, 1, 2 }, Code.SumList(new List<int> { 3 }, new List<int> { 1, 2 }));
        // A lazy Select is accepted and enumerated into the list, giving 2, 4 and then 1.
        Assert.Equal(new List<int> { 2, 4, 1 }, Code.SumEnumerableToList(new[] { 1, 2 }.Select(x => x * 2), new[] { 1 }));
    }

    [Fact]
    public void GaussianRandomScalesByMuAndSigmaAndSinIsZero()
    {
        // Reseeding with the same value makes both calls draw the same standard normal value z, so
        // the second result must equal mu + sigma * z = 10 + 2z.
        Random.InitState(7);
        double standard = Code.GetGaussianRandom();
        Random.InitState(7);
        Assert.Equal(10 + 2 * standard, Code.GetGaussianRandom(10, 2), 6);
        // With false as the third argument the result is exactly 0, even with mu 10.
        Assert.Equal(0, Code.GetGaussianRandom(10, 2, false));
    }

    [Fact]
    public void TagUtilitySplitsAtTheFirstSlash()
    {
        Assert.Equal("Enemy", TagUtility.getParentTagName("Enemy/Wolf"));
        Assert.Equal("B/C", TagUtility.getChildTagName("A/B/C"));
        // With the slash at index 0, both the parent and child calls return the whole tag.
        Assert.Equal("/Wolf", TagUtility.getParentTagName("/Wolf"));
        Assert.Equal("/Wolf", TagUtility.getChildTagName("/Wolf"));
        EngineHost.Reset();
        var go = new GameObject("g") { tag = "Player/Player1" };
        // The parent name of a GameObject is compared with the ParentName enum's name.
        Assert.Equal(TagUtility.ParentName.Player.ToString(), TagUtility.getParentTagName(go));
        Assert.Equal("Player1", TagUtility.getChildTagName(go));
    }

    [Fact]
    public void ParseDisplayStringSpacesBeforeEachUpperAfterALower()
    {
        // A space is inserted only before an uppercase letter that follows a lowercase one: "yU"
        // splits, while "PS" inside "HTTPServer" does not.
        Assert.Equal("HTTPServer my URL", StringHelper.ParseDisplayString("HTTPServer myURL"));
    }

    [Fact]
    public void TransformDataReportsAndTakesChanges()
    {
        EngineHost.Reset();
        var root = new GameObject("root").transform;
        var a = new GameObject("a").transform;
        a.SetParent(root);
        var b = new GameObject("b").transform;
        b.SetParent(root);
        var local = new TransformData(b);
        var world = new WorldTransformData(b);
        // A snapshot just taken from the same transform reports no change.
        Assert.False(local.SetFromTransform(b));

        // The parent moves: only the world snapshot changes.
        root.position = new Vector3(1f, 0f, 0f);
        Assert.False(local.SetFromTransform(b));
        Assert.True(world.SetFromTransform(b));
        Assert.Equal(new Vector3(1f, 0f, 0f), world.Position);

        // A sibling move is ignored with the flag, and still reported afterwards without it.
        a.SetParent(null);
        Assert.False(local.SetFromTransform(b, true));
        // With the flag, the stored index stays 1 even though b is now at index 0.
        Assert.Equal(1, local.SiblingIndex);
        // Without the flag, the same move is reported and the index is updated to 0.
        Assert.True(local.SetFromTransform(b));
        Assert.Equal(0, local.SiblingIndex);
        b.localScale = new Vector3(2f, 2f, 2f);
        // A scale change alone is reported and stored.
        Assert.True(local.SetFromTransform(b));
        Assert.Equal(new Vector3(2f, 2f, 2f), local.LocalScale);
    }

    [Fact]
    public void GetRootSelectionOnlyKeepsTheHighestSelected()
    {
        EngineHost.Reset();
        var parent = new GameObject("p").transform;
        var child = new GameObject("c").transform;
        child.SetParent(parent);
        var grandchild = new GameObject("g").transform;
        grandchild.SetParent(child);
        var other = new GameObject("o").transform;
        Assert.True(parent.IsParentOf(grandchild));
        Assert.False(grandchild.IsParentOf(parent));
        // IsParentOf holds for a grandparent but not for the transform itself.
        Assert.False(parent.IsParentOf(parent));

        var selection = new[] { grandchild, child, other, parent, other };
        // The grandchild and child are dropped because their ancestor is selected, while order and
        // the duplicate "other" are kept.
        Assert.Equal(new[] { other, parent, other }, TransformHelper.GetRootSelectionOnly(selection));
        // The input array itself is left unchanged.
        Assert.Equal(grandchild, selection[0]);
        // The child stays when its parent is not in the selection.
        Assert.Equal(new[] { child }, TransformHelper.GetRootSelectionOnly(new[] { grandchild, child }));
    }
}
