/*
 * Holds references to the player's three attack box colliders, trail, coop area collider and
 * attack rotation offset. AttackColliders is not serialized and stays null until
 * InitiateAttackCollider builds it from the three fields, so that call must come before the array
 * is read.
 */
using System;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Player/ColliderTable")]
public class PlayerColliderTable : ScriptableObject
{
    public BoxCollider AttackCollider1;
    public BoxCollider AttackCollider2;
    public BoxCollider AttackCollider3;
    public TrailRenderer AttackTrail;

    public SphereCollider CoopAreaCollider;

    public Vector3 AttackColliderRotationOffset;

    [NonSerialized] public BoxCollider[] AttackColliders;

    public void InitiateAttackCollider()
    {
        AttackColliders = new BoxCollider[3] { AttackCollider1, AttackCollider2, AttackCollider3 };
    }
}
