/*
 * Runs a free gift with an 8-hour cooldown. Start reads the saved unlock time; if that time is
 * still ahead, the gift starts locked and dimmed, and Update counts down, showing HH:MM and
 * draining the mask until it re-enables. ClickGift grants the gift directly for no-ads owners and
 * otherwise through a rewarded ad. GiveGift_OK adds the gems, stores the next unlock time, saves
 * to the cloud and animates the counter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class BuyGift : MonoBehaviour {

	public Image mask;
	public TextMeshProUGUI tempText;
	public TextMeshProUGUI text1;
	public TextMeshProUGUI text2;
	public Image imgShards;
	public BuyScript buyScript;
	public Animator giftAnim;
	public TextMeshProUGUI shards;
	public TextMeshProUGUI shardsToAdd;
	
	public int gemsToAdd = 100;

	/// <summary>
	/// True means the gift can be claimed; Update returns at once in that state.
	/// </summary>
	private bool _active = true;
	private System.DateTime dateObjective;
	private float dif;
	private System.TimeSpan timeSpanAct;
	private float timeAct;

	void Start ()
	{
		dif = 28800; // 8 Horas en segundos

		// The date is written with DateTime.ToString and parsed back here, so both sides use the
		// current culture's format.
		System.DateTime date = System.DateTime.Parse (SaveManager.Instance.saveData.dateToBuyGift);

		if (date < System.DateTime.Now) {
			return;
		}

		dateObjective = date;

		text1.color = new Color (1f, 1f, 1f, 0.5f);
		text2.color = new Color (1f, 1f, 1f, 0.5f);
		imgShards.color = new Color (1f, 1f, 1f, 0.5f);

		_active = false;
	}

	void Update () {
		if (_active) {
			return;
		}

		timeSpanAct = dateObjective - System.DateTime.Now;
		timeAct = (float)timeSpanAct.TotalSeconds;

		if (timeSpanAct.TotalSeconds <= 0) {
			_active = true;
			timeAct = 0;
			tempText.text = string.Empty;
			text1.color = new Color (1f, 1f, 1f, 1f);
			text2.color = new Color (1f, 1f, 1f, 1f);
			imgShards.color = new Color (1f, 1f, 1f, 1f);
		} else {
			// Only the hours and minutes are shown; for example, 2h 5m 40s left displays 02:05H.
			tempText.text = string.Format ("{0:D2}:{1:D2}", timeSpanAct.Hours, timeSpanAct.Minutes) + "H";
		}

		// The fill is the fraction of the 8 hours still left: 4 hours remaining gives 14400/28800
		// = 0.5. Once the time has expired it is 0.
		mask.fillAmount = timeAct / dif;
	}

	public void ClickGift ()
	{
		if (!_active) {
			return;
		}

		if (SaveManager.Instance.saveData.NoAdsBought)
			GiveGift_OK ();
		else {
			AdManager.Instance.ShowRewardBasedVideo (GiveGift_OK, GiveGift_FAIL, GiveGift_FAIL);
		}
	}

	public void GiveGift_OK ()
	{
		// The counter first shows the balance before the gift, so GemsAnimation can count up from
		// it.
		shards.text = string.Empty + SaveManager.Instance.saveData.NumGems + "<sprite=1>";
		shardsToAdd.text = "+" + gemsToAdd;

		_active = false;

		text1.color = new Color (1f, 1f, 1f, 0.5f);
		text2.color = new Color (1f, 1f, 1f, 0.5f);
		imgShards.color = new Color (1f, 1f, 1f, 0.5f);

		dateObjective = System.DateTime.Now.AddHours (8);
		SaveManager.Instance.saveData.dateToBuyGift = dateObjective.ToString ();
		SaveManager.Instance.saveData.NumGems += gemsToAdd;
		SaveManager.Instance.SaveCloud (false);
		buyScript.UpdateMoneyBuyPanel ();
		GamePlayManager.Instance.ResetTimeAds ();

		StartCoroutine(GemsAnimation());
		giftAnim.SetTrigger ("tgGift");
	}

	public IEnumerator GemsAnimation ()
	{
		float duration = 1f;
		float time = 0;

		// Waits about one second of fixed steps before counting, so the gift animation can play
		// first.
		while (time < duration)
		{
			time += Time.fixedDeltaTime;
			yield return new WaitForFixedUpdate();
		}

		duration = 0.5f;
		time = 0f;

		// The gems were already added, so the old balance is recovered by subtraction; 450 now
		// with gemsToAdd 100 counts from 350 to 450.
		int gemsStart = SaveManager.Instance.saveData.NumGems - gemsToAdd;
		int gemsEnd = gemsStart + gemsToAdd;
		float num = gemsStart;

		while (time < duration)
		{
			num = Mathf.Lerp (gemsStart, gemsEnd, time / duration);
			int numInt = Mathf.RoundToInt (num);
			shards.text = string.Empty + numInt + "<sprite=1>";
			time += Time.deltaTime;
			yield return null;
		}

		// Sets the exact final value, because the loop can exit before time/duration reaches 1.
		shards.text = string.Empty + gemsEnd + "<sprite=1>";
	}

	public void GiveGift_FAIL ()
	{

	}
}
