/*
 * Moves a door between two marker positions. Callers only change isOpen, and Update starts a
 * one-second tween to the matching marker's local position when the flag has changed since the
 * previous frame.
 */
using DG.Tweening;
using UnityEngine;

public class Door : MonoBehaviour
{
    [SerializeField]
    GameObject closePosition;
    [SerializeField]
    GameObject openPosition;
    [SerializeField]
    bool isOpen;
    bool wasOpen = false;

    // Use this for initialization
    public virtual void Start()
    {

    }

    // Update is called once per frame
    public virtual void Update()
    {
        if (isOpen && !wasOpen)
        {
            transform.DOLocalMove(openPosition.transform.localPosition, 1);
        }
        else if (!isOpen && wasOpen)
        {
            transform.DOLocalMove(closePosition.transform.localPosition, 1);
        }

        // Recording last frame's state makes each change start one tween instead of one per frame;
        // isOpen set in the inspector tweens open on the first frame.
        wasOpen = isOpen;
    }

    public void OperateDoor()
    {
        isOpen = !isOpen;
    }

    public void OpenDoor()
    {
        isOpen = true;
    }

    public void CloseDoor()
    {
        isOpen = false;
    }
}
