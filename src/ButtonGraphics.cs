/*
 * Toggles the saved LowGraphics flag and uses the image colour as its indicator: white when set,
 * clear when not. OnEnable syncs the indicator, and OnClick flips the flag in saveData without
 * calling a save or the menu manager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ButtonGraphics : MonoBehaviour {

    public MenuManager menuManager;
    public Image img;

    private void OnEnable()
    {
        if (SaveManager.Instance.saveData.LowGraphics) {
            img.color = Color.white;
		} else {
			img.color = Color.clear;
		}
    }

    public void OnClick()
    {
        bool graphicsOn = SaveManager.Instance.saveData.LowGraphics;

        graphicsOn = !graphicsOn;
		SaveManager.Instance.saveData.LowGraphics = graphicsOn;

        if (graphicsOn)
        {
            img.color = Color.white;
        }
        else
        {
            img.color = Color.clear;
        }
    }
}
