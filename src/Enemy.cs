using UnityEngine;
using UniRx;

/// <summary>
/// Base of every enemy: its status, its senses (view, hearing, howls) and the behaviours all enemies
/// share. A subclass registers its own behaviours (SetScripts) and picks its first move on
/// discovering a player (SetFirstBehav).
/// </summary>
[RequireComponent(typeof(EnemyBehaviorController))]
[RequireComponent(typeof(EnemyViewChecker))]
public abstract class Enemy : MonoBehaviour, IDamageable, ICanListenHowl
{
    public EnemyStatusTable ParameterTable;
    public EnemyStatusOut statusOut;

    protected EnemyComponentData data;
    protected EnemyBehaviorController behavCon;
    protected EnemyViewChecker viewScript;
    protected EnemyStates currentState;

    EnemyStatusIn statusIn;
    SoundCalculate soundScript;
    EmitMagicParticle emitScript;
    float lastSeenTime;

    protected virtual void Awake()
    {
        statusIn = new EnemyStatusIn(ParameterTable);
        statusOut = statusIn.statusOut;
        soundScript = new SoundCalculate(ParameterTable.HearMultiple);
        behavCon = GetComponent<EnemyBehaviorController>();
        viewScript = GetComponent<EnemyViewChecker>();
        emitScript = GetComponent<EmitMagicParticle>();
        data = new EnemyComponentData
        {
            animator = GetComponent<Animator>(),
            navCon = GetComponent<NavController>(),
            transform = transform,
            behavCon = behavCon,
            statusOut = statusOut,
            aiScript = this,
            rigidScript = GetComponent<EnemyBehaviors>(),
        };
        data.methods = new EnemyGeneralMethods(data);
    }

    protected virtual void Start()
    {
        SetScripts();
        data.canFalter = true;
        currentState = EnemyStates.Normal;
        behavCon.SetBehavior((int)EnemyEnum.Normal);
    }

    /// <summary>
    /// The senses: a player in view is discovered; one out of sight for MissPlayerSecond is given up;
    /// a patrolling enemy that hears a footstep goes to see.
    /// </summary>
    protected virtual void Update()
    {
        var behav = behavCon.CurrentBehav_int;
        if (behav == (int)EnemyEnum.Die)
        {
            return;
        }
        var seen = viewScript.Check();
        if (seen != null)
        {
            lastSeenTime = Time.time;
            data.canChase = true;
            if (currentState != EnemyStates.Discover)
            {
                data.nextTarget = seen;
                SwitchToDiscoverState();
            }
        }
        else if (currentState == EnemyStates.Discover)
        {
            if (Time.time - lastSeenTime >= ParameterTable.GeneralParameters.MissPlayerSecond)
            {
                SwitchToNormalState();
            }
        }
        else if (behav == (int)EnemyEnum.Normal)
        {
            if (currentState == EnemyStates.Suspect)
            {
                // It has looked around: back to its patrol.
                SwitchToNormalState();
                return;
            }
            var noisyPosition = soundScript.GetNoisyPosition(this);
            if (noisyPosition != null)
            {
                SwitchToSuspectState((Vector3)noisyPosition);
            }
        }
    }

    /// <summary>
    /// Registers the behaviours every enemy has (EnemyEnum); subclasses add theirs after calling this.
    /// </summary>
    protected virtual void SetScripts()
    {
        behavCon.Add((int)EnemyEnum.Normal, new Normal((int)EnemyEnum.Normal, data));
        behavCon.Add((int)EnemyEnum.GoToNoisyPosition, new GoToNoisyPosition((int)EnemyEnum.GoToNoisyPosition, data));
        behavCon.Add((int)EnemyEnum.ListenHowl, new ListenHowl((int)EnemyEnum.ListenHowl, data));
        behavCon.Add((int)EnemyEnum.Damaged, new Falter((int)EnemyEnum.Damaged, data));
        behavCon.Add((int)EnemyEnum.LookAround, new LookAround((int)EnemyEnum.LookAround, data));
        behavCon.Add((int)EnemyEnum.Die, new EnemyDie((int)EnemyEnum.Die, data));
    }

    /// <summary>
    /// The first move on discovering a player.
    /// </summary>
    protected abstract void SetFirstBehav();

    protected virtual void SwitchToNormalState()
    {
        currentState = EnemyStates.Normal;
        data.canChase = false;
        behavCon.SetBehavior((int)EnemyEnum.Normal);
    }

    /// <summary>
    /// A player is found: "!" over the enemy, then its first move.
    /// </summary>
    protected void SwitchToDiscoverState()
    {
        currentState = EnemyStates.Discover;
        ShowCanvas(ParameterTable.GeneralParameters.Prefabs.ExclamationCanvas);
        SetFirstBehav();
    }

    // A footstep is heard: "?" over the enemy, and it goes to where the sound came from.
    void SwitchToSuspectState(Vector3 noisyPosition)
    {
        currentState = EnemyStates.Suspect;
        ShowCanvas(ParameterTable.GeneralParameters.Prefabs.QuestionCanvas);
        behavCon.SetBehavior((int)EnemyEnum.GoToNoisyPosition, noisyPosition);
    }

    void ShowCanvas(GameObject canvas_prefab)
    {
        var canvas = Instantiate(canvas_prefab, transform);
        Destroy(canvas, ParameterTable.GeneralParameters.CanvasDestroyTime);
    }

    /// <summary>
    /// HP falls and magic particles fly; the enemy falters (not again within FalterInterval) and then
    /// turns on the attacker; at HP 0 it dies.
    /// </summary>
    public virtual void DamageProcess(GameObject attacker, GameObject attackCollider, float attack)
    {
        if (behavCon.CurrentBehav_int == (int)EnemyEnum.Die)
        {
            return;
        }
        var general = ParameterTable.GeneralParameters;
        statusIn.Damage(attack);
        emitScript.Emit(general.EmitMagicAmount, general.EmitMagicPower);
        if (statusOut.Hp <= 0)
        {
            behavCon.SetBehavior((int)EnemyEnum.Die);
            return;
        }
        if (data.canFalter)
        {
            data.canFalter = false;
            Observable.Timer(System.TimeSpan.FromSeconds(general.FalterInterval))
                .Subscribe(_ => data.canFalter = true)
                .AddTo(this);
            data.nextTarget = attacker;
            currentState = EnemyStates.Discover;
            lastSeenTime = Time.time;
            behavCon.SetBehavior((int)EnemyEnum.Damaged, attacker);
        }
    }

    /// <summary>
    /// Another enemy howled at a player: unless already after one, this enemy comes too.
    /// </summary>
    public void ListenHowlProcess(GameObject howlingObject, GameObject targetPlayer)
    {
        if (currentState == EnemyStates.Discover)
        {
            return;
        }
        currentState = EnemyStates.Suspect;
        data.nextTarget = targetPlayer;
        behavCon.SetBehavior((int)EnemyEnum.ListenHowl, howlingObject, targetPlayer);
    }
}
