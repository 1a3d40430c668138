using System.Collections;
using UnityEngine;
using UnityEngine.Analytics;
using Firebase.Analytics;
using TMPro;

public class GamePlayManager : Singleton<GamePlayManager>
{

    public LevelManager currentLevel;
    public bool isTesting;

    private GameObject cnvPause, cnvGame, cnvEndGame, cnvCheckPoint, player;
    private TextMeshProUGUI txtNGems, txtNStars;
    private PauseInfo pauseWindow;

    private bool _isPaused, _isLevelCompleted;
    public int _nPickUpGems;
    private int _nPickUpStars, _nStarsBeforeCP;
    private int _nJumpsDone, _nColorChanged;
    public int _nTries;
    private bool _gamePlaying;

    private int _nUsesLeftCheckPoint;
    private float _bestPercentage;
    private int _levelScore;
    private float _checkPMusicTime;

    private bool _checkpointDebug, _showingInterstitial, _showingRewarded;
    private float _timeForCompulsoryAd = 90.0f;
    public float _timeElapsedAds;
    private float _initAdsTime, _endAdsTime;
    private float _initTotalTime, _endTotalTime;

    private AudioSource soundWin;

    // Use this for initialization
    void Start ()
    {
        GameManager.Instance.AddOnGameFunction(StartLevel);
        soundWin = GetComponents<AudioSource>()[1];
        _nTries = 0;
        _nColorChanged = 0;
        _nJumpsDone = 0;

        if (isTesting)
        {
            StartLevel();
        }
    }

    void StartLevel()
    {
        InfoScene info = GameObject.FindGameObjectWithTag("InfoScene").GetComponent<InfoScene>();
        cnvPause = info.cnvPause;
        cnvGame = info.cnvGame;
        cnvEndGame = info.cnvEndGame;
        cnvCheckPoint = info.cnvCheckPoint;
        player = info.player;

        //Cell references
        pauseWindow = cnvPause.GetComponentInChildren<PauseInfo>();
        txtNGems = cnvGame.transform.GetChild(0).GetComponent<TextMeshProUGUI>();
        txtNStars = cnvGame.transform.GetChild(1).GetComponent<TextMeshProUGUI>();

        pauseWindow = cnvPause.GetComponentInChildren<PauseInfo>();
        pauseWindow.SetCallBackClose(ClosePauseWindow);

        if (!_checkpointDebug)
        {
            AudioManager.Instance.SetMusicTime(0.0f);
        }

        AudioManager.Instance.PlaySong(currentLevel.levelObject.music);

        if (currentLevel.levelObject.levelNumber == 0)
        {
            txtNGems.gameObject.SetActive(false);
            txtNStars.gameObject.SetActive(false);
        }

        _initTotalTime = _initAdsTime = Time.time;
        _endTotalTime = _endAdsTime = 0.0f;

        _nUsesLeftCheckPoint = 0;
        _bestPercentage = currentLevel.levelObject.Percentaje;

        InitVariables();

        int numLevel = (currentLevel.levelObject.levelWorld - 1) * 6 + currentLevel.levelObject.levelNumber;
        numLevel = Mathf.Max(numLevel, 0);
#if UNITY_EDITOR
        numLevel = 0;
#endif

        AnalyticsEvent.LevelStart(numLevel);
        FirebaseAnalytics.LogEvent(
          FirebaseAnalytics.EventLevelStart,
          new Parameter(FirebaseAnalytics.ParameterLevel,
                        numLevel));
    }

