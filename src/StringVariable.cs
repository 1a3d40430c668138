using UnityEngine;

/// <summary>
/// A string shared between scripts as an asset.
/// </summary>
[CreateAssetMenu(menuName = "Variables/String")]
public class StringVariable : ScriptableObject
{
    public string Value;
}
