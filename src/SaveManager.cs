using System.Collections.Generic;
using System.Collections;
using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#elif UNITY_PURCHASING
using UnityEngine.Purchasing.Security;
#else
using UnityEngine.Purchasing;
#endif
using System;
using System.Security.Cryptography;
using System.Text;

using GooglePlayGames.BasicApi.SavedGame;

// Actua como el puente de conexión con los servicios de Google
public class SaveManager : Singleton<SaveManager> {
    // CREAR NUEVOS VALORES -----------------------------------------
    #region [<DAtA>]

    public SaveData saveData;
    [HideInInspector]
    public bool oldVersion;

    #endregion

    #region [<DEBUG>]

    #region [<DEBUG SAVE>]
    // Controlar los comentarios del SAVE.
    const bool SHOW_SAVE_DEBUGS = false;
    #endregion

    #endregion

    #region Variables

    string saveName = "SaveData";
    string playServicesId = "Local";

    readonly bool ReleaseVersion = true;                 // ¡¡IMPORTANTE DILIGENCIAR!!

    readonly bool isEncrypted = false;

    readonly bool LoadTestSave = false;
    readonly bool SaveTestSave = false;
    readonly bool SaveTestOnline = false;                // Si esta desactivado no guardará los valores en la nube

    readonly bool newChangelog = false;

    private bool isSaving;
    private bool hasBeenWarnedLocalSave = false;

    List<SaveLoadListener> List_OnLoad = new List<SaveLoadListener>();
    List<SaveLoadListener> List_OnSave = new List<SaveLoadListener>();
    #endregion

    void Start() {
        SaveDebug("Starting SaveManager");

        if (saveData == null) {
            saveData = new SaveData();
        }
    }
    void OnApplicationQuit() {
        SaveLocal();
    }

    void SaveDebug(object debugMessage) {
        if (SHOW_SAVE_DEBUGS) {
            Debug.Log(debugMessage);
        }
    }
    void SaveDebugError(object debugMessage) {
    }

    public void LoadTest() {
        #region TestSave
        string levelName = System.IO.Path.Combine("/Modular/SaveData/", "TestSave");
        TextAsset levelAsset = Resources.Load(levelName) as TextAsset;

        if (levelAsset != null) {
            string levelContents = levelAsset.text;
            SaveData tmpSaveData = GetDataFromJSON(levelContents);
            LoadFromSaveData(tmpSaveData);
        }
        #endregion
    }

    #region Load and Save
    public void LoadLocal() {
        saveData = GetLocalSave();
        SaveDebug("LOCAL: " + JsonUtility.ToJson(saveData, true));
        LoadFromSaveData(saveData);
    }
    string insertSaveInfo = "https://savehost.example/InfoGames/InsertSaveInfo.php";
    public void LoadCloud() {
        SaveDebug("Loading from CLOUD...");
        isSaving = false;

        if (!ReleaseVersion) {
            LoadLocal();
            return;
        }

        if (Social.localUser.authenticated) {
            hasBeenWarnedLocalSave = false;
            GooglePlayGames.PlayGamesPlatform.Instance.SavedGame.OpenWithAutomaticConflictResolution(saveName,
                GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
                GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
                SavedGameOpened);
        } else {
            if (!hasBeenWarnedLocalSave) {
                hasBeenWarnedLocalSave = true;
            }
            LoadLocal();
        }
    }

