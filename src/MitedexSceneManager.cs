/*
 * Keeps track of which scene type is current and turns requests for a SceneType into a single-mode
 * load of the matching scene asset. Menu and world requests also fire the matching GameManager
 * hook before loading. The tracked type starts as LoadingScreen.
 */
using UnityEngine.SceneManagement;

public class MitedexSceneManager : Singleton<MitedexSceneManager>
{
    SceneType actual;

    // Use this for initialization
    void Start()
    {
        actual = SceneType.LoadingScreen;
    }

    public void OpenScene(SceneType type)
    {
        // A request for the type already recorded as current returns here, so neither the
        // GameManager hooks nor the load run again.
        if (actual == type)
            return;

        string scene = string.Empty;
        switch (type)
        {
            case SceneType.Tutorial:
                scene = "02_Tutorial";
                break;
            case SceneType.LoadingScreen:
                scene = "00_LoadingScreen";
                break;
            case SceneType.MainMenu:
                scene = "01_MainMenu";
                GameManager.Instance.InvokeOnMainMenu();
                break;
            case SceneType.WorldSelector:
                scene = "03_WorldSelection";
                GameManager.Instance.InvokeOnWorldSelector();
                break;
            case SceneType.World1:
                scene = "10_World1";
                GameManager.Instance.InvokeOnLevelSelector();
                break;
            case SceneType.World2:
                scene = "20_World2";
                GameManager.Instance.InvokeOnLevelSelector();
                break;
            case SceneType.World3:
                scene = "30_World3";
                GameManager.Instance.InvokeOnLevelSelector();
                break;
            default:
                UnityEngine.Debug.LogError("Scene not found in assets");
                break;
        }

        actual = type;
        SceneManager.LoadScene(scene, LoadSceneMode.Single);
    }

    public void LoadLevel()
    {
        // Only the tracked type changes here and no scene is loaded, so a later OpenScene for any
        // listed type is not skipped.
        actual = SceneType.Level;
    }
}
