/*
 * Shows the details card for an unlocked level and offers play and back actions. FillWithData
 * writes the level's scene name into the shared sceneSelected variable and fills the labels.
 * OpenLevel loads the scene named by currentScene, and OpenBack runs a close callback that the
 * owning selector registers beforehand.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class LevelInfo : MonoBehaviour {
    public TextMeshProUGUI numLvl;
    public TextMeshProUGUI nameLvl;
    public TextMeshProUGUI numStars;
    public TextMeshProUGUI percentaje;

    public Slider slider;
    public Image imgLevelBar;
    public Image star1, star2;

    public Sprite starEnable;
    public Sprite starDisable;

    public Sprite sp_lvlCompleted;
    public Sprite sp_lvlNOCompleted;

    public StringReference currentScene;
    public StringVariable sceneSelected;

    UnityAction callback_CloseLevelInfo;
    private int _numLvl;

    public void FillWithData(LevelObject levelObject) {
        if (sceneSelected) {
            sceneSelected.Value = levelObject.SceneName;
        }

        nameLvl.text = levelObject.Name;
        numLvl.text = LocalizationManager.Instance.GetLocalizedValue("ficha_level") + " " +levelObject.levelNumber;
        numStars.text = levelObject.MaxStars+"/2";
        // Percentaje is a fraction: 0.456 shows as 46% and sets the slider to 0.456. Only a value
        // of 1 or more uses the completed bar sprite.
        percentaje.text = Mathf.RoundToInt(levelObject.Percentaje * 100.0f) + "%";
        slider.value = levelObject.Percentaje;

        if (slider.value < 1) {
            imgLevelBar.sprite = sp_lvlNOCompleted;
        }
        else {
            imgLevelBar.sprite = sp_lvlCompleted;

        }
       
        if (levelObject.MaxStars > 0) {
            star1.sprite = starEnable;
            if (levelObject.MaxStars > 1)
                star2.sprite = starEnable;
            else
                star2.sprite = starDisable;
        }
        else {
            star1.sprite = starDisable;
            star2.sprite = starDisable;
        }
    }

    public void SetCallBack_CloseLevelInfo(UnityAction callback) {
        callback_CloseLevelInfo = callback;
    }

    public void OpenLevel() {
        SceneManager.LoadScene(currentScene.Value, LoadSceneMode.Single);
    }

    public void OpenBack() {
        // Without a registered callback the card stays open and only an error is logged.
        if (callback_CloseLevelInfo != null) {
            callback_CloseLevelInfo();
        }
        else {
            Debug.LogError("No callback function for closing the info window");
        }
    }

}
