/*
 * Drives a purchase confirmation window. InitBuy fills the labels, stores a cost and a bool
 * callback, and shows the window. The player then confirms through TryToBuy or dismisses through
 * PressClose; each of these answers the callback at most once and closes the window. The clicked
 * flag is the shared state that enforces that single answer. Each request and each successful
 * purchase are also sent as Unity Analytics custom events.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngineInternal;
using System;

public class BuyScript : MonoBehaviour {

    string _elementName;
    int _playerMoney;
    int _buyCost;
    boolFunction _boolFunction;


    public TextMeshProUGUI nameText;
    public TextMeshProUGUI moneyText;
    public TextMeshProUGUI costText;
    public TextMeshProUGUI gemsTextReward;

    public PanelDownAnimation pnlDown;

    /// <summary>
    /// Starts true so neither button does anything until InitBuy has armed the window.
    /// </summary>
    private bool clicked = true;

    public void InitBuy(string name, int money, int cost, boolFunction function) {

        // On rejected input the window is not opened and the earlier stored state is kept.
        if (cost < 0 || function == null) {
            Debug.LogError("Or the cost is negative or the function is null");
            return;
        }

        _elementName = name.ToUpper();
        _playerMoney = money;
        _buyCost = cost;
        _boolFunction = function;

        nameText.text = _elementName;
        moneyText.text = "" + _playerMoney;
        costText.text = _buyCost.ToString();

        clicked = false;

        gameObject.SetActive(true);

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict.Add("name", name);
        dict.Add("user_money", money);
        dict.Add("cost", cost);

        UnityEngine.Analytics.Analytics.CustomEvent("tryToBuy", dict);

    }

    public void PressClose() {
        if (_boolFunction != null && !clicked)
            _boolFunction(false);

        clicked = true;

        CloseWindow();
    }

    public void TryToBuy() {
        // With too few gems nothing happens and the window stays open; for example, a cost of 300
        // with 250 gems does nothing.
        if (_buyCost <= _playerMoney && !clicked) {
            if (_boolFunction != null) {
                _boolFunction(true);
                clicked = true;
                CloseWindow();

                Dictionary<string, object> dict = new Dictionary<string, object>();
                dict.Add("name", _elementName);

                UnityEngine.Analytics.Analytics.CustomEvent("buy_element", dict);
            }
        }
    }

    void CloseWindow() {
        if (pnlDown != null) {
            pnlDown.CloseWindow();
        }
        else {
            gameObject.SetActive(false);
        }
    }

    public void UpdateMoneyText() {
        _playerMoney = SaveManager.Instance.saveData.NumGems;
        moneyText.text = ""+_playerMoney;
        gemsTextReward.text = ""+SaveManager.Instance.saveData.NumGems+"<sprite=1>";
    }

    public void UpdateMoneyBuyPanel() {
        _playerMoney = SaveManager.Instance.saveData.NumGems;
        moneyText.text = "" + _playerMoney;
    }
}