    public void SaveLocal() {
        if (LoadTestSave) {
            if (!SaveTestSave) {
                return;
            }
        }
        saveData = GetCurrentSaveData();
        string json = JsonUtility.ToJson(saveData, true);

        if (playServicesId != "Local") {
            PlayerPrefs.SetString("saveGame" + playServicesId, json);
            SaveDebug("Save LOCAL 0: " + json);
        } else if (PlayerPrefs.HasKey("lastUserId")) {
            PlayerPrefs.SetString("saveGame" + PlayerPrefs.GetString("lastUserId"), json);
            SaveDebug("Save LOCAL 1: " + json);
        } else {
            PlayerPrefs.SetString("saveGameLocal", json);
            SaveDebug("Save LOCAL 2: " + json);
        }
        SaveDebug("Save ID: " + playServicesId);
    }
    public void SaveCloud(bool forceSave = false) {
        SaveDebug("SAVE CLOUD STARTED!!!!");
        SaveLocal();

        if (!ReleaseVersion) {
            return;
        }
        if (LoadTestSave) {
            if (!SaveTestOnline) {
                return;
            }
        }
        bool SaveOnline = false;
        if (LoadTestSave) {
            if (SaveTestOnline) {
                SaveOnline = true;
            }
        }
        if (forceSave) {
            SaveOnline = true;
        }
        if (Social.localUser.authenticated) {
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback = SavedGameOpened;
            if (SaveOnline) {
                callback = ForceSavedGameOpened;
            }

            isSaving = true;
            hasBeenWarnedLocalSave = false;
            (Social.Active as GooglePlayGames.PlayGamesPlatform).SavedGame.OpenWithAutomaticConflictResolution(saveName,
                GooglePlayGames.BasicApi.DataSource.ReadCacheOrNetwork,
                GooglePlayGames.BasicApi.SavedGame.ConflictResolutionStrategy.UseLongestPlaytime,
                callback);
        } else {
            if (!hasBeenWarnedLocalSave) {
                hasBeenWarnedLocalSave = true;
            }
        }
    }
    #endregion

    #region Google Play Services Save
    public void SavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            if (isSaving) {
                saveData = GetCurrentSaveData();
                string json = JsonUtility.ToJson(saveData, true);

                byte[] data = System.Text.ASCIIEncoding.ASCII.GetBytes(json);
                TimeSpan playedTime = TimeSpan.FromSeconds(saveData.PlayTime);

                if (game.TotalTimePlayed.TotalSeconds > playedTime.TotalSeconds) {
                    return;
                }

                SavedGameMetadataUpdate updateForMetadata = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedPlayedTime(playedTime)
                    .WithUpdatedDescription("Saved game at " + DateTime.Now)
                    .Build();

                (Social.Active as GooglePlayGames.PlayGamesPlatform).SavedGame.CommitUpdate(game, updateForMetadata, data, SavedGameWritten);
            } else {
                SaveDebug("SaveOpened");
                (Social.Active as GooglePlayGames.PlayGamesPlatform).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
    }
    public void ForceSavedGameOpened(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (status == SavedGameRequestStatus.Success) {
            if (isSaving) {
                saveData = GetCurrentSaveData();
                string json = JsonUtility.ToJson(saveData, true);

                byte[] data = System.Text.ASCIIEncoding.ASCII.GetBytes(json);
                TimeSpan playedTime = TimeSpan.FromSeconds(saveData.PlayTime);

                SavedGameMetadataUpdate updateForMetadata = new SavedGameMetadataUpdate.Builder()
                    .WithUpdatedPlayedTime(playedTime)
                    .WithUpdatedDescription("Saved game at " + DateTime.Now)
                    .Build();

                (Social.Active as GooglePlayGames.PlayGamesPlatform).SavedGame.CommitUpdate(game, updateForMetadata, data, SavedGameWritten);
            } else {
                SaveDebug("SaveOpened");
                (Social.Active as GooglePlayGames.PlayGamesPlatform).SavedGame.ReadBinaryData(game, SavedGameLoaded);
            }
        }
    }
    bool sent = false;
    public void SavedGameLoaded(SavedGameRequestStatus status, byte[] data) {
        SaveDebug("Save Game Loaded");
        if (status == SavedGameRequestStatus.Success) {
            string json = System.Text.Encoding.ASCII.GetString(data);
            SaveData saveDataOnline = GetDataFromJSON(json, GetCurrentSaveData);
            SaveDebug("Loaded Online: " + json);

            SaveData saveDataLocal = GetLocalSave();
            SaveDebug("Loaded Local: " + JsonUtility.ToJson(saveDataLocal, true));

            SaveData winningData = CompareSaves(saveDataOnline, saveDataLocal);
            SaveDebug("Loaded BEST: " + JsonUtility.ToJson(winningData, true));

            LoadFromSaveData(winningData);
        }
    }
    public void SavedGameWritten(SavedGameRequestStatus status, ISavedGameMetadata game) {
        if (PlayerPrefs.HasKey("saveGameLocal")) {
            PlayerPrefs.DeleteKey("saveGameLocal");
        }
    }
    #endregion

