/*
 * Serializable grid size, plus the grid's entities stored as one string.
 */
using UnityEngine;
using System;

[Serializable]
public class GridData 
{
    public int width;
    public int height;
    public string entitiesData;
}
