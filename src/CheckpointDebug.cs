/*
 * Puts the player at this object's position, seeks the music to a time derived from its x
 * coordinate, and flags a debug checkpoint to the gameplay manager. Reset does the same, with the
 * player's z set to 1.
 */
using UnityEngine;

public class CheckpointDebug : MonoBehaviour {

	public GameObject _player;
	private CameraFollow _mainCamera;

	// Use this for initialization
	void Start () 
	{
		_mainCamera = Camera.main.GetComponent<CameraFollow>();
		_player.transform.position = transform.position;

		float timePos = transform.position.x/9.4777f;
		Singleton<AudioManager>.Instance.SetMusicTime(timePos);
		Singleton<GamePlayManager>.Instance.SetCheckpointDebug(true);
	}

	public void Reset()
	{
		_player.transform.position = new Vector3(transform.position.x, transform.position.y, 1.0f);
		_mainCamera = Camera.main.GetComponent<CameraFollow>();

		float timePos = transform.position.x / 9.4777f;
		Singleton<AudioManager>.Instance.SetMusicTime(timePos);
		Singleton<GamePlayManager>.Instance.SetCheckpointDebug(true);
	}
}
