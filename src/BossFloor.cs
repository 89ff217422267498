/*
 * Tracks burning areas on the boss floor and damages any player standing in one. When an object
 * tagged "BigFire" enters this trigger, a fire-zone effect is spawned at its position and kept in
 * a list for BurningAreaContinueSecond, then removed and destroyed. Every frame each player's
 * position is tested against every zone, and the result is written to that player's reactive flag.
 * The flag turning true starts a repeating damage timer, and turning false stops it. Start must
 * run before Update, because Start builds the player list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

public class BossFloor : MonoBehaviour {

    public FoxParameters parameters;

    List<GameObject> fireZones;

    List<PlayerComponents> playerDatas;

    GameObject fireZone;

    private void Start() {
        fireZones = new List<GameObject>();

        // Start throws if either tag has no object, since GetComponent is called on each result.
        var players = new [] { GameObject.FindGameObjectWithTag("Player/Player1"),
                                      GameObject.FindGameObjectWithTag("Player/Player2") };

        playerDatas = new List<PlayerComponents>();
        foreach (var player in players) {
            var pComp =
                new PlayerComponents(player.GetComponent<PlayerController>(), player.GetComponent<PlayerCollider>(), parameters, ApplyDamage);
            playerDatas.Add(pComp);
        }
    }

    private void Update() {
        foreach (var pData in playerDatas) {
            var isInAnyArea = false;
            foreach (var fireZone in fireZones) {
                // Only the player's height is zeroed before subtracting; the zone position is used
                // as it is.
                var distToFire = Vector3.Scale(pData.controller.transform.position, new Vector3(1f, 0f, 1f)) - fireZone.transform.position;
                if (distToFire.magnitude < parameters.BigFireRadius) {
                    isInAnyArea = true;
                }
            }
            // Written every frame, but the flag's stream passes DistinctUntilChanged, so repeating
            // a value never restarts the timer.
            pData.isInArea.Value = isInAnyArea;
        }
    }

    // Out of every zone when the floor goes, so no damage timer outlives it.
    private void OnDestroy() {
        foreach (var pData in playerDatas) {
            pData.isInArea.Value = false;
        }
    }

    /// <summary>
    /// Handed to each PlayerComponents as the callback its timer fires; this floor is passed as the
    /// damage source.
    /// </summary>
    void ApplyDamage(PlayerController con) {
        con.DamageProcess(gameObject, null, parameters.BurningAreaDamage);
    }

    private void OnTriggerEnter(Collider collider) {
        if (collider.tag == "BigFire") {
            var _fireZone = Utility.Effects.EffectContainer.Instance["FireZone"].Play(collider.transform.position, Quaternion.identity).gameObject;

            fireZones.Add(_fireZone);

            // The zone leaves the list in the same callback that destroys it, so Update stops
            // testing it.
            Observable.Timer(TimeSpan.FromSeconds(parameters.BurningAreaContinueSecond))
                .Take(1)
                .Subscribe(_ => {
                    fireZones.Remove(_fireZone);
                    Destroy(_fireZone);
                });

            Utility.Effects.EffectContainer.Instance["BigFireExplosion"].Play(collider.transform);

            AudioManager.Instance.PlaySE("FireExplosion", 0f);
            // The BigFire object is used up on contact.
            Destroy(collider.gameObject);
        }
    }

    /// <summary>
    /// Per-player bundle holding the in-area flag and the handle of that player's running damage
    /// timer.
    /// </summary>
    class PlayerComponents {
        public PlayerController controller;
        public PlayerCollider pCol;
        public ReactiveProperty<bool> isInArea;

        private IDisposable damageDisposable;

        public PlayerComponents(PlayerController _controller, PlayerCollider _pCol, FoxParameters parameters, Action<PlayerController> applyDamage) {
            controller = _controller;
            pCol = _pCol;
            isInArea = new ReactiveProperty<bool>();
            isInArea.Value = false;

            // Publish().RefCount() lets both Where branches share one DistinctUntilChanged
            // subscription.
            var changed = isInArea.DistinctUntilChanged().Publish().RefCount();

            changed.Where(p => p)
                   .Subscribe(_ => {
                       // Timer(0, interval) hits at once on entry and then every interval; with
                       // 0.5 s, hits come at 0, 0.5 and 1.0 s while the player stays inside.
                       damageDisposable =
                        Observable.Timer(TimeSpan.FromSeconds(0), TimeSpan.FromSeconds(parameters.BurningAreaInterval_sec))
                            .Subscribe(__ => {
                                applyDamage(controller);
                            });
                   });

            changed.Where(p => !p)
                   .Subscribe(_ => {
                       // The null check covers the false the property emits on subscription,
                       // before any timer exists.
                       if(damageDisposable != null) {
                           damageDisposable.Dispose();
                           damageDisposable = null;
                       }
                   });
        }
    }
}
