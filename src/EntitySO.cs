/*
 * Asset pairing an entity ID with its prefab and optimization settings.
 */
using UnityEngine;

public class EntitySO : ScriptableObject
{
    public string ID;
    public GameObject prefab;

    public OptimizedEntity optimization;
    public OptimizationType optimizationType;
}
