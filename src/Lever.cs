/*
 * Each "Attack" collider entering the trigger toggles every linked LeverDoor, so hits alternately
 * open and close them.
 */
using UnityEngine;

public class Lever : MonoBehaviour
{
    [SerializeField]
    LeverDoor[] doors;

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Attack")
        {
            foreach (var door in doors)
            {
                door.PushedLever();
            }
        }
    }
}
