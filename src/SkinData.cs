/*
 * Asset listing color skins, each a named pair of colors with an ID and cost.
 */
using UnityEngine;

[System.Serializable]
public class SkinItem {

    public string name;
    public int ID;
    public Color colorA;
    public Color colorB;
    public int cost;

}

[CreateAssetMenu(menuName = "SkinData")]
public class SkinData : ScriptableObject{
    public SkinItem[] skinItems;
}