    void InitVariables()
    {
        _isPaused = false;
        _isLevelCompleted = false;

        cnvEndGame.SetActive(false);
        cnvPause.SetActive(false);
        cnvCheckPoint.SetActive(false);
        cnvGame.SetActive(true);
        Time.timeScale = 1.0f;

        _nPickUpGems = 0;

        //No usar, por si perdio un CP con 1 estrella y decide reiniciar el nivel
        //desde el pause Panel.
        if (_nUsesLeftCheckPoint == 0)
        {
            _nPickUpStars = 0;
        }
        else
        {
            _nPickUpStars = _nStarsBeforeCP;
        }

        _nColorChanged = 0;
        _nJumpsDone = 0;

        if (txtNGems)
        {
            txtNGems.text = "000";
        }

        if (txtNStars)
        {
            txtNStars.text = _nPickUpStars + "/2";
        }
        _gamePlaying = true;
        _checkpointDebug = false;
        _showingInterstitial = false;

        LevelData[] data = SaveManager.Instance.saveData.levels;
        for (int i = 0; i < data.Length; i++)
        {
            if (data[i].Name.Equals(currentLevel.levelObject.ID))
            {
                _levelScore = data[i].LevelScore;
                break;
            }
        }

        TouchScreen.Instance.SetActive(true);
    }