    #region Save Manager Management
    // Se carga el Save entrante.
    void LoadFromSaveData(SaveData saveDataLoaded) {
        if (!TestSave(saveDataLoaded)) {
            SaveCloud();
            return;
        }

        saveData = saveDataLoaded;
        SaveDebug("Load From Save Data: " + GetJSONFromData(saveData));
        if (!UnityEngine.Application.version.Equals(saveData.VersionString)) {
            OldVersionDetected();
        }
        OnLoad();
    }
    // Se actualiza la información inmeadiatamente.
    // Envía una señal a los listeners correspondientes
    SaveData GetCurrentSaveData() {
        OnSave();
        saveData.VersionString = Application.version;
        saveData.hashOfContents = "";

        string json = JsonUtility.ToJson(saveData, true);
        SHA256 Sha256 = new SHA256Managed();
        String hash = String.Empty;
        byte[] hashValue = Sha256.ComputeHash(Encoding.UTF8.GetBytes(json), 0, Encoding.UTF8.GetByteCount(json));

        foreach (byte x in hashValue) {
            hash += String.Format("{0:x2}", x);
        }

        saveData.hashOfContents = hash;
        return saveData;
    }
    // Verificación en local.
    public SaveData GetLocalSave() {
        string json = null;
        SaveData safeDataLocal = new SaveData();

        if (PlayerPrefs.HasKey("saveGame" + playServicesId) && playServicesId != "Local") {
            SaveDebug("LOADED 0");
            json = PlayerPrefs.GetString("saveGame" + playServicesId);
        } else if (PlayerPrefs.HasKey("lastUserId")) {
            if (PlayerPrefs.HasKey("saveGame" + PlayerPrefs.GetString("lastUserId"))) {
                SaveDebug("LOADED 10");
                json = PlayerPrefs.GetString("saveGame" + PlayerPrefs.GetString("lastUserId"));
            } else if (PlayerPrefs.HasKey("saveGameLocal")) {
                SaveDebug("LOADED 11");
                json = PlayerPrefs.GetString("saveGameLocal");
            } else {
                SaveDebug("LOADED 12");
                safeDataLocal = GetCurrentSaveData();
            }
            SaveDebug("ID " + PlayerPrefs.GetString("lastUserId"));
        } else if (PlayerPrefs.HasKey("saveGameLocal")) {
            SaveDebug("LOADED 2");
            json = PlayerPrefs.GetString("saveGameLocal");
        } else {
            SaveDebug("LOADED 3");
            safeDataLocal = GetCurrentSaveData();
        }

        if (json != null) {
            safeDataLocal = GetDataFromJSON(json, GetCurrentSaveData);
        }

        if (ReleaseVersion) {
            if (!safeDataLocal.ReleaseVersion) {
                SaveDebug("Version de release, borrando datos");
                safeDataLocal = new SaveData();
            } else {
                if (!TestSave(safeDataLocal)) {
                    safeDataLocal = new SaveData();
                }
            }
        } else {
            if (!TestSave(safeDataLocal)) {
                safeDataLocal = new SaveData();
            }
        }

        return safeDataLocal;
    }

    public void SetPlayServicesId(string id) {
        PlayerPrefs.SetString("lastUserId", id);
        playServicesId = id;
    }

    // Getter's & Setter's
    #region [<getter&setter>]
    public bool GetLoadTestSave() {
        return LoadTestSave;
    }
    public bool GetSaveTestSave() {
        return SaveTestSave;
    }
    public bool GetIsReleaseVersion() {
        return ReleaseVersion;
    }
    #endregion


