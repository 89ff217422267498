using UnityEngine;

/// <summary>
/// The scenes as the engine would load them: each name is registered with the builders of its objects.
/// Scenes the game loads that hold nothing of the game ("GameOver", "STAGE0_BOSS MOVIE END",
/// "Scenes/StoryScene") load empty.
/// </summary>
public static class Scenes
{
    /// <summary>Layer names of the project settings, by layer number.</summary>
    public static readonly string[] Layers =
    {
        "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
        "Field", "Player", "BossTail", "Camera1", "Camera2",
    };

    public static void Register()
    {
        LayerMask.SetLayers(Layers);
        EngineHost.RegisterScene("STAGE0", () =>
        {
            FlowBuild.Managers();
            PlayerBuild.Stage0();
            PlayerBuild.Stage0Props();
            EnemyBuild.Stage0();
            FlowBuild.Stage0();
        });
        EngineHost.RegisterScene("STAGE0_BOSS MOVIE", () =>
        {
            FlowBuild.Managers();
            FoxBuild.Boss();
            PlayerBuild.Boss();
            FlowBuild.SplitScreen();
        });
        EngineHost.RegisterScene("TestScene", TestSceneBuild.Build);
    }
}
