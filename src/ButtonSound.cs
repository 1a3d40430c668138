/*
 * Toggles sound effects. It reads the current state from AudioManager, writes the inverted value
 * to saveData.SoundOn, shows white for on and clear for off, then calls MenuManager.ChangeSound.
 * OnEnable only syncs the indicator.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonSound : MonoBehaviour {

    public MenuManager menuManager;
    public Image img;

    private void OnEnable()
    {
        if (AudioManager.Instance.GetSoundOn()) {
            img.color = Color.white;
		} else {
			img.color = Color.clear;
		}
    }

    public void OnClick()
    {
        bool soundOn = AudioManager.Instance.GetSoundOn();

        soundOn = !soundOn;
		SaveManager.Instance.saveData.SoundOn = soundOn;

        if (soundOn)
        {
            img.color = Color.white;
        }
        else
        {
            img.color = Color.clear;
        }
		
		menuManager.ChangeSound ();
    }
}
