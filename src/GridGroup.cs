/*
 * Named group of grid entities with flags for showing the group and its help.
 */
using UnityEngine;

public class GridGroup : ScriptableObject
{
    public string groupName;
    public EntityGroupSO entities;
    public bool showGroup = false;
    public bool showGroupHelp = false;
}
