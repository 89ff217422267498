using UnityEngine;

/// <summary>
/// On the player's camera (tagged "MainCamera"): follows its character from behind and turns with
/// the CameraEulerAngle input. The character's movement is relative to its yaw.
/// </summary>
public class PlayerCamera : MonoBehaviour
{
    /// <summary>
    /// Position relative to the character, turned by the camera's rotation.
    /// </summary>
    [SerializeField]
    Vector3 offset = new Vector3(0f, 2f, -6f);

    /// <summary>
    /// Degrees per second at a full stick.
    /// </summary>
    [SerializeField]
    float turnSpeed = 120f;

    [SerializeField]
    float minPitch = -20f;

    [SerializeField]
    float maxPitch = 60f;

    Transform character;
    PlayerInput input;
    float pitch;
    float yaw;

    void Start()
    {
        var player = GetComponentInParent<Player>();
        character = player.Character.transform;
        input = player.GetComponent<PlayerInput>();
        pitch = transform.eulerAngles.x;
        yaw = transform.eulerAngles.y;
    }

    void LateUpdate()
    {
        // x turns the pitch and y the yaw (PlayerInput fills x from the vertical stick).
        Vector3 turn = input.TryGetInput<Vector3>(this, InputEnum.CameraEulerAngle);
        pitch = Mathf.Clamp(Mathf.DeltaAngle(0f, pitch + turn.x * turnSpeed * Time.deltaTime), minPitch, maxPitch);
        yaw = Mathf.Repeat(yaw + turn.y * turnSpeed * Time.deltaTime, 360f);
        transform.rotation = Quaternion.Euler(pitch, yaw, 0f);
        transform.position = character.position + transform.rotation * offset;
    }

    /// <summary>
    /// The stick vector (x right, z forward) turned by the camera's yaw into a world direction.
    /// </summary>
    public Vector3 ToWorldDirection(Vector3 stick)
    {
        return Quaternion.Euler(0f, yaw, 0f) * stick;
    }
}
