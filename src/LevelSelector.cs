/*
 * Runs a world's level-selection screen. Start registers the info card's close callback, builds
 * the level buttons, may show the rate prompt, shows the gem total, and picks the opening
 * animation by where the player came from. Clicking a locked level routes through the buy dialog
 * and BuyLevelCallback, while an unlocked one opens the info card.
 */
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Events;

public class LevelSelector : MonoBehaviour { 

    public BuyScript buyScript;
    public RateUsScript rateUsScript;

    public GameObject cnvLevelInfo;
    public PanelDownAnimation pnlInfo;
    public LevelInfo levelInfo;
    public PanelInOutAnimation pnlSelector;

    public TextMeshProUGUI textGems;

    /// <summary>
    /// Level awaiting purchase; it is set in OpenLevelInfo and read when the buy dialog answers.
    /// </summary>
    private LevelObject _levelObject;

    public LevelMenuVisuals[] levelVisuals;

    void Start () {
        if (levelInfo != null) {
            levelInfo.SetCallBack_CloseLevelInfo(CloseLevelInfo);
        }
        else {
            Debug.LogError("No level info component in children found. Callback for closing info lvl not set");
        }

        for(int i=0;i<levelVisuals.Length;i++) {
            levelVisuals[i].StartLevelVisuals();
        }

        rateUsScript.CheckRateUs(false);
        textGems.text = "" + SaveManager.Instance.saveData.NumGems + "<sprite=1>"; ;

        if(GameManager.Instance.GetPreviousState() == State.WorldSelector) {
            pnlSelector.OpenFromSmallAnimation();
        }
        else {
            pnlSelector.OpenFromBigAnimation();
        }
    }

    public void OpenLevelInfo(LevelObject level) {
        //check if unlocked 

        if (!level.unlocked) {
            //inicializamos y lanzamos UI para comprar.
            Debug.Log("BUY");
            _levelObject = level;
            buyScript.InitBuy(level.Name, SaveManager.Instance.saveData.NumGems, level.cost, BuyLevelCallback);
            return;
        }

        levelInfo.FillWithData(level);
        cnvLevelInfo.gameObject.SetActive(true);
    }

    void BuyLevelCallback(bool value) {
        if (value) {
            // BuyScript only answers true when the cost was at most the gem count passed to it, so
            // the deduction starts from enough gems. The visuals are then rebuilt to show the
            // unlock.
            _levelObject.Unlock();
            SaveManager.Instance.saveData.NumGems -= _levelObject.cost;
            SaveManager.Instance.saveData.levelsBuyed++;
            SaveManager.Instance.SaveCloud(false);
            buyScript.UpdateMoneyText();

            for (int i = 0; i < levelVisuals.Length; i++) {
                levelVisuals[i].StartLevelVisuals();
            }
        }
        else {

        }
    }


    public void CloseLevelInfo() {
        pnlInfo.CloseWindow();
    }
    public void OpenBack() {
        // The scene change waits for the closing animation, which calls EndOpenBack when it
        // finishes.
        pnlSelector.CloseToSmallAnimation(EndOpenBack);
    }
    public void EndOpenBack() {
        MitedexSceneManager.Instance.OpenScene(SceneType.WorldSelector);
    }

 
}
