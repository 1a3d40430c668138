using UnityEngine;

/// <summary>
/// A bool shared between scripts as an asset.
/// </summary>
[CreateAssetMenu(menuName = "Variables/Bool")]
public class BoolVariable : ScriptableObject
{
    public bool Value;
}
