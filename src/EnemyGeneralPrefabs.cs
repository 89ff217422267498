/*
 * Stores the two canvas prefabs for the exclamation and question icons and exposes them read-only.
 * EnemyGeneralParameters.Prefabs links to an asset of this type.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObject/Enemy/GeneralPrefabs")]
public class EnemyGeneralPrefabs : ScriptableObject
{
    [SerializeField] GameObject exclamationCanvas;
    [SerializeField] GameObject questionCanvas;
    public GameObject ExclamationCanvas => exclamationCanvas;
    public GameObject QuestionCanvas => questionCanvas;
}
