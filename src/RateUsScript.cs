/*
 * Shows a one-time rate prompt once at least three levels are unlocked. It is marked shown as soon
 * as it opens, so closing it never brings it back. When opened with restart true, it closes the
 * end-game panel and performs the level restart itself on either button.
 */
using UnityEngine;

public class RateUsScript : MonoBehaviour {

    private bool _restartLevel;

    public bool CheckRateUs(bool restart = false) {
        if (!SaveManager.Instance.saveData.shownRateUs && GameManager.Instance.GetLevelsUnlocked() >= 3) {
            this.gameObject.SetActive(true);
            SaveManager.Instance.saveData.shownRateUs = true;
            _restartLevel = restart;

            if (_restartLevel) {
                GamePlayManager.Instance.CloseEndGame();
            }
            return true;
        }
        return false;

    }

    /// <summary>
    /// Opens the store page, then hides the prompt before any deferred restart.
    /// </summary>
    public void RateUs() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.MitedexStudios.HyperSwitch");
        this.gameObject.SetActive(false);
        if (_restartLevel) {
            GamePlayManager.Instance.RestartSameLevel();
            GamePlayManager.Instance.OpenPauseWindow();
        }
    }

    public void Close() {
        this.gameObject.SetActive(false);
        if(_restartLevel) {
            this.gameObject.SetActive(false);
            GamePlayManager.Instance.RestartSameLevel();
        }
    }
}
