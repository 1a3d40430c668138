/*
 * Runs the checkpoint-purchase window. On enable it shows the gem count, and it swaps hideObjects
 * for showObects when the player owns a package or no-ads, or is in world 3. Every way to buy
 * grants 15 checkpoint uses through GamePlayManager.BuyUsesCheckPoint: a rewarded video (flag
 * true), a direct premium grant, or 300 gems. If the ad fails or is skipped, the window just
 * closes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ActivateCPWindow : MonoBehaviour {

	public TextMeshProUGUI txtGems;
	public GameObject[] showObects;
	public GameObject[] hideObjects;

	private void OnEnable () {
		txtGems.text = SaveManager.Instance.saveData.NumGems.ToString ();

		// Any purchase flag or being in world 3 switches the layout; otherwise both object sets
		// keep the state the scene gave them.
		if (SaveManager.Instance.saveData.collectorBought || SaveManager.Instance.saveData.explorerBought ||
			SaveManager.Instance.saveData.NoAdsBought || GamePlayManager.Instance.currentLevel.levelObject.levelWorld == 3)
		{
			for (int i = 0; i < hideObjects.Length; i++) {
				hideObjects [i].SetActive (false);
			}

			for (int i = 0; i < showObects.Length; i++) {
				showObects [i].SetActive (true);
			}
		}
	}

	public void OpenAd () {
		// The rewarded flag is set before the ad starts; only the success callback resets the ad
		// timer and grants the uses.
		GamePlayManager.Instance.SetShowingRewarded (true);
		AdManager.Instance.ShowRewardBasedVideo (OpenAd_OK, OpenAd_FAIL, OpenAd_SKIP);
	}

	private void OpenAd_OK ()
	{
		GamePlayManager.Instance.ResetTimeAds ();
		GamePlayManager.Instance.BuyUsesCheckPoint (15, true);
	}

	public void PlayUserPremium () {
		GamePlayManager.Instance.BuyUsesCheckPoint (15, false);
	}

	private void OpenAd_FAIL ()
	{
		CloseWindow ();
	}

	private void OpenAd_SKIP ()
	{
		CloseWindow ();
	}

	public void OpenBuy ()
	{
		// With fewer than 300 gems nothing happens, so this path never takes the balance below
		// zero.
		if (SaveManager.Instance.saveData.NumGems >= 300) {
			GamePlayManager.Instance.BuyUsesCheckPoint (15, false);
			SaveManager.Instance.saveData.NumGems -= 300;
			SaveManager.Instance.SaveLocal ();
		}
	}

	public void CloseWindow () {
		GamePlayManager.Instance.CloseCheckPointWindow ();
	}
}
