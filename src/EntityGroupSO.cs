/*
 * Named group of entity assets searched by ID in list order; the first match wins, and a miss
 * returns null.
 */
using System.Collections.Generic;
using UnityEngine;

public class EntityGroupSO : ScriptableObject
{
    public string groupID;
    public List<EntitySO> entityObjects;

    public EntitySO GetEntity(string id, bool debug = true)
    {
        for (int i = 0; i < entityObjects.Count; i++)
        {
            // Passing debug as false lets callers probe several groups without logging each miss.
            if (entityObjects[i].ID.Equals(id))
            {
                return entityObjects[i];
            }
        }
        if(debug)
            Debug.LogError("EG - Entity Group with ID: " + groupID + " NOT FOUND! --- ENTITY ID: " + id);
        return null;
    }
}
