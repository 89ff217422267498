using UnityEngine;

/// <summary>
/// The enemy's eyes: ViewChecker's line-of-sight check toward the players, with the view angle and
/// distance of the enemy's EnemyGeneralParameters.
/// </summary>
public class EnemyViewChecker : ViewChecker
{
    public static readonly string[] PlayerTags = { "Player/Player1", "Player/Player2" };

    EnemyGeneralParameters parameters;

    /// <summary>
    /// The nearest player in view at the last Check, or null.
    /// </summary>
    public GameObject SeenTarget { get; private set; }

    protected override void Start()
    {
        base.Start();
        parameters = GetComponent<Enemy>().ParameterTable.GeneralParameters;
    }

    /// <summary>
    /// Looks for the players and returns the nearest one in view (also kept as SeenTarget).
    /// </summary>
    public GameObject Check()
    {
        GameObject seen;
        CheckView(PlayerTags, out seen, parameters.ViewAngle, parameters.ViewDist);
        SeenTarget = seen;
        return seen;
    }
}
