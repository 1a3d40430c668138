/*
 * Fills the pause panel and handles resuming or quitting to the level list. FillWithData also
 * stores tries and best percentage for the quit analytics and disables touch input; ResumeGame
 * turns touch input back on after running the registered close callback. Quitting resets time
 * scale, music and collected stars, logs a level-quit event to both Unity Analytics and Firebase,
 * and then opens the world's level list.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using Firebase.Analytics;

public class PauseInfo : MonoBehaviour {
    public TextMeshProUGUI lvlName;
    public TextMeshProUGUI lvlNum;
    public TextMeshProUGUI numStars;
    public TextMeshProUGUI percentaje;

    public Slider slider;
    public Image star1, star2;

    public Sprite enableStar;
    public Sprite disableStar;

    int nTries;
    float bestPercentaje;

    private UnityAction callBack_close;

    public void Awake() {

    }

    public void FillWithData(string _lvlName, int _lvlNum, int _numStars, float _percentaje, float _bestPercentaje, int _nTries) {
        nTries = _nTries;
        bestPercentaje = _bestPercentaje;

        lvlName.text = _lvlName;
        lvlNum.text = LocalizationManager.Instance.GetLocalizedValue("ficha_level") +" "  +_lvlNum;
        numStars.text = _numStars + "/2";
        percentaje.text = Mathf.RoundToInt(_percentaje * 100.0f) + "%";
        slider.value = _percentaje;

        if (_numStars > 0) {
            star1.sprite = enableStar;
            if (_numStars > 1)
                star2.sprite = enableStar;
            else
                star2.sprite = disableStar;
        }
        else {
            star1.sprite = disableStar;
            star2.sprite = disableStar;
        }

        // Level number 0 hides the number label and the panel's fifth child.
        if(_lvlNum == 0) {
            transform.GetChild(4).gameObject.SetActive(false);
            lvlNum.gameObject.SetActive(false);

        }

        TouchScreen.Instance.SetActive(false);
    }

    public void SetCallBackClose(UnityAction callback) {
        callBack_close = callback;
    }

    public void ResumeGame() {

        // With no close callback registered nothing happens and touch input stays disabled.
        if (callBack_close != null) {
            callBack_close();
            TouchScreen.Instance.SetActive(true);

        }
    }

    public void OpenLevelSelector() {

        GamePlayManager gpm = GamePlayManager.Instance;

        // Time scale is restored here so the next scene does not start at whatever speed the pause
        // left.
        Time.timeScale = 1f;

        AudioManager.Instance.SetMusicTime(0);
        AudioManager.Instance.PlayMenuSong();

        gpm.ResetStars();

        Dictionary<string, object> dic = new Dictionary<string, object>();
        dic.Add("best_percentaje", bestPercentaje);
        dic.Add("nTries", nTries);

        AnalyticsEvent.LevelQuit(lvlName.text, dic);

        // Flat level index with six levels per world: world 2 level 3 gives 6 + 3 = 9. World 0
        // gives a negative value, which is clamped to 0.
        int level = (gpm.currentLevel.levelObject.levelWorld - 1) * 6 + gpm.currentLevel.levelObject.levelNumber;
        level = Mathf.Max(level, 0);

        FirebaseAnalytics.LogEvent(
            FirebaseAnalytics.EventLevelEnd,
            new Parameter(FirebaseAnalytics.ParameterLevel, level),
            new Parameter(FirebaseAnalytics.ParameterCurrency, gpm._nPickUpGems),
            new Parameter(FirebaseAnalytics.ParameterQuantity, gpm._nTries-1),
            new Parameter(FirebaseAnalytics.ParameterValue, gpm.GetBestPercentaje()));

        // Only worlds 1 to 3 change scene; for world 0 the panel stays, although touch input is
        // re-enabled below.
        switch (GamePlayManager.Instance.currentLevel.levelObject.levelWorld) {
            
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

        TouchScreen.Instance.SetActive(true);
    }
    public void OpenPause() {
        GamePlayManager.Instance.OpenPauseWindow();
    }
}
