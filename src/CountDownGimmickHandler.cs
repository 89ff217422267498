/*
 * Opens a door when an "Attack"-tagged collider enters the trigger, then closes it after countTime
 * seconds. A new hit restarts the countdown from the full time.
 */
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class CountDownGimmickHandler : MonoBehaviour
{
    [SerializeField]
    Door door;
    [SerializeField, Range(0, 500)]
    int countTime;
    bool countResetted = false;
    Coroutine countDownCoroutine;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Attack")
        {
            OnStartCountDown();
            if (countDownCoroutine != null)
            {
                StopCoroutine(countDownCoroutine);
            }
            countDownCoroutine = StartCoroutine(CountDown());

        }
    }

    IEnumerator CountDown()
    {
        // Raising the flag for one frame makes any other running countdown stop at its next check,
        // before this one clears it and starts counting.
        countResetted = true;
        yield return null;
        countResetted = false;

        int time = countTime;
        // For countTime 3 it logs 2, 1 and 0, waiting a second after each, so the door closes
        // about three seconds later; 0 closes it after one frame.
        while (time > 0)
        {
            if(countResetted)
            {
                yield break;
            }
            time--;
            Debug.Log(time);
            yield return new WaitForSeconds(1);
        }

        if (countResetted) yield break;
        OnEndCountDown();

    }

    protected virtual void OnStartCountDown()
    {
        door.OpenDoor();
    }

    protected virtual void OnEndCountDown()
    {
        door.CloseDoor();
    }
}
