/*
 * Holds the grid groups and resolves entity IDs and group names against them.
 */
using System.Collections.Generic;
using UnityEngine;

public class GridSettings : ScriptableObject
{
    public List<GridGroup> groups;

    public EntitySO GetEntity(string ID)
    {
        for (int i = 0; i < groups.Count; i++)
        {
            // Each group's entity set is probed quietly, and one error is logged only after all of
            // them miss.
            EntitySO entitySO = groups[i].entities.GetEntity(ID, false);
            if (entitySO != null)
            {
                return entitySO;
            }
        }

        Debug.LogError("GS - Entity Object with ID: " + ID + " NOT FOUND!");
        return null;
    }

    public int GetGroupIndex(string groupID)
    {
        int index = 0;
        for (int i = 0; i < groups.Count; i++)
        {
            if (groups[i].groupName.Equals(groupID))
            {
                return i;
            }
        }

        // An unknown group name returns 0, the index of the first group.
        return index;
    }
}
