/*
 * Holds references to the scene's canvases and player; EndGameInfo finds it by the InfoScene tag.
 */
using UnityEngine;

public class InfoScene : MonoBehaviour {

    public GameObject cnvPause;
    public GameObject cnvGame;
    public GameObject cnvEndGame;
    public GameObject cnvCheckPoint;
    public GameObject cnvRateUs;
    public GameObject player;

    void Start() {

    }

}