    // Son señales a todos los guardadores y cargadores necesarios.
    // Que se agrege asi: AddOnLoadListener() o AddonSaveListener().
    #region [<Listeners>]
    public void AddOnLoadListener(SaveLoadListener listener) {
        List_OnLoad.Add(listener);
    }
    // Consultas en el momento de la carga.
    void OnLoad() {
        for (int i = 0; i < List_OnLoad.Count; i++) {
            List_OnLoad[i].Invoke();
        }
    }
    public void AddOnSaveListener(SaveLoadListener listener) {
        List_OnSave.Add(listener);
    }
    // Consultas en el momento de guardar.
    void OnSave() {
        for (int i = 0; i < List_OnSave.Count; i++) {
            List_OnSave[i].Invoke();
        }
    }
    #endregion

    #endregion

    #region Data Analitics
    // Verificación de datos.
    // Verifica que la información que viene es LEGIBLE
    // En caso de que no tenga información clara se creará un Save NEW y dará valores defaults
    SaveData GetDataFromJSON(string json, FunctionSaveData functionSaveData = null) {
        string jsonEntering = json;
        SaveData saveData = new SaveData();
        try {
            JsonUtility.FromJsonOverwrite(jsonEntering, saveData);
        } catch {
            SaveDebugError("Error loading JSON");
            if (functionSaveData != null) {
                saveData = functionSaveData();
            }
        }

        return saveData;
    }
    // Convierte la data a un JSON
    string GetJSONFromData(SaveData saveData) {
        string json = JsonUtility.ToJson(saveData);
        return json;
    }
    // Compara los SAVE Local y Online.
    // El que tenga mayor "PlayTime" ganará.
    SaveData CompareSaves(SaveData saveDataOnline, SaveData saveDataLocal) {
        SaveDebug("Comparar Saves");
        SaveDebug(saveDataOnline.PlayTime);
        SaveDebug(saveDataLocal.PlayTime);

        if (!TestSave(saveDataOnline)) {
            if (!TestSave(saveDataLocal)) {
                return GetCurrentSaveData();
            }
            return saveDataLocal;
        }
        if (!TestSave(saveDataLocal)) {
            return saveDataOnline;
        }

        if (saveDataOnline.PlayTime >= saveDataLocal.PlayTime) {
            return saveDataOnline;
        } else {
            return saveDataLocal;
        }
    }
    // Comprueba si la información de un SAVE es valida
    bool TestSave(SaveData data) {
        if (!isEncrypted) {
            return true;
        }

        string iap = data.hashOfContents;
        data.hashOfContents = "";

        string json = JsonUtility.ToJson(data, true);
        SHA256 Sha256 = new SHA256Managed();

        string iapNew = String.Empty;
        byte[] hashValue = Sha256.ComputeHash(Encoding.UTF8.GetBytes(json), 0, Encoding.UTF8.GetByteCount(json));

        foreach (byte x in hashValue) {
            iapNew += String.Format("{0:x2}", x);
        }

        data.hashOfContents = iap;

        if (!String.Equals(iap, iapNew)) {
            if (!sent) {
                string SaveOnline = JsonUtility.ToJson(data, true);
                StartCoroutine(InsertSaveInfo(SystemInfo.deviceUniqueIdentifier, SaveOnline, iapNew));
            }
        }

        return true;
    }
    public IEnumerator InsertSaveInfo(string MobileId, string saveOnline, string SaveLocal) {
        WWWForm insertSaveInfoForm = new WWWForm();
        insertSaveInfoForm.AddField("MobileId", MobileId);
        insertSaveInfoForm.AddField("SaveOnline", saveOnline);
        insertSaveInfoForm.AddField("SaveLocal", SaveLocal);

        WWW connection = new WWW(insertSaveInfo, insertSaveInfoForm);
        sent = true;
        yield return connection;
    }
    #endregion

    #region [<SAVE's DIÁLOGOS>]

    #region [<SAVEFUNCTIONS>]

    void OldVersionDetected() {
        SaveDebug("Old version detected");
        oldVersion = true;
        GameManager.Instance.LoadedOldVersion();
    }
    #endregion
    #endregion
}
