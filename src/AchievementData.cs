/*
 * Serializable records describing achievements: each item names a type, an operation and a target
 * value, plus per-platform IDs.
 */
using UnityEngine;


// Serializable
[System.Serializable]
public class AchievementData {
    public AchievementItem[] items;
}
[System.Serializable]
public class AchievementItem {

    public string achievementName;
    public AchievementType achievementType;
    public Operation operaionType;
    public int valueNeeded;
    public string androidId;
    public string iOSId;
}
