/*
 * Base Unity component that collects each physics step's movement requests from subclasses and
 * applies them to the required Rigidbody in FixedUpdate, then clears them. Coroutines set isFinish
 * after a delay, optionally firing an Animator trigger first. Start fetches the Rigidbody and
 * Animator, so FixedUpdate relies on it having run.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(Animator))]
public abstract class Behaviors : MonoBehaviour {
    [System.NonSerialized]
    public bool isFirstCall = default, isFinish = default, isFinally = default;
    protected Rigidbody rigid;
    [System.NonSerialized]
    public Vector3 moveDirection, force;
    [System.NonSerialized]
    public ForceMode forceMode;
    protected Coroutine counter;
    protected bool isSetVelocityZero = default;
    protected Animator animator;
    protected Behaviors() { }
    protected virtual void Awake() { }
    protected virtual void Start() {
        rigid = GetComponent<Rigidbody>();
        animator = GetComponent<Animator>();
        moveDirection = Vector3.zero;
        force = Vector3.zero;
        forceMode = ForceMode.Force;
        isFirstCall = true;
        isFinish = false;
        isFinally = false;
        isSetVelocityZero = true;
    }
    protected virtual void FixedUpdate() {
        if (isSetVelocityZero) {
            // Keeps only vertical velocity, so (3, -2, 5) becomes (0, -2, 0) and falling still
            // carries over.
            rigid.velocity = Vector3.Scale(rigid.velocity, new Vector3(0, 1, 0));
        }
        // Turns the requested displacement into velocity for one step: 0.1 with a 0.02 step adds
        // 5.
        rigid.velocity += moveDirection / Time.fixedDeltaTime;
        rigid.AddForce(force, forceMode);
        // Requests last one step and must be set again each step.
        moveDirection = Vector3.zero;
        force = Vector3.zero;
        forceMode = ForceMode.Force;
    }
    protected virtual void Update() { }
    public void Finish() => isFinish = true;
    /// <summary>
    /// </summary>
    /// <param name="triggerName"></param>
    protected void SetTrigger(string triggerName) => animator.SetTrigger(triggerName);
    protected void StartBehavFinishCounter(float second) => counter = StartCoroutine(Counter(second, Finish));
    protected IEnumerator Counter(float second, System.Action method) {
        yield return new WaitForSeconds(second);
        method();
        // Clears the handle only for finish counters.
        if (method == Finish) counter = null;
    }
    protected IEnumerator AnimationCounter(float second, string triggerName) {
        yield return new WaitForSeconds(second);
        SetTrigger(triggerName);
        Finish();
    }
}
