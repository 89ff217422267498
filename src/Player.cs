using UnityEngine;

/// <summary>
/// The player's root, beside PlayerInput. It builds the status from the settings, hands it to the
/// character's components, drives the character's controller with this player's input every
/// frame, and pulls in the magic particles nearest to its character.
/// </summary>
public class Player : MonoBehaviour
{
    public PlayerScriptableObjects scriptableObjects;

    /// <summary>
    /// The character child (tagged "Player/Player1" or "Player/Player2").
    /// </summary>
    public GameObject Character;

    [System.NonSerialized]
    public PlayerStatusOut statusOut;

    PlayerStatusIn statusIn;
    PlayerInput input;
    PlayerController controller;
    Collider characterCollider;

    void Awake()
    {
        // Before any Start: the character's components read the status from their Start on.
        statusIn = new PlayerStatusIn(scriptableObjects);
        statusOut = statusIn.statusOut;
        controller = Character.GetComponent<PlayerController>();
        controller.SetStatusIn(statusIn);
        Character.GetComponent<PlayerBehaviors>().SetStatusIn(statusIn);
        Character.GetComponent<PlayerCollider>().SetStatusIn(statusIn);
        characterCollider = Character.GetComponent<CapsuleCollider>();
        input = GetComponent<PlayerInput>();
    }

    void Update()
    {
        controller.controll(input);
        statusIn.DecreaseGauge(Time.deltaTime);
    }

    /// <summary>
    /// Every magic particle (thrown out by EmitMagicParticle) is pulled toward the nearest
    /// character with MagicPickUpPower, and collected when it touches that character's collider.
    /// </summary>
    void FixedUpdate()
    {
        var players = FindObjectsOfType<Player>();
        foreach (var particle in GameObject.FindGameObjectsWithTag("MagicParticle"))
        {
            Vector3 position = particle.transform.position;
            if (Nearest(players, position) != this)
            {
                continue;
            }
            float reach = particle.GetComponent<Collider>().bounds.extents.x;
            if ((characterCollider.ClosestPointOnBounds(position) - position).sqrMagnitude <= reach * reach)
            {
                statusIn.AddMagicParticle();
                Destroy(particle);
                continue;
            }
            Vector3 toCharacter = (Character.transform.position - position).normalized;
            particle.GetComponent<Rigidbody>().AddForce(toCharacter * scriptableObjects.otherParameters.MagicPickUpPower);
        }
    }

    static Player Nearest(Player[] players, Vector3 position)
    {
        Player nearest = null;
        float nearestDist = Mathf.Infinity;
        foreach (var player in players)
        {
            float dist = (player.Character.transform.position - position).sqrMagnitude;
            if (dist < nearestDist)
            {
                nearest = player;
                nearestDist = dist;
            }
        }
        return nearest;
    }
}
