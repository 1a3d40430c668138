/*
 * Tracks how far the player has got through one level and keeps the level's checkpoint and attempt
 * state. Awake measures the level's horizontal span from initPoint to endPoint, registers this
 * object as GamePlayManager's current level, and picks a camera child from the level number and
 * the low-graphics save flag. During play, Update feeds the player's x position every tenth frame
 * into a completion fraction clamped to 0..1. That fraction ends the level or shows a record
 * crown. Other components set the checkpoint index and flags. InvokeOnResetLevel runs the
 * registered listeners and then clears progress.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using TMPro;

public class LevelManager : MonoBehaviour
{
    /// <summary>
    /// Signature for callbacks passed to AddOnResetLevelFunction; they take no arguments and return
    /// nothing.
    /// </summary>
    public delegate void ListenerFunction();

    public LevelObject levelObject;
    public Checkpoint[] checkPoints;
    /// <summary>
    /// Index into checkPoints read by GetCheckpointPos, UpdateTextCheckpoint and
    /// ChangeUsesPosition; SetCurrentCheckpoint rejects values at or past checkPoints.Length, but
    /// as a public field it can also be set directly.
    /// </summary>
    public int _currentCheckpoint;
    private int _lastCheckpointCollided;
    public Transform initPoint;
    public Transform endPoint;
    private TextMeshPro _textUsesLeft;
    public ParticleSystem psFireworks;
    public TextMeshPro textAttempsNum;
    public Transform textAttemps;

    /// <summary>
    /// Starts at 1 so the first run already shows attempt 1; AddAttemp raises it by one per retry.
    /// </summary>
    private int _attemp = 1;

    private bool _collidedCheckpoint;

    private bool _activeCheckpoint;

    public Material terrainMaterial;

    public Transform player;

    private float _length;

    /// <summary>
    /// Counts only frames that pass Update's game-state checks, so the every-tenth-frame sampling
    /// pauses with the game.
    /// </summary>
    private int cont;

    private float _initPos;
    private float _endPos;
    private float _percentajeCompleted;
    private float _bestPercentaje;
    /// <summary>
    /// Set the first time a run passes the stored best, so ActivateCrown fires once per run instead
    /// of on every sample; InvokeOnResetLevel clears it.
    /// </summary>
    private bool _isRecord;

    private List<ListenerFunction> _onResetLevelList;
    private void Awake() {
        _onResetLevelList = new List<ListenerFunction>();

        _initPos = initPoint.position.x;
        _endPos = endPoint.position.x;

        // Must be positive for SetPercentajeCompleted to map positions onto 0..1; for example,
        // start x 10 and end x 210 give a length of 200.
        _length = _endPos - _initPos;

        // Registers this instance as currentLevel before the scene and game managers are called.
        InitLevel();

        Singleton<MitedexSceneManager>.Instance.LoadLevel();
        Singleton<GameManager>.Instance.InvokeOnGame();

        terrainMaterial.SetColor("_ColorA", SkinManager.colorA);
        terrainMaterial.SetColor("_ColorB", SkinManager.colorB);

        // Level 0 keeps the current frame rate and shows the second camera child; other levels cap
        // at 60 fps and show the second child only with low graphics, otherwise the first.
        if(levelObject.levelNumber == 0) {
            Camera.main.transform.GetChild(0).gameObject.SetActive(false);
            Camera.main.transform.GetChild(1).gameObject.SetActive(true);
        } else if(Singleton<SaveManager>.Instance.saveData.LowGraphics) {
            Application.targetFrameRate = 60;
            Camera.main.transform.GetChild(0).gameObject.SetActive(false);
            Camera.main.transform.GetChild(1).gameObject.SetActive(true);
        } else {
            Application.targetFrameRate = 60;
            Camera.main.transform.GetChild(0).gameObject.SetActive(true);
            Camera.main.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    private void Start() {
        _bestPercentaje = Singleton<GamePlayManager>.Instance.GetBestPercentaje();

        // Puts the fireworks a fixed distance past the end point on x, keeping their own y and z.
        Vector3 auxPosFw = new Vector3(_endPos + 6.14f, psFireworks.transform.position.y, psFireworks.transform.position.z);
        psFireworks.transform.position = auxPosFw;
        textAttempsNum.text = "" + _attemp;

        // Uses the label at child index 2 of the first checkpoint; with no checkpoints the label
        // stays null.
        if(checkPoints.Length > 0) {
            _textUsesLeft = checkPoints[0].transform.GetChild(2).GetComponent<TextMeshPro>();
        }
    }

    /// <summary>
    /// Call after changing _currentCheckpoint so ChangeUsesLeft writes into the label of the new
    /// checkpoint.
    /// </summary>
    public void UpdateTextCheckpoint() {
        _textUsesLeft = checkPoints[_currentCheckpoint].transform.GetChild(2).GetComponent<TextMeshPro>();
    }

    private void OnDestroy() {
        Singleton<GamePlayManager>.Instance.UpdateTimePlayed();
        Singleton<GamePlayManager>.Instance.UpdateTimeAds();
    }

    private void InitLevel() {
        Singleton<GamePlayManager>.Instance.currentLevel = this;
    }

    private void Update() {
        // Progress is sampled only in the Game state, before the level counts as completed, and
        // while gameplay is running.
        if (Singleton<GameManager>.Instance.GetState() != State.Game || Singleton<GamePlayManager>.Instance.GetIsLevelCompleted()) {
            return;
        }
        if(!Singleton<GamePlayManager>.Instance.GetGamePlaying()) {
            return;
        }

        cont++;
		// Sampling every tenth counted frame means the end can be detected up to nine frames after
		// the player crosses it.
		if(cont%10 == 0) {
			SetPercentajeCompleted(player.position.x);
		}
    }


    /// <summary>
    /// Stores the number and raises the flag only; the current checkpoint index is left as it was.
    /// </summary>
    public void CheckpointCollided(int checkpointNum) {
        _lastCheckpointCollided = checkpointNum;
        _collidedCheckpoint = true;
    }

    public void AddAttemp() {
        _attemp++;
        Singleton<GamePlayManager>.Instance.AddTry();
        textAttempsNum.text = "" + _attemp;
    }

    public void ChangeUsesLeft(int uses) {
        if (!_textUsesLeft.gameObject.activeSelf)
        {
            _textUsesLeft.gameObject.SetActive(true);
        }
        _textUsesLeft.text = "" + uses;
    }

    /// <summary>
    /// Moves the attempt number and its label 5 units right of the current checkpoint, at fixed
    /// heights above the camera's y.
    /// </summary>
    public void ChangeUsesPosition() {
        var cam = Camera.main;
        var posY = cam.transform.position.y;
        textAttempsNum.transform.position = new Vector3(checkPoints[_currentCheckpoint].transform.position.x + 5, posY + 1.700535f, textAttempsNum.transform.position.z);
        textAttemps.transform.position = new Vector3(checkPoints[_currentCheckpoint].transform.position.x  + 5, posY + 3.740535f, textAttemps.transform.position.z);
    }

    public void ResetUsesLeft() {
        // Hides the uses-left label and puts both attempt texts back at fixed start positions;
        // does nothing while any of the three references is null, such as in a level without
        // checkpoints.
        if(_textUsesLeft != null && textAttempsNum != null && textAttemps != null) {
            _textUsesLeft.gameObject.SetActive(false);
            textAttempsNum.transform.position = new Vector3(5, 3.66f, textAttempsNum.transform.position.z);
            textAttemps.transform.position = new Vector3(5, 5.7f, textAttemps.transform.position.z);
        }
    }

    #region Getters && Setters
    public float GetLength() { return _length; }

    public float GetPercentajeCompleted() { return _percentajeCompleted; }

    public float SetPercentajeCompleted(float posX) {
        // For example, start x 10, length 200 and player x 110 give (110 - 10) / 200 = 0.5;
        // positions before the start clamp to 0 and positions past the end clamp to 1.
        _percentajeCompleted = Mathf.Clamp((posX - _initPos) / _length, 0, 1);

        // On completion, stops the first scroller item's playing flag when the scroller has any
        // items.
        if(_percentajeCompleted >= 1) {
            psFireworks.Play();
            Singleton<GamePlayManager>.Instance.LevelCompleted();
            var playerManager = player.GetComponent<PlayerManager>();
            var scroller = playerManager.scrollers;
            if(scroller.Items.Count > 0){
                scroller.Items[0].playerPlaying.Value = false;
            }            
        } else if(!_isRecord && _bestPercentaje > 0 && _bestPercentaje < 1 && _percentajeCompleted > _bestPercentaje) {
            _isRecord = true;
            Singleton<GamePlayManager>.Instance.ActivateCrown();
        }

        return _percentajeCompleted;
    }

    public float GetPosFromPercentaje() {
        float pos = 0;

        return pos;
    }

    public float GetPercentaje() { return _percentajeCompleted; }

    public bool GetCollidedCheckpoint() { return _collidedCheckpoint; }
    public void SetCollidedCheckPoint(bool value) { _collidedCheckpoint = value; }

    public bool GetActiveCheckPoint() { return _activeCheckpoint; }
    public void SetActiveCheckPoint(bool value) { _activeCheckpoint = value; }
    /// <summary>
    /// Returns the zero vector when the level has no checkpoints.
    /// </summary>
    public Vector3 GetCheckpointPos() {
        if(checkPoints.Length > 0) {
            return checkPoints[_currentCheckpoint].transform.position;
        }
        return new Vector3(0,0,0);
    }

    public void SetCurrentCheckpoint(int value) {
        if(value < checkPoints.Length) {
            _currentCheckpoint = value;
        }
    }
    public int GetCurrentCheckpoint() { return _currentCheckpoint; }
    public int GetLastCheckpointCollided() { return _lastCheckpointCollided; }
    #endregion

    public void AddOnResetLevelFunction(ListenerFunction function) {
        _onResetLevelList.Add(function);
    }

    /// <summary>
    /// Listeners run first, in the order they were added, and a function added twice runs twice;
    /// then this level's progress, collision and record state are cleared and the best is read
    /// again.
    /// </summary>
    public void InvokeOnResetLevel() {
        for (int i = 0; i < _onResetLevelList.Count; i++) {
            _onResetLevelList[i]();
        }
        _percentajeCompleted = 0;
        _collidedCheckpoint = false;

        _isRecord = false;
        _bestPercentaje = Singleton<GamePlayManager>.Instance.GetBestPercentaje();

        // With no uses left, the checkpoint is deactivated and the collision flag is cleared
        // through currentLevel, which Awake pointed at this instance.
        if(!Singleton<GamePlayManager>.Instance.HasUsesLeft()) {
            _activeCheckpoint = false;
            Singleton<GamePlayManager>.Instance.currentLevel.SetCollidedCheckPoint(false);
        }
    }
}
