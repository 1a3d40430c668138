/*
 * Scene component for laying out a level on a grid. It holds the painting state, the list of
 * placed objects with their cell coordinates and variant, and lookup tables for entity textures
 * and IDs. CreateRoom marks a room as generated with one variant selected, and DestroyRoom removes
 * every placed object and clears the list. The neighbour lookup finds a placed item one cell away
 * in a given direction with the same variant.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

[Serializable]
public class Variant
{
    public int id;

    public Variant(int id)
    {
        this.id = id;
    }
}

/// <summary>
/// One placed object: its instance, its entity and group IDs, its cell position, its grid group and
/// the variant it belongs to.
/// </summary>
[Serializable]
public class VariantItem
{
    public GameObject obj;
    public string ID;
    public string groupID;
    public int type;
    public float x;
    public float y;
    public string gridGroup;
    public int variantId;

    public VariantItem(GameObject obj, string ID, string groupID, float x, float y, string gridGroup, int variantId)
    {
        this.obj = obj;
        this.ID = ID;
        this.groupID = groupID;
        this.x = x;
        this.y = y;
        this.gridGroup = gridGroup;
        this.variantId = variantId;
    }
}

public class SceneGUIData
{
    public string ID;
    public int variant;
    public string gridGroup;
    public Texture2D texture;
    public int count;
}

[Serializable]
public class Grid : MonoBehaviour
{
    public bool showGrid;
    public bool showHelp = true;
    public Color colorGrid = Color.white;
    public Color colorGridCentral = Color.red;
    public int levelSizeX;
    public int levelSizeY;
    public GridAlign align;
    public int variantsSelected;
    public Variant[] variants;
    public List<VariantItem> variantsItems = new List<VariantItem>();

    public GameObject objToPaint;
    public string currentID;
    public Vector2 currentTexture;
    public bool roomGenerated;
    public Transform parentActual;
    public int groupIndex;
    public string levelName = string.Empty;
    public Vector2 buttonClicked;

    public Texture2D[][] entityTextures;
    public string[][] entityIds;
    public List<SceneGUIData> entityCount;

    public void CreateRoom()
    {
        roomGenerated = true;
        variants = new Variant[1];
        variantsSelected = 0;
    }

    public void DestroyRoom()
    {
        for (int i = 0; i < variantsItems.Count; i++)
        {
            // DestroyImmediate removes the objects at once, which also works outside play mode.
            DestroyImmediate(variantsItems[i].obj);
        }
        variantsItems.Clear();
        roomGenerated = false;
    }

    /// <summary>
    /// Direction 0 is y+1, 1 is y-1, 2 is x-1 and any other value is x+1. For cell (3,4) with
    /// direction 2 it checks (2,4), and the first item at that cell with the same variantId is
    /// returned, otherwise null.
    /// </summary>
    private VariantItem GetSameNeighbour(string ID, int variant, int x, int y, int dir, List<VariantItem> list)
    {
        int xn = x;
        int yn = y;
        
        if(dir == 0)
        {
            yn++;
        }
        else if(dir == 1)
        {
            yn--;
        }
        else if(dir == 2)
        {
            xn--;
        }
        else
        {
            xn++;
        }

        for (int i = 0; i < list.Count; i++)
        {
            if(list[i].x == xn && list[i].y == yn && variant == list[i].variantId)
            {
                return list[i];
            }
        }
        return null;
    }

    public void OptimizeWalls(Transform parent)
    {
        
    }

}
