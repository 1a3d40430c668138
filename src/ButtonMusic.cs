/*
 * Toggles music. It reads the current state from AudioManager, writes the inverted value to
 * saveData.MusicOn, shows white for on and clear for off, then asks MenuManager.ChangeMusic to
 * apply it. OnEnable only syncs the indicator.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonMusic : MonoBehaviour {

    public MenuManager menuManager;
    public Image img;

    private void OnEnable()
    {
        if (AudioManager.Instance.GetMusicOn()) {
            img.color = Color.white;
		} else {
			img.color = Color.clear;
		}
    }

    public void OnClick()
    {
        bool musicOn = AudioManager.Instance.GetMusicOn();

        musicOn = !musicOn;
		SaveManager.Instance.saveData.MusicOn = musicOn;

        if (musicOn)
        {
            img.color = Color.white;
        }
        else
        {
            img.color = Color.clear;
        }

		menuManager.ChangeMusic ();
    }
}
