using UnityEngine;

public class Checkpoint : MonoBehaviour
{
	public int checkpointNumber;

	private GameObject _bandera;
	private bool _subiendo;

	private void Start()
	{
		_subiendo = false;
		// Restart is registered with the current level, so the flag and the trigger are restored
		// on every level reset.
		Singleton<GamePlayManager>.Instance.currentLevel.AddOnResetLevelFunction(Restart);
		_bandera = transform.GetChild(0).gameObject;
	}

	// Update is called once per frame
	void Update ()
	{
		if(_subiendo)
		{
			// The flag rises at 10 units per second and is clamped at local height 2. Starting
			// from 0, it takes 0.2 s to reach the top.
			_bandera.transform.localPosition += new Vector3(0.0f, 10.0f * Time.deltaTime, 0.0f);
			if(_bandera.transform.localPosition.y >= 2.0f)
			{
				_bandera.transform.localPosition = new Vector3(
					_bandera.transform.localPosition.x,
					2.0f, 
					_bandera.transform.localPosition.z);
				_subiendo = false;
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		PlayerManager player = other.GetComponent<PlayerManager>();

		// We check that the object collision is the player
		if(player != null)
		{
			// Turning the trigger off makes the checkpoint fire once per level run; Restart turns
			// it back on.
			GetComponent<BoxCollider2D>().enabled = false;
			
			_subiendo = true;
			// Update the checkpoint gui
			Singleton<GamePlayManager>.Instance.currentLevel.CheckpointCollided(checkpointNumber);
			// Update before singleplayer
			Singleton<GamePlayManager>.Instance.UpdateBeforeSP();
			// Play the sound of the checkpoint
			GetComponent<AudioSource>().Play();
		}
	}

	public void Restart()
	{
		_subiendo = false;
		_bandera.transform.localPosition = new Vector3(
			_bandera.transform.localPosition.x, 
			0.0f, 
			_bandera.transform.localPosition.z);
		GetComponent<BoxCollider2D>().enabled = true;
	}
}
