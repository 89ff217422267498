/*
 * A door that each lever push toggles between open and closed.
 */
using UnityEngine;

public class LeverDoor : Door
{

    public void PushedLever()
    {
        OperateDoor();
    }
}
