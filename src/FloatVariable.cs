using UnityEngine;

/// <summary>
/// A float shared between scripts as an asset.
/// </summary>
[CreateAssetMenu(menuName = "Variables/Float")]
public class FloatVariable : ScriptableObject
{
    public float Value;
}
