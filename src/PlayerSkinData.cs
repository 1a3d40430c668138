/*
 * Asset listing the player skins. Each item carries run and jump sprite frames with their
 * animation times, a cost, and crown and shop sprites.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSkinItem {

    public string name;
    public int ID;
    public Sprite[] playerSpritesRun;
    public Sprite[] playerSpritesJump;
    public int cost;
    public Sprite spriteCrown;
    public Sprite spriteShopWhite;
    public Sprite spriteShopBlack;

    public float runAnimTime = 0.17f;
    public float jumpAnimTime = 0.46f;
}

[CreateAssetMenu(menuName = "PlayerSkinData")]
public class PlayerSkinData : ScriptableObject {
    public PlayerSkinItem[] playerSkinItems;
}
