/*
 * Holds UI references for one entry in the player-skin shop: name, preview images, select and buy
 * buttons, frame, selected marker and price.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using TMPro;

public class PanelPlayerSkin : MonoBehaviour {

    public TextMeshProUGUI txtName;
    public Image imgPlayerWhite;
    public Image imgPlayerBlack;

    public Button btSelect;
    public Button btBuy;

    public Image imgFrame;
    public GameObject txtSelected;
    public TextMeshProUGUI txtPrice;
}
