/*
 * Runs a timed gift button. When the gift is available, a click grants gemsToAdd gems, saves, and
 * starts an eight-hour cooldown; unless ad removal was bought, a rewarded video must play first.
 * The cooldown's end time is stored as a string in the save data. Update counts the cooldown down
 * on a text label and a radial mask, and GemsAnimation counts the displayed total up after the
 * grant.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;

public class Gift : MonoBehaviour {
   
    public Image mask;
    public TextMeshProUGUI tempText;

    public Animator giftAnim;
    public TextMeshProUGUI shards;

    public TextMeshProUGUI shardsToAdd;
    public int gemsToAdd = 250;

    DateTime dateObjective;
    float dif;
    TimeSpan timeSpanAct;
    float timeAct;

    private bool _active = true;

    void Start() {
        // 28800 seconds equals the eight hours set in GiveGift_OK, so the fill runs from 1 to 0
        // over one cooldown; with 4 hours left it is 14400 / 28800 = 0.5.
        dif = 28800;
        DateTime dateParsed = DateTime.Parse(SaveManager.Instance.saveData.dateToGift);
        
        // A stored time already in the past leaves the gift available.
        if (dateParsed < DateTime.Now) {
        }
        else {
            dateObjective = dateParsed;
            _active = false;
        }
        
    }

    void Update() {
        if (!_active) {
            timeSpanAct = dateObjective - DateTime.Now;
            timeAct = (float)timeSpanAct.TotalSeconds;
            if (timeSpanAct.TotalSeconds <= 0) {
                _active = true;
                timeAct = 0;
                tempText.text = "";
            }
            else {
                tempText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", timeSpanAct.Hours, timeSpanAct.Minutes, timeSpanAct.Seconds);
            }

            mask.fillAmount = (timeAct / dif);
        }
    }

    public void ClickGift() {

        if (!_active)
            return;
        if (SaveManager.Instance.saveData.NoAdsBought) {
            GiveGift_OK();
        }
        else {
            // Both failure callbacks do nothing, so a skipped or failed video leaves the gift
            // clickable.
            AdManager.Instance.ShowRewardBasedVideo(GiveGift_OK, GiveGift_FAIL, GiveGift_FAIL);
        }
    }

    public void GiveGift_OK() {
        shards.text = "" + SaveManager.Instance.saveData.NumGems + "<sprite=1>";
        shardsToAdd.text = "+" + gemsToAdd;
        _active = false;
        dateObjective = DateTime.Now.AddHours(8);
        SaveManager.Instance.saveData.dateToGift = dateObjective.ToString();
        SaveManager.Instance.saveData.NumGems += gemsToAdd;
        SaveManager.Instance.SaveCloud(false);
        GamePlayManager.Instance.ResetTimeAds();

        shards.gameObject.SetActive(true);
        StartCoroutine(GemsAnimation());

        giftAnim.SetTrigger("tgGift");
    }

    public IEnumerator GemsAnimation() {

        float duration = 1f;
        float time = 0;

        while (time < duration) {
            time += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }


        duration = .5f;
        time = 0f;
        // Relies on NumGems having been raised before the coroutine starts. With 1250 after a 250
        // grant, it counts from 1000 to 1250 over half a second, after about one second of fixed
        // steps.
        int gemsStart = SaveManager.Instance.saveData.NumGems - gemsToAdd;
        int gemsEnd = gemsStart + gemsToAdd;
        float number = gemsStart;

        while (time < duration) {
            number = Mathf.Lerp(gemsStart, gemsEnd, time / duration);
            int numInt = Mathf.RoundToInt(number);
            shards.text = ""+numInt + "<sprite=1>";
            time += Time.deltaTime;
            yield return null;
        }

        shards.text = "" + gemsEnd + "<sprite=1>";
        shards.gameObject.SetActive(false);
    }

    public void GiveGift_FAIL() {

    }
}
