/*
 * Fills the end-of-level panel and handles its three exits: restart, back to the current world's
 * level list, or back to the world selector. A restart may be taken over by the rate prompt, which
 * then performs the restart itself when it is dismissed.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class EndGameInfo : MonoBehaviour {
    public TextMeshProUGUI lvlName;
    public TextMeshProUGUI lvlNum;
    public TextMeshProUGUI numStars;
    public Image star1, star2;

    public Sprite enableStar, disableStar;

    public void FillWithData(string _lvlName, int _lvlNum, int _pickUpStars) {
        lvlName.text = _lvlName;
        lvlNum.text = LocalizationManager.Instance.GetLocalizedValue("ficha_level")+_lvlNum;
        numStars.text = _pickUpStars+"/2";

        // Star count maps to sprites: 0 lights none, 1 lights the first, and 2 or more light both.
        if (_pickUpStars > 0) {
            star1.sprite = enableStar;
            if (_pickUpStars > 1) {
                star2.sprite = enableStar;
            }
            else {
                star2.sprite = disableStar;
            }
        }
        else {
            star1.sprite = disableStar;
            star2.sprite = disableStar;
        }

        // Level number 0 hides the number label and all star widgets.
        if(_lvlNum == 0) {
            lvlNum.gameObject.SetActive(false);
            star1.gameObject.SetActive(false);
            star2.gameObject.SetActive(false);
            numStars.gameObject.SetActive(false);
        }
    }

    public void OpenRestartLevel() {
      InfoScene infoScene =   GameObject.FindGameObjectWithTag("InfoScene").GetComponent<InfoScene>();
        bool rateUs = false;


        // The rate prompt is never offered on level number 0. When CheckRateUs(true) shows it, the
        // prompt closes the end panel and restarts on its own, so the restart here is skipped.
        if (GamePlayManager.Instance.currentLevel.levelObject.levelNumber != 0) {
            RateUsScript rateUsScript = infoScene.cnvRateUs.GetComponent<RateUsScript>();

            if (rateUsScript) {
               rateUs = rateUsScript.CheckRateUs(true);
            }
            else {
                Debug.Log("CANVAS RATE US NO AÑADIDO");
            }
        }
      

        if (!rateUs) { 
            GamePlayManager.Instance.RestartSameLevel();
        }
    }

    public void OpenLevelSelector() {

        AudioManager.Instance.SetMusicTime(0);
        AudioManager.Instance.PlayMenuSong();

        // World 0 goes to the world selector and worlds 1 to 3 go to their level lists. Any other
        // value opens nothing, although the menu music has already restarted.
        switch (GamePlayManager.Instance.currentLevel.levelObject.levelWorld) {
            case 0:
                MitedexSceneManager.Instance.OpenScene(SceneType.WorldSelector);
                break;
            case 1:
                MitedexSceneManager.Instance.OpenScene(SceneType.World1);
                break;
            case 2:
                MitedexSceneManager.Instance.OpenScene(SceneType.World2);
                break;
            case 3:
                MitedexSceneManager.Instance.OpenScene(SceneType.World3);
                break;
        }
        
    }
    public void OpenWorldSelector() {
        AudioManager.Instance.SetMusicTime(0);
        AudioManager.Instance.PlayMenuSong();
        MitedexSceneManager.Instance.OpenScene(SceneType.WorldSelector);
    }

}
