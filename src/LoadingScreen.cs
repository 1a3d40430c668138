/*
 * Boot screen that loads the main menu scene in the background without activating it, then loads
 * the music clips, and activates the menu once both are done. LoadAll walks two stages counted by
 * _objectsLoad: stage 0 waits on scene progress, and stage 1 starts audio loading and polls it.
 * The dot animation runs until that same counter reaches the total. Ads are initialised and a
 * PlayerPrefs key is set before loading starts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingScreen : MonoBehaviour
{

    //Menu async operation
    private AsyncOperation asyncMenu;
    private bool isMenuLoaded = false;

    //Progreso del O.A
    private int _objectsLoad = 0;

    //total del número de objetos
    private int _totalObjectsToLoad = 2;

    //array de imagenes
    public GameObject[] imgPoints;

    // Use this for initialization
    void Start() 
    {
        PlayerPrefs.SetString("SelfAds", "Init");

        for (int i = 0; i < imgPoints.Length; i++)
            imgPoints[i].SetActive(false);
        Singleton<AdManager>.Instance.Init();

        StartCoroutine(SpinImageLoading());

        StartCoroutine(LoadAll());
	}

    private IEnumerator SpinImageLoading()
    {
        yield return new WaitForSeconds(0.5f);
        int cont = 0;
        // Dots light one at a time every 0.3 seconds; after the third, all are cleared and the
        // cycle restarts, so at least three images are needed.
        while (_totalObjectsToLoad > _objectsLoad)
        {
            imgPoints[cont].SetActive(true);
            cont++;
            if (cont >= 3)
            {
                cont = 0;
                yield return new WaitForSeconds(0.3f);
                for (int i = 0; i < imgPoints.Length; i++)
                    imgPoints[i].SetActive(false);
            }
            yield return new WaitForSeconds(0.3f);
        }
    }

    private IEnumerator LoadAll()
    {
        float progres = 0f;
        
        //load menu scene
        StartCoroutine(LoadMenu());
        while (_totalObjectsToLoad > _objectsLoad)
        {
            switch (_objectsLoad)
            {
                //progreso objeto menú
                case 0:
                    // With scene activation held back, Unity reports progress only up to 0.9, so
                    // 90 percent marks the scene as ready, and the audio load starts only then.
                    progres = GetProgresMenu();
                    if(progres >= 90f)
                    {
                        ++_objectsLoad;
                        Singleton<AudioManager>.Instance.StartLoadingAudio();
                    }
                    break;
                case 1:
                    // LoadMusic pins its progress at 100 once all clips are loaded, which ends
                    // this stage.
                    progres = Singleton<AudioManager>.Instance.GetCurrentProgress();
                    if(progres >= 100f)
                    {
                        ++_objectsLoad;
                    }
                    break;
            }
            yield return null;
        }

        Debug.Log("Activate menu");
        ActivateMenu();
        yield return null;
    }

    private IEnumerator LoadMenu()
    {
        //load menu scene
        if (!isMenuLoaded)
        {
            asyncMenu = SceneManager.LoadSceneAsync("01_MainMenu");
            // Holding activation keeps the menu from replacing this screen until ActivateMenu
            // runs.
            asyncMenu.allowSceneActivation = false;
            isMenuLoaded = true;
        }
        yield return asyncMenu;
    }

    /// <summary>
    /// Scene progress scaled to percent, or 0 before the load has started.
    /// </summary>
    private float GetProgresMenu()
    {
        if (asyncMenu != null)
        {
            return asyncMenu.progress * 100;
        }
        return 0f;
    }

    private void ActivateMenu()
    {
        if (asyncMenu != null)
            asyncMenu.allowSceneActivation = true;
    }
}
