/*
 * Level asset holding progress data and a link to the level it unlocks.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Level Data")]
public class LevelObject : ScriptableObject
{
    public int levelNumber;
    public int levelWorld;
    public AudioClip music = null;
    public string ID = "levelID";
    public string Name = "NAME";
    public string SceneName = string.Empty;
    public bool unlocked;
    public float Percentaje;
    public int NumTries;
    public int MaxStars ;
    public int LevelScore;
    public int cost = 300;
    public LevelObject unlocksLevel;

    public void Unlock()
    {
        // A call on an already unlocked level is passed down the chain, so each call unlocks the
        // first locked level: with A unlocked and B locked, A.Unlock() unlocks B.
        if (!unlocked)
        {
            Debug.Log("Unlock: " + Name);
            unlocked = true;
        }
        else if (unlocksLevel != null)
        {
            Debug.Log(Name + " Next");
            unlocksLevel.Unlock();
        }
    }
}
