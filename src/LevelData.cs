/*
 * Serializable per-level progress record: unlock state, completion value, tries, best stars and
 * score.
 */
using UnityEngine;

[System.Serializable]
public class LevelData {

    public string Name = "NAME";
    public bool unlocked;
    public float Percentaje;
    public int NumTries;
    public int MaxStars;
    public int LevelScore;

}
