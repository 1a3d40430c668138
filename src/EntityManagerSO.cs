/*
 * Finds entity groups by group ID, and entities by ID across all groups, logging an error and
 * returning null when nothing matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityManagerSO : ScriptableObject
{
    public List<EntityGroupSO> entityGroups;

    public EntityGroupSO GetGroup(string groupID)
    {
        for (int i = 0; i < entityGroups.Count; i++)
        {
            if (entityGroups[i].groupID.Equals(groupID))
            {
                return entityGroups[i];
            }
        }
        Debug.LogError("EM - Entity Group with ID: " + groupID + " NOT FOUND!");
        return null;
    }

    public EntitySO GetEntity(string ID)
    {
        for (int i = 0; i < entityGroups.Count; i++)
        {
            // Groups are probed quietly in list order, so one error is logged only after every
            // group misses, and an ID found in two groups resolves to the earlier one.
            EntitySO entitySO = entityGroups[i].GetEntity(ID, false);
            if (entitySO != null)
            {
                return entitySO;
            }
        }

        Debug.LogError("EM - Entity Object with ID: " + ID + " NOT FOUND!");
        return null;
    }
}