    public void LevelCompleted()
    {
        if (!_isLevelCompleted)
        {
            int numLevel = (currentLevel.levelObject.levelWorld - 1) * 6 + currentLevel.levelObject.levelNumber;
            numLevel = Mathf.Max(numLevel, 0);

            var param = new System.Collections.Generic.Dictionary<string, object>();
            param.Add("numAttemps", _nTries-1);
            param.Add("nPickUpGems", _nPickUpGems);
#if UNITY_EDITOR
            numLevel = 0;
#endif

            AnalyticsEvent.LevelComplete(numLevel, param);

            FirebaseAnalytics.LogEvent(
                      FirebaseAnalytics.EventLevelUp,
                      new Parameter(FirebaseAnalytics.ParameterLevel,
                                    numLevel),
                            new Parameter(FirebaseAnalytics.ParameterCurrency,
                                      _nPickUpGems),
                            new Parameter(FirebaseAnalytics.ParameterQuantity,
                                      (_nTries - 1)));

            _isLevelCompleted = true;
            AudioManager.Instance.StopSong(true);
            soundWin.Play();
            cnvGame.SetActive(false);
            currentLevel.ResetUsesLeft();

            StartCoroutine(EndGameAnimation());

            switch (currentLevel.levelObject.ID)
            {
                case "TUTORIAL":
                {
                        SaveManager.Instance.saveData.hasPlayTutorial = true;
                        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete);
                        AchievementManager.Instance.SetAndCheckNewbieValue(true);
                    }
                    break;

                case "HEAVEN":
                    {
                        AchievementManager.Instance.SetAndCheckHeavenValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckHeavenProValue(true);
                        }
                    }
                    break;
                case "EARTH":
                    {
                        AchievementManager.Instance.SetAndCheckEarthValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckEarthProValue(true);
                        }
                    }
                    break;
                case "LIMBO":
                    {
                        AchievementManager.Instance.SetAndCheckLimboValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckLimboProValue(true);
                        }
                    }
                    break;
                case "PURGATORY":
                    {
                        AchievementManager.Instance.SetAndCheckPurgatoryValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckPurgatoryProValue(true);
                        }
                    }
                    break;
                case "INFERNO":
                    {
                        AchievementManager.Instance.SetAndCheckInfernoValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckInfernoProValue(true);
                        }
                    }
                    break;
                case "ABYSS":
                    {
                        AchievementManager.Instance.SetAndCheckAbyssValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckAbyssProValue(true);
                        }
                    }
                    break;
                case "HAMLET":
                    {
                        AchievementManager.Instance.SetAndCheckHamletValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckHamletProValue(true);
                        }
                    }
                    break;
                case "VILLAGE":
                    {
                        AchievementManager.Instance.SetAndCheckVillageValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckVillageProValue(true);
                        }
                    }
                    break;
                case "TOWN":
                    {
                        AchievementManager.Instance.SetAndCheckTownValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckTownProValue(true);
                        }
                    }
                    break;
                case "CITY":
                    {
                        AchievementManager.Instance.SetAndCheckCityValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckCityProValue(true);
                        }
                    }
                    break;
                case "METROPOLIS":
                    {
                        AchievementManager.Instance.SetAndCheckMetropolisValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckMetropolisProValue(true);
                        }
                    }
                    break;
                case "MEGALOPOLIS":
                    {
                        AchievementManager.Instance.SetAndCheckMegalopolisValue(true);
                        if (_nPickUpStars >= 2)
                        {
                            AchievementManager.Instance.SetAndCheckMegalopolisProValue(true);
                        }
                    }
                    break;
            }

            UploadScore(_nPickUpStars);

            //Check Logros
            bool worldCompleted = true;
            bool worldProCompleted = true;
            int isComplete = 0, stars = 0;
            int isCompleteP2 = 0, starsP2 = 0;
            int isCompleteP3 = 0, starsP3 = 0;
            LevelData[] info = SaveManager.Instance.saveData.levels;
            if (info == null || info.Length == 0)
            {
                worldCompleted = false;
                worldProCompleted = false;
            }

            for (int i = 0; i < info.Length; i++)
            {
                if (info[i].Percentaje < 1.0f)
                {
                    worldCompleted = false;
                    worldProCompleted = false;
                    break;
                }
                if (info[i].MaxStars < 2)
                {
                    worldProCompleted = false;
                }
            }

            for (int i = 0; i < info.Length; i++)
            {
                if (i > 0 && i < 7)
                {
                    if (info[i].Percentaje >= 1.0f)
                    {
                        isComplete++;
                    }
                    if (info[i].MaxStars >= 2)
                    {
                        stars += info[i].MaxStars;
                    }
                }
                else if (i > 6 && i < 13)
                {
                    if (info[i].Percentaje >= 1.0f)
                    {
                        isCompleteP2++;
                    }
                    if (info[i].MaxStars >= 2)
                    {
                        starsP2 += info[i].MaxStars;
                    }
                }
                else if (i > 12 && i < 19)
                {
                    if (info[i].Percentaje >= 1.0f)
                    {
                        isCompleteP3++;
                    }
                    if (info[i].MaxStars >= 2)
                    {
                        starsP3 += info[i].MaxStars;
                    }
                }
            }

            if (worldCompleted)
            {
                AchievementManager.Instance.SetAndCheckHyperSwitchValue(true);
            }
            if (worldProCompleted)
            {
                AchievementManager.Instance.SetAndCheckHyperSwitchProValue(true);
            }

            AchievementManager.Instance.SetWorld1Value(isCompleteP2);
            AchievementManager.Instance.CheckWorld1();

            AchievementManager.Instance.SetWorld1ProValue(starsP2);
            AchievementManager.Instance.CheckWorld1Pro();

            AchievementManager.Instance.SetWorld2Value(isComplete);
            AchievementManager.Instance.CheckWorld2();

            AchievementManager.Instance.SetWorld2ProValue(stars);
            AchievementManager.Instance.CheckWorld2Pro();

            AchievementManager.Instance.SetWorld3Value(isCompleteP3);
            AchievementManager.Instance.CheckWorld3();

            AchievementManager.Instance.SetWorld3ProValue(starsP3);
            AchievementManager.Instance.CheckWorld3Pro();

            cnvEndGame.GetComponentInChildren<EndGameInfo>().FillWithData(currentLevel.levelObject.Name, currentLevel.levelObject.levelNumber, _nPickUpStars);

            TouchScreen.Instance.SetActive(false);

            _nPickUpGems = 0;
            _nUsesLeftCheckPoint = 0;
            _nPickUpStars = 0;
            _nStarsBeforeCP = 0;
            _nColorChanged = 0;
            _nJumpsDone = 0;
            _nTries = 0;
        }
    }

    public IEnumerator EndGameAnimation()
    {
        yield return new WaitForSeconds(5.0f);
        GameManager.Instance.SetState(State.EndGame);
        cnvEndGame.SetActive(true);
        _gamePlaying = false;
        _bestPercentage = 1.0f;
    }

    public void RestartSameLevel()
    {
        if (_isLevelCompleted)
        {
            _nUsesLeftCheckPoint = 0;
            currentLevel.SetActiveCheckPoint(false);
        }

        UpdateTimeAds();
        if (!SaveManager.Instance.saveData.NoAdsBought && _timeElapsedAds > _timeForCompulsoryAd && currentLevel.levelObject.levelNumber != 0)
        {
            _timeElapsedAds = 0.0f;
            _showingInterstitial = true;
            AdManager.Instance.ShowInterstitial(InterstitialClosed_OK, RestartSameLevel_FAIL);
            return;
        }

        RestartSameLevel_OK();
    }

    public void RestartSameLevel_OK()
    {
        player.GetComponent<PlayerManager>().Reset();
        currentLevel.InvokeOnResetLevel();
        currentLevel.AddAttemp();
        GameManager.Instance.SetState(State.Game);

        if (HasUsesLeft())
        {
            AudioManager.Instance.PlayScheduled(currentLevel.levelObject.music, _checkPMusicTime);
        }
        else
        {
            if (!_checkpointDebug)
            {
                AudioManager.Instance.SetMusicTime(0.0f);
            }

            AudioManager.Instance.PlaySong(currentLevel.levelObject.music);
        }

        InitVariables();
    }

    public void InterstitialClosed_OK()
    {
        OpenPauseWindow();
    }

    public void RestartSameLevel_FAIL()
    {
        InterstitialClosed_OK();
    }

    public void PlayerHasDied()
    {
        UploadScore(0);

        AchievementManager aM = AchievementManager.Instance;
        aM.AddItWasAnAccidentValue(1);
        aM.CheckItWasAnAccident();

        aM.AddNoWayItsImpossibleValue(1);
        aM.CheckNoWayItsImpossible();

        aM.AddSadisticValue(1);
        aM.CheckSadistic();


        if (currentLevel.GetActiveCheckPoint())
        {
            _nUsesLeftCheckPoint--;
            currentLevel.ChangeUsesLeft(_nUsesLeftCheckPoint);
            if (currentLevel.GetLastCheckpointCollided() != currentLevel.GetCurrentCheckpoint())
            {
                if (currentLevel.levelObject.levelNumber == 0)
                {
                    BuyUsesCheckPoint(15);
                }
                else
                {
                    OpenCheckPointWindow();
                }

            }
            else if (_nUsesLeftCheckPoint <= 0)
            {
                //Setear en 0 la musica
                AudioManager.Instance.SetMusicTime(0.0f);
                currentLevel.SetActiveCheckPoint(false);
                currentLevel.ResetUsesLeft();
                OpenCheckPointWindow();
            }
            else
            {
                RestartSameLevel();
            }
        }
        else
        {
            if (currentLevel.GetCollidedCheckpoint())
            {
                if (currentLevel.levelObject.levelNumber == 0)
                {
                    BuyUsesCheckPoint(15);
                }
                else
                {
                    OpenCheckPointWindow();
                }
            }
            else
            {
                RestartSameLevel();
            }
        }
    }

    public void UploadScore(int stars)
    {
        if (currentLevel.GetPercentajeCompleted() > _bestPercentage)
        {
            _bestPercentage = currentLevel.GetPercentajeCompleted();
            if (_bestPercentage >= 1.0f)
            {
                currentLevel.levelObject.Unlock();
            }
        }

        int actualLevelScore = 0;
        if (_bestPercentage > 0.0f)
        {
            actualLevelScore = (int)(_bestPercentage * 1000);
            if (stars == 1)
            {
                actualLevelScore *= 2;
            }
            else if (stars == 2)
            {
                actualLevelScore *= 3;
            }

            if (actualLevelScore > _levelScore)
            {
                _levelScore = actualLevelScore;
            }
        }

        GameManager.Instance.FillSaveData(_nPickUpGems, _nJumpsDone, _nColorChanged);
        GameManager.Instance.FillLevelData(currentLevel.levelObject, _bestPercentage, stars, _nTries, _levelScore);

        UploadRanking();
    }

    public void UploadRanking()
    {
        LevelData[] worlds = SaveManager.Instance.saveData.levels;
        int total = 0;

        for (int i = 0; i < worlds.Length; i++)
        {
            total += worlds[i].LevelScore;
        }

        SocialManager.Instance.PushRanking(total);
    }

    //Usar en caso de salir de la aplicion, por estar en el más de reciente
    public void OnApplicationQuit()
    {
        if(GameManager.Instance.GetState() == State.Game)
        { 
            int numLevel = (currentLevel.levelObject.levelWorld - 1) * 6 + currentLevel.levelObject.levelNumber;
            numLevel = Mathf.Max(numLevel, 0);

#if UNITY_EDITOR
            numLevel = 0;
#endif
            FirebaseAnalytics.LogEvent(
               FirebaseAnalytics.EventLevelEnd,
               new Parameter(FirebaseAnalytics.ParameterLevel,
                             numLevel),
               new Parameter(FirebaseAnalytics.ParameterCurrency,
                             _nPickUpGems),
               new Parameter(FirebaseAnalytics.ParameterQuantity,
                             (_nTries - 1)),
               new Parameter(FirebaseAnalytics.ParameterValue,
                             GetBestPercentaje()));

            _nPickUpStars = 0;
            UploadScore(_nPickUpStars);
        }
    }

    //Usar en caso de minimizar la aplicacion
    public void OnApplicationPause()
    {
        if (GameManager.Instance.GetState() == State.Game && !_showingInterstitial && !_showingRewarded && cnvCheckPoint != null && !cnvCheckPoint.activeSelf && GamePlayManager.Instance.GetGamePlaying())
        {
            OpenPauseWindow();
        }
    }

    public void AddGem()
    {
        _nPickUpGems++;
        if (txtNGems)
        {
            txtNGems.text = _nPickUpGems.ToString("000");
        }
    }

    public void AddStar()
    {
        if (_nPickUpStars < 2)
        {
            _nPickUpStars++;
            if (txtNStars)
            {
                txtNStars.text = _nPickUpStars + "/2";
            }
        }
    }

    public int GetStars()
    {
        return _nPickUpStars;
    }

    public void ResetStars()
    {
        _nPickUpStars = 0;
    }

    public void AddJumpDone()
    {
        _nJumpsDone++;
    }

    public void AddColorChange()
    {
        _nColorChanged++;
    }

    public void AddTry()
    {
        _nTries++;
    }

    public void OpenPauseWindow()
    {
        AudioManager.Instance.PauseSong();
        pauseWindow.FillWithData(currentLevel.levelObject.Name,
            currentLevel.levelObject.levelNumber, _nPickUpStars,
            currentLevel.GetPercentaje(), _bestPercentage, _nTries);
        cnvPause.SetActive(true);
        _isPaused = true;
        Time.timeScale = 0.0f;
        _gamePlaying = false;
        UpdateTimePlayed();
        UploadScore(0);
    }

    public void ClosePauseWindow()
    {
        AudioManager.Instance.ResumeSong(true);
        if (cnvPause.GetComponentInChildren<PanelDownAnimation>() != null)
        {
            cnvPause.GetComponentInChildren<PanelDownAnimation>().CloseWindow();
        }
        else
        {
            cnvPause.SetActive(false);
        }

        _isPaused = false;
        Time.timeScale = 1.0f;
        _gamePlaying = true;

        if (_showingInterstitial)
        {
            _showingInterstitial = false;
            RestartSameLevel_OK();
        }

        if (_showingRewarded)
        {
            _showingRewarded = false;
            RestartSameLevel_OK();
        }
    }

    public void OpenCheckPointWindow()
    {
        cnvCheckPoint.SetActive(true);
    }

    public void CloseCheckPointWindow()
    {
        if (cnvCheckPoint.GetComponentInChildren<PanelDownAnimation>() != null)
        {
            cnvCheckPoint.GetComponentInChildren<PanelDownAnimation>().CloseWindow();
        }
        else
        {
            cnvCheckPoint.SetActive(false);
        }

        RestartSameLevel();
    }

    public void BuyUsesCheckPoint(int value, bool openPause = false)
    {
        // Actualizar el CheckPoint del nivel
        /* ARREGLA EL ERROR EN EL QUE EL JUGADOR MORIA Y NO ACTIVABA EL CHECKPOINT DE
        *  SEGUNDA OPORTUNIDAD AL REIMPIEZO.
        */
        currentLevel.SetCurrentCheckpoint(currentLevel.GetLastCheckpointCollided());
        currentLevel.UpdateTextCheckpoint();

        // Aqui hariamos al timepo de la musica en el que esta el segundo checkpoint (midiendo desde el primer checkpoint)
        float posX = currentLevel.checkPoints[currentLevel.GetCurrentCheckpoint()].transform.position.x / 9.4777f;
        
        GamePlayManager.Instance.SetCheckPointMusicTime(posX);

        _nUsesLeftCheckPoint = value;
        currentLevel.SetActiveCheckPoint(true);
        currentLevel.ChangeUsesLeft(_nUsesLeftCheckPoint);        
        cnvCheckPoint.SetActive(false);

        if (openPause)
        {
            OpenPauseWindow();
        }
        else
        {
            RestartSameLevel();
        }

        AchievementManager aM = AchievementManager.Instance;
        aM.AddLazyValue(1);
        aM.CheckLazy();

        aM.AddCheaterValue(1);
        aM.CheckCheater();
    }

    public void CloseEndGame()
    {
        if (cnvEndGame.GetComponentInChildren<PanelDownAnimation>() != null)
        {
            cnvEndGame.GetComponentInChildren<PanelDownAnimation>().CloseWindow();
        }
        else
        {
            cnvEndGame.SetActive(false);
        }
        currentLevel.psFireworks.Stop();
    }

    public void ActivateCrown()
    {
        player.GetComponent<PlayerManager>().ShowCrown(true);
    }

    public void UpdateTimePlayed()
    {
        _endTotalTime = Time.time;
        float timeElapsed = _endTotalTime - _initTotalTime;
        SaveManager.Instance.saveData.PlayTime += timeElapsed;
        _initTotalTime = _endTotalTime;
    }

    public void UpdateTimeAds()
    {
        _endAdsTime = Time.time;
        float timeElapsed = _endAdsTime - _initAdsTime;
        _timeElapsedAds += timeElapsed;
        _initAdsTime = _endAdsTime;
    }

    public void ResetTimeAds()
    {
        _timeElapsedAds = 0.0f;
        _initAdsTime = _endAdsTime = Time.time;
    }

    public void UpdateBeforeSP()
    {
        _nStarsBeforeCP = _nPickUpStars;
    }

    public bool GetIsPaused()
    {
        return _isPaused;
    }

    public void SetIsPaused(bool value)
    {
        _isPaused = value;
    }

    public bool GetIsLevelCompleted()
    {
        return _isLevelCompleted;
    }

    public bool GetGamePlaying()
    {
        return _gamePlaying;
    }

    public void SetGamePlaying(bool value)
    {
        _gamePlaying = value;
    }

    public void SetCheckpointDebug(bool value)
    {
        _checkpointDebug = value;
    }

    public bool HasUsesLeft()
    {
        if (_nUsesLeftCheckPoint > 0)
        {
            return true;
        }
        return false;
    }

    public void SetCheckPointMusicTime(float time)
    {
        _checkPMusicTime = time;
    }

    public float GetBestPercentaje()
    {
        return _bestPercentage;
    }

    public void SetShowingRewarded(bool value)
    {
        _showingRewarded = value;
    }
}
